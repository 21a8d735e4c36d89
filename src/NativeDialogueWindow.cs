/*
 * Shows a guide speech bubble over a world object and keeps it pinned there on screen each frame.
 * After the step's waiting time it removes the bubble, then either advances the shared guide data
 * to the next step or, at step Task00901, opens EndGuideWindow, and closes itself. Open bubbles
 * are tracked in GameManager.PlayerPaoPaos: opening hides every listed bubble and adds this one,
 * and closing removes it. If TipsObj is not assigned, the bubble only appears for step Task00714
 * while the novice-guide flag is false, and Update looks up the target object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NativeDialogueWindow : UIWindowBase
{
    /// <summary>
    /// Supplies the text key m_TCId and the display time m_WaitingTime, and when advancing, the
    /// next row's m_key and m_NextID.
    /// </summary>
    public ListGuildGenerate ListGuide;
    public FGuideData fGuide;
    public GameObject TipsObj;
    public Text PaoPaoText;
    public RectTransform TipsRect;
    public override void OnOpen()
    {
        // With TipsObj assigned before opening, the bubble is placed and shown at once; the else
        // branch covers the case where it has to be found later.
        if (TipsObj)
        {
            PaoPaoText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);

            //设置该提示框的位置
            Vector2 PaoPaopos = Vector2.zero;
            // World to screen through the main camera, then to a local point in TipsRect's parent
            // through the UI camera, so anchoredPosition3D lands over the object.
            Vector2 guideScreenPos = Camera.main.WorldToScreenPoint(TipsObj.transform.position);
            RectTransformUtility.ScreenPointToLocalPointInRectangle(TipsRect.parent.GetComponent<RectTransform>(), guideScreenPos, GameManager.Instance.UICamera, out PaoPaopos);
            TipsRect.anchoredPosition3D = PaoPaopos;
            TipsRect.gameObject.SetActive(true);

            // Hides every registered bubble so only this window's bubble stays visible.
            foreach (var PaoPao in GameManager.Instance.PlayerPaoPaos)
            {
                PaoPao.SetActive(false);
            }

            PaoPaoText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
            PaoPaoText.transform.parent.gameObject.SetActive(true);
            // The Contains check keeps the shared list free of duplicates.
            if (!GameManager.Instance.PlayerPaoPaos.Contains(PaoPaoText.transform.parent.gameObject))
            {
                GameManager.Instance.PlayerPaoPaos.Add(PaoPaoText.transform.parent.gameObject);
            }
            // Calls CloseNativeDialogue by name after m_WaitingTime seconds; this is what ends the
            // step.
            Invoke("CloseNativeDialogue", ListGuide.m_WaitingTime);
            // For Task00106 the tip is hidden right after being shown, but Update shows it again
            // on any frame where m_bgMask is inactive.
            if (fGuide.CurGuideID == "Task00106")
            {
                TipsRect.gameObject.SetActive(false);
            }
        }
        else
        {
            //这个方法为了进入游戏的时候看到提示气泡
            if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
            {
                // Uses the guide task held by GameManager, so CloseNativeDialogue advances that
                // shared record.
                fGuide = GameManager.Instance.GuideData.Task;
                if (fGuide.CurGuideID == "Task00714")
                {
                    // No position is set here because TipsObj is still empty; Update finds the
                    // target and positions the tip.
                    ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.CurGuideID);

                    foreach (var PaoPao in GameManager.Instance.PlayerPaoPaos)
                    {
                        PaoPao.SetActive(false);
                    }
                    PaoPaoText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                    PaoPaoText.transform.parent.gameObject.SetActive(true);
              
                    TipsRect.gameObject.SetActive(true);

                    if (!GameManager.Instance.PlayerPaoPaos.Contains(PaoPaoText.transform.parent.gameObject))
                    {
                        GameManager.Instance.PlayerPaoPaos.Add(PaoPaoText.transform.parent.gameObject);
                    }
                    Invoke("CloseNativeDialogue", ListGuide.m_WaitingTime);
                }
            }
            // Only this branch subscribes; ExitAnim removes the handler again.
            GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI);
        }
    }
    /// <summary>
    /// Closes and destroys the window only when UIManager holds at least one NativeDialogueWindow
    /// entry.
    /// </summary>
    private void CloseGameUI(params object[] args)
    {
        if (UIManager.s_UIs.ContainsKey(nameof(NativeDialogueWindow)))
        {
            if (UIManager.s_UIs[nameof(NativeDialogueWindow)].Count > 0)
            {
                UIManager.CloseUIWindow(this, true, (UI, objs) =>
                {
                    UIManager.DestroyUI(this);
                });
            }
        }
    }

    /// <summary>
    /// Step example: with NextGuideID "B", row B is loaded, CurGuideID becomes B, NextGuideID
    /// becomes B's m_NextID, and the record is saved through SetNewGuideData. At Task00901 the
    /// guide is not advanced; instead IsFirst is set and EndGuideWindow opens.
    /// </summary>
    public void CloseNativeDialogue()
    {
        //先关闭该气泡，再打开下一个引导的气泡
        if (GameManager.Instance.PlayerPaoPaos.Contains(PaoPaoText.transform.parent.gameObject))
        {
            GameManager.Instance.PlayerPaoPaos.Remove(PaoPaoText.transform.parent.gameObject);
        }
        if (fGuide.CurGuideID == "Task00901")
        {

            GameManager.Instance.IsFirst = true;
            UIManager.OpenUIWindow<EndGuideWindow>();
        }
        else
        {
            ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.NextGuideID);
            fGuide.CurGuideID = ListGuide.m_key;
            fGuide.NextGuideID = ListGuide.m_NextID;
            GameManager.Instance.GuideData.SetNewGuideData(fGuide);
        }
        UIManager.CloseUIWindow(this, true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }

    void Update()
    {
        if (!TipsObj)
        {
            if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
            {
                fGuide = GameManager.Instance.GuideData.Task;
                if (fGuide.CurGuideID == "Task00714")
                {
                    // Takes the "Tips" child of the first child that has an AboriginalNatives
                    // component; Find returning null would throw here.
                    foreach (Transform item in GameManager.Instance.aboriginalNativesParent.transform)
                    {
                        if (item.GetComponent<AboriginalNatives>())
                        {
                            TipsObj = item.Find("Tips").gameObject;
                            break;
                        }
                    }
                }
            }
        }
        // Repositions every frame while m_bgMask is inactive, so the bubble follows the object as
        // it or the camera moves.
        if (!m_bgMask.activeSelf)
        {
            if (TipsObj)
            {
                Vector2 PaoPaopos = Vector2.zero;
                Vector2 guideScreenPos = Camera.main.WorldToScreenPoint(TipsObj.transform.position);
                RectTransformUtility.ScreenPointToLocalPointInRectangle(TipsRect.parent.GetComponent<RectTransform>(), guideScreenPos, GameManager.Instance.UICamera, out PaoPaopos);
                TipsRect.anchoredPosition3D = PaoPaopos;
                TipsRect.gameObject.SetActive(true);
            }
        }
    }

    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        // The base animation runs as its own coroutine, so this one finishes after one frame
        // without waiting for it.
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }
    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }
}
