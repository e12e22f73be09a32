/// <summary>
/// The app id and full-version product id passed to the IAP plug-in.
/// </summary>
public static class MonConfig
{
    public const string AppId = "MysteryOfNeuschwanstein";
    public const string FullVersionIAPId = "mon_fullversion";
}
