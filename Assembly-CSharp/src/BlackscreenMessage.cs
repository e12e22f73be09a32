/*
 * Shows a localized message over a black screen once its trigger state is active, or at once when
 * that state is 0. ShowMessage fades to black, optionally plays a jingle, fades the label in,
 * holds it, and fades it out, keeping the box collider enabled meanwhile. It then either sets the
 * finish state and changes location, or fades back, sets the state and deactivates the object.
 * Awake deactivates the object when the finish state is already active, so the message is not
 * shown again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Subs2Unity;
using MeldeTroLib.Text;

/// <summary>
/// Show black screen intro.
/// </summary>
public class BlackscreenMessage : MonoBehaviour {
	[SerializeField] private GameState m_triggerOnState;
	[SerializeField] private GameState m_setStateOnFinish;
	[SerializeField] private bool m_blackScreenAtStart;
	[SerializeField] private float m_blackfadeDuration = 1.5f;
	[SerializeField] private float m_textfadeDuration = 1f;
	[SerializeField] private float m_messageDuration = 3f;
	[SerializeField] private UILabel m_messageLabel;
	[SerializeField] private Location m_targetLocation;
	[SerializeField] private string m_locaIdent = string.Empty;
	[SerializeField] private bool m_playChapterSound = true;
	[SerializeField] private AudioID m_soundToPlay = AudioID.sfx_jingle_newchapter;
	
	private BoxCollider m_screenCollider;
	private	bool m_triggered;
	
	private MONController m_controller;
	
	private void Awake() {
		m_controller = MONController.Instance;

		// cache box collider component
		m_screenCollider = GetComponent<BoxCollider>();

		// set black screen message inactive if into state is already set
		if( m_setStateOnFinish.StateID != 0 )
			if( m_controller != null )
				if( m_controller.Model.StateActive( m_setStateOnFinish.StateID ) ) {
					gameObject.SetActive(false); 
				}
		
		// set text
		m_messageLabel.text = MeldeTroLib.Text.LocaHelper.Tr( m_locaIdent, ( "." + m_locaIdent ) );
	}
	
	private void LateUpdate() {
		// m_triggered is set in the coroutine's first step, which runs synchronously inside
		// StartCoroutine, so the sequence starts only once.
		if(m_controller == null || m_triggered) return;
		
		if( m_triggerOnState.StateID == 0 || m_controller.Model.StateActive( m_triggerOnState.StateID ) ) {
			StartCoroutine( ShowMessage() );
		}
	}
	
	private IEnumerator ShowMessage() {
		// set trigger flag and enable collider
		m_triggered = true;
		m_screenCollider.enabled = true;
		
		// fade to black
		DIContainer.TransitionManager.FadeToBlack( true, (m_blackScreenAtStart) ? 0 : m_blackfadeDuration );
		while(DIContainer.TransitionManager.IsFading()) yield return null;
		
		// play chapter sound
		if(m_playChapterSound)
			DIContainer.AudioManager.PlaySound( m_soundToPlay, "BlackscreenMessage" );

		// fade text in
		m_messageLabel.enabled = true;
		float timer = 0;
		// The timer is clamped to exactly the duration so this != loop can end; with a 1 s fade
		// and 0.4 s frames the alpha goes 0.4, 0.8, 1.0.
		while(timer != m_textfadeDuration) {
			timer += Time.deltaTime;
			if(timer > m_textfadeDuration) timer = m_textfadeDuration;
			m_messageLabel.alpha = timer / m_textfadeDuration;
			yield return null;
		}

		// wait for x seconds
		yield return new WaitForSeconds(m_messageDuration);

		// fade text out
		timer = 0;
		while(timer != m_textfadeDuration) {
			timer += Time.deltaTime;
			if(timer > m_textfadeDuration) timer = m_textfadeDuration;
			m_messageLabel.alpha = 1 - timer / m_textfadeDuration;
			yield return null;
		}
		m_messageLabel.enabled = false;

		// change location or set blackfade to false
		if( m_targetLocation != Location.None ) {
			if( m_setStateOnFinish.StateID != 0) {
				m_controller.Model.SetStateActive( m_setStateOnFinish.StateID );
			}

			m_controller.ChangeLocation( m_targetLocation, true, m_blackfadeDuration, false );
		}
		else {
			DIContainer.TransitionManager.FadeToBlack( false, m_blackfadeDuration );
			while(DIContainer.TransitionManager.IsFading()) yield return null;
			m_screenCollider.enabled = false;

			// set state
			if(m_setStateOnFinish.StateID != 0)
				m_controller.Model.SetStateActive(m_setStateOnFinish.StateID);

			// disable sequence
			gameObject.SetActive(false);
		}
	}
}
