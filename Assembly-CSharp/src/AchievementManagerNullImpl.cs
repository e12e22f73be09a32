/*
 * Achievement manager that does nothing except log each tracked achievement id.
 */
using UnityEngine;

public class AchievementManagerNullImpl : IAchievementManager
{   
    public void Init()
    {
    }

    public void TrackAchievement(MonAchievementIds id)
    {
        Debug.Log("Track Achievement " + id);
    }

    public void ClearAllAchievements()
    { 
    }
}
