/*
 * Waits for a required state while the screen is not black, then fires once. On the
 * C5k_L10d_MarienBridge location it changes to the newspaper location; anywhere else it fades to
 * black and loads the Credits scene additively.
 */
using System.Collections;
using UnityEngine;

public class EndGameTrigger : MonoBehaviour {
	[SerializeField]
	private GameState m_requiredState;

    private bool m_triggered = false;
    private MONController m_controller;
    
	private void Awake()
	{
        m_controller = MONController.Instance;
	}

	private void Update()
	{
        if (m_triggered)
            return;

        if (!DIContainer.TransitionManager.IsBlackScreen && Triggering())
        {
            if (m_controller != null && m_controller.Model.CurrentLocation == Location.C5k_L10d_MarienBridge)
            {
                StartCoroutine(ShowNewsPaper());
            }
            else
            {
                StartCoroutine(ShowCredits());
            }
        }
	}

	public bool Triggering()
	{
		if(m_controller == null)
			return false;
		
		if(!m_controller.Model.StateActive(m_requiredState.StateID))
			return false;

        return true;
	}

    public IEnumerator ShowNewsPaper()
    {
        m_triggered = true;
        m_controller.ChangeLocation(Location.C5k_L10f_Newspaper, true, 2f, true);
        yield break;
    }

    public IEnumerator ShowCredits()
    {
        // The flag is set first so Update starts this only once. The Credits scene loads only
        // after the fade has finished.
        m_triggered = true;
        DIContainer.TransitionManager.FadeToBlack(true, 2f);

        while (DIContainer.TransitionManager.IsFading())
        {
            yield return null;
        }

        Application.LoadLevelAdditive("Credits");
    }
}
