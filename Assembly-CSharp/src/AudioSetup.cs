/// <summary>
/// A serializable holder of required game states plus audio id, loop, duration and delay arrays.
/// </summary>
[System.Serializable]
public class AudioSetup
{
    public GameState[] RequiredState;
    public int[] AudioID;
    public bool[] Loop;
    public float[] Duration;
    public float[] StartDelay;
}
