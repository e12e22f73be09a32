/// <summary>
/// Difficulty levels; None is last and is what PlayerPrefsService returns while unset.
/// </summary>
public enum Difficulty
{
    Easy,
    Normal,
    Hard,
    None,
}
