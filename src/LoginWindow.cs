/*
 * Runs the login screen when it opens. It may block play with a notice that can only quit once a
 * configured date has passed, starts the menu music, sets localized text and title art, and may
 * flag a festival period on the game manager. Both a Start click and the global EnterGame event
 * lead to EnterGame, which records the start names and switches to the game status.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LoginWindow : UIWindowBase
{
    #region 系统函数

    public override void OnOpen()
    {
        InitEvent();

        // The note must hold at least three colon-separated integers, read as year, month and day;
        // fewer parts or non-numeric text throws before anything below runs.
        string m_Date = DataGenerateManager<ConstTableGenerate>.GetData("Con0034").m_Note;
        int nowYear = System.DateTime.Now.Year;
        int nowMonth = System.DateTime.Now.Month;
        int nowDay = System.DateTime.Now.Day;

        int year = int.Parse(m_Date.Split(new char[1] { ':' })[0]);
        int month = int.Parse(m_Date.Split(new char[1] { ':' })[1]);
        int day = int.Parse(m_Date.Split(new char[1] { ':' })[2]);

        // Any nonzero integer in this note turns the date check on; zero skips it.
        if (System.Convert.ToBoolean(int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0035").m_Note)))
        {
            bool isshowMessage = false;
            // Year, then month, then day are compared, so the notice appears only when today is
            // strictly after the configured day. On that day itself, nothing happens.
            if (nowYear > year)
            {
                isshowMessage = true;
            }
            else if (nowYear == year)
            {
                if (nowMonth > month)
                {
                    isshowMessage = true;
                }
                else if (nowMonth == month)
                {
                    if (nowDay > day)
                    {
                        isshowMessage = true;
                    }
                }
            }

            if (isshowMessage)
            {
                // No second notice is opened while a message box is already active.
                if (MessageBoxWindow.Instance == null || !MessageBoxWindow.Instance.gameObject.activeSelf)
                {
                    UIManager.OpenUIWindow("MessageBoxWindow", (UI, objs) =>
                    {
                        // Both the confirm and cancel callbacks quit, so this notice has no way
                        // through to the game.
                        MessageBoxWindow.ShowMessagePage(GameManager.Instance.GetLanguageByString("Notice_10024"), (object[] args) =>
                        {
                            Application.Quit();
                        }, "", (object[] args) =>
                        {
                            Application.Quit();
                        }, "", false, false, false);
                    });
                }
            }
        }

        SoundTableGenerate m_Data = DataGenerateManager<SoundTableGenerate>.GetData("Sou10002");
        AudioPlayManager.PlayMusic2D(m_Data.m_Resource, m_Data.m_Type, 1f, true, 0.5f, 0.0f);

        RefreshLogin();

        GetText("VersionText").text = string.Format("ver：{0}", Application.version);

        var festival = DataGenerateManager<ConstTableGenerate>.GetData("Con0041").m_Note;

        // The note is read as two month:day pairs, start and end, joined by a hyphen; all four
        // parts must parse as integers.
        var stmonth = int.Parse(festival.Split('-')[0].Split(':')[0]);
        var stday = int.Parse(festival.Split('-')[0].Split(':')[1]);
        var endmonth = int.Parse(festival.Split('-')[1].Split(':')[0]);
        var endday = int.Parse(festival.Split('-')[1].Split(':')[1]);

        // Only the start and end months are compared: the flag is set from the start day to the
        // end of that month, or from the end month's start through the end day. It is never
        // cleared here.
        if (nowMonth == stmonth && nowDay >= stday)
        {
            GameManager.Instance.isHalloween = true;
            return;
        }

        if (nowMonth == endmonth && nowDay <= endday)
        {
            GameManager.Instance.isHalloween = true;
            return;
        }


    }

    /// <summary>
    /// The params signature lets GlobalEvent call this, as well as OnOpen.
    /// </summary>
    void RefreshLogin(params object[] args)
    {
        GetText("Text (1)").text = GameManager.Instance.GetLanguageByString("Login_10001");//开始游戏
        // A value of 2 picks one logo; every other value, including 0 when the key was never
        // saved, picks the other.
        if (PlayerPrefs.GetInt("LanguageType") == 2)
        {
            GetImage("TitleImg").sprite = ResourceManager.Load<Sprite>("Logo_E");
        }
        else
        {
            GetImage("TitleImg").sprite = ResourceManager.Load<Sprite>("Logo_Z");
        }
        GetImage("TitleImg").SetNativeSize();
    }

    void InitEvent()
    {
        AddOnClickListener("Start", OnStartClick);
        AddOnClickListener("StartText", OnStartClick);
        AddOnClickListener("Setting", OnSettingClick);
        AddOnClickListener("Quit", OnQuitClick);
        AddOnClickListener("Help", OnQuitClick);
        AddOnClickListener("Support", OnQuitClick);
    }

    void OnEnable()
    {
        // Adding here and removing in OnDisable keeps subscriptions paired, so re-enabling never
        // registers twice.
        GlobalEvent.AddEvent(UIEventType.RefreshLogin, RefreshLogin);
        GlobalEvent.AddEvent(UIEventType.EnterGame, EnterGame);
    }
    void OnDisable()
    {
        GlobalEvent.RemoveEvent(UIEventType.RefreshLogin, RefreshLogin);
        GlobalEvent.RemoveEvent(UIEventType.EnterGame, EnterGame);
    }

    #endregion

    #region 界面事件函数

    void EnterGame(params object[] args)
    {
        string modeName = "StartMode";


        // The archive name is also copied into ArchiveNameData before the status switch begins.
        GameManager.Instance.ArchiveName = "Start";
        GameManager.Instance.GameModeName = modeName;
        GameManager.Instance.GameMode = modeName;

        GameManager.Instance.ArchiveNameData.SetValue(GameManager.Instance.ArchiveName);

        ApplicationStatusManager.SetFadeTime(0.5f, 0.1f, 0.5f);
        ApplicationStatusManager.EnterStatus<GameStatus>(true);
    }

    void OnQuitClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        Application.Quit();
    }
    void OnSettingClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        UIManager.OpenUIWindow<SettingWindow>();
    }
    void OnStartClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        EnterGame();
    }

    #endregion

    /**********************************************************************#动画函数＃**********************************************************************/
    #region 动画函数
    public override IEnumerator EnterAnim(UIAnimCallBack l_animComplete, UICallBack l_callBack, params object[] objs)
    {
        StartCoroutine(base.ExitAnim(l_animComplete, l_callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// The base animation runs as its own coroutine, so this one ends after the frame without
    /// waiting for it.
    /// </summary>
    public override IEnumerator ExitAnim(UIAnimCallBack l_animComplete, UICallBack l_callBack, params object[] objs)
    {
        StartCoroutine(base.ExitAnim(l_animComplete, l_callBack, objs));
        yield return new WaitForEndOfFrame();
    }
    #endregion

}
