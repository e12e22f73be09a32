/// <summary>
/// Supported languages; their order is the index into OptionPopupManager's language toggles.
/// </summary>
public enum Languages
{
    English,
    German,
}
