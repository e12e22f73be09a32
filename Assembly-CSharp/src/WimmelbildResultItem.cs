/*
 * Checks the game model every frame. Once the collect-on state is active and the resulting state
 * is not, it shows a collect animation, then adds the configured item and activates the resulting
 * state. OnDestroy grants the same reward if the object is destroyed while the animation is still
 * playing.
 */
using UnityEngine;
using System.Collections;

public class WimmelbildResultItem : MonoBehaviour
{
    [SerializeField] private GameState m_collectOnState;
    [SerializeField] private Animation m_collectAnimation;
    [SerializeField] private GameState m_resultingState;
    [SerializeField] private int m_resultingItemID = -1;

    private MONController m_controller;
    private bool m_collecting;
    
    public void Awake()
    {
        m_controller = MONController.Instance;
        // Kept hidden until Collect activates it.
        m_collectAnimation.gameObject.SetActive(false);
    }

    public void Update()
    {
        if (m_controller != null && !m_collecting && m_controller.Model.StateActive(m_collectOnState.StateID))
        {
            // A StateID of 0 means there is no resulting state; otherwise an already active result
            // blocks a repeat collection.
            if (m_resultingState.StateID == 0 || (m_resultingState.StateID != 0 && !m_controller.Model.StateActive(m_resultingState.StateID)))
            {
                // Set before starting the coroutine, so later frames can't start a second
                // collection.
                m_collecting = true;
                StartCoroutine(Collect());
            }
        }
    }

    private IEnumerator Collect()
    {
        m_collectAnimation.gameObject.SetActive(true);
        // Waits one frame after activation before polling isPlaying.
        yield return null;

        while (m_collectAnimation.isPlaying)
        {
            yield return null;
        }

        m_controller.Model.AddItem(m_resultingItemID);
        if (m_resultingState.StateID != 0)
        {
            m_controller.Model.SetStateActive(m_resultingState.StateID);
        }
    }

    public void OnDestroy()
    {
        // Ensure item is added
        if (m_collectAnimation.isPlaying)
        {
            m_controller.Model.AddItem(m_resultingItemID);
            if (m_resultingState.StateID != 0)
            {
                m_controller.Model.SetStateActive(m_resultingState.StateID);
            }
        }
    }
}
