/*
 * Bridges the game to native platform code. The first V_Main to start becomes Instance, registers
 * Fun_OnReceiveNativeMessage with InterOp, schedules banner requests and sends a login request.
 * Incoming native messages are answered at once with a string, while their handling is queued
 * through ActionHelper and runs later, branching on the message ID: 0 logs in, 7 pays out a
 * finished rewarded video, and 8 closes MGWindow. Outgoing requests go through
 * F_SendUWP_TestOtherThread, which likewise queues the InterOp send instead of calling it
 * directly.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class V_Main : MonoBehaviour
{
    public static V_Main Instance;
    // Start is called before the first frame update
    void Start()
    {
        // Only the first instance initializes; a later V_Main's Start does nothing, so the
        // handler, banner timer and login request are set up once.
        if (Instance == null)
        {
            Instance = this;
            InterOp.Init(Fun_OnReceiveNativeMessage);
            InvokeRepeating("OnCallShowBanner", 10, 120); //10秒后加载Banner，之后每120秒一次
            F_SendUWP_TestOtherThread(0, "登录");
            UIManager.OpenUIWindow<MGWindow>();
        }
    }
    void OnCallShowBanner()
    {
        F_SendUWP_TestOtherThread(5, "Banner");
    }
    private string Fun_OnReceiveNativeMessage(int messageID, string message)
    {    // ----- Do ----- //
        // Built and returned immediately, before the queued work below has run, so the native side
        // receives no result of the login or reward handling.
        string returnString = "U3D return:" + (message.GetHashCode()).ToString();
        ActionHelper.Instance.QueueOnU3DThread(obj =>
            {
               if (messageID == 0)
                {
                    string state = HttpGet(WebworkManager.LoginServerUrl, message);
                    // The message is read as a query string whose first pair's value becomes
                    // userId, e.g. userId=abc&token=x gives abc; if that pair has no equals sign,
                    // Split('=')[1] throws.
                    GameManager.Instance.userId = message.Split('&')[0].Split('=')[1];
                    // userId is kept and MGWindow closed whatever status HttpGet returned; only
                    // 200 or 201 sends action 10001 to the server.
                    if (state == "200" || state == "201")
                    {
                        Dictionary<string, object> data = new Dictionary<string, object>
                        {
                            { "actionId","10001"},
                            { "userId",GameManager.Instance.userId}
                        };
                        WebworkManager.GetInstance().SendMsg(data);
                    }
                    UIManager.CloseUIWindow<MGWindow>(true, (UI, objs) =>
                    {
                        Destroy(UI as MGWindow);
                    });
                }
                else if (messageID == 7)
                {
                    // Rewarded video finished. The reward depends on which video type the game
                    // stored before the video was requested (ADVideoMode for a Vivo video).
                    if (message == "Vivo")
                    {
                        PayVivoVideo();
                    }
                    else if (GameManager.Instance.GoogleVideoType == GoogleVideoType.Box)
                    {
                        UIManager.OpenUIWindow<RewardWindow>();
                    }
                    else if (GameManager.Instance.GoogleVideoType == GoogleVideoType.Revive)
                    {
                        // Refills HP, hunger and immunity to their maxima, leaves placement mode
                        // and its overlays, restores the joystick's scale and uses up one revive
                        // before closing the message box.
                        GameManager.Instance.PlayerData.IsAlive = false;
                        GameManager.Instance.PlayerData.HP = GameManager.Instance.PlayerData.MaxHP;
                        GameManager.Instance.PlayerData.HungerValue = GameManager.Instance.PlayerData.MaxHungerValue;
                        GameManager.Instance.PlayerData.Immunity = GameManager.Instance.PlayerData.MaxImmunity;
                        GameManager.Instance.PlayerData.DiedCause = DiedCause.Normal;
                        GameManager.Instance.isReviveMode = true;
                        GameManager.Instance.player.PlayerRevive();
                        if (GameManager.Instance.IsPlace)
                        {         
                            UIManager.CloseUIWindow<PlaceWindow>();
                        }
                        GameManager.Instance.IsPlace = false;
                        GameManager.Instance.HideO2range();
                        GameManager.Instance.HideGrid();
                        GameManager.Instance.JoystickObj.localScale = Vector3.one;
                        // The counter is lowered first and the new value is passed to
                        // SetReviveNum, so 3 becomes 2.
                        GameManager.Instance.DeathRecordData.ReviveNum--;
                        GameManager.Instance.DeathRecordData.SetReviveNum(GameManager.Instance.DeathRecordData.ReviveNum);
                        UIManager.CloseUIWindow<MessageBoxWindow>();
                    }
                    else if (GameManager.Instance.GoogleVideoType == GoogleVideoType.ExpandBackpack)
                    {
                        // Config values are stored as text in m_Note; int.Parse throws a
                        // FormatException if the entry is not a whole number, and then no slots
                        // are added.
                        GameManager.Instance.BackpackData.AllChequerCount += int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0047").m_Note);
                        GlobalEvent.DispatchEvent(UIEventType.RefreshBackpackNum);
                    }
                    else if (GameManager.Instance.GoogleVideoType == GoogleVideoType.Light)
                    {
                        GameManager.Instance.BackpackData.AddItem("Amg303010", 1, false);
                    }
                    else if (GameManager.Instance.GoogleVideoType == GoogleVideoType.Coin)
                    {
                        GameManager.Instance.PlayerData.Gold += int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0051").m_Note);
                    }
                    else if (GameManager.Instance.GoogleVideoType == GoogleVideoType.Diamond)
                    {
                        Dictionary<string, object> data = new Dictionary<string, object>
                        {
                            { "actionId","10013"},
                            { "type",2},
                            { "num",int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0054").m_Note)}//兑换价格
                        };
                        WebworkManager.GetInstance().SendMsg(data);
                    }
                }
                else if (messageID == 8)
                {
                    // ID 8 clears GameManager.IsMG and closes and destroys MGWindow as the login
                    // path does; IDs other than 0, 7 and 8 are ignored.
                    GameManager.IsMG = false;
                    UIManager.CloseUIWindow<MGWindow>(true, (UI, objs) =>
                    {
                        Destroy(UI as MGWindow);
                    });
                }
            }
           , null);
        // ----- Return ----- //
        return returnString;
    }
    /// <summary>
    /// Returns at once; the send runs later in the queued action, with type and CIMark captured by
    /// the closure.
    /// </summary>
    public void F_SendUWP_TestOtherThread(int type, string CIMark)
    {
        ActionHelper.Instance.QueueOnOtherThread((obj) =>
        {
            InterOp.SendMessageToNative(type, CIMark);
        }
        , null);
    }
    /// <summary>
    /// Reward of a watched Vivo video, by the ADVideoMode its caller set; each uses up that day's
    /// allowance in DeathRecordData.
    /// </summary>
    private void PayVivoVideo()
    {
        DeathRecordData record = GameManager.Instance.DeathRecordData;
        // ADVideoMode values without a case here pay nothing.
        switch (GameManager.Instance.ADVideoMode)
        {
            case ADVideoMode.Revive:
                // The video ends the revive countdown: revived at once, and the server is told as
                // by the free revive (its 10104 clears the death and resumes play).
                GlobalEvent.DispatchEvent(UIEventType.AdRevive);
                GameManager.Instance.reviveType = ReviveType.CountDownRevive;
                WebworkManager.GetInstance().SendMsg(new Dictionary<string, object> { { "actionId", (int)WebworkProtocol.revive }, { "cost", 0 } });
                UIManager.CloseUIWindow<DeathWindow>(true, (UI, objs) => { UIManager.DestroyUI(UI); });
                // The lowered value goes straight to SetReviveNum without changing the field
                // first, so a ReviveNum of 3 is set to 2.
                record.SetReviveNum(record.ReviveNum - 1);
                break;
            case ADVideoMode.Box:
                // The box opens without waiting out its time.
                UIManager.OpenUIWindow<RewardWindow>();
                break;
            case ADVideoMode.Light:
                // Grants one Amg303010 item and lowers the light allowance by one.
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
