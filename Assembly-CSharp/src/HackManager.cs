/*
 * Runs a series of camera-hack boards as one minigame and shows the first unfinished board that is
 * inactive. Start hooks the back and skip buttons into the controller's menu. Update walks the
 * boards each frame until all are finished, then calls ShowFinish once.
 */
using System.Collections.Generic;
using UnityEngine;

public class HackManager : MinigameManager
{
	// Use this for initialization
	void Awake ()
	{
		this.Initialize();
	}

	void Start()
	{
		if (m_controller != null)
		{
			m_controller.GameMenuScript.ShowBackButton(this.ExitMinigame);	
			m_controller.GameMenuScript.ShowMinigameUI(SkipMinigame);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (this.m_finished)
		{
			return;
		}
			
		// Starts out assuming the game is finished. The loop clears this and stops at the first
		// unfinished board, and each finished board is hidden along with the hint at the same
		// index.
		this.m_finished = true;
		bool firstboard = true;
		int counter = 0;
		foreach(CamHackManager camHackManager in this.m_hackManagers)
		{
			if (camHackManager.Finished && camHackManager.gameObject.activeSelf)
			{
				camHackManager.gameObject.SetActive(false);
                this.m_boardsLeftHints[counter].SetActive(false);
			}

			if (firstboard && !camHackManager.Finished && !camHackManager.gameObject.activeSelf)
			{
				firstboard = false;
				camHackManager.gameObject.SetActive(true);
			}
			++counter;

			if (!camHackManager.Finished)
			{
				this.m_finished = false;
				break;
			}
		}
		

		if (this.m_finished)
		{
			ShowFinish();
		}
	}

	public void Reset()
	{
		foreach(CamHackManager camHackManager in this.m_hackManagers)
		{
			camHackManager.Reset();
		}
	}

	[SerializeField]
	private List<CamHackManager> m_hackManagers;
    [SerializeField]
    private List<GameObject> m_boardsLeftHints;

	private bool m_finished;
}
