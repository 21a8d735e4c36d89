// Stand-in for UnityEngine.MonoBehaviour (Unity engine): lifecycle messages, Invoke and coroutines run by Engine.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;
        // True between the OnEnable and the OnDisable sent to this behaviour.
        internal bool m_EnabledSent;

        // Brings the messages in line with the current state: Awake once when first active, then
        // OnEnable/OnDisable as active-and-enabled changes; deactivation stops the coroutines.
        internal void Refresh()
        {
            if (m_Destroyed || !m_GameObject.m_InScene)
            {
                return;
            }
            bool active = m_GameObject.activeInHierarchy;
            if (!active)
            {
                Coroutine.StopAll(this);
            }
            if (active && !m_Awoken)
            {
                m_Awoken = true;
                Messages.Send(this, "Awake");
                active = !m_Destroyed && m_GameObject.activeInHierarchy;
            }
            bool on = active && enabled;
            if (on && !m_EnabledSent)
            {
                m_EnabledSent = true;
                Messages.Send(this, "OnEnable");
            }
            else if (!on && m_EnabledSent)
            {
                m_EnabledSent = false;
                Messages.Send(this, "OnDisable");
            }
        }

        public void Invoke(string methodName, float time)
        {
            Invocation.Add(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            // Unity throws a UnityException for a negative rate or one up to 0.00001, while this
            // stub logs an error and returns, and accepts any rate above 0.
            if (repeatRate <= 0f)
            {
                Debug.LogError("Invoke repeat rate has to be larger than 0.00001F");
                return;
            }
            Invocation.Add(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            Invocation.Cancel(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            Invocation.Cancel(this, methodName);
        }

        public bool IsInvoking(string methodName)
        {
            return Invocation.IsInvoking(this, methodName);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Coroutine.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = Messages.Find(GetType(), methodName, 0);
            if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            if (!m_GameObject.activeInHierarchy)
            {
                return Coroutine.Start(this, null, methodName);
            }
            return Coroutine.Start(this, (IEnumerator)Messages.Call(this, method), methodName);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Coroutine.Stop(this, c => c.m_Routine == routine);
        }

        public void StopCoroutine(string methodName)
        {
            Coroutine.Stop(this, c => c.m_Name == methodName);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Coroutine.Stop(this, c => c == routine);
        }

        public void StopAllCoroutines()
        {
            Coroutine.StopAll(this);
        }
    }
}
