/// <summary>
/// Character names; None comes first, so it is the default value.
/// </summary>
public enum Characters
{
    None,
    Sarah,
}
