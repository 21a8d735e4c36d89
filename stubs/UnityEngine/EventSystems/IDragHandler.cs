// Stand-in for UnityEngine.EventSystems.IDragHandler (Unity engine): the handler interface PointerInput delivers to.
namespace UnityEngine.EventSystems
{
    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }
}
