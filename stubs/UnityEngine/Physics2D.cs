// Stand-in for UnityEngine.Physics2D (Unity engine): no simulation; a ray hits Physics.PointedObject only when it has a Collider2D.
namespace UnityEngine
{
    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            RaycastHit2D hit = default(RaycastHit2D);
            GameObject go = Physics.PointedObject;
            if (go == null || !go.activeInHierarchy)
            {
                return hit;
            }
            foreach (Collider2D c in go.GetComponents<Collider2D>())
            {
                if (c.enabled)
                {
                    hit.collider = c;
                    hit.transform = go.transform;
                    break;
                }
            }
            return hit;
        }
    }
}
