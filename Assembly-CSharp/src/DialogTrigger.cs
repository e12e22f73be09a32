using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Starts its dialog when all its show states and not all its hide states are active; the dialog sets its first hide state when done.
/// </summary>
public class DialogTrigger : MonoBehaviour
{
    [SerializeField]
    private DialogID m_dialog;

    [SerializeField]
    private List<GameState> m_showStates;

    [SerializeField]
    private List<GameState> m_hideStates;

    private MONController m_controller;

    public DialogID Dialog
    {
        get { return m_dialog; }
    }

    public List<int> ShowStates
    {
        // Each get builds a new list of IDs, so changes to it do not reach the serialized states.
        get { return m_showStates.ConvertAll(state => state.StateID); }
    }

    public List<int> HideStates
    {
        get { return m_hideStates.ConvertAll(state => state.StateID); }
    }

    private void Awake()
    {
        m_controller = MONController.Instance;
    }

    private void Update()
    {
        // No dialog starts while another is active or the screen is black.
        if (Triggering() && !m_controller.DialogActive && !DIContainer.TransitionManager.IsBlackScreen)
        {
            m_controller.StartDialog(m_dialog);
        }
    }

    public bool Triggering()
    {
        // Without a controller this is always false.
        return m_controller != null && m_controller.ObjectActive(ShowStates, HideStates);
    }
}
