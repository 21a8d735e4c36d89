/*
 * Asks the player whether to continue the guide or close it. Continuing restarts the guide at
 * Task00101 and hides the ad-video button. Closing marks the guide done in the save, stores and
 * sends the save, and deletes the local Record folder. It also restores the player and the ad
 * buttons, reports the choice, and opens BaseOperateWindow. While the window is open, the game is
 * paused through Begin, the joystick flags are cleared and the player's key input is off. The
 * global CloseGameUI event can also close it; its handler is added in InitEvent and removed in
 * ExitAnim.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
public class ContinueGuideWindow : UIWindowBase
{
    public ComicInsetWindow ComicInsetWindow;
   
    public override void OnOpen()
    {
        GameManager.Instance.ClickButtonSFX();
        GameManager.Instance.Begin = false;
        // Checked first because Joystick may be absent; both touch and drag flags are cleared so
        // no press carries over into the pause.
        if (GameManager.Instance.Joystick)
        {
            GameManager.Instance.Joystick.isTouch = false;
            GameManager.Instance.Joystick.isOnDrag = false;
            
        }
        InitEvent();
        Translate();
        // The player is put into its syncope state with key input off; OnCloseGuideClick sets it
        // back to idle and turns input on again.
        if (GameManager.Instance.player)
        {
            GameManager.Instance.player.PlayerSyncope();
            GameManager.Instance.player.isKeyCodeActive = false;
        }
    }

    private void Translate()
    {
        GetText("Text").text = GameManager.Instance.GetLanguageByString("ContinueGuide_10001");
        GetText("ContinueGuideText").text = GameManager.Instance.GetLanguageByString("ContinueGuide_10002");
        GetText("CloseGuideText").text = GameManager.Instance.GetLanguageByString("ContinueGuide_10003");
    }

    private void InitEvent()
    {
        AddOnClickListener("ContinueGuide", OnContinueGuideClick);
        AddOnClickListener("CloseGuide", OnCloseGuideClick);
        // Added on every open and removed in ExitAnim, so the handler stays attached only while
        // this window is up.
        GlobalEvent.AddEvent(UIEventType.CloseGameUI,CloseGameUI);

    }

    /// <summary>
    /// 关闭所有窗口
    /// </summary>
    /// <param name="args"></param>
    private void CloseGameUI(params object[] args)
    {
        // Handler for the global CloseGameUI event that resumes the game, then closes and destroys
        // this window.
        GameManager.Instance.Begin = true;
        UIManager.CloseUIWindow(this, true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }
    /// <summary>
    /// 继续引导按钮
    /// </summary>
    /// <param name="e"></param>
    private void OnContinueGuideClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.Begin = true;
        GameManager.Instance.CloseWindowSFX();
        // Restarts the guide from a fixed first step, Task00101, with Task00102 as the next one.
        GameManager.Instance.GuideData.SetNewGuideData(new FGuideData() { CurGuideID = "Task00101", NextGuideID="Task00102" });
        if (GameManager.Instance.MainUiWindow)
        {
            // The ad-video button is hidden by scaling it to zero; the close path scales it back
            // to one.
            GameManager.Instance.MainUiWindow.GetRectTransform("AdVideoAwardBtn").localScale= Vector3.zero;
        }
        UIManager.CloseUIWindow(this, true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }
    
    /// <summary>
    /// 关闭引导按钮
    /// </summary>
    /// <param name="e"></param>
    private void OnCloseGuideClick(InputUIOnClickEvent e)
    {  
        GameManager.Instance.Begin = true;
        GameManager.Instance.CloseWindowSFX();
        GameManager.Instance.collectionParent.SetActive(true);
        GameManager.Instance.mantisParent.SetActive(true);
        // 设置新手引导已完成
        GameManager.Instance.ArchiveNameData.SetNoviceGuideValue(GameManager.Instance.ArchiveName);
        GameManager.Instance.ArchiveNameData.SetGuideValue(GameManager.Instance.ArchiveName);
        // Both guide flags are set before saving, so the local save and the request that follows
        // carry the finished-guide state.
        GameManager.Instance.SaveData();
        // 发送保存数据请求
        GameManager.Instance.SendSaveData(true);
        // Removes the Record folder under persistentDataPath only if it exists.
        if (Directory.Exists(Application.persistentDataPath + $"/Record"))
        {
            FileTool.DeleteDirectory(Application.persistentDataPath + $"/Record");
        }

        if (GameManager.Instance.player)
        {
            GameManager.Instance.player.PlayerIdle();
            GameManager.Instance.player.isKeyCodeActive = true;
        }
        // 发送数据
        var parameters = new System.Collections.Generic.Dictionary<string, object>
        {
            { "actionId", 11001 },
            { "playerId", GameManager.Instance.playerId },
            { "pointType", 2 },
            { "parameter1", 1 },
            { "parameter2", "" },
        };
        // Sends the report built above, tagged with the player's id, through WebworkManager.
        WebworkManager.GetInstance().SendMsg(parameters);
        if (GameManager.Instance.MainUiWindow)
        {
            GameManager.Instance.MainUiWindow.GetRectTransform("AdVideoAwardBtn").localScale = Vector3.one;
            if (GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
            {
                // ADLightBtn is shown only when the novice-guide flag, set just above, reads true
                // and VivoProb is nonzero.
                if(GameManager.Instance.VivoProb != 0)
                {
                    GameManager.Instance.MainUiWindow.GetRectTransform("ADLightBtn").localScale = Vector3.one;
                }
            }
        }
        UIManager.CloseUIWindow(this, true, (UI, objs) =>
        {
            // BaseOperateWindow opens from the close callback, after this window has finished
            // closing, and this window is then destroyed.
            UIManager.OpenUIWindow<BaseOperateWindow>();
            UIManager.DestroyUI(this);
        });
    }
    /// <summary>
    /// 窗口进入动画
    /// </summary>
    /// <param name="animComplete"></param>
    /// <param name="callBack"></param>
    /// <param name="objs"></param>
    /// <returns></returns>
    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }
    /// <summary>
    /// 窗口退出动画
    /// </summary>
    /// <param name="animComplete"></param>
    /// <param name="callBack"></param>
    /// <param name="objs"></param>
    /// <returns></returns>
    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        // Time.timeScale is reset to 1 on every exit, whichever path closed the window.
        Time.timeScale = 1;
        // Unhooks CloseGameUI so the global event no longer reaches this window after it closes.
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }
}
