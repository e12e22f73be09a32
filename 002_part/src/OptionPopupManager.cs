using System.Collections;
using UnityEngine;

/// <summary>
/// Root of the Popup_Options level that MenuGame.OpenMenu opens.
/// </summary>
public class OptionPopupManager : MonoBehaviour
{
    private MONController m_controller;

    private void Awake()
    {
        m_controller = MONController.Instance;
        DIContainer.ObjectHandler.EnqueueObject(gameObject, 0, false);
        GetComponent<Animation>().Play();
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
