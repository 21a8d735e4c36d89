// Stand-in for UnityEngine.Events.UnityEvent (Unity engine): a real listener list, after the prefab's persistent calls.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> m_Calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            m_Calls.Add(call);
        }

        // As in Unity, every registration of that callback is removed.
        public void RemoveListener(UnityAction call)
        {
            m_Calls.RemoveAll(c => c == call);
        }

        public void RemoveAllListeners()
        {
            m_Calls.Clear();
        }

        // Calls a snapshot, so listeners may add or remove listeners while it runs.
        public void Invoke()
        {
            foreach (KeyValuePair<Object, string> call in m_PersistentCalls.ToArray())
            {
                int open = call.Value.IndexOf('(');
                if (open < 0)
                {
                    ((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), call.Key, call.Value))();
                    continue;
                }
                // "Method(arg)": a call with the argument set in the prefab (Unity's int/float/string/bool argument).
                MethodInfo method = call.Key.GetType().GetMethod(call.Value.Substring(0, open));
                string arg = call.Value.Substring(open + 1, call.Value.Length - open - 2);
                method.Invoke(call.Key, new[] { Convert.ChangeType(arg, method.GetParameters()[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture) });
            }
            foreach (UnityAction call in m_Calls.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            m_Calls.Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            m_Calls.RemoveAll(c => c == call);
        }

        public void RemoveAllListeners()
        {
            m_Calls.Clear();
        }

        // A persistent call to a method without parameters ignores the argument.
        public void Invoke(T0 arg0)
        {
            foreach (KeyValuePair<Object, string> call in m_PersistentCalls.ToArray())
            {
                MethodInfo method = call.Key.GetType().GetMethod(call.Value);
                if (method.GetParameters().Length == 0)
                {
                    ((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), call.Key, method))();
                }
                else
                {
                    ((UnityAction<T0>)Delegate.CreateDelegate(typeof(UnityAction<T0>), call.Key, method))(arg0);
                }
            }
            foreach (UnityAction<T0> call in m_Calls.ToArray())
            {
                call(arg0);
            }
        }
    }
}
