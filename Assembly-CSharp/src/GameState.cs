/// <summary>
/// Serializable wrapper of a state id; Model treats id 0 as no state.
/// </summary>
[System.Serializable]
public class GameState
{
    public int StateID;
}
