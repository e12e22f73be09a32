using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class is an enhanced version of AnimationTrigger which enables to react on required states
/// and set resulting states as well as execute corresponding actions.
/// </summary>
public class ActionStateTrigger : MonoBehaviour {

	[SerializeField] protected List<GameState> m_requiredStates;
	[SerializeField] protected List<GameState> m_resultingStates;
	[SerializeField] protected GameState m_dontTriggerIfState;

	// Add here actions
	public List<EventDelegate> m_executedActions = new List<EventDelegate>();

	protected MONController m_controller;

	/// <summary>
	/// Never reset, so the actions and resulting states run at most once for each instance.
	/// </summary>
	private bool m_triggered;

	public virtual void Awake() {
		m_controller = MONController.Instance;
		if( m_controller == null ) {
			Debug.LogWarning( "m_controller is null" );
			Destroy( gameObject );
			return;
		}

		// If the blocking state is already active on load, the trigger destroys itself before it
		// can fire.
		if( m_dontTriggerIfState != null && m_controller.Model.StateActive( m_dontTriggerIfState.StateID ) ) {
			Destroy( gameObject );
		}
	}

	public virtual void Update() {
		if( !m_triggered ) {
			if( Triggering() ) {
				m_triggered = true;
				// Actions run before the resulting states are set, so they still see the model
				// without this trigger's states.
				EventDelegate.Execute( m_executedActions );

				// Activate all given states
				if( m_resultingStates != null && m_resultingStates.Count > 0 ) {
					foreach( var resultingState in m_resultingStates ) {
						m_controller.Model.SetStateActive( resultingState.StateID );
					}
				}
			}
		}
	}

	/// <summary>
	/// Checks if all required states are active. But just if there are any required states.
	/// </summary>
	/// <returns></returns>
	protected virtual bool Triggering() {
		// No required states = skip triggering cond.
		if( m_requiredStates != null && m_requiredStates.Count > 0 ) {
			// Every required state must be active. A null or empty list fires on the first Update.
			foreach( var requiredState in m_requiredStates ) {
				if( !m_controller.Model.StateActive( requiredState.StateID ) ) {
					return false;
				}
			}
		}

		// All checks are fine
		return true;
	}
}
