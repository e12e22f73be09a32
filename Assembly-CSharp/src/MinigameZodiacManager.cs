/*
 * Runs a zodiac minigame made of MinigameXManager puzzles and finishes when all report Finished or
 * the player skips. Start wires the back button to the exit LocationChanger's target room and, in
 * M5b_C3j_L8a_Zodiac, restores finished status from the finish state. Update opens the minigame UI
 * once, then polls the puzzles each frame; finishing plays a sound, shows a toast and sets the
 * finish state.
 */
using System.Collections.Generic;
using UnityEngine;

public class MinigameZodiacManager : MonoBehaviour {
	[SerializeField] private List<MinigameXManager> m_swapMGs;
	private bool m_finished;
	private MONController m_controller;

	[SerializeField] private GameState m_setStateOnFinish;
	[SerializeField] private LocationChanger m_exitor;
	private bool m_opened;

	public void Awake() {
		m_controller = MONController.Instance;
	}

	private void Start() {
		if( m_controller != null ) {
			m_controller.GameMenuScript.ShowBackButton( ExitMinigame );
			if( m_controller.Model.CurrentLocation == Location.M5b_C3j_L8a_Zodiac ) {
				m_finished = m_controller.Model.StateActive( m_setStateOnFinish.StateID );
			}
		}
	}

	public void Update() {
		if( m_finished ) {
			return;
		}
		if( !m_opened && m_controller != null ) {
			// Outside M5a_C2j_L5b_Zodiac the UI opens on the first frame; there it waits for state
			// 10001.
			if( m_controller.Model.CurrentLocation != Location.M5a_C2j_L5b_Zodiac || m_controller.Model.StateActive( 10001 ) ) {
				m_opened = true;
				m_controller.GameMenuScript.ShowMinigameUI( SkipMinigame );
			}
		}


		if( !m_finished ) {
			// Check if all puzzles finished
			bool isComplete = true;
			// An empty puzzle list counts as complete, so the game finishes on the first Update.
			foreach( var mg in m_swapMGs ) {
				if( !mg.Finished ) {
					isComplete = false;
					break;
				}
			}

			m_finished = isComplete;

			if( m_finished ) {
				FinishZodiacMinigame();
			}
		}
	}

	/// <summary>
	/// Called when the overall zodiac minigame is finished.
	/// </summary>
	private void FinishZodiacMinigame() {
		Debug.Log( "Zodiac minigame finished!" );

		if( m_controller != null ) {
			// Only M5b_C3j_L8a_Zodiac also sets state 30114 and hides the minigame UI; elsewhere
			// the back button is hidden instead.
			if( m_controller.Model.CurrentLocation == Location.M5b_C3j_L8a_Zodiac ) {
				m_controller.Model.SetStateActive( 30114 );
				FinishRoutine();
				m_controller.GameMenuScript.HideMinigameUI();
			}
			else {
				m_controller.GameMenuScript.HideBackButton();
				FinishRoutine();
			}
		}
	}

	private void FinishRoutine() {
		DIContainer.AudioManager.PlaySound( AudioID.sfx_task_completed, "MinigameManager" );
		m_controller.GameMenuScript.ShowToasterMessage( "Menu_MinigameFinished" );
		m_controller.Model.SetStateActive( m_setStateOnFinish.StateID );
	}

	public void SkipMinigame() {
		m_finished = true;
		FinishZodiacMinigame();
	}

	public void ExitMinigame() {
		if( m_controller != null ) {
			m_controller.ChangeLocation( m_exitor.TargetRoom, true );
		}
	}
}
