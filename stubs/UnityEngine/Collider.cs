// Stand-in for UnityEngine.Collider (Unity engine): marks an object for Physics queries; no contacts are simulated.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }
}
