/*
 * Shows a notice whose title and body come from ShowNotice, with a translated acknowledge label.
 * Clicking the background or the button unregisters both listeners, then closes and destroys the
 * window.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoticeWindow : UIWindowBase
{
    public override void OnOpen()
    {
        Translate();
        InitEvent();
    }

    private void InitEvent()
    {
        AddOnClickListener("BG", OnClickCloseBtn);
        AddOnClickListener("KnowBtn", OnClickCloseBtn);
    }

    public void ShowNotice(string noticeName, string noticeContent)
    {
        GetText("NoticeName").text = noticeName;
        GetText("Content").text = noticeContent;
    }

    private void Translate()
    {
        GetText("KnowText").text = GameManager.Instance.GetLanguageByString("Notice_10002");
    }

    private void RemoveEvent()
    {
        RemoveOnClickListener("BG", OnClickCloseBtn);
        RemoveOnClickListener("KnowBtn", OnClickCloseBtn);
    }

    /// <summary>
    /// Both click targets share this handler, so RemoveEvent clears both listeners before the
    /// window closes.
    /// </summary>
    private void OnClickCloseBtn(InputUIOnClickEvent inputEvent)
    {
        RemoveEvent();
        UIManager.CloseUIWindow<NoticeWindow>(true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }
}
