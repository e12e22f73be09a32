using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Play particular animation on trigger.
/// </summary>
public class AnimationTrigger : MonoBehaviour {

	[SerializeField] private List<GameState> m_requiredStates;
	[SerializeField] private GameState m_resultingState;
	[SerializeField] private List<Animation> m_animations;
	[SerializeField] private List<string> m_animationClips;
	[SerializeField] private float m_animationDelay;
	[SerializeField] private bool m_triggerOnlyOnce = true;
	[SerializeField] private bool m_deactivateAfterAnim = true;

	private bool m_triggered;
	private	bool m_animating;

	private MONController m_controller;

	/// <summary>
	/// Restores the finished look on load. The sequence does not replay when its outcome is already
	/// recorded.
	/// </summary>
	private void Awake() {
		m_controller = MONController.Instance;
		if( m_controller == null ) {
			return;
		}

		// Deactivate if anim played
		if( m_deactivateAfterAnim ) {
			// Cond: No resulting state = just play one time
			if( m_resultingState.StateID == 0 && m_triggerOnlyOnce ) {
				// An empty required-state list counts as met, so the object hides at once.
				if( Triggering() ) {
					gameObject.SetActive( false );
				}
			}

			// Deactivate this animation anyway after the resulting state is triggered
			if( m_resultingState.StateID != 0 && m_controller.Model.StateActive( m_resultingState.StateID ) && m_triggerOnlyOnce ) {
				gameObject.SetActive( false );
			}
		}
		// Just jump to the end
		else if( m_triggerOnlyOnce ) {
			if( Triggering() ) {
				// Snap to the last frame only if there is no resulting state, or it is already
				// recorded.
				if( m_resultingState.StateID == 0 || ( m_resultingState.StateID != 0 && m_controller.Model.StateActive( m_resultingState.StateID ) ) ) {
					JumpToEndOfAnimations();
				}
			}
		}
	}

	private void Update() {
		if( !m_triggered ) {
			if( Triggering() ) {
				m_triggered = true;
				StartCoroutine( PlayAnim() );
			}
		}
	}

	/// <summary>
	/// True only when every required state is active. An empty list is always true.
	/// </summary>
	private bool Triggering() {
		if( m_controller == null ) {
			return false;
		}

		foreach( var requiredState in m_requiredStates ) {
			if( !m_controller.Model.StateActive( requiredState.StateID ) ) {
				return false;
			}
		}

		return true;
	}

	private void JumpToEndOfAnimations() {
		m_triggered = true;
		foreach( var anim in m_animations ) {
			// IndexOf returns the first match, so a duplicated Animation always uses the first
			// entry's clip.
			int i = m_animations.IndexOf( anim );
			// A missing or empty clip entry falls back to the component's default clip.
			string clip = m_animationClips.Count > i && m_animationClips[i] != string.Empty ? m_animationClips[i] : anim.clip.name;
			anim.Play( clip );

			// Sampling at normalizedTime 1 and then disabling poses the objects on the last frame
			// without playing.
			anim[clip].normalizedTime = 1f;
			anim[clip].enabled = true;

			anim.Sample();

			anim[clip].enabled = false;
		}
	}

	/// <summary>
	/// Input stays blocked through the delay and until every animation stops. It is released before
	/// the resulting state is set.
	/// </summary>
	private IEnumerator PlayAnim() {
		m_controller.GameMenuScript.CloseUI();
		m_controller.GameMenuScript.EscapeButtonBlocked = true;
		m_controller.GameMenuScript.m_DialogInputblocker.enabled = true;

		m_animating = true;
		yield return new WaitForSeconds( m_animationDelay );

		for( int i = 0; i < m_animations.Count; i++ ) {
			if( m_animationClips.Count > i && m_animationClips[i] != string.Empty ) {
				m_animations[i].Play( m_animationClips[i] );
			}
			else {
				m_animations[i].Play();
			}
		}

		// Waits on each animation in turn, so the total wait equals the longest one.
		foreach( var anim in m_animations ) {
			while( anim.isPlaying ) {
				yield return null;
			}
		}

		m_controller.GameMenuScript.EscapeButtonBlocked = false;
		m_controller.GameMenuScript.m_DialogInputblocker.enabled = false;

		// StateID 0 means there is no resulting state.
		if( m_resultingState.StateID != 0 ) {
			m_controller.Model.SetStateActive( m_resultingState.StateID );
		}

		m_animating = false;
	}

	private void OnDisable() {
		// If deactivated before animation is finished, set the resulting state anyway, because the animation shall have been played through.
		// We need this case because we cannot know about deactivation beforehand in the Awake method.
		// I.e. if somebody deactivates the object being played, make sure the new state is being set.
		if( m_animating && m_resultingState.StateID != 0 ) {
			m_controller.Model.SetStateActive( m_resultingState.StateID );
		}
		// The stopped animation no longer blocks the input.
		if( m_animating ) {
			m_controller.GameMenuScript.EscapeButtonBlocked = false;
			m_controller.GameMenuScript.m_DialogInputblocker.enabled = false;
		}
	}

	private void OnDestroy() {
		// If destroyed before animation is finished, set the resulting state anyway, because the animation shall have been played through.
		// We need this case because we cannot know about destroying beforehand in the Awake method.
		// I.e. if somebody destroys the object being played, make sure the new state is being set.
		OnDisable();
	}
}
