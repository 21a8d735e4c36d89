// Stand-in helper (not Unity): the player loop that plays Unity's part, and the placeholder prefabs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // Scene GameObjects and MonoBehaviours in creation order (destroyed ones are dropped by Compact).
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<KeyValuePair<Object, float>> s_PendingDestroy = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
        private static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        private static bool s_QuitSent;

        public static string ResourcesPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static string DataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "PersistentData");
        public static bool QuitRequested { get; set; }

        public static event Action OnReset;

        // One frame: time advances, pending Starts, Update, due Invokes and coroutines, LateUpdate,
        // end-of-frame coroutines, then the deferred Destroys.
        public static void Frame(float deltaTime = 1f / 30f)
        {
            // The clock moves by the given step, not by real elapsed time as it does in Unity.
            Time.Advance(deltaTime);
            RunStarts();
            // Triggers are checked exactly once per frame here, whereas Unity steps physics on a
            // fixed timestep, zero or more times per frame.
            Physics.RunTriggers();
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started && mb.m_EnabledSent && !mb.m_Destroyed)
                {
                    Messages.Send(mb, "Update");
                }
            }
            Invocation.RunDue();
            Coroutine.RunDue(false);
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started && mb.m_EnabledSent && !mb.m_Destroyed)
                {
                    Messages.Send(mb, "LateUpdate");
                }
            }
            Coroutine.RunDue(true);
            RunDestroys();
            if (QuitRequested && !s_QuitSent)
            {
                s_QuitSent = true;
                // Unity follows OnApplicationQuit with OnDisable and OnDestroy for every object
                // and stops the loop; here the objects stay alive and get those messages only from
                // Reset, and only Run stops once QuitRequested is set.
                foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                {
                    if (!mb.m_Destroyed)
                    {
                        Messages.Send(mb, "OnApplicationQuit");
                    }
                }
                PlayerPrefs.Save();
            }
        }

        public static void Run(float seconds, float deltaTime = 1f / 30f)
        {
            int frames = (int)Math.Ceiling(seconds / deltaTime - 1e-4);
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                Frame(deltaTime);
            }
        }

        // Start runs before a behaviour's first Update, once it is active and enabled.
        private static void RunStarts()
        {
            bool any = true;
            for (int pass = 0; any && pass < 100; pass++)
            {
                any = false;
                foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                {
                    if (!mb.m_Started && mb.m_EnabledSent && !mb.m_Destroyed)
                    {
                        mb.m_Started = true;
                        any = true;
                        Messages.Send(mb, "Start");
                    }
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_PendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        private static void RunDestroys()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                List<Object> due = new List<Object>();
                s_PendingDestroy.RemoveAll(p =>
                {
                    if (p.Value > Time.time)
                    {
                        return false;
                    }
                    due.Add(p.Key);
                    return true;
                });
                if (due.Count == 0)
                {
                    break;
                }
                foreach (Object obj in due)
                {
                    DestroyNow(obj);
                }
            }
            Compact();
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if ((object)go != null)
            {
                DestroyGameObject(go);
            }
            else if (component is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + component.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
            }
            else if ((object)component != null)
            {
                MonoBehaviour mb = component as MonoBehaviour;
                if ((object)mb != null)
                {
                    SendDisable(mb);
                    SendDestroy(mb);
                }
                component.m_GameObject.m_Components.RemoveAt(Object.IndexIn(component.m_GameObject.m_Components, component));
                Retire(component);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        // OnDisable to the whole hierarchy, then OnDestroy, then it is detached and gone.
        private static void DestroyGameObject(GameObject go)
        {
            List<GameObject> all = new List<GameObject>();
            Collect(go.m_Transform, all);
            foreach (GameObject g in all)
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    SendDisable(c as MonoBehaviour);
                }
            }
            foreach (GameObject g in all)
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    SendDestroy(c as MonoBehaviour);
                }
            }
            Transform parent = go.m_Transform.m_Parent;
            if ((object)parent != null)
            {
                parent.m_Children.RemoveAt(Object.IndexIn(parent.m_Children, go.m_Transform));
                go.m_Transform.m_Parent = null;
            }
            foreach (GameObject g in all)
            {
                g.m_Destroyed = true;
                foreach (Component c in g.m_Components)
                {
                    Retire(c);
                }
            }
        }

        private static void Collect(Transform t, List<GameObject> all)
        {
            all.Add(t.m_GameObject);
            foreach (Transform child in t.m_Children.ToArray())
            {
                Collect(child, all);
            }
        }

        private static void SendDisable(MonoBehaviour mb)
        {
            if ((object)mb != null && mb.m_EnabledSent && !mb.m_Destroyed)
            {
                mb.m_EnabledSent = false;
                Messages.Send(mb, "OnDisable");
            }
        }

        private static void SendDestroy(MonoBehaviour mb)
        {
            if ((object)mb != null && mb.m_Awoken && !mb.m_Destroyed)
            {
                Messages.Send(mb, "OnDestroy");
            }
        }

        private static void Retire(Component c)
        {
            c.m_Destroyed = true;
            MonoBehaviour mb = c as MonoBehaviour;
            if ((object)mb != null)
            {
                Coroutine.StopAll(mb);
                Invocation.Cancel(mb, null);
            }
        }

        internal static void Compact()
        {
            s_Objects.RemoveAll(o => o.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
        }

        // Destroys every scene object (with OnDisable/OnDestroy), forgets prefabs, loaded assets,
        // pending calls, the clock and the PlayerPrefs cache, then raises OnReset.
        public static void Reset()
        {
            for (int pass = 0; pass < 10 && s_Objects.Count > 0; pass++)
            {
                foreach (GameObject go in s_Objects.ToArray())
                {
                    if (!go.m_Destroyed && (object)go.m_Transform.m_Parent == null)
                    {
                        DestroyGameObject(go);
                    }
                }
                Compact();
            }
            s_PendingDestroy.Clear();
            Coroutine.Clear();
            Invocation.Clear();
            s_Prefabs.Clear();
            Resources.Clear();
            Time.Reset();
            PlayerPrefs.Reset();
            QuitRequested = false;
            s_QuitSent = false;
            if (OnReset != null)
            {
                OnReset();
            }
        }

        // A type of that simple name in the loaded assemblies: the game's first, then the stand-ins'.
        public static Type FindType(string name)
        {
            Type found;
            if (s_Types.TryGetValue(name, out found))
            {
                return found;
            }
            try
            {
                Assembly.Load(new AssemblyName("Assembly-CSharp"));
            }
            catch (Exception)
            {
                // No game assembly in this process (e.g. the stand-ins on their own).
            }
            List<Assembly> assemblies = new List<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            assemblies.Sort((a, b) => Rank(a).CompareTo(Rank(b)));
            foreach (Assembly assembly in assemblies)
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type t in types)
                {
                    if (t != null && t.Name == name)
                    {
                        found = t;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            s_Types[name] = found;
            return found;
        }

        private static int Rank(Assembly assembly)
        {
            string name = assembly.GetName().Name;
            return name == "Assembly-CSharp" ? 0 : assembly == typeof(Object).Assembly ? 1 : 2;
        }

        // A scene GameObject standing for an absent one, carrying the game's component of that name.
        public static GameObject CreatePlaceholder(string name)
        {
            GameObject go = new GameObject(name, true, true);
            PrefabView.Apply(go);
            AddNamedComponent(go);
            return go;
        }

        // The prefab asset for a name: a placeholder template outside the scene (no messages), cached.
        public static GameObject LoadPrefab(string name)
        {
            GameObject prefab;
            if (s_Prefabs.TryGetValue(name, out prefab) && !prefab.m_Destroyed)
            {
                return prefab;
            }
            prefab = new GameObject(name, false, true);
            PrefabView.Apply(prefab);
            AddNamedComponent(prefab);
            s_Prefabs[name] = prefab;
            return prefab;
        }

        private static void AddNamedComponent(GameObject go)
        {
            Type type = FindType(go.name);
            if (type != null && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && go.GetComponent(type) == null)
            {
                go.AddComponent(type);
            }
        }
    }
}
