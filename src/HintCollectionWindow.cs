/*
 * Pins a collection hint over a world object, using the same world-to-screen-to-canvas projection
 * in OnOpen and in every Update. When no target is set, it closes on the global CloseGameUI event
 * instead. Closing by event goes through UIManager by window type, and ExitAnim removes the
 * listener and destroys the window.
 */
using UnityEngine;
using UnityEngine.UI;

public class HintCollectionWindow : UIWindowBase
{
    public GameObject TipsObj;
    public RectTransform TipsRect;

    public override void OnOpen()
    {
        if (TipsObj != null)
        {
            Vector2 posTs = Vector2.zero;
            Vector2 pos = (Vector2)Camera.main.WorldToScreenPoint(TipsObj.transform.position);
            RectTransformUtility.ScreenPointToLocalPointInRectangle((TipsRect.parent).GetComponent<RectTransform>(), pos, GameManager.Instance.UICamera, out posTs);
            TipsRect.anchoredPosition3D = posTs;
        }
        else
        {
            GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI, false);
        }
    }
    /// <summary>
    /// The handler unsubscribes itself before closing, so a repeated event cannot close the window
    /// twice. It closes by type through UIManager and not through this instance.
    /// </summary>
    private void CloseGameUI(params object[] args)
    {
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        UIManager.CloseUIWindow<HintCollectionWindow>();
    }

    /// <summary>
    /// This runs every frame. It keeps TipsRect over the target as the target or camera moves, and
    /// it activates TipsRect.
    /// </summary>
    private void Update()
    {
        if (TipsObj != null)
        {
            Vector2 posTs = Vector2.zero;
            Vector2 pos = (Vector2)Camera.main.WorldToScreenPoint(TipsObj.transform.position);
            RectTransformUtility.ScreenPointToLocalPointInRectangle((TipsRect.parent).GetComponent<RectTransform>(), pos, GameManager.Instance.UICamera, out posTs);
            TipsRect.anchoredPosition3D = posTs;
            TipsRect.gameObject.SetActive(true);
        }

    }


    public override System.Collections.IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    public override System.Collections.IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        // This removal repeats the one in CloseGameUI, so the listener is also cleared when the
        // window is closed some other way.
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        UIManager.DestroyUI(this);

        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }
}
