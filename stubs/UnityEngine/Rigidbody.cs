// Stand-in for UnityEngine.Rigidbody (Unity engine): holds its settings; nothing is simulated.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
    }
}
