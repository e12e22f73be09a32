/*
 * A lazily created single instance that writes messages to the Unity log as "[category] message".
 * When onlyInEditor is true, the message is dropped outside the editor, so such logs never appear
 * in builds.
 */
using UnityEngine;

namespace MeldeTroLib
{
    public class DebugLogHelper
    {
        private static DebugLogHelper m_instance = null;

        public static DebugLogHelper Instance
        {
            // The instance is made on first access and reused afterwards.
            get { return m_instance == null ? m_instance = new DebugLogHelper() : m_instance; }
        }

        public void Log(string message, string category, bool onlyInEditor)
        {
            if (onlyInEditor && !Application.isEditor)
            {
                return;
            }
            Debug.Log("[" + category + "] " + message);
        }

        public void LogError(string message, string category, bool onlyInEditor)
        {
            if (onlyInEditor && !Application.isEditor)
            {
                return;
            }
            Debug.LogError("[" + category + "] " + message);
        }
    }
}
