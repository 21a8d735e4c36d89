// Stand-in for UnityEngine.UI.ScrollRect (Unity UI): a drag moves content along the allowed axes (no inertia, no clamping).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        private bool m_Dragging;
        private Vector2 m_PointerStart;
        private Vector2 m_ContentStart;

        public RectTransform content { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public Scrollbar verticalScrollbar { get; set; }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !isActiveAndEnabled)
            {
                return;
            }
            m_PointerStart = eventData.position;
            m_ContentStart = content != null ? content.anchoredPosition : Vector2.zero;
            m_Dragging = true;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !isActiveAndEnabled || content == null)
            {
                return;
            }
            // The pointer's screen-pixel delta goes straight onto anchoredPosition; Unity first
            // maps the pointer into the viewport's local space, so on a scaled canvas Unity drags
            // a different distance.
            Vector2 position = m_ContentStart + (eventData.position - m_PointerStart);
            Vector2 current = content.anchoredPosition;
            if (!horizontal)
            {
                position.x = current.x;
            }
            if (!vertical)
            {
                position.y = current.y;
            }
            content.anchoredPosition = position;
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            m_Dragging = false;
        }
    }
}
