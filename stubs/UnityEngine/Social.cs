// Stand-in for the Unity engine (UnityEngine.dll): Social / Game Center, answering as a local user without Game Center.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }

    public interface IAchievement
    {
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public class GameCenterPlatform
    {
        public static void ShowDefaultAchievementCompletionBanner(bool value)
        {
        }

        public static void ResetAllAchievements(Action<bool> callback)
        {
            callback?.Invoke(false);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private sealed class LocalUser : ILocalUser
        {
            /// <summary>
            /// Unlike Game Center, authentication here always fails, and the calls below answer
            /// false or an empty achievement list.
            /// </summary>
            public void Authenticate(Action<bool> callback)
            {
                callback?.Invoke(false);
            }
        }

        private static readonly ILocalUser m_localUser = new LocalUser();

        public static ILocalUser localUser
        {
            get { return m_localUser; }
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            callback?.Invoke(false);
        }

        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            callback?.Invoke(new IAchievement[0]);
        }
    }
}
