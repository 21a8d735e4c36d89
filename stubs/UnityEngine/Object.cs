// Stand-in for UnityEngine.Object (Unity engine): names, ids, destroyed-equals-null, Destroy and Instantiate.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private static int s_NextId;

        private int m_InstanceID = ++s_NextId;
        private string m_Name;
        internal bool m_Destroyed;

        public virtual string name
        {
            // Unity throws a MissingReferenceException when the name of a destroyed object is
            // read, while this stub still returns the stored name.
            get { return m_Name; }
            set { m_Name = value; }
        }

        /// <summary>
        /// Ids here are positive and rise with each object created or cloned, unlike Unity, where
        /// objects made at run time get negative ids.
        /// </summary>
        public int GetInstanceID()
        {
            return m_InstanceID;
        }

        // Destruction is deferred to the end of the frame (after t seconds if given), as in Unity.
        public static void Destroy(Object obj, float t = 0f)
        {
            if (!IsNull(obj))
            {
                Engine.ScheduleDestroy(obj, t);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj))
            {
                Engine.DestroyNow(obj);
                Engine.Compact();
            }
        }

        // There is only one scene and it is never unloaded, so nothing needs keeping alive.
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            Transform source = SourceTransform(original);
            return Cloner.Clone(original, null, clone =>
            {
                if (source != null)
                {
                    clone.localPosition = source.position;
                    clone.localRotation = source.rotation;
                }
            });
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Instantiate(original, parent, false);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            Transform source = SourceTransform(original);
            return Cloner.Clone(original, parent, clone =>
            {
                if (worldPositionStays && source != null)
                {
                    clone.position = source.position;
                    clone.rotation = source.rotation;
                }
            });
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Instantiate(original, position, rotation, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Cloner.Clone(original, parent, clone =>
            {
                clone.position = position;
                clone.rotation = rotation;
            });
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object found in FindAll(type))
            {
                return found;
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object found in FindAll(typeof(T)))
            {
                list.Add((T)found);
            }
            return list.ToArray();
        }

        // Scene objects on active GameObjects, in creation order (assets and inactive objects are skipped).
        private static IEnumerable<Object> FindAll(Type type)
        {
            foreach (GameObject go in Engine.s_Objects.ToArray())
            {
                if (go.m_Destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                }
                foreach (Component c in go.m_Components)
                {
                    if (type.IsInstanceOfType(c))
                    {
                        yield return c;
                    }
                }
            }
        }

        private static Transform SourceTransform(Object original)
        {
            GameObject go = original as GameObject;
            if (go != null)
            {
                return go.transform;
            }
            Component c = original as Component;
            return c != null ? c.transform : null;
        }

        internal Object CloneRaw()
        {
            Object copy = (Object)MemberwiseClone();
            copy.m_InstanceID = ++s_NextId;
            copy.m_Destroyed = false;
            return copy;
        }

        internal static bool IsNull(Object obj)
        {
            return (object)obj == null || obj.m_Destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return !IsNull(obj);
        }

        // As in Unity, a destroyed object equals null.
        public override bool Equals(object other)
        {
            Object o = other as Object;
            return (other == null || (object)o != null) && this == o;
        }

        // Position of an object in an engine list by reference (Equals treats destroyed ones as null).
        internal static int IndexIn<T>(List<T> list, T item) where T : Object
        {
            return list.FindIndex(x => ReferenceEquals(x, item));
        }

        public override int GetHashCode()
        {
            return m_InstanceID;
        }

        public override string ToString()
        {
            return IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";
        }
    }
}
