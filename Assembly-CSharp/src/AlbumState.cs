/// <summary>
/// Names two album states by fixed integer values, the first being 90001.
/// </summary>
public enum AlbumState
{
    MeetingMarcel = 90001,
    NightVision3 = 90002,
}
