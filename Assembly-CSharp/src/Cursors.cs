/// <summary>
/// Cursor kinds numbered from zero: normal, four directions, inspect and pickup.
/// </summary>
public enum Cursors
{
    Normal,
    Direction_Up,
    Direction_Down,
    Direction_Left,
    Direction_Right,
    Inspect,
    Pickup,
}
