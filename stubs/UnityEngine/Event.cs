// Stand-in for UnityEngine.Event (Unity IMGUI): no OnGUI pass runs, so current stays null as outside OnGUI in Unity.
namespace UnityEngine
{
    public class Event
    {
        public static Event current { get; set; }

        public EventType type { get; set; }
        public Vector2 mousePosition { get; set; }
    }
}
