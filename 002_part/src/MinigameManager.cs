using UnityEngine;

public class MinigameManager : MonoBehaviour
{
    protected MONController m_controller;

    protected void Initialize() { throw new System.NotImplementedException("Minigames: the shared MinigameManager and every puzzle, solvable, skippable and left"); }
    public void ExitMinigame() { throw new System.NotImplementedException("Minigames: the shared MinigameManager and every puzzle, solvable, skippable and left"); }
    public void SkipMinigame() { throw new System.NotImplementedException("Minigames: the shared MinigameManager and every puzzle, solvable, skippable and left"); }
    protected void ShowFinish() { throw new System.NotImplementedException("Minigames: the shared MinigameManager and every puzzle, solvable, skippable and left"); }
}
