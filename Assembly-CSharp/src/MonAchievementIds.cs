/// <summary>
/// Fifteen achievements numbered 0 to 14 in order; the mapping turns them into ach_mon_01 to
/// ach_mon_15.
/// </summary>
public enum MonAchievementIds
{
    NeuschwansteinGambit,
    KitchenAtNight,
    DeathInTheMorning,
    Underworld,
    HuntForTheHolyGrail,
    GoldenSecrets,
    TheScientist,
    Hacker,
    CSINeuschwanstein,
    LostAndFound,
    Historian,
    ParrotFromThePast,
    TombRaider,
    MasterThief,
    Mechanic,
}
