public static class MonAchievementIdMapping
{
    /// <summary>
    /// The Game Center id of an achievement, ach_mon_01 to ach_mon_15 as its texts are named.
    /// </summary>
    public static string GetiOSAchievementId(MonAchievementIds id)
    {
        // The id comes from the enum position: the first member, 0, gives "ach_mon_01" and the
        // 15th gives "ach_mon_15".
        return "ach_mon_" + ((int)id + 1).ToString("00");
    }
}
