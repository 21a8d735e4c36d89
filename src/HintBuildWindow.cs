/*
 * Shows a building hint bubble pinned over a world object. On open and in every Update, the
 * TipsObj position is projected to the screen through the main camera, then into the local space
 * of TipsRect's parent through the UI camera. b_mIsClick chooses whether the click hint or the
 * long-press hint is shown. Without a target, the window instead closes on the global CloseGameUI
 * event.
 */
using UnityEngine;
using UnityEngine.UI;

public class HintBuildWindow : UIWindowBase
{
    [Header("Obj")]
    [SerializeField] private GameObject LongPressObj;
    [SerializeField] private GameObject ClickObj;
    [Header("RectTransform")]
    [SerializeField] private RectTransform TipsRect;

    [HideInInspector]
    public GameObject TipsObj;

    /// <summary>
    /// TipsObj and this flag are read in OnOpen, so they must be set before the window opens.
    /// </summary>
    [HideInInspector]
    public bool b_mIsClick;

    public override void OnOpen()
    {
        GetText("PaoPao").text = GameManager.Instance.GetLanguageByString("BuildIcon_10003");

        if (TipsObj != null)
        {
            Vector2 posTs = Vector2.zero;
            Vector2 pos = (Vector2)Camera.main.WorldToScreenPoint(TipsObj.transform.position);
            RectTransformUtility.ScreenPointToLocalPointInRectangle((TipsRect.parent).GetComponent<RectTransform>(), pos, GameManager.Instance.UICamera, out posTs);
            TipsRect.anchoredPosition3D = posTs;
            if (b_mIsClick)
            {
                // Exactly one of ClickObj and LongPressObj ends up active, and SetActive is called
                // only when the state actually changes.
                if (ClickObj.activeSelf == false)
                {
                    ClickObj.SetActive(true);
                }
                if (LongPressObj.activeSelf == true)
                {
                    LongPressObj.SetActive(false);
                }
            }
            else
            {
                if (ClickObj.activeSelf == true)
                {
                    ClickObj.SetActive(false);
                }
                if (LongPressObj.activeSelf == false)
                {
                    LongPressObj.SetActive(true);
                }
            }
        }
        else
        {
            // The listener is added only in this branch. A window opened with a target does not
            // close on CloseGameUI.
            GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI, false);
        }
    }

    private void CloseGameUI(params object[] args)
    {
        UIManager.CloseUIWindow(this, true, (UI, objs) => {
            UIManager.DestroyUI(this);
        });
    }

    /// <summary>
    /// The projection is repeated every frame so the bubble follows a moving target or camera.
    /// TipsRect is also activated here, not in OnOpen.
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
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        // The window is destroyed before the base exit animation is started.
        UIManager.DestroyUI(this);

        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }
}
