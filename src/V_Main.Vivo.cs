using System.Collections.Generic;

/// <summary>
/// Reward of a watched Vivo video, by the ADVideoMode its caller set; each uses up that day's
/// allowance in DeathRecordData.
/// </summary>
public partial class V_Main
{
    private void PayVivoVideo()
    {
        DeathRecordData record = GameManager.Instance.DeathRecordData;
        switch (GameManager.Instance.ADVideoMode)
        {
            case ADVideoMode.Revive:
                // The video ends the revive countdown: revived at once, and the server is told as
                // by the free revive (its 10104 clears the death and resumes play).
                GlobalEvent.DispatchEvent(UIEventType.AdRevive);
                GameManager.Instance.reviveType = ReviveType.CountDownRevive;
                WebworkManager.GetInstance().SendMsg(new Dictionary<string, object> { { "actionId", (int)WebworkProtocol.revive }, { "cost", 0 } });
                UIManager.CloseUIWindow<DeathWindow>(true, (UI, objs) => { UIManager.DestroyUI(UI); });
                record.SetReviveNum(record.ReviveNum - 1);
                break;
            case ADVideoMode.Box:
                // The box opens without waiting out its time.
                UIManager.OpenUIWindow<RewardWindow>();
                break;
            case ADVideoMode.Light:
                GameManager.Instance.BackpackData.AddItem("Amg303010", 1, false);
                record.SetLightNum(record.LightNum - 1);
                break;
            case ADVideoMode.Gold:
                // What VideoWindow showed as the current reward; the diamonds come from the server.
                GameManager.Instance.PlayerData.Gold += 50 + (10 - record.GoldNum) * 25;
                WebworkManager.GetInstance().SendMsg(new Dictionary<string, object> { { "actionId", "10013" }, { "type", 2 }, { "num", 10 + (10 - record.GoldNum) * 5 } });
                record.SetGoldNum(record.GoldNum - 1);
                break;
        }
    }
}
