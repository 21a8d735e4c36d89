// Stand-in for UnityEngine.Events.UnityEventBase (Unity engine): the calls wired in a prefab (persistent calls).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public abstract class UnityEventBase
    {
        // Each persistent call: the target object and the name of its public method. They are part of the
        // prefab, so Instantiate copies them with their targets remapped; they run before runtime listeners.
        internal readonly List<KeyValuePair<Object, string>> m_PersistentCalls = new List<KeyValuePair<Object, string>>();
    }
}
