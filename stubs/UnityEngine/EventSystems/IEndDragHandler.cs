// Stand-in for UnityEngine.EventSystems.IEndDragHandler (Unity engine): the handler interface PointerInput delivers to.
namespace UnityEngine.EventSystems
{
    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
