/// <summary>
/// Sound categories: ambients, one-shots and effects, numbered 0 to 2.
/// </summary>
public enum SoundType
{
    Ambients,
    OneShots,
    Effects,
}
