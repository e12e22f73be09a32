using UnityEngine;

public class StartScreenManager : MonoBehaviour
{
    public void SetBonusContent(GameObject bonusContent) { throw new System.NotImplementedException("Levels and game flow: start screen, locations, dialogs, options, ending, full version, achievements"); }
}
