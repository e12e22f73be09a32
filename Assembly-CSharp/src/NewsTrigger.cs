/*
 * Shows a toaster message once all required states are active, then switches its object off on the
 * next frame. Objects whose message is "none", or whose deactivate state is already active, switch
 * themselves off in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewsTrigger : MonoBehaviour {

    [SerializeField]
    private string m_messageLocaIdent = "none";

    [SerializeField]
    private List<GameState> m_requiredStates;

    [SerializeField]
    private GameState m_deactivateOnState;

    private bool m_triggered = false;

    private MONController m_controller;

    public void Awake() {
        m_controller = MONController.Instance;
        if (m_messageLocaIdent == "none" || (m_controller!= null && m_controller.Model.StateActive(m_deactivateOnState.StateID))) {
            m_triggered = true;
            gameObject.SetActive(false);
        }
    }

    public void Update() {
        // This also handles the frame after the message: once m_triggered is set, the next Update
        // deactivates the object.
        if (m_controller == null || m_triggered) {
            gameObject.SetActive(false);
            return;
        }
        if (Triggering()) {
            Debug.Log("Triggering message: " + m_messageLocaIdent);
            m_triggered = true;
            m_controller.GameMenuScript.ShowToasterMessage(m_messageLocaIdent);
        }
    }

    private bool Triggering() {
        // An empty list returns true, so the message shows on the first Update.
        foreach (GameState gameState in m_requiredStates) {
            if (!m_controller.Model.StateActive(gameState.StateID)) {
                return false;
            }
        }
        return true;
    }
}
