public enum EnergyColor
{
    Yellow,
    Green,
    Blue,
    Red,
}
