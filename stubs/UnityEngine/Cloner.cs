// Stand-in helper (not Unity): Object.Instantiate's deep copy of a hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly Dictionary<Type, List<FieldInfo>> s_Fields = new Dictionary<Type, List<FieldInfo>>();

        // Copies the hierarchy (components copied member by member, references into the copied hierarchy
        // pointed at their copies), names the root "<name>(Clone)", parents and places it, then runs
        // Awake/OnEnable in the copy.
        internal static T Clone<T>(T original, Transform parent, Action<Transform> place) where T : Object
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject;
            if ((object)source == null && original is Component)
            {
                source = ((Component)(Object)original).m_GameObject;
            }
            if ((object)source == null)
            {
                Object asset = original.CloneRaw();
                asset.name = original.name + "(Clone)";
                return (T)asset;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(source, map);
            root.name = source.name + "(Clone)";
            root.m_IsInstance = true;
            if (!Object.IsNull(parent))
            {
                root.m_Transform.m_Parent = parent;
                parent.m_Children.Add(root.m_Transform);
            }
            foreach (Object copy in map.Values)
            {
                Component c = copy as Component;
                if (c != null && !(c is Transform))
                {
                    Remap(c, map);
                }
            }
            place(root.m_Transform);
            GameObject.RefreshTree(root.m_Transform);
            return (T)map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, true, source.isPlaceholder, false);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.m_ActiveSelf = source.m_ActiveSelf;
            map[source] = copy;
            foreach (Component c in source.m_Components)
            {
                Component cc = (Component)c.CloneRaw();
                cc.m_GameObject = copy;
                copy.m_Components.Add(cc);
                map[c] = cc;
                Transform t = cc as Transform;
                if ((object)t != null)
                {
                    t.m_Parent = null;
                    t.m_Children = new List<Transform>();
                    copy.m_Transform = t;
                }
                MonoBehaviour mb = cc as MonoBehaviour;
                if ((object)mb != null)
                {
                    mb.m_Awoken = false;
                    mb.m_Started = false;
                    mb.m_EnabledSent = false;
                    Engine.s_Behaviours.Add(mb);
                }
            }
            foreach (Transform child in source.m_Transform.m_Children)
            {
                Transform childCopy = CopyTree(child.m_GameObject, map).m_Transform;
                childCopy.m_Parent = copy.m_Transform;
                copy.m_Transform.m_Children.Add(childCopy);
            }
            return copy;
        }

        private static void Remap(Component c, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(c.GetType()))
            {
                object value = f.GetValue(c);
                if (value != null)
                {
                    f.SetValue(c, Copy(value, f.FieldType, map));
                }
            }
        }

        // Unity object references are remapped; arrays, lists and dictionaries are copied (elements remapped);
        // delegates are not serialized, so the copy has none; the engine's own event objects start fresh but for
        // the persistent calls of an event.
        private static object Copy(object value, Type fieldType, Dictionary<Object, Object> map)
        {
            Object obj = value as Object;
            if ((object)obj != null)
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            if (value is Delegate)
            {
                return null;
            }
            Type type = value.GetType();
            Array array = value as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                if (array.Rank == 1)
                {
                    for (int i = 0; i < copy.Length; i++)
                    {
                        copy.SetValue(RemapItem(copy.GetValue(i), map), i);
                    }
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    copy.Add(RemapItem(item, map));
                }
                return copy;
            }
            // Dictionaries are rebuilt here with remapped keys and values; Unity does not
            // serialize dictionaries, so its clones do not receive these entries.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry e in (IDictionary)value)
                {
                    copy[RemapItem(e.Key, map)] = RemapItem(e.Value, map);
                }
                return copy;
            }
            if (type.IsClass && Inspector.IsEngineNamespace(type) && type.GetConstructor(Type.EmptyTypes) != null)
            {
                object fresh = Activator.CreateInstance(type);
                // An event's persistent calls are serialized with the prefab: copied, targets remapped.
                Events.UnityEventBase unityEvent = value as Events.UnityEventBase;
                if (unityEvent != null)
                {
                    foreach (KeyValuePair<Object, string> call in unityEvent.m_PersistentCalls)
                    {
                        ((Events.UnityEventBase)fresh).m_PersistentCalls.Add(new KeyValuePair<Object, string>((Object)RemapItem(call.Key, map), call.Value));
                    }
                }
                return fresh;
            }
            // Any other class instance is returned as is, so the original and the copy share it,
            // whereas Unity gives the clone its own copy of a serializable class.
            return value;
        }

        private static object RemapItem(object item, Dictionary<Object, Object> map)
        {
            Object obj = item as Object;
            Object mapped;
            return (object)obj != null && map.TryGetValue(obj, out mapped) ? mapped : item;
        }

        // Instance fields declared below the engine's base classes.
        private static List<FieldInfo> Fields(Type type)
        {
            List<FieldInfo> list;
            if (s_Fields.TryGetValue(type, out list))
            {
                return list;
            }
            list = new List<FieldInfo>();
            for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                // Non-public fields are taken whether or not they are marked for serialization, so
                // their references into the hierarchy get remapped too; Unity carries over only
                // serialized fields.
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    // Fields of value type are skipped, so a reference inside a struct field keeps
                    // pointing at the original hierarchy; Unity also remaps references held in
                    // serializable structs.
                    if (!f.FieldType.IsValueType)
                    {
                        list.Add(f);
                    }
                }
            }
            s_Fields[type] = list;
            return list;
        }
    }
}
