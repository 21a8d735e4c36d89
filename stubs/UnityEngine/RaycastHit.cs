// Stand-in for UnityEngine.RaycastHit (Unity engine): what Physics reports as hit.
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Transform transform { get; set; }
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public float distance { get; set; }
    }
}
