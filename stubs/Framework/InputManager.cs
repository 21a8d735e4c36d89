// Replacement for the UI/app framework's InputManager (stand-in): delivers input events by event type name.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Listeners register for every event of one type name ("InputNetworkMessageEvent", ...);
/// Dispatch calls each with the event's key and the event.
/// </summary>
public static class InputManager
{
    static readonly Dictionary<string, List<InputEventCallBack>> s_listeners = new Dictionary<string, List<InputEventCallBack>>();

    static InputManager()
    {
        Engine.OnReset += s_listeners.Clear;
    }

    public static void AddAllEventListener(string eventName, InputEventCallBack callback)
    {
        List<InputEventCallBack> list;
        if (!s_listeners.TryGetValue(eventName, out list))
        {
            list = new List<InputEventCallBack>();
            s_listeners.Add(eventName, list);
        }
        list.Add(callback);
    }

    /// <summary>
    /// Delivers e to the listeners of eventName (a snapshot, so listeners may register or leave
    /// meanwhile); a listener's exception is logged and the others still run.
    /// </summary>
    public static void Dispatch(string eventName, IInputEventBase e)
    {
        List<InputEventCallBack> list;
        if (!s_listeners.TryGetValue(eventName, out list))
        {
            return;
        }
        foreach (InputEventCallBack callback in list.ToArray())
        {
            try
            {
                callback(e.EventKey, e);
            }
            catch (Exception ex)
            {
                Debug.LogError(eventName + " " + e.EventKey + " listener exception: " + ex);
            }
        }
    }
}
