using UnityEngine;

public class PickupItem : MonoBehaviour
{
    public int ItemID;
}
