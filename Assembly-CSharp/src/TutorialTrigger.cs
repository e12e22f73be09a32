using UnityEngine;
using System.Collections;
using MeldeTroLib.Text;

/// <summary>
/// Shows a tutorial popup once its trigger state is active and hides it on the close state or a
/// button.
/// </summary>
public class TutorialTrigger : MonoBehaviour {

	[SerializeField] private GameState m_triggerOnState;
	[SerializeField] private GameState m_closeOnState;
	[SerializeField] private bool m_setCloseStateOnOK;
	[SerializeField] private TutorialButtons m_shownButtons;

	[SerializeField] private GameObject m_subFolder;
	[SerializeField] private GameObject m_buttonOk;
	[SerializeField] private GameObject m_buttonNo;
	[SerializeField] private GameObject m_buttonYes;

	[SerializeField] private string m_locaIdent = "no text";

	[SerializeField] private UILabel m_tutorialTextLabel;
	[SerializeField] private GameObject m_hintObject;

	private Animation m_inOutAnim;

	private bool m_triggered;
	private bool m_closing;

	MONController m_controller;
	
	void Awake () {
		m_controller = MONController.Instance;

		//Close tutorial if it has been closed in game already or if tutorial is turned off in prefs.
		if (!DIContainer.PlayerPrefs.TutorialOn || (m_controller != null && m_controller.Model.StateActive(m_closeOnState.StateID))) {
			gameObject.SetActive(false);
		}

		//Set button set visible.
		m_buttonOk.SetActive(m_shownButtons == TutorialButtons.Ok);
		m_buttonYes.SetActive(m_shownButtons == TutorialButtons.YesNo);
		m_buttonNo.SetActive(m_shownButtons == TutorialButtons.YesNo);

		//Set hint object active for centered and target buttons.
		m_hintObject.SetActive(m_shownButtons == TutorialButtons.Ok);
		
		//Set text.
		m_tutorialTextLabel.text = LocaHelper.Tr(m_locaIdent, "."+m_locaIdent);

		//Close child folder
		m_subFolder.SetActive(false);

		//Get animation
		m_inOutAnim = GetComponent<Animation>();
	}

	void Update() {
		// Without a controller the popup never opens.
		if (m_controller == null) {
			return;
		}

		if (!DIContainer.PlayerPrefs.TutorialOn) {
			gameObject.SetActive(false);
		}

		//If the popup hasn't been triggered yet, check the condition.
		if (!m_triggered) {
			// A trigger StateID of 0 opens the popup on the first Update.
			if (m_triggerOnState.StateID == 0 || m_controller.Model.StateActive(m_triggerOnState.StateID)) {
				m_triggered = true;
				OpenPopup();
			}
		//If the popup has been triggered, check whether or not it has to be closed.
		} else {
			// m_closing stops the close state, which stays active, from starting a new ClosePopup
			// every frame.
			if (!m_closing && m_controller.Model.StateActive(m_closeOnState.StateID)) {
				StartCoroutine(ClosePopup());
			}
		}
	}

	public void OnOK() {
		DIContainer.AudioManager.PlaySound(AudioID.sfx_ui_button_clicked, "Startscreen");

		//Close popup
		if (m_controller != null && m_setCloseStateOnOK && m_closeOnState.StateID != 0) {
			m_controller.Model.SetStateActive(m_closeOnState.StateID);
		}
		StartCoroutine(ClosePopup());
	}

	public void OnYes() {
		DIContainer.AudioManager.PlaySound(AudioID.sfx_ui_button_clicked, "Startscreen");

		//Save settings
		if (m_controller != null) { m_controller.Model.SetStateActive(m_closeOnState.StateID); }
		DIContainer.PlayerPrefs.TutorialOn = true;
		
		//Close popup
		StartCoroutine(ClosePopup());
	}

	public void OnNo() {
		DIContainer.AudioManager.PlaySound(AudioID.sfx_ui_button_clicked, "Startscreen");
		
		//Save settings
		if (m_controller != null) { m_controller.Model.SetStateActive(m_closeOnState.StateID); }
		// With TutorialOn false, every TutorialTrigger's Update deactivates its object.
		DIContainer.PlayerPrefs.TutorialOn = false;
		
		//Close popup
		StartCoroutine(ClosePopup());
	}

	private void OpenPopup() {
		//Enable graphics.
		m_subFolder.SetActive(true);

		//Play opening animation.
		m_inOutAnim.Play("Enter");
	}

	private IEnumerator ClosePopup() {
		// Set before playing, so Update starts no second close.
		m_closing = true;
		m_inOutAnim.Play("Leave");
		while (m_inOutAnim.isPlaying) {
			yield return null;
		}
		// Hidden only after Leave finishes, so the animation stays visible.
		m_subFolder.SetActive(false);
	}
}
