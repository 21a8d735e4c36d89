// Stand-in for UnityEngine.UI.Outline (Unity UI): holds the outline colour; nothing is drawn.
namespace UnityEngine.UI
{
    public class Outline : MonoBehaviour
    {
        public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
    }
}
