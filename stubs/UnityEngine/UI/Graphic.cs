// Stand-in for UnityEngine.UI.Graphic (Unity UI): holds a UI element's look; nothing is drawn.
namespace UnityEngine.UI
{
    // As in Unity, a UI graphic lives on a RectTransform.
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
        public Material material { get; set; }

        // When false, pointer raycasts pass through (PointerInput then refuses the element).
        public bool raycastTarget { get; set; } = true;

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }
}
