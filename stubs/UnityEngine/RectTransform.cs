// Stand-in for UnityEngine.RectTransform (Unity engine): a Transform with anchors and a size; the pivot is the centre.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal = 0,
            Vertical = 1,
        }

        private static readonly Vector2 s_Centre = new Vector2(0.5f, 0.5f);

        private Vector2 m_SizeDelta = new Vector2(100f, 100f);
        private Vector2 m_AnchorMin = s_Centre;
        private Vector2 m_AnchorMax = s_Centre;

        internal RectTransform()
        {
        }

        // Position of the pivot relative to the anchor reference point in the parent's rectangle.
        public Vector2 anchoredPosition
        {
            get { return (Vector2)localPosition - AnchorOffset(); }
            set
            {
                Vector2 p = value + AnchorOffset();
                localPosition = new Vector3(p.x, p.y, localPosition.z);
            }
        }

        public Vector3 anchoredPosition3D
        {
            get
            {
                Vector2 p = anchoredPosition;
                return new Vector3(p.x, p.y, localPosition.z);
            }
            set
            {
                anchoredPosition = value;
                localPosition = new Vector3(localPosition.x, localPosition.y, value.z);
            }
        }

        // Changing the anchors keeps the anchored position, so the rectangle moves, as in Unity.
        public Vector2 anchorMin
        {
            get { return m_AnchorMin; }
            set
            {
                Vector2 kept = anchoredPosition;
                m_AnchorMin = value;
                anchoredPosition = kept;
            }
        }

        public Vector2 anchorMax
        {
            get { return m_AnchorMax; }
            set
            {
                Vector2 kept = anchoredPosition;
                m_AnchorMax = value;
                anchoredPosition = kept;
            }
        }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }

        // The rectangle in local space around the centre pivot; stretched anchors add the parent's size.
        public Rect rect
        {
            get
            {
                Vector2 parentSize = ParentSize();
                Vector2 size = m_SizeDelta + new Vector2((m_AnchorMax.x - m_AnchorMin.x) * parentSize.x, (m_AnchorMax.y - m_AnchorMin.y) * parentSize.y);
                return new Rect(-size.x / 2f, -size.y / 2f, size.x, size.y);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            Vector2 parentSize = ParentSize();
            if (axis == Axis.Horizontal)
            {
                m_SizeDelta.x = size - (m_AnchorMax.x - m_AnchorMin.x) * parentSize.x;
            }
            else
            {
                m_SizeDelta.y = size - (m_AnchorMax.y - m_AnchorMin.y) * parentSize.y;
            }
        }

        private Vector2 ParentSize()
        {
            RectTransform parentRect = m_Parent as RectTransform;
            return (object)parentRect == null ? Vector2.zero : parentRect.rect.size;
        }

        // The anchor reference point (between the anchors, at the pivot) relative to the parent's centre.
        private Vector2 AnchorOffset()
        {
            Vector2 parentSize = ParentSize();
            Vector2 anchor = (m_AnchorMin + m_AnchorMax) / 2f - s_Centre;
            return new Vector2(anchor.x * parentSize.x, anchor.y * parentSize.y);
        }
    }
}
