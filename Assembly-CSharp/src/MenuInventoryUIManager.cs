using UnityEngine;

/// <summary>
/// Switches the inventory bar between the items and the list of objects to find, which a teeming picture shows first.
/// </summary>
public class MenuInventoryUIManager : MonoBehaviour
{
    [SerializeField]
    private GameObject m_items;

    [SerializeField]
    private GameObject m_objects;

    [SerializeField]
    private MenuGridManager m_gridManager;

    private void Start()
    {
        // The items show only when no teeming picture is current; otherwise the list of objects to
        // find comes first.
        SwitchToItems(!MONController.Instance.CurrentlyTeemingPicture());
    }

    public void SwitchToItems(bool value)
    {
        m_items.SetActive(value);
        m_objects.SetActive(!value);
        if (value)
        {
            m_gridManager.RefillInventory();
        }
    }
}
