// Stand-in for UnityEngine.UI.Image (Unity UI): holds sprite and fill; nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        private Sprite m_OverrideSprite;
        private float m_FillAmount = 1f;

        public Sprite sprite { get; set; }

        // Reads back the override when one is set, else the sprite, as Unity does.
        public Sprite overrideSprite
        {
            get { return m_OverrideSprite != null ? m_OverrideSprite : sprite; }
            set { m_OverrideSprite = value; }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        // Sizing to the sprite's pixels has nothing to size: sprites are blank placeholders.
        public void SetNativeSize()
        {
        }
    }
}
