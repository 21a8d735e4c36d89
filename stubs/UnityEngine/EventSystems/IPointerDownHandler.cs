// Stand-in for UnityEngine.EventSystems.IPointerDownHandler (Unity engine): the handler interface PointerInput delivers to.
namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}
