public enum CamHackElementType
{
    Empty,
    Source,
    Blocker,
}
