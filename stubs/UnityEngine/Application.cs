// Stand-in for the Unity engine (UnityEngine.dll): time, input, screen, application, debug log and immediate-mode GUI.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public sealed class Time
    {
        internal static double m_time;

        public static float deltaTime { get; private set; }

        public static float time
        {
            get { return (float)m_time; }
        }

        /// <summary>
        /// Always 0.02 and read-only in this stub; Unity's default is also 0.02, but there it can
        /// be set.
        /// </summary>
        public static float fixedDeltaTime
        {
            get { return 0.02f; }
        }

        public static int frameCount { get; private set; }

        internal static void Advance(float delta)
        {
            deltaTime = delta;
            m_time += delta;
            frameCount++;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325,
    }

    public sealed class Input
    {
        internal static readonly HashSet<KeyCode> m_held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> m_pendingDown = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> m_pendingUp = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> m_down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> m_up = new HashSet<KeyCode>();

        /// <summary>
        /// This stub lets it be set, whereas Unity's mousePosition is read-only and follows the
        /// real pointer.
        /// </summary>
        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButton(int button)
        {
            return m_held.Contains(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return m_down.Contains(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return m_up.Contains(KeyCode.Mouse0 + button);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return m_down.Contains(key);
        }

        internal static void BeginFrame()
        {
            m_down.UnionWith(m_pendingDown);
            m_up.UnionWith(m_pendingUp);
            m_pendingDown.Clear();
            m_pendingUp.Clear();
        }

        internal static void EndFrame()
        {
            m_down.Clear();
            m_up.Clear();
        }
    }

    public sealed class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 here, whereas Unity reports the actual screen or window size.
        /// </summary>
        public static int width
        {
            get { return 1280; }
        }

        public static int height
        {
            get { return 720; }
        }

        public static bool showCursor { get; set; } = true;
    }

    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4,
    }

    public sealed class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static bool isPlaying
        {
            get { return true; }
        }

        /// <summary>The stand-in runs the game as a player, never as the editor.</summary>
        public static bool isEditor
        {
            get { return false; }
        }

        public static string dataPath
        {
            get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); }
        }

        /// <summary>
        /// Unlike Unity's platform folder, this is the MON_PERSISTENT_DATA_PATH variable, or else
        /// PersistentData under dataPath, and the folder is created on every read.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("MON_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(dataPath, "PersistentData");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(dataPath, "StreamingAssets"); }
        }

        public static void LoadLevel(string name)
        {
            Engine.RequestLevel(name, false);
        }

        public static void LoadLevelAdditive(string name)
        {
            Engine.RequestLevel(name, true);
        }

        public static void RegisterLogCallback(LogCallback handler)
        {
            if (handler != null)
            {
                Debug.m_callbacks.Add(handler);
            }
            else if (Debug.m_callbacks.Count > 0)
            {
                // Unity keeps one script handler and null clears it; the host's handlers registered before it stay
                Debug.m_callbacks.RemoveAt(Debug.m_callbacks.Count - 1);
            }
        }

        /// <summary>
        /// Only logs here; Unity's Quit closes a running player.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
        }
    }

    public sealed class Debug
    {
        internal static readonly List<Application.LogCallback> m_callbacks = new List<Application.LogCallback>();

        public static void Log(object message)
        {
            Write(message, "", LogType.Log);
        }

        public static void LogWarning(object message)
        {
            Write(message, "", LogType.Warning);
        }

        public static void LogError(object message)
        {
            Write(message, "", LogType.Error);
        }

        public static void LogException(Exception exception)
        {
            Write(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
        }

        private static void Write(object message, string stackTrace, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            string prefix = type == LogType.Log ? "" : type + ": ";
            Console.WriteLine(prefix + text + (stackTrace.Length > 0 ? Environment.NewLine + stackTrace : ""));
            foreach (Application.LogCallback callback in m_callbacks.ToArray())
            {
                try
                {
                    callback(text, stackTrace, type);
                }
                catch (Exception e)
                {
                    Console.WriteLine("Exception in a log callback: " + e);
                }
            }
        }
    }

    public sealed class GUILayoutOption
    {
        internal GUILayoutOption()
        {
        }
    }

    public class GUI
    {
        public static bool Button(Rect position, string text)
        {
            return Engine.m_guiPressed.Contains(text);
        }
    }

    public class GUILayout
    {
        /// <summary>
        /// Draws nothing here, unlike Unity's GUILayout.Label.
        /// </summary>
        public static void Label(string text, params GUILayoutOption[] options)
        {
        }
    }
}
