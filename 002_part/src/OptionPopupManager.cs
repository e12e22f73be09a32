using UnityEngine;

public class OptionPopupManager : MonoBehaviour
{
    public void QuitOptions() { throw new System.NotImplementedException("Levels and game flow: start screen, locations, dialogs, options, ending, full version, achievements"); }
}
