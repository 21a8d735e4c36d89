// Stand-in for UnityEngine.EventSystems.RaycastResult (Unity engine): the object under the pointer.
namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }
}
