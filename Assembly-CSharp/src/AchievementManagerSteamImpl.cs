/*
 * Achievement manager whose three methods are all empty, so calls do nothing.
 */
using UnityEngine;

public class AchievementManagerSteamImpl : IAchievementManager
{
    public void Init()
    {
    }

    public void TrackAchievement(MonAchievementIds id)
    {
    }

    public void ClearAllAchievements()
    {
    }
}
