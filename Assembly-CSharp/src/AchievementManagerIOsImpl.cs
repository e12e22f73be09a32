/*
 * Reports achievements to Game Center through Unity's Social API. Init turns on the completion
 * banner and starts authentication. On success, ProcessAuthentication loads the achievement list,
 * and ProcessLoadedAchievements logs its count and then reports the hard-coded "Achievement01" id
 * at full progress. TrackAchievement maps a game id to its iOS id and reports it complete.
 * ClearAllAchievements resets every achievement. Each callback only logs its outcome and returns
 * nothing to the caller.
 */
using UnityEngine;

using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

using SocPlat = UnityEngine.SocialPlatforms;

public class AchievementManagerIOsImpl : IAchievementManager
{
    public void Init()
    {
        Debug.Log("init AchievementManagerIOsImpl");
        GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
        Social.localUser.Authenticate(ProcessAuthentication);
    }

    public void TrackAchievement(MonAchievementIds achievementId)
    {
        string iOSAchievementId = MonAchievementIdMapping.GetiOSAchievementId(achievementId);
        // A progress of 100 marks the achievement as fully earned; the result arrives later in the
        // callback.
        Social.ReportProgress(iOSAchievementId, 100.0f, (bool result) =>
        {
            if (result)
            {
                Debug.Log("Reported achievement" + iOSAchievementId);
            }
            else
            {
                Debug.Log("Failed to report achievement " + iOSAchievementId);
            }
        }
        );
    }

    public void ClearAllAchievements()
    {
        GameCenterPlatform.ResetAllAchievements((bool resetResult) =>
        {
            if (resetResult)
            {
                Debug.Log("Reset all Achievements done.");
            }
            else
            {
                Debug.Log("Reset all Achievements failed.");
            }
        });
    }

    private void ProcessAuthentication(bool success)
    {
        if (success)
        {
            Debug.Log("Authenticated, checking achievements");
            Social.LoadAchievements(ProcessLoadedAchievements);
        }
        else
        {
            Debug.Log("Failed to authenticate");
        }
    }

    private void ProcessLoadedAchievements(IAchievement[] achievements)
    {
        // An empty list is only logged, and the report below still goes ahead.
        if (achievements.Length == 0)
        {
            Debug.Log("Error: no achievements found");
        }
        else
        {
            Debug.Log("Got " + achievements.Length + " achievements");
        }

        Social.ReportProgress("Achievement01", 100.0f, (bool result) =>
        {
            if (result)
            {
                Debug.Log("Successfully reported achievement progress");
            }
            else
            {
                Debug.Log("Failed to report achievement");
            }
        }
        );
    }
}
