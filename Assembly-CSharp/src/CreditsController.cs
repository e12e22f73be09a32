/*
 * Sets up the credits scene on load: it becomes the only queued object, the screen fades over 2
 * seconds, and the neutral theme replaces looped sounds. The back button returns to the main menu.
 */
using UnityEngine;

public class CreditsController : MonoBehaviour
{
    private MONController m_controller;

    void Awake()
    {
        m_controller = MONController.Instance;
        DIContainer.ObjectHandler.DequeueObjectGroup();
        DIContainer.ObjectHandler.EnqueueObject(gameObject, 0, false);
        DIContainer.TransitionManager.FadeToBlack(false, 2f);
        DIContainer.AudioManager.StopLoopedSounds("CreditsController", true);
        DIContainer.AudioManager.StartTheme(AudioID.Music_NeutralTheme, 0f, true, true, true, true, "CreditsController");
    }

    public void BackToMainMenuButtonClicked()
    {
        if (m_controller != null)
        {
            m_controller.GoBackToMainMenu();
        }
    }
}
