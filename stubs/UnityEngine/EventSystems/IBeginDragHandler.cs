// Stand-in for UnityEngine.EventSystems.IBeginDragHandler (Unity engine): the handler interface PointerInput delivers to.
namespace UnityEngine.EventSystems
{
    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }
}
