// Replacement for the UI/app framework's GlobalEvent (stand-in): the game's event bus keyed by enum values.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Listeners per enum key (UIEventType, GuideWindowName, BuffType, BuildLight ...). A handler is
/// held once per key; a use-once handler leaves after its first call.
/// </summary>
public static class GlobalEvent
{
    static readonly Dictionary<Enum, List<EventHandle>> s_handles = new Dictionary<Enum, List<EventHandle>>();
    static readonly HashSet<KeyValuePair<Enum, EventHandle>> s_useOnce = new HashSet<KeyValuePair<Enum, EventHandle>>();

    static GlobalEvent()
    {
        Engine.OnReset += () =>
        {
            s_handles.Clear();
            s_useOnce.Clear();
        };
    }

    public static void AddEvent(Enum type, EventHandle handle, bool isUseOnce = false)
    {
        List<EventHandle> list;
        if (!s_handles.TryGetValue(type, out list))
        {
            list = new List<EventHandle>();
            s_handles.Add(type, list);
        }
        if (!list.Contains(handle))
        {
            list.Add(handle);
        }
        if (isUseOnce)
        {
            s_useOnce.Add(new KeyValuePair<Enum, EventHandle>(type, handle));
        }
    }

    public static void RemoveEvent(Enum type, EventHandle handle)
    {
        List<EventHandle> list;
        if (s_handles.TryGetValue(type, out list))
        {
            list.Remove(handle);
        }
        s_useOnce.Remove(new KeyValuePair<Enum, EventHandle>(type, handle));
    }

    /// <summary>
    /// Calls the listeners of type as they were when the dispatch began; an exception in one is
    /// logged and the others still run.
    /// </summary>
    public static void DispatchEvent(Enum type, params object[] args)
    {
        List<EventHandle> list;
        if (!s_handles.TryGetValue(type, out list))
        {
            return;
        }
        foreach (EventHandle handle in list.ToArray())
        {
            if (s_useOnce.Contains(new KeyValuePair<Enum, EventHandle>(type, handle)))
            {
                RemoveEvent(type, handle);
            }
            try
            {
                handle(args);
            }
            catch (Exception e)
            {
                Debug.LogError(type + " event exception: " + e);
            }
        }
    }
}
