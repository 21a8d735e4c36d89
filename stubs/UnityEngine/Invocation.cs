// Stand-in helper (not Unity): the calls scheduled by MonoBehaviour.Invoke / InvokeRepeating.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal sealed class Invocation
    {
        private static readonly List<Invocation> s_All = new List<Invocation>();

        private MonoBehaviour m_Owner;
        private string m_Name;
        private MethodInfo m_Method;
        private float m_Time;
        private float m_RepeatRate;
        private bool m_Cancelled;

        internal static void Add(MonoBehaviour owner, string name, float delay, float repeatRate)
        {
            MethodInfo method = Messages.Find(owner.GetType(), name, 0);
            if (method == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + name + " couldn't be called.");
                return;
            }
            s_All.Add(new Invocation
            {
                m_Owner = owner,
                m_Name = name,
                m_Method = method,
                m_Time = Time.time + delay,
                m_RepeatRate = repeatRate,
            });
        }

        internal static void Cancel(MonoBehaviour owner, string name)
        {
            foreach (Invocation i in s_All)
            {
                if (ReferenceEquals(i.m_Owner, owner) && (name == null || i.m_Name == name))
                {
                    i.m_Cancelled = true;
                }
            }
            s_All.RemoveAll(i => i.m_Cancelled);
        }

        internal static bool IsInvoking(MonoBehaviour owner, string name)
        {
            return s_All.Exists(i => !i.m_Cancelled && ReferenceEquals(i.m_Owner, owner) && i.m_Name == name);
        }

        // Calls what is due by game time (so nothing fires while timeScale is 0); it keeps running
        // while the object is inactive and stops when it is destroyed.
        internal static void RunDue()
        {
            foreach (Invocation i in s_All.ToArray())
            {
                if (i.m_Cancelled || i.m_Owner.m_Destroyed || Time.time < i.m_Time)
                {
                    continue;
                }
                if (i.m_RepeatRate > 0f)
                {
                    i.m_Time += i.m_RepeatRate;
                }
                else
                {
                    i.m_Cancelled = true;
                }
                Messages.Call(i.m_Owner, i.m_Method);
            }
            s_All.RemoveAll(i => i.m_Cancelled || i.m_Owner.m_Destroyed);
        }

        internal static void Clear()
        {
            s_All.Clear();
        }
    }
}
