// Stand-in for UnityEngine.EventSystems.IPointerClickHandler (Unity engine): the handler interface PointerInput delivers to.
namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
