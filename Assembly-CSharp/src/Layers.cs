/// <summary>
/// Unity layer indices by name, with UI at five and CombinationDragItem at nine.
/// </summary>
public enum Layers
{
    UI = 5,
    CombinationDragItem = 9,
}
