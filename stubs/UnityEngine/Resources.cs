// Stand-in for UnityEngine.Resources (Unity engine): text files from Engine.ResourcesPath, placeholder prefabs,
// and blank assets carrying their names for the art that is absent.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, which gives null for a path with no asset, a missing non-text asset here comes
    /// back as a blank instance named after the path's last part, cached per type and path; only a
    /// TextAsset or abstract type without a file gives null.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string name = Path.GetFileName(path);
            if (systemTypeInstance == typeof(GameObject))
            {
                return Engine.LoadPrefab(name);
            }
            if (typeof(Component).IsAssignableFrom(systemTypeInstance))
            {
                return Engine.LoadPrefab(name).GetComponent(systemTypeInstance);
            }
            string key = systemTypeInstance.FullName + ":" + path;
            Object asset;
            if (s_Assets.TryGetValue(key, out asset))
            {
                return asset;
            }
            string file = FindFile(path);
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) && file != null)
            {
                asset = new TextAsset(File.ReadAllText(file));
            }
            else if (systemTypeInstance == typeof(Object))
            {
                return Engine.LoadPrefab(name);
            }
            else if (systemTypeInstance == typeof(TextAsset) || systemTypeInstance.IsAbstract)
            {
                return null;
            }
            else
            {
                asset = (Object)Activator.CreateInstance(systemTypeInstance, true);
            }
            asset.name = name;
            s_Assets[key] = asset;
            return asset;
        }

        // The file under the resources folder with that path and any extension, or null.
        private static string FindFile(string path)
        {
            string full = Path.Combine(Engine.ResourcesPath, path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
            {
                if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(full))
                {
                    return file;
                }
            }
            return null;
        }

        internal static void Clear()
        {
            s_Assets.Clear();
        }
    }
}
