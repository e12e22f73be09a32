/// <summary>
/// Kind of spoken text; TabletManager passes one with each text it plays.
/// </summary>
public enum SpokenTextType
{
    Mails,
    SarahNotes,
    AdlerNotes,
    LudwigDiary,
    MiscSpokenTexts,
}
