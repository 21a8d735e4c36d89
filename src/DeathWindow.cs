/*
 * Shows the death screen for the current save slot and offers four ways back: spending diamonds,
 * using the slot's stored revive value, watching an ad while a countdown runs, or a free revive
 * once it expires. OnOpen fills localized texts, picks the cause icon and text from
 * PlayerData.DiedCause, marks the slot dead and saves, sends a one-time death score event, records
 * a DeathRecord, and starts RefreshReviveTime once per second. The countdown swaps
 * CountDownReviveBtn for FreeReviveBtn at zero. The free, prop and diamond paths send a revive
 * message with their cost, set GameManager.reviveType, then close and destroy the window.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;
using System.Collections.Generic;

public class DeathWindow : UIWindowBase
{
    //建筑图集
    SpriteAtlas BuildAtlas;
    /// <summary>
    /// Seconds left on the ad-revive countdown; set in OnOpen and decremented by RefreshReviveTime,
    /// which stops at 0.
    /// </summary>
    public int surplusReviveTime;
    /// <summary>
    /// Diamond price of a revive, parsed in OnOpen from the Con0059 constant; used both for the
    /// affordability check and as the cost in the revive message.
    /// </summary>
    int reviveDiamond;
    /// <summary>
    /// Atlas for the prop-revive button sprite, loaded in OnOpen.
    /// </summary>
    SpriteAtlas BtnAtlas;

    /// <summary>
    /// Points at the last instance to run Awake; nothing in this class clears it.
    /// </summary>
    public static DeathWindow Instance;
    void Awake()
    {
        Instance = this;
    }

    public override void OnOpen()
    {
        // Clears GameManager.Begin on open; none of this window's close paths set it back.
        GameManager.Instance.Begin = false;

        BuildAtlas = ResourceManager.Load<SpriteAtlas>("BuildIcon");
        BtnAtlas = ResourceManager.Load<SpriteAtlas>("WarehouseBtnIcon");

        GetText("Title").text = GameManager.Instance.GetLanguageByString("Death_10008");
        GetText("SCText").text = GameManager.Instance.GetLanguageByString("Death_10009");
        GetText("SYText").text = GameManager.Instance.GetLanguageByString("Death_10010");
        GetText("DayText").text = GameManager.Instance.GetLanguageByString("Death_10011");
        // The slot's PlayerPrefs integer is shown plus one, so a stored 0 reads as day 1;
        // DeathRecord.DayNumber below uses the same sum.
        GetText("SurvivalDayText").text =string.Format("{0}", PlayerPrefs.GetInt(GameManager.Instance.ArchiveName) + 1);

        GetText("DiamondReviveText").text = GameManager.Instance.GetLanguageByString("Archive_10009");
        GetText("SpendText").text = GameManager.Instance.GetLanguageByString("Death_10014");
        // int.Parse throws if the Con0059 note is not a plain integer, which would stop OnOpen
        // before the listeners and the countdown are set up.
        reviveDiamond = (int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0059").m_Note));
        GetText("ReviveDiamondText").text = reviveDiamond.ToString();
        GetText("CountDownReviveText").text = GameManager.Instance.GetLanguageByString("Death_10019");
        GetText("ReviveTimeText").text = GameManager.Instance.GetLanguageByString("Death_10020");
        GetText("PropReviveText").text = GameManager.Instance.GetLanguageByString("Archive_10009");
        GetText("FreeReviveText").text = GameManager.Instance.GetLanguageByString("Death_10021");
        // Death_10015 is a format string whose {0} receives the slot's ArchiveNameData value, the
        // same value that gates prop revive.
        GetText("ReviveNumText").text = string.Format(GameManager.Instance.GetLanguageByString("Death_10015"), GameManager.Instance.ArchiveNameData.GetValue(GameManager.Instance.ArchiveName));
        //死亡原因
        string DiedCauseString = null;
        // Without PlayerData the cause, save and death-score steps are all skipped and
        // DiedCauseString stays null, which is what DeathRecord.Death receives below.
        if (GameManager.Instance.PlayerData != null)
        {
            // Each case sets the icon from BuildAtlas (the _e sprite when LanguageType is 2), the
            // localized cause text through the dialog table's TID, and a fixed label used by the
            // score event and the DeathRecord. A cause not listed falls to default and leaves
            // icon, text and label unchanged.
            switch (GameManager.Instance.PlayerData.DiedCause)
            {
                case DiedCause.Asphyxia:
                    if(PlayerPrefs.GetInt("LanguageType") == 2)
                    {
                        GetImage("DeathCauseImage").sprite = BuildAtlas.GetSprite("dist_e");
                    }
                    else
                    {
                        GetImage("DeathCauseImage").sprite = BuildAtlas.GetSprite("dist");
                    }
                    GetText("DeathCauseText").text = GameManager.Instance.GetLanguageByString(DataGenerateManager<DialogTableGenerate>.GetData("Utip10003").m_TID);
                    DiedCauseString = "窒息";
                    break;
                case DiedCause.Hunger:
                    if (PlayerPrefs.GetInt("LanguageType") == 2)
                    {
                        GetImage("DeathCauseImage").sprite = BuildAtlas.GetSprite("dihu_e");
                    }
                    else
                    {
                        GetImage("DeathCauseImage").sprite = BuildAtlas.GetSprite("dihu");
                    }
                    GetText("DeathCauseText").text = GameManager.Instance.GetLanguageByString(DataGenerateManager<DialogTableGenerate>.GetData("Utip10001").m_TID);
                    DiedCauseString = "饥饿";
                    break;
                case DiedCause.CaseFatality:
                    if (PlayerPrefs.GetInt("LanguageType") == 2)
                    {
                        GetImage("DeathCauseImage").sprite = BuildAtlas.GetSprite("diil_e");
                    }
                    else
                    {
                        GetImage("DeathCauseImage").sprite = BuildAtlas.GetSprite("diil");
                    }
                    GetText("DeathCauseText").text = GameManager.Instance.GetLanguageByString(DataGenerateManager<DialogTableGenerate>.GetData("Utip10002").m_TID);
                    DiedCauseString = "病死";
                    break;
                case DiedCause.DieBattle:
                    if (PlayerPrefs.GetInt("LanguageType") == 2)
                    {
                        GetImage("DeathCauseImage").sprite = BuildAtlas.GetSprite("diba_e");
                    }
                    else
                    {
                        GetImage("DeathCauseImage").sprite = BuildAtlas.GetSprite("diba");
                    }
                    GetText("DeathCauseText").text = GameManager.Instance.GetLanguageByString(DataGenerateManager<DialogTableGenerate>.GetData("Utip10004").m_TID);
                    DiedCauseString = "战死";
                    break;
                case DiedCause.Trap:
                    if (PlayerPrefs.GetInt("LanguageType") == 2)
                    {
                        GetImage("DeathCauseImage").sprite = BuildAtlas.GetSprite("dixj_e");
                    }
                    else
                    {
                        GetImage("DeathCauseImage").sprite = BuildAtlas.GetSprite("dixj");
                    }
                    GetText("DeathCauseText").text = GameManager.Instance.GetLanguageByString(DataGenerateManager<DialogTableGenerate>.GetData("Utip10006").m_TID);
                    DiedCauseString = "意外";
                    break;
                default:
                    break;
            }
            // Resizes the image to the pixel size of whichever sprite is now assigned.
            GetImage("DeathCauseImage").SetNativeSize();

            if (GameManager.Instance.isMainOpenDeath)
            {
                GameManager.Instance.isMainOpenDeath = false;
            }

            if (GameManager.Instance.ArchiveNameData != null)
            {
                // The slot is dead (its title slot shows the revive shop) until a revive clears it.
                GameManager.Instance.ArchiveNameData.SetValue(GameManager.Instance.ArchiveName, true);
                // Persists the dead flag at once, before any revive can clear it.
                GameManager.Instance.ArchiveNameData.SaveRecord();
                // Only when the slot's guide value is set are the player's position and game data
                // saved and uploaded.
                if (GameManager.Instance.ArchiveNameData.GetGuideValue(GameManager.Instance.ArchiveName))
                {
                    GameManager.Instance.player.SetPos();
                    GameManager.Instance.SaveData();
                    // isMainOpenDeath was cleared above, so in this block only isVisitorsLogIn
                    // decides whether both uploads run, first with true and then with false.
                    if(!GameManager.Instance.isVisitorsLogIn && !GameManager.Instance.isMainOpenDeath)
                    {
                        GameManager.Instance.SendSaveData(true);
                        GameManager.Instance.SendSaveData(false);
                    }
                }
            }

            //玩家死亡记录
            if (!GameManager.Instance.DeathRecordData.isDeath)
            {
                // Sent at most once while DeathRecordData.isDeath is false; SetIsDeath below sets
                // the flag so later opens skip it. parameter1 carries the cause label, null for an
                // unlisted cause.
                Dictionary<string, object> Data = new Dictionary<string, object>()
                {
                    { "actionId", (int)WebworkProtocol.acquireScore },
                    { "playerId", GameManager.Instance.playerId },
                    { "pointType", (int)ScorePointType.PlayerDead },
                    { "parameter1", DiedCauseString},
                    { "parameter2", ""},
                };
                WebworkManager.GetInstance().SendMsg(Data);

                GameManager.Instance.DeathRecordData.SetIsDeath();
            }
        }
        
        // Hands a new DeathRecord to DeathRecordData.SetValue on every open, even when PlayerData
        // was null and the cause label is therefore null.
        if(GameManager.Instance.DeathRecordData != null)
        {
            DeathRecord data = new DeathRecord();
            data.DayNumber = PlayerPrefs.GetInt(GameManager.Instance.ArchiveName) + 1;
            data.Death = DiedCauseString;
            data.Model = "生存";
            GameManager.Instance.DeathRecordData.SetValue(data);
        }

        //改为复活模式
        GameManager.Instance.isReviveMode = true;
        InitEvent();
        // Seconds remaining for the countdown, computed by Utils from GameManager.deathTime.
        surplusReviveTime = Utils.GetSurplusReviveTime(GameManager.Instance.deathTime);
        // The first tick runs immediately, then every second. With 3 seconds left it shows 3 now,
        // 2 after one second, 1 after two; at the third second the value is 0, so the buttons swap
        // and the repeat is cancelled.
        InvokeRepeating("RefreshReviveTime", 0f, 1f);
        GlobalEvent.DispatchEvent(UIEventType.HiddleMonsterDialogue);

        // Stores where the player died.
        GameManager.Instance.PlayerData.DiePos = GameManager.Instance.player.transform.position;

        // An open placement is ended: the flag is cleared and PlaceWindow closed.
        if (GameManager.Instance.IsPlace)
        {
            GameManager.Instance.IsPlace = false;
            UIManager.CloseUIWindow<PlaceWindow>();
        }

        // The button sprite follows the same test OnClickPropReviveBtn uses: one sprite when the
        // value is above 0, another otherwise.
        if (GameManager.Instance.ArchiveNameData.GetValue(GameManager.Instance.ArchiveName) > 0)
        {
            GetImage("PropReviveBtn").sprite = BtnAtlas.GetSprite("aniu02");
        }
        else
        {
            GetImage("PropReviveBtn").sprite = BtnAtlas.GetSprite("aniu03");
        }
    }
    //初始化事件
    public void InitEvent()
    {
        // Wires the five buttons to their handlers; OnOpen calls this on each open.
        AddOnClickListener("DiamondReviveBtn", OnClickDiamondReviveBtn);
        AddOnClickListener("PropReviveBtn", OnClickPropReviveBtn);
        AddOnClickListener("CountDownReviveBtn", OnClickCountDownReviveBtn);
        AddOnClickListener("FreeReviveBtn", OnClickFreeReviveBtn);
        AddOnClickListener("CloseBtn", OnClickCloseBtn);
    }
    //关闭按钮
    void OnClickCloseBtn(InputUIOnClickEvent inputEvent)
    {
        // Shows DeathBtn on the main window, then closes this window and destroys it in the close
        // callback; no revive message is sent and isReviveMode stays true.
        GameManager.Instance.MainUiWindow.GetGameObject("DeathBtn").SetActive(true);
        UIManager.CloseUIWindow<DeathWindow>(true, (UIWindowBase UI, object[] objs)=> {
            UIManager.DestroyUI(this);
            }, null);
    }
    /// <summary>
    /// RefreshReviveTime makes this button visible once the countdown reaches 0. It sets reviveType
    /// to CountDownRevive, sends a revive message with cost 0 and closes without asking for
    /// confirmation.
    /// </summary>
    void OnClickFreeReviveBtn(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.reviveType = ReviveType.CountDownRevive;
        Dictionary<string, object> data = new Dictionary<string, object>()
        {
            { "actionId", (int)WebworkProtocol.revive },
            { "cost", 0 },
        };
        WebworkManager.GetInstance().SendMsg(data);
        UIManager.CloseUIWindow<DeathWindow>(true, (UIWindowBase UI, object[] objs)=> {
            UIManager.DestroyUI(this);
            }, null);
    }
    /// <summary>
    /// 倒计时复活
    /// </summary>
    /// <param name="inputEvent"></param>
    void OnClickCountDownReviveBtn(InputUIOnClickEvent inputEvent)
    {
        // Taps are ignored once the countdown has run out. ADVideoMode is set to Revive before the
        // ad is loaded, and the score event is sent only when the load call returns true. This
        // handler neither sends a revive nor closes the window.
        if (surplusReviveTime > 0)
        {
            GameManager.Instance.ADVideoMode = ADVideoMode.Revive;
            if (GameManager.Instance.VivoSDK.VivoVideoLoadAd())
            {
                Dictionary<string, object> data = new Dictionary<string, object>()
            {
                { "actionId", (int)WebworkProtocol.acquireScore },
                { "playerId", GameManager.Instance.playerId },
                { "pointType", (int)ScorePointType.AdvertisementClick },
                { "parameter1", 1},
                { "parameter2", 0},
            };
                WebworkManager.GetInstance().SendMsg(data);
            }
        }
    }
    /// <summary>
    /// 道具复活点击事件
    /// </summary>
    /// <param name="inputEvent"></param>
    void OnClickPropReviveBtn(InputUIOnClickEvent inputEvent)
    {
        // Prop revive needs the slot's ArchiveNameData value above 0; otherwise a 3-second notice
        // is shown.
        if (GameManager.Instance.ArchiveNameData.GetValue(GameManager.Instance.ArchiveName) > 0)
        {
            // A message box is opened only if none is active, so repeated taps do not stack
            // confirmations.
            if(MessageBoxWindow.Instance == null || !MessageBoxWindow.Instance.gameObject.activeSelf)
            {
                UIManager.OpenUIWindow("MessageBoxWindow", (UIWindowBase UI, object[] objs) =>
                {
                    MessageBoxWindow.ShowMessagePage(GameManager.Instance.GetLanguageByString("Death_10023"),
                    delegate (object[] a)
                    {
                        // Runs on confirm: sets reviveType, sends a revive with cost 0, then
                        // closes and destroys this window. The stored value is not changed in this
                        // method.
                        GameManager.Instance.reviveType = ReviveType.PropRevive;
                        Dictionary<string, object> data = new Dictionary<string, object>()
                        {
                            { "actionId", (int)WebworkProtocol.revive },
                            { "cost", 0 },
                        };
                        WebworkManager.GetInstance().SendMsg(data);
                        UIManager.CloseUIWindow<DeathWindow>(true, (UIWindowBase UI1, object[] objs1) =>
                        {
                            UIManager.DestroyUI(this);
                        }, null);
                    }, GameManager.Instance.GetLanguageByString("BuildTips_10004"), null, "", true);
                });
            }
        }
        else
        {
            GUIData.AddNotifyData_Attr(GameManager.Instance.GetLanguageByString("Death_10017"), 3.0f);
        }
    }
    /// <summary>
    /// 钻石复活点击事件
    /// </summary>
    /// <param name="inputEvent"></param>
    void OnClickDiamondReviveBtn(InputUIOnClickEvent inputEvent)
    {
        // Compares the local GameManager.Diamond with the price; equal is enough, so 50 diamonds
        // against a price of 50 opens the confirmation.
        if (GameManager.Instance.Diamond >= reviveDiamond)
        {
            if(MessageBoxWindow.Instance == null || !MessageBoxWindow.Instance.gameObject.activeSelf)
            {
                UIManager.OpenUIWindow("MessageBoxWindow", (UIWindowBase UI, object[] objs) =>
                {
                    // Death_10022 gets the price substituted for {0}.
                    MessageBoxWindow.ShowMessagePage(string.Format(GameManager.Instance.GetLanguageByString("Death_10022"), reviveDiamond),
                    delegate (object[] a)
                    {
                        GameManager.Instance.reviveType = ReviveType.DiamondRevive;
                        Dictionary<string, object> data = new Dictionary<string, object>()
                        {
                            { "actionId", (int)WebworkProtocol.revive },
                            { "cost", reviveDiamond },
                        };
                        // The cost sent is reviveDiamond; no diamonds are subtracted locally in
                        // this method.
                        WebworkManager.GetInstance().SendMsg(data);
                        //玩家复活记录
                        if (!GameManager.Instance.DeathRecordData.isSpendDiamond)
                        {
                            // The revive score event is sent only the first time diamonds are
                            // spent, tracked by DeathRecordData.isSpendDiamond.
                            Dictionary<string, object> data1 = new Dictionary<string, object>()
                            {
                                { "actionId", (int)WebworkProtocol.acquireScore },
                                { "playerId", GameManager.Instance.playerId },
                                { "pointType", (int)ScorePointType.PlayerRevive },
                                { "parameter1", "钻石复活" },
                                { "parameter2", ""},
                            };
                            WebworkManager.GetInstance().SendMsg(data1);

                            GameManager.Instance.DeathRecordData.SetIsSpendDiamond();
                        }
                        UIManager.CloseUIWindow<DeathWindow>(true, (UIWindowBase UI1, object[] objs1) =>
                        {
                            UIManager.DestroyUI(this);
                        }, null);
                    }, GameManager.Instance.GetLanguageByString("BuildTips_10004"), null, "", true);
                });
            }
        }
        else
        {
            GUIData.AddNotifyData_Attr(GameManager.Instance.GetLanguageByString("Death_10018"), 3.0f);
        }
    }
    /// <summary>
    /// 刷新复活倒计时
    /// </summary>
    void RefreshReviveTime()
    {
        // While time remains, the countdown button replaces the free one if needed and the seconds
        // are shown before the decrement, so the text is one above the stored value after each
        // tick.
        if (surplusReviveTime > 0)
        {
            if (GetGameObject("FreeReviveBtn").activeSelf)
            {
                GetGameObject("CountDownReviveBtn").SetActive(true);
                GetGameObject("FreeReviveBtn").SetActive(false);
            }
            GetText("CountDownTimeText").text = Utils.ChageSecondsbyMinutes(surplusReviveTime,true);
            surplusReviveTime--;
        }
        else
        {
            // At 0 the free button replaces the countdown button and the repeating call stops;
            // surplusReviveTime stays 0, so OnClickCountDownReviveBtn ignores further taps.
            if (GetGameObject("CountDownReviveBtn").activeSelf)
            {
                GetGameObject("CountDownReviveBtn").SetActive(false);
                GetGameObject("FreeReviveBtn").SetActive(true);
            }
            CancelInvoke("RefreshReviveTime");
        }
    }

    private void OnDisable()
    {
        // Stops the repeating refresh when the window is disabled, so a later OnOpen does not add
        // a second repeat on top of an old one.
        if (IsInvoking("RefreshReviveTime"))
        {
            CancelInvoke("RefreshReviveTime");
        }
    }
}
