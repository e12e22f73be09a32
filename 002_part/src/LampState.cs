public enum LampState
{
    Neutral,
    GreenOn,
    BlueOn,
}
