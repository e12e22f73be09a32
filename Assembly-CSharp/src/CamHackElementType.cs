/// <summary>
/// Three element kinds with fixed values; Empty is zero and therefore the default.
/// </summary>
public enum CamHackElementType
{
    Empty = 0,
    Source = 1,
    Blocker = 2,
}
