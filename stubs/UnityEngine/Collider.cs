// Stand-in for UnityEngine.Collider (Unity engine): marks an object for Physics queries and the trigger pass; no forces are simulated.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        // Stand-in helper: half the size of the axis-aligned box the collider covers around its object (a point here).
        internal virtual Vector3 Extents
        {
            get { return Vector3.zero; }
        }

        // Stand-in helper: the point of the box nearest to p.
        internal Vector3 ClosestPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            Vector3 e = Extents;
            return new Vector3(Mathf.Clamp(p.x, c.x - e.x, c.x + e.x), Mathf.Clamp(p.y, c.y - e.y, c.y + e.y), Mathf.Clamp(p.z, c.z - e.z, c.z + e.z));
        }

        internal bool Overlaps(Collider other)
        {
            Vector3 d = transform.position - other.transform.position;
            Vector3 e = Extents + other.Extents;
            return Mathf.Abs(d.x) <= e.x && Mathf.Abs(d.y) <= e.y && Mathf.Abs(d.z) <= e.z;
        }
    }
}
