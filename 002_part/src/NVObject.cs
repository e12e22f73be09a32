using UnityEngine;

public class NVObject : MonoBehaviour
{
    public bool IsActive { get { throw new System.NotImplementedException("The tablet, its devices and the map, and the walkthrough that builds the map's data"); } }
}
