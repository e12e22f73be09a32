using UnityEngine;

public class MenuInventoryUIManager : MonoBehaviour
{
    public void SwitchToItems(bool value) { throw new System.NotImplementedException("Playing a location: input, inventory, combining, hints, popups, comments and state-driven objects"); }
}
