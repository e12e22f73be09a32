using System.Collections.Generic;
using UnityEngine;

public class DialogTrigger : MonoBehaviour
{
    public List<int> ShowStates { get { throw new System.NotImplementedException("Levels and game flow: start screen, locations, dialogs, options, ending, full version, achievements"); } }
    public List<int> HideStates { get { throw new System.NotImplementedException("Levels and game flow: start screen, locations, dialogs, options, ending, full version, achievements"); } }
    public bool Triggering() { throw new System.NotImplementedException("Levels and game flow: start screen, locations, dialogs, options, ending, full version, achievements"); }
}
