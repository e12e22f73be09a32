/// <summary>
/// Two hint layers, with Game as zero and the default, then Popup.
/// </summary>
public enum HintLayer
{
    Game,
    Popup,
}
