/*
 * Presents an item-received popup and animates the item into the inventory bar. When the trigger
 * state becomes active, Update fades the popup and item in. Collect then moves the item along the
 * x and y curves toward an inventory slot, fades the popup out, sets the exit state, adds the item
 * and deactivates the object. Initialize chooses the label and sprite from the stack group the
 * item belongs to, and reruns on OnLocalize. Both fades block dialog input and the escape button
 * until they end.
 */
using System.Collections;
using UnityEngine;

public class ReceiveItem : MonoBehaviour
{
    [SerializeField]
    private GameState m_autoTriggerOnState;

    [SerializeField]
    private GameState m_setStateOnExit;

    [SerializeField]
    private int m_addItemOnExit;

    [SerializeField]
    private GameObject m_item;

    [SerializeField]
    private GameObject m_itemSparkle;

    [SerializeField]
    private GameObject m_popUp;

    [SerializeField]
    private UILabel m_itemNameLabel;

    [SerializeField]
    private UISprite m_itemSprite;

    private UIPanel m_itemPanel;

    private UIPanel m_popupPanel;

    private float m_fadingDuration = 1f;

    private bool m_triggered;

    private bool m_collected;

    [SerializeField]
    private AnimationCurve m_xCurve;

    [SerializeField]
    private AnimationCurve m_yCurve;

    private MONController m_controller;

    private void Awake()
    {
        m_controller = MONController.Instance;
        // If the item was already received, the object is destroyed; Destroy takes effect at the
        // end of the frame, so the rest of Awake still runs.
        if (m_controller != null && m_controller.Model.StateActive(m_setStateOnExit.StateID))
        {
            Destroy(gameObject);
        }
        m_itemPanel = m_item.GetComponent<UIPanel>();
        m_popupPanel = m_popUp.GetComponent<UIPanel>();
        Initialize();
        m_item.SetActive(false);
        m_popUp.SetActive(false);
    }

    private void Initialize()
    {
        // Default label for an item outside any stack; item 42 gives "Item_42".
        string itemLabel = "Item_" + m_addItemOnExit;
        int usedItemIndex = 0;
        if (m_controller != null)
        {
            var stackItems = m_controller.GetStackItems();
            foreach (var stackItemKey in stackItems.Keys)
            {
                if (stackItems[stackItemKey].Contains(m_addItemOnExit))
                {
                    foreach (var itemBelongingToStack in stackItems[stackItemKey])
                    {
                        // Counts the collected items of the group, and the sprite uses the item at
                        // that index, clamped to the last entry. Example: for group [10, 11, 12]
                        // with two collected, the index is 2 and the sprite is "Item_12"; with all
                        // three collected it stays at index 2.
                        if (m_controller.Model.ContainsCollectedItem(itemBelongingToStack))
                        {
                            usedItemIndex++;
                        }
                    }
                    itemLabel = "Item_" + stackItemKey + "_Singular";
                    string itemId = "Item_" + stackItems[stackItemKey][Mathf.Min(usedItemIndex, stackItems[stackItemKey].Count - 1)];
                    m_itemSprite.spriteName = itemId;
                    break;
                }
            }
        }
        m_itemNameLabel.text = MeldeTroLib.Text.LocaHelper.Tr(itemLabel, "." + itemLabel);
    }

    /// <summary>
    /// Rebuilds the label whenever the localization changes, so the text follows the language.
    /// </summary>
    private void OnLocalize()
    {
        Initialize();
    }

    private void Update()
    {
        if (m_autoTriggerOnState.StateID == 0)
        {
            return;
        }
        if (m_controller != null && !m_triggered)
        {
            if (m_controller.Model.StateActive(m_autoTriggerOnState.StateID))
            {
                // FadePopup sets m_triggered before its first yield, so only one coroutine is
                // started.
                StartCoroutine(FadePopup(true));
            }
        }
    }
    
    public void Collect()
    {
        if (m_collected)
        {
            return;
        }
        // m_collected is set at the start of the coroutine, so repeated Collect calls during the
        // move are ignored.
        StartCoroutine(FadePopup(false));
    }

    private IEnumerator FadePopup(bool show)
    {
        //hide all UI
        m_controller.GameMenuScript.CloseUI();
        if (show)
        {
            m_triggered = true;
            m_controller.GameMenuScript.EscapeButtonBlocked = true;
        }
        else
        {
            m_controller.GameMenuScript.InventoryUIManager.SwitchToItems(true);
            m_itemSparkle.SetActive(false);
            m_collected = true;

        }
        // The move starts from wherever the item stands when the fade begins.
        Vector3 positionOrigin = m_item.transform.position;
        //for 20019_saw_ToS2013 the received item does not appear at the correct position otherwise
        Vector3 targetPosition = new Vector3(m_autoTriggerOnState.StateID == 20019 ? -325 : -193, -325, -50);
        //to the right depending on item count
        if(m_autoTriggerOnState.StateID != 20019)
        {
            // Each collected item moves the target one 82-unit slot to the right, up to 5 slots.
            // With 3 items the target x is -193 + 246 = 53; with 7 items it stops at -193 + 410 =
            // 217.
            float invItemWidth = 82f;
            targetPosition.x += invItemWidth * ((m_controller.Model.CollectedItemCount() < 5) ? m_controller.Model.CollectedItemCount() : 5); 
        }

        if (show)
        {
            DIContainer.AudioManager.PlaySound(AudioID.sfx_item_obtained, "ReceiveItem");
            m_item.SetActive(true);
            m_popUp.SetActive(true);
        }
        Vector3 newPosition = positionOrigin;
        float timer = 0f;
        m_controller.GameMenuScript.CloseUI();
        m_controller.GameMenuScript.m_DialogInputblocker.enabled = true;
        m_controller.GameMenuScript.EscapeButtonBlocked = true;
        while (timer < m_fadingDuration)
        {
            timer += Time.deltaTime;
            if (timer > m_fadingDuration)
            {
                timer = m_fadingDuration;
            }
            float value = timer / m_fadingDuration;
            if (!show)
            {
                // A curve value of 0 leaves the item at its origin and 1 places it at the target:
                // origin - 1 * (origin - target) = target.
                Vector3 distance = positionOrigin - targetPosition;
                newPosition.y = positionOrigin.y - m_yCurve.Evaluate(timer/m_fadingDuration)*distance.y;
                newPosition.x = positionOrigin.x - m_xCurve.Evaluate(timer / m_fadingDuration) * distance.x;
                m_item.transform.position = newPosition;
                value = 1f - value;
                if (value > 0f)
                {
                    // Since value falls from 1 to 0, the scale starts near 0.3 and approaches 1;
                    // the final frame, where value reaches 0, is skipped.
                    m_item.transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(0.3f, 0.3f, 1f), value);
                }
            }
            else
            {
                // Only showing fades the item panel in; hiding leaves its alpha unchanged and
                // moves the item instead.
                m_itemPanel.alpha = value;
            }
            m_popupPanel.alpha = value;
            yield return null;
        }
        // Input and the escape button are released after either fade completes.
        m_controller.GameMenuScript.m_DialogInputblocker.enabled = false;
        m_controller.GameMenuScript.EscapeButtonBlocked = false;
        if (!show)
        {
            if (m_controller != null)
            {
                if (m_setStateOnExit.StateID != 0)
                {
                    m_controller.Model.SetStateActive(m_setStateOnExit.StateID);
                }
                if (m_addItemOnExit > 0)
                {
                    m_controller.Model.AddItem(m_addItemOnExit);
                }
                m_controller.GameMenuScript.EscapeButtonBlocked = false;
            }
            // Deactivated after the item is granted, so Update no longer runs.
            gameObject.SetActive(false);
        }
    }
}
