// Replacement for the UI/app framework's UIManager (stand-in): opens, closes and keeps the game's windows.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Windows live under the "UIManager" object. s_UIs lists the open windows by name (several of one
/// name may be open); a closed window is kept hidden and reused by the next open of its name until
/// DestroyUI. Window animations run as coroutines on the manager, so they outlive a hidden window.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static Dictionary<string, List<UIWindowBase>> s_UIs = new Dictionary<string, List<UIWindowBase>>();

    static readonly List<UIWindowBase> s_hideUIs = new List<UIWindowBase>();
    static UIManager s_instance;

    static UIManager()
    {
        Engine.OnReset += () =>
        {
            s_UIs.Clear();
            s_hideUIs.Clear();
            s_instance = null;
        };
    }

    internal static UIManager Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new GameObject("UIManager").AddComponent<UIManager>();
            }
            return s_instance;
        }
    }

    public static T OpenUIWindow<T>() where T : UIWindowBase
    {
        return (T)OpenUIWindow(typeof(T).Name);
    }

    /// <summary>
    /// Shows the window (a hidden one of that name, or a new one from its prefab), lists it, runs
    /// OnOpen, then its enter animation; callback(UI, objs) follows the animation's end.
    /// </summary>
    public static UIWindowBase OpenUIWindow(string UIName, UICallBack callback = null, params object[] objs)
    {
        s_hideUIs.RemoveAll(hidden => hidden == null);
        UIWindowBase UI = s_hideUIs.Find(hidden => hidden.UIName == UIName);
        if (UI != null)
        {
            s_hideUIs.Remove(UI);
        }
        else
        {
            UI = CreateUIWindow(UIName);
        }
        UI.gameObject.SetActive(true);
        List<UIWindowBase> open;
        if (!s_UIs.TryGetValue(UIName, out open))
        {
            open = new List<UIWindowBase>();
            s_UIs.Add(UIName, open);
        }
        open.Add(UI);
        try
        {
            UI.OnOpen();
        }
        catch (Exception e)
        {
            Debug.LogError(UIName + " OnOpen exception: " + e);
        }
        Instance.StartCoroutine(UI.EnterAnim(EndAnim, callback, objs));
        return UI;
    }

    public static void CloseUIWindow<T>(bool isPlayAnim = true, UICallBack callback = null, params object[] objs) where T : UIWindowBase
    {
        List<UIWindowBase> open;
        if (!s_UIs.TryGetValue(typeof(T).Name, out open))
        {
            Debug.LogError("CloseUIWindow: " + typeof(T).Name + " is not open");
            return;
        }
        CloseUIWindow(open[open.Count - 1], isPlayAnim, callback, objs);
    }

    /// <summary>
    /// Unlists the window and drops its click listeners, runs its exit animation (unless
    /// !isPlayAnim), then hides it and calls callback(UI, objs). A window not open is left alone.
    /// </summary>
    public static void CloseUIWindow(UIWindowBase UI, bool isPlayAnim = true, UICallBack callback = null, params object[] objs)
    {
        if (!Unlist(UI))
        {
            return;
        }
        UI.RemoveAllOnClickListener();
        if (isPlayAnim)
        {
            Instance.StartCoroutine(UI.ExitAnim(EndExitAnim, callback, objs));
        }
        else
        {
            EndExitAnim(UI, callback, objs);
        }
    }

    /// <summary>Destroys the window's object and forgets it.</summary>
    public static void DestroyUI(UIWindowBase UI)
    {
        Unlist(UI);
        s_hideUIs.Remove(UI);
        if (UI != null)
        {
            Destroy(UI.gameObject);
        }
    }

    static UIWindowBase CreateUIWindow(string UIName)
    {
        Type type = Engine.FindType(UIName);
        if (type == null || !typeof(UIWindowBase).IsAssignableFrom(type))
        {
            throw new ArgumentException("No window class named " + UIName);
        }
        return GameObjectManager.CreateGameObject(UIName, Instance.gameObject).GetComponent<UIWindowBase>();
    }

    static bool Unlist(UIWindowBase UI)
    {
        List<UIWindowBase> open;
        if (ReferenceEquals(UI, null) || !s_UIs.TryGetValue(UI.UIName, out open) || !open.Remove(UI))
        {
            return false;
        }
        if (open.Count == 0)
        {
            s_UIs.Remove(UI.UIName);
        }
        return true;
    }

    static void EndAnim(UIWindowBase UI, UICallBack callBack, params object[] objs)
    {
        if (callBack != null)
        {
            callBack(UI, objs);
        }
    }

    static void EndExitAnim(UIWindowBase UI, UICallBack callBack, params object[] objs)
    {
        if (UI != null)
        {
            UI.gameObject.SetActive(false);
            s_hideUIs.Add(UI);
        }
        EndAnim(UI, callBack, objs);
    }
}
