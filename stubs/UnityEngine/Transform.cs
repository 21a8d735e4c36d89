// Stand-in for UnityEngine.Transform (Unity engine): real parent/child tree with position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal List<Transform> m_Children = new List<Transform>();
        private Vector3 m_LocalPosition;
        private Quaternion m_LocalRotation = Quaternion.identity;
        private Vector3 m_LocalScale = Vector3.one;

        internal Transform()
        {
        }

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_LocalRotation.eulerAngles; }
            set { m_LocalRotation = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return (object)m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = (object)m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return (object)m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = (object)m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        // Approximate, as in Unity: the product of the scales along the chain.
        public Vector3 lossyScale
        {
            get { return (object)m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = m_LocalRotation * Vector3.Scale(m_LocalScale, point) + m_LocalPosition;
            return (object)m_Parent == null ? p : m_Parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = (object)m_Parent == null ? point : m_Parent.InverseTransformPoint(point);
            p = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
            return new Vector3(Divide(p.x, m_LocalScale.x), Divide(p.y, m_LocalScale.y), Divide(p.z, m_LocalScale.z));
        }

        private static float Divide(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        // Moves along the object's own axes (Space.Self).
        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (Object.IsNull(parent))
            {
                parent = null;
            }
            if (ReferenceEquals(parent, m_Parent))
            {
                return;
            }
            for (Transform t = parent; (object)t != null; t = t.m_Parent)
            {
                if (ReferenceEquals(t, this))
                {
                    Debug.LogError("Cannot make '" + name + "' a child of itself or of its own child.");
                    return;
                }
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            if ((object)m_Parent != null)
            {
                m_Parent.m_Children.RemoveAt(IndexIn(m_Parent.m_Children, this));
            }
            m_Parent = parent;
            if ((object)parent != null)
            {
                parent.m_Children.Add(this);
            }
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = (object)parent == null ? Vector3.one : parent.lossyScale;
                m_LocalScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }
            if (m_GameObject.m_ActiveSelf)
            {
                GameObject.RefreshTree(this);
            }
        }

        // Takes the place of another transform of the same GameObject (a Transform turned RectTransform).
        internal void TakeOver(Transform old)
        {
            m_LocalPosition = old.m_LocalPosition;
            m_LocalRotation = old.m_LocalRotation;
            m_LocalScale = old.m_LocalScale;
            m_Parent = old.m_Parent;
            m_Children = old.m_Children;
            if ((object)m_Parent != null)
            {
                m_Parent.m_Children[IndexIn(m_Parent.m_Children, old)] = this;
            }
            foreach (Transform child in m_Children)
            {
                child.m_Parent = this;
            }
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        public Transform GetChild(int index)
        {
            // An index out of range throws the List's ArgumentOutOfRangeException in this stub,
            // where Unity throws a UnityException for a child out of bounds.
            return m_Children[index];
        }

        public int GetSiblingIndex()
        {
            // A root transform always reports 0 in this stub, while Unity gives its position among
            // the scene's root objects.
            return (object)m_Parent == null ? 0 : IndexIn(m_Parent.m_Children, this);
        }

        public void SetSiblingIndex(int index)
        {
            // A root transform keeps its place in this stub, while Unity reorders it among the
            // scene's root objects.
            if ((object)m_Parent == null)
            {
                return;
            }
            List<Transform> siblings = m_Parent.m_Children;
            siblings.RemoveAt(IndexIn(siblings, this));
            siblings.Insert(Mathf.Clamp(index, 0, siblings.Count), this);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        // True for the transform itself and everything under the given parent.
        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; (object)t != null; t = t.m_Parent)
            {
                if (ReferenceEquals(t, parent))
                {
                    return true;
                }
            }
            return false;
        }

        // A child by name or by path "a/b", inactive ones included. Under a placeholder a missing
        // child is created blank.
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                Transform next = null;
                foreach (Transform child in current.m_Children)
                {
                    if (child.m_GameObject.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if ((object)next == null)
                {
                    if (!current.m_GameObject.isPlaceholder)
                    {
                        return null;
                    }
                    next = current.CreateChild(part);
                }
                current = next;
            }
            return current;
        }

        // Stand-in helper (not Unity): depth-first search by name below this transform, not inside
        // instantiated copies (as a prefab's own element list holds them); under a placeholder a
        // missing one is created blank as a direct child.
        public Transform FindDeep(string n)
        {
            Transform found = Search(this, n);
            if ((object)found == null && m_GameObject.isPlaceholder)
            {
                found = CreateChild(n);
            }
            return found;
        }

        private static Transform Search(Transform t, string n)
        {
            foreach (Transform child in t.m_Children)
            {
                if (child.m_GameObject.name == n)
                {
                    return child;
                }
                Transform found = child.m_GameObject.m_IsInstance ? null : Search(child, n);
                if ((object)found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private Transform CreateChild(string n)
        {
            GameObject child = new GameObject(n, m_GameObject.m_InScene, true);
            child.layer = m_GameObject.layer;
            child.m_Transform.m_Parent = this;
            m_Children.Add(child.m_Transform);
            return child.m_Transform;
        }

        public IEnumerator GetEnumerator()
        {
            return m_Children.ToArray().GetEnumerator();
        }
    }
}
