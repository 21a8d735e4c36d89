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
    // Component is added to it; a Field of that component gets Value (a number, text, a path to an
    // object of the prefab, an asset name, nothing for none, or '|'-separated items for an array).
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
                    FieldInfo field = component.GetType().GetField(cells[3], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    field.SetValue(component, Value(root, field.FieldType, cells[4]));
                }
                if (cells[1] == "0")
                {
                    go.SetActive(false);
                }
            }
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
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
