using UnityEngine;

public class PhotoObject : MonoBehaviour
{
    public int HideState { get { throw new System.NotImplementedException("The tablet, its devices and the map, and the walkthrough that builds the map's data"); } }
    public void DeActivate(bool value) { throw new System.NotImplementedException("The tablet, its devices and the map, and the walkthrough that builds the map's data"); }
}
