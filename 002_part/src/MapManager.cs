using UnityEngine;

public class MapManager : MonoBehaviour
{
    public bool m_mapOpen;

    public bool RefreshMapButtons() { throw new System.NotImplementedException("The tablet, its devices and the map, and the walkthrough that builds the map's data"); }
    public void OpenMap() { throw new System.NotImplementedException("The tablet, its devices and the map, and the walkthrough that builds the map's data"); }
    public void CloseMap() { throw new System.NotImplementedException("The tablet, its devices and the map, and the walkthrough that builds the map's data"); }
}
