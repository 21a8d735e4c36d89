// Stand-in helper (not Unity): what a prefab's serialized fields would hold when a component is added.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Inspector
    {
        private static readonly Dictionary<Type, List<FieldInfo>> s_Fields = new Dictionary<Type, List<FieldInfo>>();

        // Serialized strings, arrays and lists start empty, not null. On a placeholder, inspector-visible
        // fields of engine object types that nothing set get a blank child named after the field (carrying
        // the component asked for) or a blank asset carrying that name.
        internal static void Fill(Component component)
        {
            GameObject go = component.m_GameObject;
            foreach (FieldInfo field in SerializedFields(component.GetType()))
            {
                if (field.GetValue(component) != null)
                {
                    continue;
                }
                Type type = field.FieldType;
                object value = null;
                if (type == typeof(string))
                {
                    value = "";
                }
                else if (type.IsArray && type.GetArrayRank() == 1)
                {
                    value = Array.CreateInstance(type.GetElementType(), 0);
                }
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                {
                    value = Activator.CreateInstance(type);
                }
                else if (go.isPlaceholder && IsEngineType(type) && !type.IsAbstract
                    && !field.IsDefined(typeof(HideInInspector), true))
                {
                    value = Blank(go, field.Name, type);
                }
                if (value != null)
                {
                    field.SetValue(component, value);
                }
            }
        }

        private static object Blank(GameObject go, string name, Type type)
        {
            if (type == typeof(GameObject))
            {
                return go.transform.FindDeep(name).gameObject;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                return go.transform.FindDeep(name).gameObject.GetComponent(type);
            }
            Object asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }

        internal static bool IsEngineType(Type type)
        {
            return typeof(Object).IsAssignableFrom(type) && type.Assembly == typeof(Object).Assembly;
        }

        // Public or [SerializeField] instance fields of the game's (or the framework's) classes; the engine's
        // own components keep their state to themselves.
        private static List<FieldInfo> SerializedFields(Type type)
        {
            List<FieldInfo> list;
            if (s_Fields.TryGetValue(type, out list))
            {
                return list;
            }
            list = new List<FieldInfo>();
            for (Type t = type; t != null && !IsEngineNamespace(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        list.Add(f);
                    }
                }
            }
            s_Fields[type] = list;
            return list;
        }

        internal static bool IsEngineNamespace(Type type)
        {
            return type.Assembly == typeof(Object).Assembly && type.Namespace != null && type.Namespace.StartsWith("UnityEngine");
        }
    }
}
