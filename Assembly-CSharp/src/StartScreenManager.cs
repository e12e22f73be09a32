using UnityEngine;

/// <summary>
/// Root of the Menu_Start level: starts a new game or continues the game of the current profile, and opens the bonus content.
/// </summary>
public class StartScreenManager : MonoBehaviour
{
    private MONController m_controller;
    private GameObject m_bonusContent;

    private void Awake()
    {
        m_controller = MONController.Instance;
        DIContainer.ObjectHandler.EnqueueObject(gameObject, 0, false);
    }

    public void NewGame()
    {
        // The savegame is deleted first, so the continue path then loads a new game.
        m_controller.Model.ResetModel(true);
        ContinueGame();
    }

    public void ContinueGame()
    {
        DIContainer.AudioManager.PlaySound(AudioID.sfx_ui_button_clicked, "Startscreen");
        // With no difficulty chosen, the difficulty popup opens first and StartOnDifficultyAccept
        // is set instead of starting.
        if (DIContainer.PlayerPrefs.Difficulty == Difficulty.None)
        {
            m_controller.StartOnDifficultyAccept = true;
            Application.LoadLevelAdditive("Popup_Difficulty");
        }
        else
        {
            // Setting the profile loads its savegame, which has to happen before InitializeGame.
            m_controller.Model.CurrentProfile = DIContainer.PlayerPrefs.CurrentProfile;
            m_controller.InitializeGame();
        }
    }

    public void SetBonusContent(GameObject bonusContent)
    {
        m_bonusContent = bonusContent;
    }

    public void OpenBonusContent()
    {
        // SetBonusContent must have been called before this.
        m_bonusContent.SetActive(true);
    }
}
