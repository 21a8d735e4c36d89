/*
 * Shows the gold and diamond amounts for the current and next step, offers a rewarded video, and
 * closes itself. Every close path removes the global CloseGameUI listener added in OnOpen before
 * closing the window and destroying it in the close callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VideoWindow : UIWindowBase
{
    public override void OnOpen()
    {
        // Amounts follow from DeathRecordData.GoldNum: gold is 50 + (10 - GoldNum) * 25 and
        // diamonds are 10 + (10 - GoldNum) * 5. The next values use 10 - GoldNum + 1, so with
        // GoldNum 7 the current texts show 125 and 25, and the next texts show 150 and 30.
        GetText("CurGoldText").text = $"{50+(10 - GameManager.Instance.DeathRecordData.GoldNum) * 25}";
        GetText("CurDiamondText").text = $"{10 + (10 - GameManager.Instance.DeathRecordData.GoldNum) * 5}";
        GetText("NextGoldText").text = $"{50 + (10 - GameManager.Instance.DeathRecordData.GoldNum+1) * 25}";
        GetText("NextDiamondText").text = $"{10 + (10 - GameManager.Instance.DeathRecordData.GoldNum+1) * 5}";
        GetText("CurText").text = $"{GameManager.Instance.GetLanguageByString("Video_10001")}：";
        GetText("NextText").text = $"{GameManager.Instance.GetLanguageByString("Video_10002")}：";
        GetText("PlayVideoText").text = $"{GameManager.Instance.GetLanguageByString("Video_10003")}";
        GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI);
    }

    private void CloseGameUI(params object[] args)
    {
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        UIManager.CloseUIWindow(this, true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }

    public void CloseVideo()
    {
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        UIManager.CloseUIWindow(this, true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }

    public void PlayVideo()
    {
        // The ad mode is set to Gold before the video is requested. The tracking message is sent
        // only when that request returns true, and the window closes either way.
        GameManager.Instance.ADVideoMode = ADVideoMode.Gold;
        if (GameManager.Instance.VivoSDK.VivoVideoLoadAd())
        {
            Dictionary<string, object> dic = new Dictionary<string, object>
            {
                { "actionId", 11001 },
                { "playerId",GameManager.Instance.playerId },
                { "pointType",UserPointType.UserDataDianType_915 },
                { "parameter1", 1},
                { "parameter2", 0},
            };
            WebworkManager.GetInstance().SendMsg(dic);
        }
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        UIManager.CloseUIWindow(this, true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }

    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {        
        // No animation of its own; the base animation is started as a separate coroutine.
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {        
        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }
}
