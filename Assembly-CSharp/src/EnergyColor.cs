/// <summary>
/// Four energy colors with explicit values from zero to three.
/// </summary>
public enum EnergyColor
{
    Yellow = 0,
    Green = 1,
    Blue = 2,
    Red = 3,
}
