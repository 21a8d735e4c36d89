// Stand-in for ETCJoystick (EasyTouch Controls): a plain stand-in of the on-screen stick; a drag on it moves the thumb and raises its touch events.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

/// <summary>
/// The on-screen joystick. The game reads whether it is dragged and the thumb's position, and
/// clears the drag/touch flags when a window takes over. A press raises onTouchStart, a drag
/// moves the thumb after the pointer (from the press point), a release centres it and raises
/// onTouchUp; the prefab wires both events to the controls window.
/// </summary>
public class ETCJoystick : MonoBehaviour, IPointerDownHandler, IBeginDragHandler, IDragHandler, IPointerUpHandler
{
    public bool isOnDrag;
    public bool isTouch;
    public RectTransform thumb;

    public UnityEvent onTouchStart { get; } = new UnityEvent();
    public UnityEvent onTouchUp { get; } = new UnityEvent();

    public void OnPointerDown(PointerEventData eventData)
    {
        isTouch = true;
        onTouchStart.Invoke();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        isOnDrag = true;
    }

    public void OnDrag(PointerEventData eventData)
    {
        thumb.anchoredPosition = eventData.position - eventData.pressPosition;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isTouch = false;
        isOnDrag = false;
        thumb.anchoredPosition = Vector2.zero;
        onTouchUp.Invoke();
    }
}
