// Stand-in for UnityEngine.Renderer (Unity engine): holds render settings; nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; }
        public int sortingOrder { get; set; }

        // Nothing is culled, so it counts as seen while enabled on an active object.
        public bool isVisible
        {
            get { return enabled && gameObject.activeInHierarchy; }
        }
    }
}
