// Stand-in for UnityEngine.Sprite (Unity engine): a blank sprite carrying its name; nothing is drawn.
namespace UnityEngine
{
    public class Sprite : Object
    {
        private Texture2D m_Texture;

        public Rect rect
        {
            get { return new Rect(0f, 0f, 0f, 0f); }
        }

        public Texture2D texture
        {
            get
            {
                if ((object)m_Texture == null)
                {
                    m_Texture = new Texture2D { name = name };
                }
                return m_Texture;
            }
        }
    }
}
