// Stand-in for UnityEngine.BoxCollider (Unity engine): a Collider.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
    }
}
