public static class MonAchievementIdMapping
{
    public static string GetiOSAchievementId(MonAchievementIds id)
    {
        throw new System.NotImplementedException("Levels and game flow: start screen, locations, dialogs, options, ending, full version, achievements");
    }
}
