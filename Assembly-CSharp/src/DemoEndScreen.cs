/*
 * Opens a demo-end popup once the end state becomes active, and quits the application from its
 * Continue button.
 */
using UnityEngine;

public class DemoEndScreen : MonoBehaviour {
	[SerializeField]
	private GameObject m_chapterTransition;
	[SerializeField]
	private GameObject m_demoEndPopup;
	[SerializeField]
	private GameState m_endState;


    private bool m_triggered = false;
    private MONController m_controller;
	
	private void Awake()
	{
        m_controller = MONController.Instance;
		// Unity defers the destruction to the end of the frame, so m_controller is still assigned
		// before it happens.
		Destroy(gameObject);
	}

    private void Update()
    {
        if (m_controller == null || m_triggered)
            return;

        if (m_controller.Model.StateActive(m_endState.StateID))
        {
            m_triggered = true;
            OpenDemoPopup();
        }
    }

	private void OpenDemoPopup()
	{
		m_demoEndPopup.SetActive(true);
		m_demoEndPopup.GetComponent<Animation>().Play("Enter");
	}

	public void Continue()
	{
        Application.Quit();
	}
}
