// Stand-in for UnityEngine.Coroutine (Unity engine): a routine stepped by Engine.Frame, with its yield rules.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        private static readonly List<Coroutine> s_All = new List<Coroutine>();
        private static bool s_InEndOfFrame;

        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal readonly string m_Name;
        internal bool m_Done;
        // The coroutine that yielded this one; it resumes as soon as this one ends.
        private Coroutine m_Waiter;
        private object m_Wait;
        private int m_WaitFrame;
        private bool m_WaitedInEndOfFrame;
        private float m_ResumeAt;

        private Coroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            m_Owner = owner;
            m_Routine = routine;
            m_Name = name;
        }

        // Runs the routine at once up to its first yield, as StartCoroutine does.
        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (owner.m_Destroyed || !owner.m_GameObject.m_InScene || !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            Coroutine coroutine = new Coroutine(owner, routine, name);
            s_All.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        private void Step()
        {
            while (!m_Done)
            {
                bool more;
                try
                {
                    more = m_Routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                }
                if (!more || m_Done)
                {
                    m_Done = true;
                    if (more == false && m_Waiter != null && !m_Waiter.m_Done)
                    {
                        m_Waiter.Step();
                    }
                    return;
                }
                object current = m_Routine.Current;
                m_WaitFrame = Time.frameCount;
                m_WaitedInEndOfFrame = s_InEndOfFrame;
                Coroutine inner = current as Coroutine;
                if (current is IEnumerator && !(current is CustomYieldInstruction))
                {
                    // A yielded IEnumerator runs as a nested coroutine that this one waits for.
                    inner = Start(m_Owner, (IEnumerator)current, null);
                    if (inner == null)
                    {
                        m_Wait = null;
                        return;
                    }
                }
                if (inner != null && inner.m_Done)
                {
                    continue;
                }
                if (inner != null)
                {
                    inner.m_Waiter = this;
                }
                WaitForSeconds seconds = current as WaitForSeconds;
                if (seconds != null)
                {
                    m_ResumeAt = Time.time + seconds.m_Seconds;
                }
                m_Wait = (object)inner ?? current;
                return;
            }
        }

        private bool Ready(bool endOfFrame)
        {
            if (m_Wait is WaitForEndOfFrame)
            {
                return endOfFrame && (Time.frameCount > m_WaitFrame || !m_WaitedInEndOfFrame);
            }
            if (endOfFrame)
            {
                return false;
            }
            Coroutine inner = m_Wait as Coroutine;
            if (inner != null)
            {
                return inner.m_Done;
            }
            if (Time.frameCount <= m_WaitFrame)
            {
                return false;
            }
            if (m_Wait is WaitForSeconds)
            {
                return Time.time >= m_ResumeAt;
            }
            CustomYieldInstruction custom = m_Wait as CustomYieldInstruction;
            // Any other yielded value, including engine wait objects not matched above, counts as
            // a one-frame wait here; Unity gives objects such as WaitForFixedUpdate their own
            // timing.
            return custom == null || !custom.keepWaiting;
        }

        // Resumes every coroutine whose wait is over: the normal pass after Update, or the end-of-frame pass.
        internal static void RunDue(bool endOfFrame)
        {
            s_InEndOfFrame = endOfFrame;
            foreach (Coroutine c in s_All.ToArray())
            {
                if (!c.m_Done && c.Ready(endOfFrame))
                {
                    c.Step();
                }
            }
            s_InEndOfFrame = false;
            s_All.RemoveAll(c => c.m_Done);
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in s_All)
            {
                if (ReferenceEquals(c.m_Owner, owner) && match(c))
                {
                    c.m_Done = true;
                }
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            Stop(owner, c => true);
        }

        internal static void Clear()
        {
            foreach (Coroutine c in s_All)
            {
                c.m_Done = true;
            }
            s_All.Clear();
        }
    }
}
