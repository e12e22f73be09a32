using UnityEngine;

/// <summary>
/// Base of the minigames: back and skip through the in-game menu, the finish state set when solved or skipped.
/// </summary>
public class MinigameManager : MonoBehaviour {
	[SerializeField] private GameState m_setStateOnFinish;
	[SerializeField] private LocationChanger m_exitor;

	protected MONController m_controller;
	private bool m_finishShown;

	protected void Initialize() {
		m_controller = MONController.Instance;
	}

	/// <summary>
	/// Called when the minigame is solved: sound, toaster, finish state; the minigame UI and the back button go.
	/// Only once, so that a finished minigame that is left (OnDestroy) doesn't finish again.
	/// </summary>
	protected void ShowFinish() {
		// Without a controller, nothing happens and the flag stays unset, so a later call can
		// still finish.
		if( m_finishShown || m_controller == null ) {
			return;
		}
		m_finishShown = true;

		DIContainer.AudioManager.PlaySound( AudioID.sfx_task_completed, "MinigameManager" );
		m_controller.GameMenuScript.ShowToasterMessage( "Menu_MinigameFinished" );
		m_controller.Model.SetStateActive( m_setStateOnFinish.StateID );
		m_controller.GameMenuScript.HideMinigameUI();
		m_controller.GameMenuScript.HideBackButton();
	}

	public void SkipMinigame() {
		// Skipping runs the same finish as solving, including setting the finish state.
		ShowFinish();
	}

	public void ExitMinigame() {
		if( m_controller != null ) {
			// m_exitor must be set; leaving goes to its target room.
			m_controller.ChangeLocation( m_exitor.TargetRoom, true );
		}
	}
}
