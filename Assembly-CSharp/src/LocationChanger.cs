/*
 * Scene exit that moves the player to another Location and shows a direction arrow rotated to
 * match its cursor. Initialize rotates the arrows, or, for the Inspect cursor, hides the arrow or
 * the target animation and shows the sparkle effect. Update can trigger the move by itself once a
 * configured game state is active. It also keeps the target animation visible only on Easy while
 * any HideObjectOnState on the same object is active.
 */
using UnityEngine;
using System.Collections;

public class LocationChanger : ChangeCursorScript 
{
    [SerializeField]
    private Location m_targetRoom;

    [SerializeField]
    private GameState m_autoTriggerOnState;

    [SerializeField]
    private AudioID m_footSteps;

    [SerializeField]
    private GameObject m_fxSparkle;

    [SerializeField]
    private Transform m_arrows;

    [SerializeField]
    private Animation m_targetAnimation;
    
    [SerializeField]
    private bool m_randomDelay;
    
    [SerializeField]
    private float m_fadeDuration = -1f;
    

    public Location TargetRoom
    {
        get { return m_targetRoom; }
    }

    public AudioID FootSteps
    {
        get { return m_footSteps; }
    }

    MONController m_controller;

    bool m_triggering = false;

    void Awake()
    {
        Initialize();
    }

    protected void Initialize()
    {
        m_controller = MONController.Instance;
        // Rotations are about the z axis. Left is the identity, Right is 180 degrees, Down is +90
        // and Up is -90, since 0.7 is close to the sine and cosine of 45 degrees.
        if (m_arrows != null)
        {
            switch (TargetCursor)
            {                
                case Cursors.Direction_Down:
                    m_arrows.localRotation = new Quaternion(0, 0, 0.7f, 0.7f);
                    break;
                case Cursors.Direction_Left:
                    m_arrows.localRotation = new Quaternion(0, 0, 0, 1.0f);
                    break;
                case Cursors.Direction_Right:
                    m_arrows.localRotation = new Quaternion(0, 0, 1, 0);
                    break;
                case Cursors.Direction_Up:
                    m_arrows.localRotation = new Quaternion(0, 0, -0.7f, 0.7f);
                    break;
                case Cursors.Inspect:
                    if (m_targetAnimation != null)
                    {
                        m_targetAnimation.gameObject.SetActive(false);
                    }
                    else
                    {
                        m_arrows.gameObject.SetActive(false);
                    }
                    if (m_fxSparkle != null)
                    {
                        m_fxSparkle.SetActive(true);
                    }
                    break;
                default:
                    Debug.LogError("Invalid target cursor selected for location changer to " + TargetRoom);
                    break;
            }
        }
    }

    void Start()
    {
        // The animation starts only when there is no arrow or the arrow is visible in the
        // hierarchy. The random delay falls between zero and one clip length, which offsets the
        // start from other changers.
        if (m_targetAnimation != null && (m_arrows == null || m_arrows.gameObject.activeInHierarchy))
        {
            if (m_randomDelay)
            {
                StartCoroutine(PlayAnimationDelayed(Random.Range(0, m_targetAnimation.clip.length)));
            }
            else 
            {
                m_targetAnimation.Play();
            }
        }
    }
    
    public void Update()
    {
        if (m_controller == null || m_triggering)
        {
            return;
        }
        // A StateID of 0 turns off auto triggering. m_triggering keeps ChangeLocation's result, so
        // once the controller accepts the move, Update does nothing more; a refused move is tried
        // again next frame.
        if(m_autoTriggerOnState.StateID != 0 && m_controller.Model.StateActive(m_autoTriggerOnState.StateID)){
            m_triggering = m_controller.ChangeLocation(m_targetRoom, false, m_fadeDuration, m_footSteps, true);
        }
        HideObjectOnState hideObject = GetComponent<HideObjectOnState>();
        // For example, on Normal difficulty isActive is false, so the target animation object is
        // switched off even while the exit itself is shown.
        bool isActive = (hideObject == null || hideObject.CurrentlyActive) && DIContainer.PlayerPrefs.Difficulty == Difficulty.Easy;
        if (m_targetAnimation != null && m_targetAnimation.gameObject.activeInHierarchy != isActive)
        {
            m_targetAnimation.gameObject.SetActive(isActive && TargetCursor != Cursors.Inspect);
            if (isActive)
            {
                m_targetAnimation.Stop();
                // Restarts the clip one tenth of a second after the object is enabled again.
                StartCoroutine(PlayAnimationDelayed(0.1f));
            }
        }
    }

    IEnumerator PlayAnimationDelayed(float delay)
    {
        yield return new WaitForSeconds(delay);
        m_targetAnimation.Play();
    }
}
