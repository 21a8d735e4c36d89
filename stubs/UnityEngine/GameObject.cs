// Stand-in for UnityEngine.GameObject (Unity engine): real hierarchy, components and activation, no rendering.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        // False for prefab assets (Engine.LoadPrefab): they are not in the scene and get no messages.
        internal bool m_InScene;
        internal bool m_ActiveSelf = true;

        // Stand-in flag (not Unity): a blank stand-in for an absent prefab; see Engine.
        public bool isPlaceholder;

        // Stand-in helper: the root of an instantiated copy, whose inside a window's lookups don't enter.
        internal bool m_IsInstance;

        /// <summary>
        /// Any string is kept here, unlike Unity, which throws a UnityException when a tag that is
        /// not defined is assigned.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any int is kept here, unlike Unity, which takes only layers 0 to 31 and logs an error
        /// for others.
        /// </summary>
        public int layer;

        public GameObject(string name) : this(name, true, false)
        {
        }

        internal GameObject(string name, bool inScene, bool placeholder, bool withTransform = true)
        {
            this.name = name;
            m_InScene = inScene;
            isPlaceholder = placeholder;
            if (withTransform)
            {
                // Placeholders stand for prefabs that may be UI, so they carry a RectTransform.
                m_Transform = placeholder ? new RectTransform() : new Transform();
                m_Transform.m_GameObject = this;
                m_Components.Add(m_Transform);
            }
            if (inScene)
            {
                Engine.s_Objects.Add(this);
            }
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = m_Transform.m_Parent;
                return m_ActiveSelf && ((object)parent == null || parent.m_GameObject.activeInHierarchy);
            }
        }

        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
            {
                return;
            }
            m_ActiveSelf = value;
            RefreshTree(m_Transform);
        }

        // Sends Awake/OnEnable/OnDisable to the behaviours below t whose state changed.
        internal static void RefreshTree(Transform t)
        {
            foreach (Component c in t.m_GameObject.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb != null)
                {
                    mb.Refresh();
                }
            }
            foreach (Transform child in t.m_Children.ToArray())
            {
                if (child.m_GameObject.m_ActiveSelf)
                {
                    RefreshTree(child);
                }
            }
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (!typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + componentType.Name);
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                return componentType == typeof(RectTransform) ? MakeRectTransform() : m_Transform;
            }
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.m_Type0) == null)
                {
                    AddComponent(require.m_Type0);
                }
            }
            Component component = (Component)Activator.CreateInstance(componentType, true);
            component.m_GameObject = this;
            m_Components.Add(component);
            Inspector.Fill(component);
            MonoBehaviour mb = component as MonoBehaviour;
            if ((object)mb != null && m_InScene)
            {
                Engine.s_Behaviours.Add(mb);
                mb.Refresh();
            }
            return component;
        }

        // Unity replaces the Transform when a RectTransform is added (e.g. required by a UI graphic).
        private RectTransform MakeRectTransform()
        {
            RectTransform rect = m_Transform as RectTransform;
            if ((object)rect != null)
            {
                return rect;
            }
            rect = new RectTransform();
            rect.m_GameObject = this;
            rect.TakeOver(m_Transform);
            m_Components[IndexIn(m_Components, m_Transform)] = rect;
            m_Transform.m_Destroyed = true;
            m_Transform = rect;
            return rect;
        }

        public T GetComponent<T>()
        {
            Component c = GetComponent(typeof(T));
            return (object)c == null ? default(T) : (T)(object)c;
        }

        // Under a placeholder, an absent engine component (a type of the stand-in assembly) is added blank.
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            if (isPlaceholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract
                && type.Assembly == typeof(Object).Assembly)
            {
                return AddComponent(type);
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_Components)
            {
                if (c is T)
                {
                    list.Add((T)(object)c);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(m_Transform, includeInactive, list);
            return list.ToArray();
        }

        private static void Collect<T>(Transform t, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !t.m_GameObject.activeInHierarchy)
            {
                return;
            }
            list.AddRange(t.m_GameObject.GetComponents<T>());
            foreach (Transform child in t.m_Children)
            {
                Collect(child, includeInactive, list);
            }
        }

        /// <summary>
        /// Inactive objects are searched too in this stub, unlike Unity, whose
        /// GetComponentInParent&lt;T&gt;() without includeInactive skips inactive objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
            {
                T[] found = t.m_GameObject.GetComponents<T>();
                if (found.Length > 0)
                {
                    return found[0];
                }
            }
            return default(T);
        }

        // Finds an active scene object by name, or by path "a/b" (a leading '/' means a root object).
        public static GameObject Find(string name)
        {
            bool fromRoot = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Engine.s_Objects)
            {
                if (go.m_Destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                Transform t = go.m_Transform;
                int i = parts.Length - 1;
                while (i >= 0 && (object)t != null && t.m_GameObject.name == parts[i])
                {
                    t = t.m_Parent;
                    i--;
                }
                if (i < 0 && (!fromRoot || (object)t == null))
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>
        /// A tag that is not defined gives an empty array here, and FindGameObjectWithTag gives
        /// null, unlike Unity, which throws a UnityException.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in Engine.s_Objects)
            {
                if (!go.m_Destroyed && go.tag == tag && go.activeInHierarchy)
                {
                    list.Add(go);
                }
            }
            return list.ToArray();
        }
    }
}
