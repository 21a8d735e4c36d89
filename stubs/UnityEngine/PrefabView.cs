// Stand-in helper (not Unity): what an absent prefab holds, read from Resources/Prefabs/<name>.txt when one is shipped.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // The view is tab-separated: a header line, then rows of Path, Active, Component, Field, Value.
    // Path is a child below the prefab ("" for the prefab itself); Active 0 starts it inactive; a
    // Component is added to it; a Field of that component (or, with no Component, of the object: tag) gets Value (a number, text, a path to an
    // object of the prefab, an asset name, "x,y[,z]" for a vector, nothing for none, or '|'-separated items for an array or list);
    // a Field naming an event (onClick, onValueChanged, onEndEdit) gets the persistent call "Component.Method" of the prefab's root ("Path/Component.Method" below it), "Component.Method(1)" with an argument; a Value "/" is the root itself.
    internal static class PrefabView
    {
        internal static void Apply(GameObject root)
        {
            string file = Path.Combine(Engine.ResourcesPath, "Prefabs", root.name + ".txt");
            if (!File.Exists(file))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(file).Skip(1).Where(l => l.Trim().Length > 0))
            {
                string[] cells = line.Split('\t').Concat(Enumerable.Repeat("", 5)).ToArray();
                GameObject go = Find(root, cells[0]);
                Component component = null;
                if (cells[2] != "")
                {
                    Type type = Engine.FindType(cells[2]);
                    component = go.GetComponent(type) ?? go.AddComponent(type);
                }
                if (cells[3] != "")
                {
                    // With no Component, the Field is the object's own (its tag).
                    object owner = (object)component ?? go;
                    FieldInfo field = owner.GetType().GetField(cells[3], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    // A serialized field of a base class (Transform's m_LocalScale on a RectTransform).
                    for (Type type = owner.GetType().BaseType; field == null && type != null; type = type.BaseType)
                    {
                        field = type.GetField(cells[3], BindingFlags.Instance | BindingFlags.NonPublic);
                    }
                    if (field == null)
                    {
                        AddPersistentCall(root, owner, cells[3], cells[4]);
                    }
                    else
                    {
                        field.SetValue(owner, Value(root, field.FieldType, cells[4]));
                    }
                }
                if (cells[1] == "0")
                {
                    go.SetActive(false);
                }
            }
        }

        // An event property (onClick, onValueChanged, onEndEdit) wired in the prefab to "Component.Method" of the prefab's root,
        // or to "Path/Component.Method" of an object below it.
        private static void AddPersistentCall(GameObject root, object owner, string eventName, string call)
        {
            Events.UnityEventBase unityEvent = (Events.UnityEventBase)owner.GetType().GetProperty(eventName).GetValue(owner);
            int slash = call.LastIndexOf('/');
            GameObject holder = slash < 0 ? root : Find(root, call.Substring(0, slash));
            string[] parts = call.Substring(slash + 1).Split('.');
            Type type = Engine.FindType(parts[0]);
            Component target = holder.GetComponent(type) ?? holder.AddComponent(type);
            unityEvent.m_PersistentCalls.Add(new KeyValuePair<Object, string>(target, parts[1]));
        }

        private static GameObject Find(GameObject root, string path)
        {
            Transform node = root.transform;
            foreach (string name in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                node = node.Find(name);
            }
            return node.gameObject;
        }

        private static object Value(GameObject root, Type type, string text)
        {
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                string[] items = text.Split('|');
                Array array = Array.CreateInstance(element, items.Length);
                for (int i = 0; i < items.Length; i++)
                {
                    array.SetValue(Value(root, element, items[i]), i);
                }
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                // A list field takes the same '|'-separated items as an array.
                return Activator.CreateInstance(type, Value(root, type.GetGenericArguments()[0].MakeArrayType(), text));
            }
            if (text == "" && typeof(Object).IsAssignableFrom(type))
            {
                return null;
            }
            if (type == typeof(GameObject))
            {
                return Find(root, text);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                return Find(root, text).GetComponent(type);
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                Object asset = (Object)Activator.CreateInstance(type, true);
                asset.name = text;
                return asset;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, text);
            }
            if (type == typeof(Vector2) || type == typeof(Vector3))
            {
                // "x,y" or "x,y,z"
                float[] v = text.Split(',').Select(n => float.Parse(n, CultureInfo.InvariantCulture)).Concat(new float[3]).ToArray();
                return type == typeof(Vector2) ? (object)new Vector2(v[0], v[1]) : new Vector3(v[0], v[1], v[2]);
            }
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
