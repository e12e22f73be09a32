/*
 * Starts its own object group and plays its opening animation on load, then shows the stored
 * settings in the controls. Each handler stores its control's value in PlayerPrefsService at once,
 * and the volume handlers also have MONController reapply the volumes. Closing plays Leave and
 * waits for it to end. It then clears the game menu's open flag if there is a game menu and
 * destroys the newest object group.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Root of the Popup_Options level that MenuGame.OpenMenu opens: the volumes, sound, cursor, language and difficulty.
/// </summary>
public class OptionPopupManager : MonoBehaviour
{
    [SerializeField]
    private UISlider m_musicVolumeSlider;

    [SerializeField]
    private UISlider m_ambientVolumeSlider;

    [SerializeField]
    private UISlider m_effectVolumeSlider;

    [SerializeField]
    private UIToggle m_soundToggle;

    [SerializeField]
    private UIToggle m_cursorToggle;

    [SerializeField]
    private List<UIToggle> m_languageToggleGroup;

    private MONController m_controller;

    private void Awake()
    {
        m_controller = MONController.Instance;
        // false begins a new group, which Quitting later destroys if no newer group has been
        // started in the meantime.
        DIContainer.ObjectHandler.EnqueueObject(gameObject, 0, false);
        GetComponent<Animation>().Play();

        m_musicVolumeSlider.value = DIContainer.PlayerPrefs.VolumeThemes;
        m_ambientVolumeSlider.value = DIContainer.PlayerPrefs.VolumeAmbients;
        m_effectVolumeSlider.value = DIContainer.PlayerPrefs.VolumeSounds;
        m_soundToggle.value = DIContainer.PlayerPrefs.SoundEnabled;
        m_cursorToggle.value = DIContainer.PlayerPrefs.CustomCursor;
        // Relies on the Languages order matching the toggle list: English at 0, German at 1.
        m_languageToggleGroup[(int)LocaInitializer.InitedLanguage].value = true;
    }

    public void OnChangeMusicVolume()
    {
        DIContainer.PlayerPrefs.VolumeThemes = m_musicVolumeSlider.value;
        m_controller.RefreshAudioVolumes();
    }

    public void OnChangeAmbientVolume()
    {
        DIContainer.PlayerPrefs.VolumeAmbients = m_ambientVolumeSlider.value;
        m_controller.RefreshAudioVolumes();
    }

    public void OnChangeEffectVolume()
    {
        DIContainer.PlayerPrefs.VolumeSounds = m_effectVolumeSlider.value;
        m_controller.RefreshAudioVolumes();
    }

    public void OnChangeSound()
    {
        DIContainer.PlayerPrefs.SoundEnabled = m_soundToggle.value;
    }

    public void OnChangeCursor()
    {
        DIContainer.PlayerPrefs.CustomCursor = m_cursorToggle.value;
    }

    public void OnChangeLanguage()
    {
        for (int i = 0; i < m_languageToggleGroup.Count; i++)
        {
            // Only a checked toggle other than the loaded language reloads, so nothing happens for
            // the toggle being unchecked; force reloads even if texts are present.
            if (m_languageToggleGroup[i].value && (int)LocaInitializer.InitedLanguage != i)
            {
                LocaInitializer.InitLoca((Languages)i, true);
            }
        }
    }

    public void OpenDifficulty()
    {
        // Loaded additively, so the options stay open beneath it.
        Application.LoadLevelAdditive("Popup_Difficulty");
    }

    public void GoToMainMenu()
    {
        m_controller.GoBackToMainMenu();
    }

    public void QuitOptions()
    {
        StartCoroutine(Quitting());
    }

    private IEnumerator Quitting()
    {
        GetComponent<Animation>().Play("Leave");
        // Destruction waits until the clip ends so that the exit animation is seen.
        while (GetComponent<Animation>().isPlaying)
        {
            yield return null;
        }
        if (m_controller.GameMenuScript != null)
        {
            m_controller.GameMenuScript.MenuOpened = false;
        }
        DIContainer.ObjectHandler.DequeueObjectGroup();
    }
}
