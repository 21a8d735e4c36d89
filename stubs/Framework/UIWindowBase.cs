// Replacement for the UI/app framework's UIWindowBase (stand-in): the base of every game window.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// A window opened and closed by UIManager. Elements are found by name anywhere below the window;
/// click listeners added here are dropped when the window closes.
/// </summary>
public class UIWindowBase : MonoBehaviour
{
    /// <summary>The window's name, its class name; UIManager keys its windows by it.</summary>
    public string UIName
    {
        get { return GetType().Name; }
    }

    readonly Dictionary<string, GameObject> m_elements = new Dictionary<string, GameObject>();
    readonly List<(string name, InputEventHandle<InputUIOnClickEvent> handle, Button button, UnityAction action)> m_clicks =
        new List<(string, InputEventHandle<InputUIOnClickEvent>, Button, UnityAction)>();

    /// <summary>The background mask ("BG").</summary>
    public GameObject m_bgMask
    {
        get { return GetGameObject("BG"); }
    }

    /// <summary>The root of the window's content ("uiRoot").</summary>
    public GameObject m_uiRoot
    {
        get { return GetGameObject("uiRoot"); }
    }

    public virtual void OnOpen()
    {
    }

    public virtual void OnRefresh()
    {
    }

    /// <summary>No animation by default: reports the end at once.</summary>
    public virtual IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        animComplete(this, callBack, objs);
        yield break;
    }

    /// <summary>No animation by default: reports the end at once.</summary>
    public virtual IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        animComplete(this, callBack, objs);
        yield break;
    }

    /// <summary>
    /// The element of that name below the window (depth first; the first one found is kept).
    /// </summary>
    public GameObject GetGameObject(string name)
    {
        GameObject element;
        if (!m_elements.TryGetValue(name, out element) || element == null)
        {
            Transform found = transform.FindDeep(name);
            if (found == null)
            {
                throw new KeyNotFoundException(UIName + " has no element " + name);
            }
            element = found.gameObject;
            m_elements[name] = element;
        }
        return element;
    }

    public Text GetText(string name)
    {
        return GetGameObject(name).GetComponent<Text>();
    }

    public Image GetImage(string name)
    {
        return GetGameObject(name).GetComponent<Image>();
    }

    public Button GetButton(string name)
    {
        return GetGameObject(name).GetComponent<Button>();
    }

    public RectTransform GetRectTransform(string name)
    {
        return GetGameObject(name).GetComponent<RectTransform>();
    }

    public ScrollRect GetScrollRect(string name)
    {
        return GetGameObject(name).GetComponent<ScrollRect>();
    }

    public Toggle GetToggle(string name)
    {
        return GetGameObject(name).GetComponent<Toggle>();
    }

    public InputField GetInputField(string name)
    {
        return GetGameObject(name).GetComponent<InputField>();
    }

    /// <summary>
    /// A click on the element's Button (added if absent) calls handle with an event naming the element.
    /// </summary>
    public void AddOnClickListener(string name, InputEventHandle<InputUIOnClickEvent> handle)
    {
        GameObject element = GetGameObject(name);
        Button button = element.GetComponent<Button>();
        if (button == null)
        {
            button = element.AddComponent<Button>();
        }
        UnityAction action = () => handle(new InputUIOnClickEvent { m_compName = name });
        button.onClick.AddListener(action);
        m_clicks.Add((name, handle, button, action));
    }

    public void RemoveOnClickListener(string name, InputEventHandle<InputUIOnClickEvent> handle)
    {
        for (int i = m_clicks.Count - 1; i >= 0; i--)
        {
            if (m_clicks[i].name == name && m_clicks[i].handle == handle)
            {
                RemoveClick(i);
            }
        }
    }

    /// <summary>Drops every click listener added here (UIManager does it on close).</summary>
    internal void RemoveAllOnClickListener()
    {
        for (int i = m_clicks.Count - 1; i >= 0; i--)
        {
            RemoveClick(i);
        }
    }

    void RemoveClick(int index)
    {
        if (m_clicks[index].button != null)
        {
            m_clicks[index].button.onClick.RemoveListener(m_clicks[index].action);
        }
        m_clicks.RemoveAt(index);
    }
}
