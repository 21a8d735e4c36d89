using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Notice shown in the middle of the login screen; the button or the background closes it.
/// </summary>
public class CentreNoticeWindow : UIWindowBase
{
    public override void OnOpen()
    {
        GetText("Content").text = GameManager.Instance.GetLanguageByString("Notice_10001");
        GetText("KnowText").text = GameManager.Instance.GetLanguageByString("Notice_10002");
        AddOnClickListener("BG", OnClickCloseBtn);
        AddOnClickListener("CloseBtn", OnClickCloseBtn);
    }

    private void OnClickCloseBtn(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.CloseWindowSFX();
        // Listeners are removed first so a second click during the exit cannot close it again.
        RemoveOnClickListener("BG", OnClickCloseBtn);
        RemoveOnClickListener("CloseBtn", OnClickCloseBtn);
        UIManager.CloseUIWindow<CentreNoticeWindow>(true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }
}
