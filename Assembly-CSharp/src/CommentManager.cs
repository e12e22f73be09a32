/*
 * Shows a character comment once per instance when a configured state becomes active, and
 * deactivates itself on load if its seen state is already active. Update polls the model until the
 * screen is not black, then Show passes the loca ident, character, seen-state ID and duration to
 * the game menu.
 */
using UnityEngine;


public class CommentManager : MonoBehaviour {
	
	[SerializeField]
	private Characters m_character;
    [SerializeField]
    private string m_commentLocaIdent;
    [SerializeField]
    private float m_commentDuration = 4.0f;
	[SerializeField]
	private GameState m_triggerOnState;
    [SerializeField]
    private GameState m_setStateOnSeen;

    private bool m_triggered = false;
    
    private MONController m_controller;

	
	public void Awake()
	{
        m_controller = MONController.Instance;

        // The object is hidden only when a character is set, a controller exists, the seen-state
        // ID is nonzero and that state is already active.
        if(m_character != Characters.None && m_controller != null && m_setStateOnSeen.StateID != 0)
        {
            if(m_controller.Model.StateActive(m_setStateOnSeen.StateID))
            {
                gameObject.SetActive(false);
            }
        }
	}

	public void Update()
	{
        // A trigger state ID of 0 disables the automatic trigger, but Show can still be called
        // directly.
        if (m_controller == null || m_triggered || m_triggerOnState.StateID == 0)
            return;

		if(!DIContainer.TransitionManager.IsBlackScreen && m_controller.Model.StateActive(m_triggerOnState.StateID))
		{
            Show();
		}
	}

    public void Show()
    {
        // The flag is set before the menu check, so Update never calls Show again even when
        // GameMenuScript is missing.
        m_triggered = true;
        if (m_controller != null && m_controller.GameMenuScript != null)
        {
            m_controller.GameMenuScript.ShowComment(m_commentLocaIdent, m_character, m_setStateOnSeen.StateID, m_commentDuration);
        }
    }
}
