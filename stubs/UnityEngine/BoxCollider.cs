// Stand-in for UnityEngine.BoxCollider (Unity engine): a Collider with the inspector's box size (axis-aligned, unscaled).
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal override Vector3 Extents
        {
            get { return size * 0.5f; }
        }
    }
}
