// Stand-in for UnityEngine.Physics (Unity engine): no simulation; rays hit only the object PointedObject names,
// and OverlapSphere measures real distances to the scene's colliders.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        static Physics()
        {
            Engine.OnReset += () => PointedObject = null;
        }

        // Stand-in hook (not Unity): while set to an active object, every ray hits it ("tap a world object").
        public static GameObject PointedObject { get; set; }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default(RaycastHit);
            if (PointedObject == null || !PointedObject.activeInHierarchy)
            {
                return false;
            }
            Transform t = PointedObject.transform;
            hitInfo.transform = t;
            hitInfo.collider = FindCollider(PointedObject);
            hitInfo.point = t.position;
            hitInfo.distance = Vector3.Distance(ray.origin, t.position);
            return true;
        }

        public static RaycastHit[] RaycastAll(Ray ray)
        {
            RaycastHit hit;
            return Raycast(ray, out hit) ? new[] { hit } : new RaycastHit[0];
        }

        // Enabled colliders on active objects whose position lies within radius of position.
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (c.enabled && c.gameObject.activeInHierarchy && Vector3.Distance(c.transform.position, position) <= radius)
                {
                    found.Add(c);
                }
            }
            return found.ToArray();
        }

        private static Collider FindCollider(GameObject go)
        {
            foreach (Collider c in go.GetComponents<Collider>())
            {
                return c;
            }
            return null;
        }
    }
}
