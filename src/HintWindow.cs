/*
 * Shows a timed hint text. With IsOK set, it shows the localized ListGuide text and closes itself
 * after ListGuide's waiting time. Otherwise it waits for the global CloseGameUI event. Entering
 * and leaving fade the whole window's alpha over half a second, and the base animation runs only
 * after the fade finishes.
 */
using UnityEngine;
using UnityEngine.UI;

public class HintWindow : UIWindowBase
{
    public ListGuildGenerate ListGuide;

    /// <summary>
    /// IsOK and ListGuide are read in OnOpen, so they must be assigned before the window opens.
    /// </summary>
    public bool IsOK;
    public override void OnOpen()
    {
        if (IsOK)
        {
            GetText("HintText").text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);

            // Invoke looks up the method by name, so the string must match CloseHint exactly. The
            // window closes after m_WaitingTime seconds.
            Invoke("CloseHint", (float)ListGuide.m_WaitingTime);
        }
        else
        {
            GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI, false);
        }
    }

    private void CloseGameUI(params object[] args)
    {
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        UIManager.CloseUIWindow(this, true, (UI, objs) => {
            UIManager.DestroyUI(this);
        });
    }

    public void CloseHint()
    {
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        UIManager.CloseUIWindow(this, true, (UI, objs) => {
            UIManager.DestroyUI(this);
        });
    }

    public override System.Collections.IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        // The alpha fades from 0 to 1 over 0.5 seconds. The base EnterAnim is started from the
        // fade's completion callback, so its callbacks fire only after the fade.
        AnimSystem.UguiAlpha(gameObject, 0, 1f, 0.5f, 0f, InterpType.Default, true, false, RepeatType.Once, -1, (obj) => {
            StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        });
        yield return new WaitForEndOfFrame();
    }

    public override System.Collections.IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);

        // A null start value fades from the current alpha down to 0, and the base ExitAnim starts
        // only after the fade completes.
        AnimSystem.UguiAlpha(gameObject, null, 0f, 0.5f, 0f, InterpType.Default, true, false, RepeatType.Once, -1, (obj) => {
            StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        });
        yield return new WaitForEndOfFrame();
    }
}
