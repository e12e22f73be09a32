/// <summary>
/// Tablet device in use; CancelDevice sets None and the Use methods set the others.
/// </summary>
public enum TabletTool
{
    None,
    UV,
    Camera,
    NightVision,
}
