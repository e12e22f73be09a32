/// <summary>
/// Choice of tutorial buttons: Ok alone or the YesNo pair.
/// </summary>
public enum TutorialButtons
{
    Ok,
    YesNo,
}
