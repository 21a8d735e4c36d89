// Stand-in for UnityEngine.EventType (Unity IMGUI).
namespace UnityEngine
{
    /// <summary>
    /// Unity's ScrollWheel (6) and later members are absent here.
    /// </summary>
    public enum EventType
    {
        MouseDown = 0,
        MouseUp = 1,
        MouseMove = 2,
        MouseDrag = 3,
        KeyDown = 4,
        KeyUp = 5,
        Repaint = 7,
        Layout = 8
    }
}
