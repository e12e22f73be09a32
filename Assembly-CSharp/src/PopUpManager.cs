/*
 * Fades a popup panel in and out over a blur plane, sets game states, and grants an item when the
 * popup closes. ShowPopup and HidePopup are guarded by m_isFading, m_popupActive and
 * m_contentActive, so only one fade runs at a time and showing and hiding alternate. FadePopup
 * animates the alpha of the panel, its child panels and the blur, then applies the exit effects
 * and updates the hint layer. Update can open the popup automatically once a state is active.
 * DeactivatePopUp closes any open content after m_closeDelay, deactivates the hotspot via
 * HideObjectOnState, and blocks further opening.
 */
using System.Collections;
using UnityEngine;

public class PopUpManager : ChangeCursorScript {

    [SerializeField]
    private GameObject m_popup;
    
    private UIPanel m_uiPanel;

    [SerializeField]
    private GameState m_setStateOnOpen;

    [SerializeField]
    private GameState m_setStateOnExit;

    [SerializeField]
    private int m_addItemOnExit;

	//zb 2000006_insertPipe documentcontent needs to close after itemmerge--timeout
	[SerializeField]
	private float m_closeDelay;

    private MONController m_controller;
    /// <summary>
    /// True only while FadePopup is animating, after its initial delay has passed.
    /// </summary>
    private bool m_isFading;


    /// <summary>
    /// True from ShowPopup until a hide starts; ShowPopup requires it false and ChangePopup
    /// requires it true, so the two calls alternate.
    /// </summary>
    private bool m_contentActive;
    
    [SerializeField]
    private GameState m_autoTriggerOnState; 

    [SerializeField]
    private GameObject m_blurPlane;

    [SerializeField]
    private GameObject m_item;
    public GameObject Item { get { return m_item; } }

    [SerializeField]
    private float m_fadingDuration = 1f;

    /// <summary>
    /// Makes the automatic opening in Update happen only once.
    /// </summary>
    private bool m_triggered;

    /// <summary>
    /// Cleared by DeactivatePopUp; while false, showing and hiding both do nothing until
    /// ActivatePopUp runs.
    /// </summary>
    private bool m_popupActive = true;

    private void Awake()
    {
        m_controller = MONController.Instance;
        m_uiPanel = m_popup.GetComponent<UIPanel>();
        // The popup starts hidden whatever its state in the scene.
        m_popup.SetActive(false);
    }

    //some popups become active after a certain game state outside of the hotspot manager configuration and need to be forced open - especially before an anim is finised
    public void Update() {
        // A StateID of 0 means no automatic opening is configured.
        if (m_autoTriggerOnState.StateID == 0) {
            return;
        }
        if (m_controller != null && !m_triggered) {
            if (m_controller.Model.StateActive(m_autoTriggerOnState.StateID)) {
            	// Does not open automatically once the exit state is active; that state is set
            	// when the popup closes, so a popup already closed stays closed.
            	if (m_setStateOnExit.StateID != 0 && m_controller.Model.StateActive(m_setStateOnExit.StateID)) {
                    return;
                }
                m_triggered = true;
                ShowPopup();
            }
        }
    }

    public void ShowPopup()
    {
        // Refuses to open while an inventory item is being dragged or a transition is fading.
        if ((m_controller != null && m_controller.InventoryDragObject != null) || DIContainer.TransitionManager.IsFading())
        {
            return;
        }
        if (m_popup != null && m_uiPanel != null && !m_isFading && m_popupActive && !m_contentActive)
        {
            // The open state is set at the moment of the call, before the fade begins.
            if (m_controller != null && m_setStateOnOpen.StateID != 0)
            {
                m_controller.Model.SetStateActive(m_setStateOnOpen.StateID);
            }
            m_contentActive = true;
            StartCoroutine(FadePopup(true, false, 0f));
        }
    }

	public void HidePopup()
	{
        // A clicked combination item is reset and released before hiding, but only if it has a
        // CombDragItem.
        if (m_controller.ClickedObject != null)
        {
            CombDragItem dragScript = m_controller.ClickedObject.GetComponent<CombDragItem>();
            if (dragScript != null)
            {
                dragScript.Reset();
                m_controller.ClickedObject = null;
            }
        }
		ChangePopup(false, 0);
	}

	private void ChangePopup(bool deactivate = false, float delay = 0)
    {
        if (m_popup != null && m_uiPanel != null && !m_isFading && m_popupActive && m_contentActive)
        {
            m_contentActive = false;
            StartCoroutine(FadePopup(false, deactivate, delay));
        }
    }

    public void DeactivatePopUp()
    {
        if (!m_popupActive)
        {
            return;
        }
        if (m_contentActive)
        {
            // Open content fades out after m_closeDelay and is then deactivated by FadePopup,
            // since deactivate is true; content that is not open is deactivated at once. The flag
            // is cleared afterwards because ChangePopup checks it.
            ChangePopup(true, m_closeDelay);
        }
        else
        {
            GetComponent<HideObjectOnState>().DeActivate(false);
        }
        m_popupActive = false;
    }

    public void ActivatePopUp()
    {
        m_popupActive = true;
    }

    private IEnumerator FadePopup(bool show, bool deactivate, float delay)
    {
        yield return new WaitForSeconds(delay);
        m_isFading = true;
        if (show)
        {
            DIContainer.AudioManager.PlaySound(AudioID.sfx_ui_popup_zoomin, "PopupManager");
            m_popup.SetActive(true);
        }
        foreach (ParticleSystem particle in m_popup.GetComponentsInChildren<ParticleSystem>())
        {
            if (show)
            {
                particle.Play();
            }
        }
        float timer = 0f;
        // Alpha moves linearly from 0 to 1 when showing, or from 1 to 0 when hiding, over
        // m_fadingDuration; the timer is clamped so the last frame reaches exactly 1 or 0.
        // Example: duration 1 with frame times of 0.6 and 0.6 gives 0.6 then 1, or 0.4 then 0 when
        // hiding.
        while (timer < m_fadingDuration)
        {
            timer += Time.deltaTime;
            if (timer > m_fadingDuration)
            {
                timer = m_fadingDuration;
            }
            float value = timer / m_fadingDuration;
            if(!show)
            {
                value = 1f - value;
            }
            m_uiPanel.alpha = value;
            // Each nested panel has its own alpha, so every child panel is set to the same value.
            foreach (UIPanel childPanel in m_uiPanel.transform.GetComponentsInChildren<UIPanel>())
            {
                childPanel.alpha = value;
            }
            m_blurPlane.GetComponent<BlurController>().SetBlurValue(value);
            yield return null;
        }
        // On hiding, the exit state and the item are only applied after the fade has completed.
        if (!show)
        {
            m_popup.SetActive(false);
            if (m_controller != null)
            {
                if (m_setStateOnExit.StateID != 0)
                {
                    m_controller.Model.SetStateActive(m_setStateOnExit.StateID);
                }
                if (m_addItemOnExit > 0)
                {
                    m_controller.Model.AddItem(m_addItemOnExit);
                }
            }
        }
        // Two popups, identified by object name, play spoken text when opened; the second does so
        // only while a particular state is active.
        if (show)
        {
            if (gameObject.name == "PopUp_2001_Billings")
            {
                DIContainer.AudioManager.PlaySpokenText("Billings_Brief", SpokenTextType.MiscSpokenTexts, "PopUpManager");
            }
            else if (gameObject.name == "PopUp_2003_Ludwig")
            {
                if (m_controller.Model.StateActive(51))
                {
                    DIContainer.AudioManager.PlaySpokenText("Ludwigs_Brief_entziffert", SpokenTextType.MiscSpokenTexts,
                        "PopUpManager");
                }
            }
        }
        else
        {
            DIContainer.AudioManager.StopSpokenText("PupUpManager");
        }
        m_isFading = false;
        if (deactivate) {
            GetComponent<HideObjectOnState>().DeActivate(false);
        }
        if (m_controller != null) {
            // The hint layer follows the popup's visibility once the fade has finished.
            m_controller.CurrentHintLayer = show ? HintLayer.Popup : HintLayer.Game;
        }
    }
}
