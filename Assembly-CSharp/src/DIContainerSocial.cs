/*
 * Hands out one achievement manager, creating the log-only null implementation on first request
 * and returning that same instance afterwards.
 */
using MeldeTroLib;
using MeldeTroLib.Text;

internal static class DIContainerSocial
{
    private static IAchievementManager m_achievementManager = null;
    
    public static IAchievementManager GetAchievementManager()
    {
        if (m_achievementManager == null)
        {
            m_achievementManager = new AchievementManagerNullImpl();
        }
        return m_achievementManager;
    }   
}
