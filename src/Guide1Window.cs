/*
 * Shows a guide window that closes when its Close button is clicked or when the global CloseGameUI
 * event fires. Both paths run the close animation and destroy the window in the completion
 * callback. The event listener is added on open and removed when the exit animation starts.
 */
using UnityEngine;
using UnityEngine.UI;


public class Guide1Window : UIWindowBase
{
    public Text Text;

    public override void OnOpen()
    {
        AddOnClickListener("Close", OnCloseClick);

        // This subscription must be matched by the RemoveEvent in ExitAnim, or the handler would
        // stay registered after the window is destroyed.
        GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI, false);
    }

    private void CloseGameUI(params object[] args)
    {
        UIManager.CloseUIWindow(this, true, (UI, objs) => {
            UIManager.DestroyUI(this);
        });
    }

    private void OnCloseClick(InputUIOnClickEvent e)
    {
        UIManager.CloseUIWindow(this, true, (UI, objs) => {
            UIManager.DestroyUI(this);
        });
    }

    public override System.Collections.IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    public override System.Collections.IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        // The listener is removed before the base exit animation starts, so an event raised during
        // the fade cannot start a second close.
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);

        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }
}
