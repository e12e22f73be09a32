/*
 * Waits until every state in a list of result states is active, then plays optional animations and
 * sets a finish state. Update polls the model each frame; once all states are active it sets
 * m_finished and starts PlayAnims. PlayAnims activates each animation object, waits for the
 * longest clip and then sets m_setStateOnFinish. The public properties expose the configuration,
 * including the comment fields that MousePointerManager shows on click. If the component is
 * disabled while the animation runs, OnDisable still sets the finish state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MultiCombinator : ChangeCursorScript {

    /// <summary>
    /// Pairs by index with m_resultingStates: Update loops over this list's count and reads the
    /// state at the same index, so m_resultingStates needs at least as many entries.
    /// </summary>
    [SerializeField]
    private List<int> m_combinedWithItemIDs;

    [SerializeField]
    private List<GameState> m_resultingStates;

    [SerializeField]
    private string m_newsBannerMessage = "insertLocaIdentHere";

    [SerializeField]
    private GameState m_setStateOnFinish;

    [SerializeField]
    private Characters m_commentCharacter;

    [SerializeField]
    private float m_commentDuration = 4;

    [SerializeField]
    private List<GameObject> m_animObjects;

    [SerializeField]
    private LocationChanger m_locationChanger;

    /// <summary>
    /// True from the start of PlayAnims until it sets the finish state; OnDisable reads it.
    /// </summary>
    private bool m_animating;
    private bool m_finished;
    private MONController m_controller;

    public List<int> CombineIDs {
        get {
            return m_combinedWithItemIDs;
        }
    }

    public List<GameState> ResultingStates {
        get {
            return m_resultingStates;
        }
    }

    public Characters CommentCharacter {
        get {
            return m_commentCharacter;
        }
    }

    public string NewsBannerMessage {
        get {
            return m_newsBannerMessage;
        }
    }

    public float CommentDuration {
        get {
            return m_commentDuration;
        }
    }

    public List<GameObject> AnimObjects {
        get {
            return m_animObjects;
        }
    }

    public LocationChanger LocationChanger {
        get {
            return m_locationChanger;
        }
    }

    public void Awake() {
        m_controller = MONController.Instance;
        // If the finish state is already active at load, the component is disabled so Update never
        // runs; OnDisable then does nothing because no animation is running.
        if (m_controller != null && m_controller.Model.StateActive(m_setStateOnFinish.StateID)) {
            enabled = false;
        }
    }

    private void Update() {
        if (m_controller == null || m_finished) {
            return;
        }
        // An empty ID list leaves this true, so the sequence starts on the first frame. With
        // states A and B where only A is active, the result is false, and no early exit is needed.
        bool fullCombined = true;
        for (int i = 0; i < m_combinedWithItemIDs.Count; i++) {
            if (!m_controller.Model.StateActive(m_resultingStates[i].StateID)) {
                fullCombined = false;
            }
        }
        if (fullCombined) {
            // Set before starting the coroutine so the sequence starts only once.
            m_finished = true;
            StartCoroutine(PlayAnims());
        }
    }

    private IEnumerator PlayAnims() {
        m_animating = true;
        // With no animation objects the finish state is set on the same frame, without waiting.
        if (m_animObjects.Count > 0) {
            float longestAnimTime = 0;
            foreach (GameObject animObject in m_animObjects) {
                animObject.SetActive(true);
                Animation combAnim = animObject.GetComponent<Animation>();
                if (combAnim != null) {
                    combAnim.Play();
                    // Only objects with an Animation count toward the wait: clips of 1.5 and 2.0
                    // seconds give a 2.0 second wait.
                    longestAnimTime = Mathf.Max(longestAnimTime, combAnim.clip.length);
                }
            }
            yield return new WaitForSeconds(longestAnimTime);
        }
        // A StateID of 0 means no finish state is configured.
        if (m_setStateOnFinish.StateID != 0) {
            m_controller.Model.SetStateActive(m_setStateOnFinish.StateID);
        }
        m_animating = false;
    }

    private void OnDisable() {
        // If the component is disabled while PlayAnims is still waiting, the finish state is set
        // here instead.
        if (m_animating && m_setStateOnFinish.StateID != 0) {
            m_controller.Model.SetStateActive(m_setStateOnFinish.StateID);
        }
    }
}
