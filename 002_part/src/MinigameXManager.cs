using UnityEngine;

public class MinigameXManager : MonoBehaviour
{
    public bool Finished { get { throw new System.NotImplementedException("Minigames: the shared MinigameManager and every puzzle, solvable, skippable and left"); } }
}
