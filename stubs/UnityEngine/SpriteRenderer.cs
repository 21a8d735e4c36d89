// Stand-in for UnityEngine.SpriteRenderer (Unity engine): holds sprite and colour; nothing is drawn.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }
}
