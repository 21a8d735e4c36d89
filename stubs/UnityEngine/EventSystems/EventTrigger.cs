// Stand-in for UnityEngine.EventSystems.EventTrigger (Unity engine): a prefab's PointerDown and PointerUp entries as two events.
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// The trigger list of a prefab, held as the two entries prefab views wire (pointerDown,
    /// pointerUp); each is invoked when the pointer goes down or up on the object.
    /// </summary>
    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public UnityEvent pointerDown { get; } = new UnityEvent();
        public UnityEvent pointerUp { get; } = new UnityEvent();

        public void OnPointerDown(PointerEventData eventData)
        {
            pointerDown.Invoke();
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            pointerUp.Invoke();
        }
    }
}
