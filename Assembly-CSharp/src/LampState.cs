/// <summary>
/// Lamp states: neutral as zero, then green or blue lit.
/// </summary>
public enum LampState
{
    Neutral = 0,
    GreenOn = 1,
    BlueOn = 2,
}
