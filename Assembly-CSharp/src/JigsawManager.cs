/*
 * Runs the jigsaw minigame on top of MinigameManager. Gesture events from the multitouch service
 * let the player drag pieces and tap to rotate them, but only once the configured game state
 * unlocks the puzzle and until it is finished. After each drop or rotation the manager checks the
 * pieces. Without solution sets, every piece must sit on its own target; with sets, every piece
 * must sit on a distinct target of one set. A solved board locks all pieces onto their targets and
 * shows the finish.
 */
using UnityEngine;
using System.Collections.Generic;

public class JigsawManager : MinigameManager
{
    [SerializeField]
    private Transform m_elementFolder;

    [SerializeField]
    private GameState m_unlockOnState;

    [SerializeField]
    private float m_lockDistance = 20;

    private List<JigsawSolutionSet> m_possibleSolutions;

    private List<GameObject> m_elements;

    private GameObject m_dragObject = null;

    private int m_dragObjectDepthOrigin;

    private bool m_finished = false;

    private bool m_unlocked = false;

    private void Awake()
    {
        Initialize();

        // Subscribed here and removed in OnDestroy, so the service stops calling a destroyed
        // manager.
        DIContainer.MultitouchGestureService.OnStartDrag += OnStartDrag;
        DIContainer.MultitouchGestureService.OnDrag += OnDrag;
        DIContainer.MultitouchGestureService.OnStopDrag += OnStopDrag;
        DIContainer.MultitouchGestureService.OnTap += OnTap;

        m_elements = new List<GameObject>();
        // Only direct children of the folder count as pieces, and each must carry a JigsawElement.
        foreach (Transform element in m_elementFolder)
        {
            m_elements.Add(element.gameObject);
        }

        m_possibleSolutions = new List<JigsawSolutionSet>();
        // Solution sets are read from components on this same object; with none, every piece just
        // needs a distinct target of its own.
        m_possibleSolutions.AddRange(base.GetComponents<JigsawSolutionSet>());
    }

    private void Start()
    {
        if (m_controller != null)
        {
            m_controller.GameMenuScript.ShowBackButton(ExitMinigame);
        }
    }

    private void Update()
    {
        // When no MONController exists, this manager updates the dependency container itself.
        if (MONController.Instance == null)
            DIContainer.Update();

        if (m_unlocked)
        {
            return;
        }

        // Without a controller the puzzle never unlocks, so drag and tap input stays ignored.
        if (m_controller == null)
        {
            return;
        }

        // A state ID of 0 unlocks at once; otherwise the puzzle waits until that state is active.
        // Either way the skip control is shown exactly once.
        if (m_unlockOnState.StateID == 0 || m_controller.Model.StateActive(m_unlockOnState.StateID))
        {
            m_unlocked = true;
            m_controller.GameMenuScript.ShowMinigameUI(SkipMinigame);
        }
    }

    private void OnStartDrag(Vector2 startPos)
    {
        if (m_finished || !m_unlocked)
        {
            return;
        }

        // The raycast writes straight into m_dragObject, so a hit on anything that is not a piece
        // must be cleared again.
        if (DIContainer.RayCaster.GetGameObjectAtMouse(out m_dragObject))
        {
            if (m_dragObject.GetComponent<JigsawElement>() == null)
            {
                m_dragObject = null;
                return;
            }

            m_dragObjectDepthOrigin = m_dragObject.GetComponentInChildren<UISprite>().depth;
            // Raises the sprite by 10 depth levels so the dragged piece draws above its
            // neighbours; the old depth is restored on drop.
            m_dragObject.GetComponentInChildren<UISprite>().depth += 10;
        }
    }

    private void OnDrag(Vector2 newPos, Vector2 delta)
    {
        if (m_dragObject != null)
        {
            // Follows the pointer in world x and y through the camera ray origin, keeping the
            // piece's own z.
            Vector3 RayOrigin = Camera.main.ScreenPointToRay(Input.mousePosition).origin;
            m_dragObject.transform.position = new Vector3(RayOrigin.x, RayOrigin.y, m_dragObject.transform.position.z);
        }
    }

    private void OnStopDrag(Vector2 startPos,Vector2 endPos,float duration)
    {
        if (m_dragObject != null)
        {
            m_dragObject.GetComponent<BoxCollider>().enabled = true;
            m_dragObject.GetComponentInChildren<UISprite>().depth = m_dragObjectDepthOrigin;
            // The check may send the dropped piece back to its start if it lies outside the field.
            this.CheckElements();
            m_dragObject = null;
        }
    }

    private void OnTap(Vector2 position)
    {
        if (m_finished || !m_unlocked)
        {
            return;
        }

        GameObject selected;
        if (DIContainer.RayCaster.GetGameObjectAtMouse(out selected))
        {
            if (selected.GetComponent<JigsawElement>() != null)
            {
                selected.GetComponent<JigsawElement>().Rotate();
                this.CheckElements();
            }
        }
    }

    private void CheckElements()
    {
        bool minigameDone = true;

        //If there are no solutionSets, use all elements as one solution
        if (m_possibleSolutions.Count == 0)
        {
            minigameDone = this.CheckWithoutSets();
        }
        else//with sets
        {
            minigameDone = this.CheckWithSets();
        }

        if (minigameDone)
        {
            m_finished = true;

            Debug.Log("MinigameDone");

            // Each piece snaps to the target it matched in the successful check.
            foreach (GameObject element in m_elements)
            {
                element.GetComponent<JigsawElement>().LockIn();
            }

            ShowFinish();
        }
    }

    private bool CheckWithoutSets()
    {
        List<Transform> checkTargets = new List<Transform>();
        foreach (GameObject element in m_elements)
        {
            // CheckPosition also resets a piece lying outside the field. Because this loop returns
            // at the first failure, later pieces are neither checked nor reset in that pass.
            Transform target = element.GetComponent<JigsawElement>().CheckPosition(m_lockDistance);

            if (target != null)
            {
                // Two pieces on the same target fail the board; for example, pieces at A, A and B
                // give false at the second A.
                if (checkTargets.Contains(target))
                {
                    return false;
                }
                checkTargets.Add(target);
            }
            else
            {
                return false;
            }
        }
        // With no pieces at all this is true at once.
        return true;
    }

    private bool CheckWithSets()
    {
        foreach (JigsawSolutionSet set in m_possibleSolutions)
        {
            bool setAccpted = true;
            List<Transform> checkTargets = new List<Transform>();
            // Unlike the check without sets, every piece is checked for every set even after a
            // failure, so out-of-field pieces are always reset. The accepting set returns
            // immediately, leaving each piece's remembered target from that set's pass for LockIn.
            foreach (GameObject element in m_elements)
            {
                Transform target = element.GetComponent<JigsawElement>().CheckPosition(m_lockDistance);

                if (target != null)
                {
                    // A piece on a target already taken, or on a target outside the current set,
                    // rejects this set.
                    if (checkTargets.Contains(target) || !set.Contains(target))
                    {
                        setAccpted = false;
                    }
                    else
                    {
                        checkTargets.Add(target);
                    }
                }
                else
                {
                    setAccpted = false;
                }
            }

            if (setAccpted)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns every piece to its start pose; m_finished keeps its value.
    /// </summary>
    public void Reset()
    {
        foreach (GameObject element in m_elements)
        {
            element.GetComponent<JigsawElement>().Reset();
        }
    }

    public void OnDestroy()
    {
        DIContainer.MultitouchGestureService.OnStartDrag -= OnStartDrag;
        DIContainer.MultitouchGestureService.OnDrag -= OnDrag;
        DIContainer.MultitouchGestureService.OnStopDrag -= OnStopDrag;
        DIContainer.MultitouchGestureService.OnTap -= OnTap;
    }
}
