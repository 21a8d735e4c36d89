// Stand-in for UnityEngine.EventSystems.PointerEventData (Unity engine): the pointer state PointerInput fills in.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }

        public PointerEventData(EventSystem eventSystem)
        {
        }

        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public InputButton button { get; set; }
        public bool dragging { get; set; }
        public bool eligibleForClick { get; set; }

        // The object under the pointer now, and the objects that took the press and the drag.
        public RaycastResult pointerCurrentRaycast { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }

        // The camera of the canvas that was pressed; null, as for a screen-space overlay canvas.
        public Camera pressEventCamera { get; set; }
    }
}
