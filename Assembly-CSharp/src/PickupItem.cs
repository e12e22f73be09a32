using UnityEngine;

/// <summary>
/// An item lying in a location: a tap on it collects it into the inventory and sets the hide states
/// of its HideObjectOnState, which then hides it.
/// </summary>
public class PickupItem : ChangeCursorScript
{
    public int ItemID;

    private MONController m_controller;

    private void Awake()
    {
        m_controller = MONController.Instance;
        // The tap service is shared, so the handler must be removed in OnDestroy. Otherwise a
        // destroyed item would still be called.
        DIContainer.MultitouchGestureService.OnTap += OnTap;
    }

    private void OnDestroy()
    {
        DIContainer.MultitouchGestureService.OnTap -= OnTap;
    }

    private void OnTap(Vector2 position)
    {
        GameObject target;
        // Every PickupItem hears every tap; only the object the raycast hits reacts.
        if (m_controller == null || !DIContainer.RayCaster.GetGameObjectAtMouse(out target) || target != gameObject)
        {
            return;
        }
        DIContainer.AudioManager.PlaySound(AudioID.sfx_item_obtained, "PickupItem");
        // ItemID 0 collects nothing but still sets the hide states.
        if (ItemID != 0)
        {
            m_controller.Model.AddItem(ItemID);
        }
        // Requires a HideObjectOnState on the same object.
        foreach (int stateID in GetComponent<HideObjectOnState>().HideStates)
        {
            m_controller.Model.SetStateActive(stateID);
        }
    }
}
