// Stand-in for UnityEngine.RaycastHit2D (Unity engine): what Physics2D reports as hit.
namespace UnityEngine
{
    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Transform transform { get; set; }
    }
}
