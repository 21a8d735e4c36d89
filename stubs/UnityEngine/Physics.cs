// Stand-in for UnityEngine.Physics (Unity engine): no simulation; rays hit only the object PointedObject names,
// OverlapSphere measures real distances to the scene's colliders, and overlapping colliders get trigger messages.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        static Physics()
        {
            Engine.OnReset += () =>
            {
                PointedObject = null;
                s_Contacts.Clear();
            };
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

        // Enabled colliders on active objects whose box comes within radius of position.
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (c.enabled && c.gameObject.activeInHierarchy && Vector3.Distance(c.ClosestPoint(position), position) <= radius)
                {
                    found.Add(c);
                }
            }
            return found.ToArray();
        }

        // Pairs of colliders that overlapped at the last pass.
        private static readonly HashSet<(Collider, Collider)> s_Contacts = new HashSet<(Collider, Collider)>();

        // Stand-in helper (the physics step, run by Engine.Frame): colliders whose boxes overlap, at least one of them
        // on an object with a Rigidbody and not both of one body, send OnTriggerEnter when they meet, OnTriggerStay
        // while they overlap and OnTriggerExit when they part, to the behaviours of both objects with the other collider.
        internal static void RunTriggers()
        {
            List<Collider> colliders = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (c.enabled && c.gameObject.activeInHierarchy)
                {
                    colliders.Add(c);
                }
            }
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i];
                    Collider b = colliders[j];
                    if (a.gameObject != b.gameObject && (a.GetComponent<Rigidbody>() != null || b.GetComponent<Rigidbody>() != null) && !SameBody(a, b) && a.Overlaps(b))
                    {
                        now.Add((a, b));
                    }
                }
            }
            foreach (var pair in now)
            {
                SendTrigger(pair, s_Contacts.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            }
            foreach (var pair in s_Contacts)
            {
                if (!now.Contains(pair) && pair.Item1 != null && pair.Item2 != null)
                {
                    SendTrigger(pair, "OnTriggerExit");
                }
            }
            s_Contacts.Clear();
            s_Contacts.UnionWith(now);
        }

        // Colliders of one Rigidbody (on it or on its children, a compound body) never touch each other.
        private static bool SameBody(Collider a, Collider b)
        {
            Rigidbody body = a.GetComponentInParent<Rigidbody>();
            return body != null && body == b.GetComponentInParent<Rigidbody>();
        }

        private static void SendTrigger((Collider, Collider) pair, string message)
        {
            foreach (MonoBehaviour mb in pair.Item1.GetComponents<MonoBehaviour>())
            {
                if (mb.isActiveAndEnabled && pair.Item2 != null)
                {
                    Messages.Send(mb, message, pair.Item2);
                }
            }
            foreach (MonoBehaviour mb in pair.Item2.GetComponents<MonoBehaviour>())
            {
                if (mb.isActiveAndEnabled && pair.Item1 != null)
                {
                    Messages.Send(mb, message, pair.Item1);
                }
            }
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
