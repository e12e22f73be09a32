/*
 * Shows a purchase popup when a chapter end state is reached in a version that is not the full
 * version; in the full version the object is destroyed at load. Buying calls the verification
 * manager with Continue as the callback. Continue shows the chapter transition if the purchase is
 * now recorded; otherwise it returns to the main menu, as declining does.
 */
using UnityEngine;

public class PayWallManager : MonoBehaviour
{
    [SerializeField]
    private GameObject m_chapterTransition;

    [SerializeField]
    private GameObject m_payWallPopup;

    [SerializeField]
    private GameState m_endState;

    private bool m_triggered = false;

    private MONController m_controller;

    private void Awake()
    {
        m_controller = MONController.Instance;
        // In the full version the whole object is removed, so neither the popups nor the Update
        // logic run.
        if(m_controller.FullVersion)
        {
            Destroy(gameObject);
        }
        else
        {
            m_chapterTransition.SetActive(false);
            m_payWallPopup.SetActive(false);
        }
    }
  
    private void Update()
    {
        if (m_controller == null || m_triggered)
        {
            return;
        }
        if (m_controller.Model.StateActive(m_endState.StateID))
        {
            // Set before opening so the popup opens only once.
            m_triggered = true;
            OpenSurveyPopup();
        }
    }

    private void OpenSurveyPopup()
    {
        m_payWallPopup.SetActive(true);
        m_payWallPopup.GetComponent<Animation>().Play("Enter");
    }

    public void BuyFullVersionYes()
    {
        // Continue runs as the callback and asks the verification manager again for the result,
        // rather than receiving it as an argument.
        DIContainer.FullVersionVerificationManager._PurchaseItem(MonConfig.FullVersionIAPId, Continue);
    }

    private void Continue()
    {
        if(DIContainer.FullVersionVerificationManager.FullVersionPurchased())
        {
            m_payWallPopup.SetActive(false);
            m_chapterTransition.SetActive(true);
        }
        else
        {
            m_controller.GoBackToMainMenu();
        }
    }

    public void BuyFullVersionNo()
    {
        m_controller.GoBackToMainMenu();
    }
}
