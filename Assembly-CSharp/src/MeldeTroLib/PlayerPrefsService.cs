/*
 * Prefixes each setting's PlayerPrefs key with the current profile name, so each profile keeps its
 * own values. The profile name itself sits under one shared key and is read anew on every access,
 * so setting CurrentProfile switches all settings at once. Booleans are stored as 1 or 0.
 */
using UnityEngine;

namespace MeldeTroLib
{
    /// <summary>
    /// The player's settings, kept per profile in Unity's PlayerPrefs.
    /// </summary>
    public class PlayerPrefsService
    {
        private const string m_profileKey = "lastprofile";
        /// <summary>
        /// ResetCurrentProfile deletes exactly these keys, so any setting missing from this list
        /// survives a reset.
        /// </summary>
        private static readonly string[] m_profileSettings = { "Difficulty", "VolumeThemes", "VolumeAmbients", "VolumeSounds", "SoundEnabled", "TutorialOn", "CustomCursor", "SwingBridgeState" };

        public string CurrentProfile
        {
            // Before a profile is chosen this is "none", so keys then look like none_Difficulty.
            get { return PlayerPrefs.GetString(m_profileKey, "none"); }
            set { PlayerPrefs.SetString(m_profileKey, value); }
        }

        public Difficulty Difficulty
        {
            // An unset value reads as Difficulty.None.
            get { return (Difficulty)GetInt("Difficulty", (int)Difficulty.None); }
            set { SetInt("Difficulty", (int)value); }
        }

        public float VolumeThemes
        {
            // Volumes default to 0.5 while unset.
            get { return PlayerPrefs.GetFloat(Key("VolumeThemes"), 0.5f); }
            set { PlayerPrefs.SetFloat(Key("VolumeThemes"), value); }
        }

        public float VolumeAmbients
        {
            get { return PlayerPrefs.GetFloat(Key("VolumeAmbients"), 0.5f); }
            set { PlayerPrefs.SetFloat(Key("VolumeAmbients"), value); }
        }

        public float VolumeSounds
        {
            get { return PlayerPrefs.GetFloat(Key("VolumeSounds"), 0.5f); }
            set { PlayerPrefs.SetFloat(Key("VolumeSounds"), value); }
        }

        public bool SoundEnabled
        {
            // Unset reads as true; any stored value other than 1 reads as false.
            get { return GetInt("SoundEnabled", 1) == 1; }
            set { SetInt("SoundEnabled", value ? 1 : 0); }
        }

        public bool TutorialOn
        {
            get { return GetInt("TutorialOn", 1) == 1; }
            set { SetInt("TutorialOn", value ? 1 : 0); }
        }

        public bool CustomCursor
        {
            get { return GetInt("CustomCursor", 1) == 1; }
            set { SetInt("CustomCursor", value ? 1 : 0); }
        }

        public int SwingBridgeState
        {
            get { return GetInt("SwingBridgeState", 0); }
            set { SetInt("SwingBridgeState", value); }
        }

        public void ResetCurrentProfile()
        {
            foreach (string setting in m_profileSettings)
            {
                // The profile name and other profiles' keys stay; the deleted settings read their
                // defaults again.
                PlayerPrefs.DeleteKey(Key(setting));
            }
        }

        private string Key(string setting)
        {
            // Example: profile p1 and setting TutorialOn give the key p1_TutorialOn.
            return CurrentProfile + "_" + setting;
        }

        private int GetInt(string setting, int defaultValue)
        {
            return PlayerPrefs.GetInt(Key(setting), defaultValue);
        }

        private void SetInt(string setting, int value)
        {
            PlayerPrefs.SetInt(Key(setting), value);
        }
    }
}
