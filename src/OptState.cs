/// <summary>
/// Press state of a draggable UI item: pressed, dragging, or an icon being created from it.
/// </summary>
public enum OptState
{
    None,
    Down,
    Drag,
    CreateIcon,
}
