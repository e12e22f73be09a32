/*
 * Plays the sounds of an AudioSetup, whose arrays RequiredState, AudioID, Loop, Duration and
 * StartDelay are read together by index. An entry plays once when its required state turns active,
 * or on the first Update when that state is 0. Awake records states that are already active, such
 * as from a savegame, so their sounds are not replayed. Looped entries go to the ambient channel,
 * and disabling stops the loop of the first entry's sound.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// Audiomanager, plays states of AudioSetup.
/// </summary>
public class AudioManager : MonoBehaviour {

	[SerializeField] private AudioSetup m_audioSetup;

	/// <summary>
	/// State IDs already handled; 0 is added after the first Update, so entries with no required
	/// state play only once.
	/// </summary>
	private List<int> m_disabledStates;
	private MONController m_controller;

	private void Awake() {
		m_controller = MONController.Instance;
		if( m_controller == null ) {
			return;
		}

		// All states that have been active through savegame, etc.
		m_disabledStates = new List<int>();
		for( int i = 0; i < m_audioSetup.RequiredState.Length; i++ ) {
			int state = m_audioSetup.RequiredState[i].StateID;
			if( state != 0 && m_controller.Model.StateActive( state ) ) {
				m_disabledStates.Add( state );
			}
		}
	}

	private void Update() {
		if( m_controller == null ) {
			return;
		}

		// For every state
		for( int i = 0; i < m_audioSetup.RequiredState.Length; i++ ) {
			
			int state = m_audioSetup.RequiredState[i].StateID;

			// Check if state itself is disabled
			if( !m_disabledStates.Contains( state ) ) {
				if( state == 0 ) {
					PlayAudio( (AudioID)m_audioSetup.AudioID[i], m_audioSetup.Loop[i], m_audioSetup.Duration[i], m_audioSetup.StartDelay[i] );
				}
				else if( m_controller.Model.StateActive( state ) ) {
					// Adding the state here means a later entry with the same state is skipped, so
					// only the first one in array order plays.
					m_disabledStates.Add( state );
					PlayAudio( (AudioID)m_audioSetup.AudioID[i], m_audioSetup.Loop[i], m_audioSetup.Duration[i], m_audioSetup.StartDelay[i] );
				}
			}
		}

		// Disable noreq state
		if( !m_disabledStates.Contains( 0 ) ) {
			m_disabledStates.Add( 0 );
		}
	}

	private void PlayAudio( AudioID audioID, bool loop, float duration, float startDelay ) {
		if( startDelay > 0f ) {
			StartCoroutine( DelaySound( audioID, loop, duration, startDelay ) );
		}
		else {
			if( loop ) {
				DIContainer.AudioManager.LoopSound( SoundType.Ambients, audioID, duration, "AudioManager" );
			}
			if( !loop ) {
				DIContainer.AudioManager.PlaySound( audioID, "AudioManager" );
			}
		}
	}

	private IEnumerator DelaySound( AudioID audioID, bool loop, float duration, float startDelay ) {
		yield return new WaitForSeconds( startDelay );
		PlayAudio( audioID, loop, duration, 0f );
	}

	private void OnDisable() {
		if( m_audioSetup.AudioID.Length > 0 ) {
			DIContainer.AudioManager.StopLoopedSound( SoundType.Ambients, (AudioID)m_audioSetup.AudioID[0], "AudioManager" );
		}
	}
}
