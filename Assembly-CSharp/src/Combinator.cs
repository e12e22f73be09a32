/*
 * Holds the data for one item combination: the partner item ID, the resulting item and state, a
 * comment and a location changer, all exposed through read-only properties. On load it replays its
 * animation objects if the resulting state is already active. CollectItem flies a sprite of the
 * resulting item from this object to the inventory bar and then adds the item to the model. The
 * coroutine and OnDisable share the m_animating flag, so the item is added once even if the object
 * is disabled mid-flight.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class Combinator : ChangeCursorScript
{
    [SerializeField]
    private int m_combinedWithItemID;
    [SerializeField]
    private int m_resultingItemID;
    [SerializeField]
    private GameState m_resultingState;
    [SerializeField]
    private Characters m_commentCharacter;
    [SerializeField]
    private string m_newsBannerMessage = "insertLocaIdentHere";
    [SerializeField]
    private float m_commentDuration = 4.0f;
    [SerializeField]
    private List<GameObject> m_animObjects;
    [SerializeField]
    private LocationChanger m_locationChanger;
    [SerializeField]
    private UIAtlas m_inventoryItemAtlas;
    [SerializeField]
    private GameObject m_collectFX;
    [SerializeField]
    private AnimationCurve m_xCurve;
    [SerializeField]
    private AnimationCurve m_yCurve;

	private MONController m_controller;

    /// <summary>
    /// m_animating stays true from CollectItem until the item is added. m_resultItem keeps the
    /// flying sprite so OnDisable can destroy it.
    /// </summary>
    private bool m_animating = false;
    private GameObject m_resultItem;

    public int CombineID
    {
        get { return m_combinedWithItemID; }
    }
    public int ResultingID
    {
        get { return m_resultingItemID; }
    }
    public GameState ResultingState
    {
        get { return m_resultingState; }
    }
    public Characters CommentCharacter
    {
        get { return m_commentCharacter; }
    }
    public string NewsBannerMessage
    {
        get { return m_newsBannerMessage; }
    }
    public float CommentDuration
    {
        get { return m_commentDuration; }
    }
    public List<GameObject> AnimObjects
    {
        get { return m_animObjects; }
    }
    public LocationChanger LocationChanger
    {
        get { return m_locationChanger; }
    }
    
	public void Awake()
	{
        m_controller = MONController.Instance;
        if (m_controller == null)
            return;

        // When the result state is already active, each animation object is enabled and its
        // Animation, if it has one, is played.
        if (m_controller.Model.StateActive(m_resultingState.StateID))
        {
            foreach(GameObject go in m_animObjects)
            {
                go.SetActive(true);
                Animation anim = go.GetComponent<Animation>();
                if (anim != null)
                {
                    anim.Play();
                }
            }
        }
	}

    public void CollectItem()
    {
        // Nothing happens without a controller, while a flight is running, or when the resulting
        // item ID is 0, so repeated taps are ignored.
        if (m_controller == null || m_animating || m_resultingItemID == 0)
            return;

        m_animating = true;
        StartCoroutine(MoveToInventory());
    }

    private IEnumerator MoveToInventory()
    {
        // The sparkle is spawned 50 units lower on z than this object, under the same parent, and
        // destroyed after 2 seconds.
        GameObject sparkle = Instantiate(m_collectFX, transform.position + new Vector3(0, 0, -50), Quaternion.identity) as GameObject;
        sparkle.transform.parent = transform.parent;
        Destroy(sparkle, 2.0f);

        // The flying item gets its own UIPanel at depth 20 and a 66x66 sprite named "Item_" plus
        // the resulting ID from the inventory atlas.
        GameObject resultItem = m_resultItem = new GameObject("CombineResult");
        resultItem.transform.parent = transform.parent;
        UIPanel panel = resultItem.AddComponent<UIPanel>();
        if(panel != null)
        {
            panel.depth = 20;
        }
        resultItem.layer = (int)Layers.UI;
        UISprite itemSprite = resultItem.AddComponent<UISprite>();
        if (itemSprite != null)
        {
            itemSprite.depth = 20;
            itemSprite.atlas = m_inventoryItemAtlas;
            itemSprite.spriteName = "Item_" + m_resultingItemID;
            itemSprite.width = 66;
            itemSprite.height = 66;
            itemSprite.transform.eulerAngles = Vector3.zero;
            itemSprite.transform.localScale = Vector3.one;
            itemSprite.alpha = 1.0f;
        }

        Vector3 positionOrigin = transform.position;
        Vector3 targetPosition = new Vector3(-193, -325, -50);
        float invItemWidth = 82;
        // The target x moves 82 per collected item, capped at five slots. With 2 items, x = -193 +
        // 164 = -29; with 7 items, the cap gives -193 + 410 = 217.
        targetPosition.x += invItemWidth * (m_controller.Model.CollectedItemCount() < 5 ? m_controller.Model.CollectedItemCount() : 5);
        float animDuration = 1;
        Vector3 newPosition = positionOrigin;
        float timer = 0;
        // The timer is clamped to animDuration so the loop ends exactly at t = 1. Each axis is
        // eased by its own curve, where a curve value of 0 keeps the origin and 1 reaches the
        // target.
        while(timer != animDuration)
        {
            timer += Time.deltaTime;
            if (timer > animDuration)
                timer = animDuration;

            Vector3 distance = positionOrigin - targetPosition;
            newPosition.y = positionOrigin.y - m_yCurve.Evaluate(timer / animDuration) * distance.y;
            newPosition.x = positionOrigin.x - m_xCurve.Evaluate(timer / animDuration) * distance.x;
            resultItem.transform.position = newPosition;
            yield return null;
        }

        // The flag is still true only if OnDisable has not already added the item, which prevents
        // a double grant.
        if(m_animating)
            m_controller.Model.AddItem(ResultingID);


        m_animating = false;
        Destroy(resultItem);
    }

    /// <summary>
    /// If disabled mid-flight, the item is granted immediately and the sprite removed, so the
    /// collection is not lost.
    /// </summary>
    void OnDisable()
    {
        if(m_animating)
        {
            m_animating = false;
            m_controller.Model.AddItem(ResultingID);
            Destroy(m_resultItem);
        }
    }
}
