/// <summary>
/// Circle positions use the values 3 to 5, and Undefined is 0.
/// </summary>
public enum PatternPosition
{
    Undefined = 0,
    Circle1 = 3,
    Circle2 = 4,
    Circle3 = 5,
}
