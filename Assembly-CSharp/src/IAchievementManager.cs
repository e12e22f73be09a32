/// <summary>
/// Contract for achievement tracking: set up, track one by id, clear all.
/// </summary>
public interface IAchievementManager
{
    void Init();
    void TrackAchievement(MonAchievementIds achievementId);
    void ClearAllAchievements();
}
