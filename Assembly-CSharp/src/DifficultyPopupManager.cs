/*
 * Lets the player pick a difficulty: on wake the toggle whose list index equals the stored
 * Difficulty cast to int is switched on, so toggle order must follow the enum. Each toggle change
 * goes to the controller, and the matching background inlay is highlighted. Accept either starts
 * the game, when the controller's StartOnDifficultyAccept flag asks for it, or plays the Leave
 * animation and then dequeues the object group.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DifficultyPopupManager : MonoBehaviour
{
	#region fields
	
	[SerializeField]
	private List<UISprite> m_backgroundsBody;
	
	[SerializeField]
	private List<UIToggle> m_difficultyToggleGroup;
	
	[SerializeField]
	private GameObject m_acceptButton;
	
	
	private MONController m_controller;
	
	#endregion
	#region methods
	
	private void Awake()
	{
		m_controller = MONController.Instance;
		
		DIContainer.ObjectHandler.EnqueueObject(gameObject, 0, false);
		
		// Set default difficulty level
		if (DIContainer.PlayerPrefs.Difficulty == Difficulty.None)
		{
			DIContainer.PlayerPrefs.Difficulty = Difficulty.Easy;
			// The controller may be missing, so the stored default is written even when no
			// controller is told.
			if (m_controller != null)
			{
				m_controller.ChangeDifficulty(Difficulty.Easy, false);
			}
		}
		
		// Set the UIToggle to the current difficulty level
		m_difficultyToggleGroup[(int)DIContainer.PlayerPrefs.Difficulty].value = true;
		
		
		GetComponent<Animation>().Play();
		
		RefreshBackgrounds();
		
		// only enable button if the user has selected a difficulty before
		m_acceptButton.SetActive(DIContainer.PlayerPrefs.Difficulty != Difficulty.None);
	}
	
	public void OnChangeDifficultyLevel()
	{
		for (int i = 0; i < m_difficultyToggleGroup.Count; i++)
		{
			// Acts only on a toggle that is on and differs from the stored difficulty, so the
			// toggle that is already selected plays no sound and changes nothing.
			if (m_difficultyToggleGroup[i].value && (int)DIContainer.PlayerPrefs.Difficulty != i)
			{
				DIContainer.AudioManager.PlaySound(AudioID.sfx_ui_button_clicked, "Startscreen");
				
				if (m_controller != null)
				{
					m_controller.ChangeDifficulty((Difficulty)i, false);
				}
				
				m_acceptButton.SetActive(true);
				
				RefreshBackgrounds();
			}
		}
	}
	
	private void RefreshBackgrounds()
	{
		for (int i = 0; i < m_backgroundsBody.Count; i++)
		{
			// Exactly one inlay is highlighted: the one at the index equal to the stored
			// difficulty, for example index 0 when that value casts to 0.
			m_backgroundsBody[i].spriteName = i == (int)DIContainer.PlayerPrefs.Difficulty ? "Inlay_Hover" : "Inlay_Body";
		}
	}
	
	public void Accept()
	{
		if (m_controller.StartOnDifficultyAccept)
		{
			// Copies the current profile into the model before initializing, then clears the flag
			// so the game is not started a second time.
			m_controller.Model.CurrentProfile = DIContainer.PlayerPrefs.CurrentProfile;
			
			m_controller.InitializeGame();
			
			m_controller.StartOnDifficultyAccept = false;
		}
		else
		{
			QuitDifficultyScreen();
		}
	}
	
	public void QuitDifficultyScreen()
	{
		DIContainer.AudioManager.PlaySound(AudioID.sfx_ui_button_clicked, "Startscreen");
		
		// Clearing the flag means a later Accept closes the popup rather than starting a game,
		// unless the flag is set again.
		m_controller.StartOnDifficultyAccept = false;
		
		StartCoroutine(Quitting());
	}
	
	private IEnumerator Quitting()
	{
		GetComponent<Animation>().Play("Leave");
		
		// Dequeuing waits until the Leave animation has finished, so the popup is not removed
		// mid-animation.
		while (GetComponent<Animation>().isPlaying)
		{
			yield return null;
		}
		
		DIContainer.ObjectHandler.DequeueObjectGroup();
	}
	
	#endregion
}
