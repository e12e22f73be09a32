public enum EnergySwitchDirection
{
    Left,
    Top,
    Right,
    Bottom,
}
