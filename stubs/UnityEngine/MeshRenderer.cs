// Stand-in for UnityEngine.MeshRenderer (Unity engine): a Renderer; nothing is drawn.
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
