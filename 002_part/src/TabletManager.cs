using System.Collections;
using UnityEngine;

public class TabletManager : MonoBehaviour
{
    public bool m_tabletOpen;

    public void OpenTablet() { throw new System.NotImplementedException("The tablet, its devices and the map, and the walkthrough that builds the map's data"); }
    public void ExitTablet() { throw new System.NotImplementedException("The tablet, its devices and the map, and the walkthrough that builds the map's data"); }
    public void CancelDevice() { throw new System.NotImplementedException("The tablet, its devices and the map, and the walkthrough that builds the map's data"); }
    public void OpenMail(int id, GameObject button) { throw new System.NotImplementedException("The tablet, its devices and the map, and the walkthrough that builds the map's data"); }
    public void OpenDiaryEntry(int locaID, GameObject button, string text) { throw new System.NotImplementedException("The tablet, its devices and the map, and the walkthrough that builds the map's data"); }
    public void OpenNote(int id, GameObject button, string text) { throw new System.NotImplementedException("The tablet, its devices and the map, and the walkthrough that builds the map's data"); }
    public IEnumerator gotNightVisionDevice() { throw new System.NotImplementedException("The tablet, its devices and the map, and the walkthrough that builds the map's data"); }
}
