/*
 * Runs the PC login screen. On opening it loads a language sprite atlas and may block play with a
 * notice that can only quit once a configured date has passed. It then starts the menu music,
 * applies language-dependent title, button and privacy-policy art, and may flag a festival period
 * on the game manager. Start opens the archive window, Setting opens the PC settings window and
 * Quit exits. Only the RefreshLogin event is subscribed, and only while the window is enabled.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

public class LoginWindow_PC : UIWindowBase
{
    #region 系统函数
    private float ScreenWidth;
    /// <summary>
    /// Every branch of RefreshLogin reads this atlas, so it has to be loaded before RefreshLogin
    /// first runs; OnOpen loads it at the very top.
    /// </summary>
    private SpriteAtlas languageAltas;
    public override void OnOpen()
    {
        languageAltas = ResourceManager.Load<SpriteAtlas>("LanguageIcon");
        InitEvent();

        // The note must hold at least three colon-separated integers, read as year, month and day;
        // fewer parts or non-numeric text throws before the music or text is set up.
        string m_Date = DataGenerateManager<ConstTableGenerate>.GetData("Con0034").m_Note;
        int nowYear = System.DateTime.Now.Year;
        int nowMonth = System.DateTime.Now.Month;
        int nowDay = System.DateTime.Now.Day;

        int year = int.Parse(m_Date.Split(new char[1] { ':' })[0]);
        int month = int.Parse(m_Date.Split(new char[1] { ':' })[1]);
        int day = int.Parse(m_Date.Split(new char[1] { ':' })[2]);

        // Any nonzero integer in this note enables the date check; zero skips it entirely.
        if (System.Convert.ToBoolean(int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0035").m_Note)))
        {
            bool isshowMessage = false;
            // Year is compared first, then month, then day. The notice appears only when today is
            // strictly later than the configured day. For example, a configured day one less than
            // today in the same month sets the flag, while an equal day does not.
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
                // No second box is opened while a message box is already showing.
                if (MessageBoxWindow.Instance == null || !MessageBoxWindow.Instance.gameObject.activeSelf)
                {
                    UIManager.OpenUIWindow("MessageBoxWindow", (UI, objs) =>
                    {
                        // Confirm and cancel both quit the application, so this notice never lets
                        // play continue.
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

        // The note is read as "month:day-month:day" for the start and end; all four parts must
        // parse as integers or this throws.
        var stmonth = int.Parse(festival.Split('-')[0].Split(':')[0]);
        var stday = int.Parse(festival.Split('-')[0].Split(':')[1]);
        var endmonth = int.Parse(festival.Split('-')[1].Split(':')[0]);
        var endday = int.Parse(festival.Split('-')[1].Split(':')[1]);

        // Only the start and end months are tested. The flag is set from the start day to that
        // month's end, or from the end month's start through the end day. Nothing here clears it.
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
    /// The params signature matches GlobalEvent handlers, so the same method serves OnOpen and
    /// later RefreshLogin events.
    /// </summary>
    void RefreshLogin(params object[] args)
    {
        GetText("Text (1)").text = GameManager.Instance.GetLanguageByString("Login_10001");//开始游戏
        // There are three cases: 2, 1, and every other value, including 0 when the key was never
        // saved.
        if (PlayerPrefs.GetInt("LanguageType") == 2)
        {
            GetImage("TitleImg").sprite = ResourceManager.Load<Sprite>("Logo_E");
            // Each button sprite is resized right after it is assigned, because the atlas sprites
            // differ in size; the title and privacy images are resized once after the branches.
            GetImage("StartImg").sprite = languageAltas.GetSprite("archive");
            GetImage("StartImg").SetNativeSize();
            GetImage("SettingImg").sprite = languageAltas.GetSprite("Settings");
            GetImage("SettingImg").SetNativeSize();
            GetImage("QuitImg").sprite = languageAltas.GetSprite("exit");
            GetImage("QuitImg").SetNativeSize();
            GetImage("PrivacyPolicyImg").sprite = ResourceManager.Load<Sprite>("wenzi_1");
        }
        else if (PlayerPrefs.GetInt("LanguageType") == 1)
        {
            GetImage("TitleImg").sprite = ResourceManager.Load<Sprite>("Logo_Z");
            // Value 1 and the fallback use the same title and privacy art and differ only in the
            // button sprites.
            GetImage("StartImg").sprite = languageAltas.GetSprite("yxcd2");
            GetImage("StartImg").SetNativeSize();
            GetImage("SettingImg").sprite = languageAltas.GetSprite("yxsz2");
            GetImage("SettingImg").SetNativeSize();
            GetImage("QuitImg").sprite = languageAltas.GetSprite("tcyx2");
            GetImage("QuitImg").SetNativeSize();
            GetImage("PrivacyPolicyImg").sprite = ResourceManager.Load<Sprite>("wenzi_2");
        }
        else
        {
            GetImage("TitleImg").sprite = ResourceManager.Load<Sprite>("Logo_Z");
            GetImage("StartImg").sprite = languageAltas.GetSprite("yxcd1");
            GetImage("StartImg").SetNativeSize();
            GetImage("SettingImg").sprite = languageAltas.GetSprite("yxsz1");
            GetImage("SettingImg").SetNativeSize();
            GetImage("QuitImg").sprite = languageAltas.GetSprite("tcyx");
            GetImage("QuitImg").SetNativeSize();
            GetImage("PrivacyPolicyImg").sprite = ResourceManager.Load<Sprite>("wenzi_2");
        }
        GetImage("TitleImg").SetNativeSize();
        GetImage("PrivacyPolicyImg").SetNativeSize();
    }

    void InitEvent()
    {
        // Only these three buttons receive click handlers in this window.
        AddOnClickListener("Start", OnStartClick);
        AddOnClickListener("Setting", OnSettingClick);
        AddOnClickListener("Quit", OnQuitClick);
    }

    //打开隐私政策
    void OnClickPrivacyPolicyBtn(InputUIOnClickEvent inputEvent)
    {
        Application.OpenURL("http://www.game-studio.example/col.jsp?id=130");
    }

    //打开FaceBook
    void OnClickFaceBookBtn(InputUIOnClickEvent inputEvent)
    {
        Application.OpenURL("https://www.facebook.com/ExampleStorePage/");
    }


    void OnQuitClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        Application.Quit();
    }

    void OnSettingClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        UIManager.OpenUIWindow<SettingWindow_PC>();
    }
    void OnStartClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        // Start leads to the archive window rather than switching the game status itself.
        UIManager.OpenUIWindow<ArchiveWindow>();
    }

    #endregion

    /**********************************************************************#动画函数＃**********************************************************************/
    #region 动画函数
    public override IEnumerator EnterAnim(UIAnimCallBack l_animComplete, UICallBack l_callBack, params object[] objs)
    {
        StartCoroutine(base.ExitAnim(l_animComplete, l_callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    public override IEnumerator ExitAnim(UIAnimCallBack l_animComplete, UICallBack l_callBack, params object[] objs)
    {
        // The base animation runs as its own coroutine, so this one finishes after the frame
        // without waiting for it.
        StartCoroutine(base.ExitAnim(l_animComplete, l_callBack, objs));
        yield return new WaitForEndOfFrame();
    }
    #endregion

    void OnEnable()
    {
        // Adding here and removing in OnDisable keeps the subscription paired across enable
        // cycles.
        GlobalEvent.AddEvent(UIEventType.RefreshLogin, RefreshLogin);
    }
    void OnDisable()
    {
        GlobalEvent.RemoveEvent(UIEventType.RefreshLogin, RefreshLogin);
    }



    /// <summary>
    /// Unity calls this with true when the application pauses and false when it resumes.
    /// </summary>
    void OnApplicationPause(bool focus)
    {
        if (focus)
        {
            Debug.Log("进入后台");
        }
        else
        {
            Debug.Log("进入前台");
        }
    }
}
