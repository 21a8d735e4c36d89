/*
 * Settings window for the PC build. OnOpen binds the close button, copies saved PlayerPrefs values
 * onto the toggles, and translates the labels. Sound and music changes are saved as soon as their
 * toggles are clicked. A language choice is only held in LanguageType until OnConfirmClick saves
 * it and re-translates the window. Display-mode buttons save the choice and resize the screen. Tab
 * buttons show one of four bodies, and the enter and exit animations scale the window in and out
 * over 0.25 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SettingWindow_PC : UIWindowBase
{
    private UnityEngine.U2D.SpriteAtlas languageAtlas;
    /// <summary>
    /// The pending language choice: 0 for the Chinese toggle, 1 for Complex, 2 for English. Only
    /// OnConfirmClick saves it.
    /// </summary>
    private int LanguageType;
    public override void OnOpen()
    {
        this.InitEvent();
        languageAtlas = ResourceManager.Load<UnityEngine.U2D.SpriteAtlas>("LanguageIcon");
        // PlayerPrefs.GetInt returns 0 for a missing key, so on a first run the sound and music
        // toggles start off.
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            GetToggle("Sound").isOn = true;
        }
        else
        {
            GetToggle("Sound").isOn = false;
        }
        if (PlayerPrefs.GetInt("Music") == 1)
        {
            GetToggle("Music").isOn = true;
        }
        else
        {
            GetToggle("Music").isOn = false;
        }
        // A missing key reads as 0 and selects Chinese; any value other than 0 or 1 selects
        // English.
        if (PlayerPrefs.GetInt("LanguageType") == 0)
        {
            GetToggle("Chinese").isOn = true;
        }
        else if (PlayerPrefs.GetInt("LanguageType") == 1)
        {
            GetToggle("Complex").isOn = true;
        }
        else
        {
            GetToggle("English").isOn = true;
        }
        // A missing FullScreen key reads as 0 and selects the Window toggle.
        if (PlayerPrefs.GetInt("FullScreen") == 1)
        {
            GetToggle("FullScreen").isOn = true;
        }
        else
        {
            GetToggle("Window").isOn = true;
        }
        // Starts the pending choice at the saved value, so confirming without picking one saves
        // the same language again.
        LanguageType = PlayerPrefs.GetInt("LanguageType");
        // Runs after the atlas load because Translate takes the CaoZuo image from languageAtlas.
        this.Translate();
    }

    /// <summary>
    /// Refills every label through GameManager's language lookup. Runs on open and again after a
    /// confirmed language change.
    /// </summary>
    void Translate()
    {
        GetText("Title").text = GameManager.Instance.GetLanguageByString("Setting_10001");
        GetText("YuYanLabel").text = GameManager.Instance.GetLanguageByString("Setting_10002");
        GetText("YinXiaoLabel").text = GameManager.Instance.GetLanguageByString("Setting_10003");
        GetText("CaoZuoLabel").text = GameManager.Instance.GetLanguageByString("Setting_10004");
        GetText("TuXingLabel").text = GameManager.Instance.GetLanguageByString("Setting_10005");
        GetText("MusicLabel").text = GameManager.Instance.GetLanguageByString("Quit_10003");
        GetText("SoundLabel").text = GameManager.Instance.GetLanguageByString("Quit_10004");
        GetText("ChineseLabel").text = GameManager.Instance.GetLanguageByString("Setting_10006");
        GetText("EnglishLabel").text = GameManager.Instance.GetLanguageByString("Setting_10007");
        GetText("ComplexLabel").text = GameManager.Instance.GetLanguageByString("Setting_10010");
        GetText("FullScreenLabel").text = GameManager.Instance.GetLanguageByString("Setting_10008");
        GetText("WindowLabel").text = GameManager.Instance.GetLanguageByString("Setting_10009");
        GetText("ConfirmText").text = GameManager.Instance.GetLanguageByString("Backpack_10004");
        // Reads the saved language, not the pending one. Values 0 and 1 share the "SZcz" sprite,
        // and every other value uses "SZczE".
        if (PlayerPrefs.GetInt("LanguageType") == 0)
        {
            GetImage("CaoZuoImage").sprite = languageAtlas.GetSprite("SZcz");
        }
        else if (PlayerPrefs.GetInt("LanguageType") == 1)
        {
            GetImage("CaoZuoImage").sprite = languageAtlas.GetSprite("SZcz");
        }
        else
        {
            GetImage("CaoZuoImage").sprite = languageAtlas.GetSprite("SZczE");
        }
    }

    //初始化绑定事件
    void InitEvent()
    {
        AddOnClickListener("Close", this.OnCloseClick);

    }
    void OnCloseClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.CloseWindowSFX();
        // Passes a close callback that destroys the window once closing has finished.
        UIManager.CloseUIWindow(this, true, delegate (UIWindowBase UI, object[] objs)
        {
            UIManager.DestroyUI(this);
        });
    }

    /// <summary>
    /// The toggle's new state is read here: on sets music volume to 0.6, off sets it to 0, and both
    /// are saved right away.
    /// </summary>
    public void OnMusicClick()
    {
        GameManager.Instance.ClickButtonSFX();
        if (GetToggle("Music").isOn)
        {
            PlayerPrefs.SetInt("Music", 1);
            AudioPlayManager.MusicVolume = 0.6f;
        }
        else
        {
            PlayerPrefs.SetInt("Music", 0);
            AudioPlayManager.MusicVolume = 0;
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Same pattern as music, but sound effects switch between full volume 1 and 0.
    /// </summary>
    public void OnSoundClick()
    {
        GameManager.Instance.ClickButtonSFX();
        if (GetToggle("Sound").isOn)
        {
            PlayerPrefs.SetInt("Sound", 1);
            AudioPlayManager.SFXVolume = 1;
        }
        else
        {
            PlayerPrefs.SetInt("Sound", 0);
            AudioPlayManager.SFXVolume = 0;
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Only buffers the choice; nothing is saved or translated until confirm.
    /// </summary>
    public void OnChineseClick()
    {
        GameManager.Instance.ClickButtonSFX();
        LanguageType = 0;
    }

    public void OnEnglishClick()
    {
        GameManager.Instance.ClickButtonSFX();
        LanguageType = 2;
    }

    public void OnComplexClick()
    {
        GameManager.Instance.ClickButtonSFX();
        LanguageType = 1;
    }

    public void OnConfirmClick()
    {
        GameManager.Instance.ClickButtonSFX();
        // Saves first so that Translate, which reads PlayerPrefs, picks up the new language before
        // RefreshLogin is sent.
        PlayerPrefs.SetInt("LanguageType", LanguageType);
        PlayerPrefs.Save();
        Translate();
        GlobalEvent.DispatchEvent(UIEventType.RefreshLogin);
    }

    public void OnFullScreenClick()
    {
        GameManager.Instance.ClickButtonSFX();
        PlayerPrefs.SetInt("FullScreen", 1);
        PlayerPrefs.Save();
        Screen.fullScreenMode = FullScreenMode.FullScreenWindow;
        Screen.fullScreen = true;
        var mr = Screen.resolutions;
        // Uses the last entry of Screen.resolutions; an empty array would throw an index exception
        // here.
        Screen.SetResolution(mr[mr.Length - 1].width, mr[mr.Length - 1].height, true);
        // Cancelling first means repeated clicks within 0.25 s leave only one pending Confined
        // call.
        CancelInvoke("Confined");
        Invoke("Confined", 0.25f);
    }
    public void OnWindowClick()
    {
        GameManager.Instance.ClickButtonSFX();
        PlayerPrefs.SetInt("FullScreen", 0);
        PlayerPrefs.Save();
        Screen.fullScreenMode = FullScreenMode.Windowed;
        Screen.fullScreen = false;
        // Windowed mode always uses a fixed 1920x1080 size.
        Screen.SetResolution(1920, 1080, false);
        CancelInvoke("Confined");
        Invoke("Confined", 0.25f);
    }

    private void Confined()
    {
    }

    /// <summary>
    /// Each tab handler turns on its own body and turns off the other three, so exactly one body is
    /// visible.
    /// </summary>
    public void OnYuYanClick()
    {
        GetGameObject("YuYanToggleBody").SetActive(true);
        GetGameObject("YinXiaoToggleBody").SetActive(false);
        GetGameObject("CaoZuoToggleBody").SetActive(false);
        GetGameObject("TuXingToggleBody").SetActive(false);
    }

    public void OnYinXiaoClick()
    {
        GetGameObject("YuYanToggleBody").SetActive(false);
        GetGameObject("YinXiaoToggleBody").SetActive(true);
        GetGameObject("CaoZuoToggleBody").SetActive(false);
        GetGameObject("TuXingToggleBody").SetActive(false);
    }

    public void OnCaoZuoClick()
    {
        GetGameObject("YuYanToggleBody").SetActive(false);
        GetGameObject("YinXiaoToggleBody").SetActive(false);
        GetGameObject("CaoZuoToggleBody").SetActive(true);
        GetGameObject("TuXingToggleBody").SetActive(false);
    }

    public void OnTuXingClick()
    {
        GetGameObject("YuYanToggleBody").SetActive(false);
        GetGameObject("YinXiaoToggleBody").SetActive(false);
        GetGameObject("CaoZuoToggleBody").SetActive(false);
        GetGameObject("TuXingToggleBody").SetActive(true);
    }

    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        // Starts at zero scale so the window never shows at full size before the 0.25 s grow.
        gameObject.GetComponent<RectTransform>().localScale = Vector3.zero;
        AnimSystem.Scale(gameObject, Vector3.zero, Vector3.one, 0.25f, InterpType.Default, false, RepeatType.Once, -1, 0, delegate (object[] obj)
        {
            // The background mask appears and the base enter sequence starts only after the
            // scale-up finishes.
            m_bgMask.SetActive(true);
            StartCoroutine(base.EnterAnim(animComplete, callBack, objs));

        });
        yield return new WaitForEndOfFrame();
    }

    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        // The mask is hidden before the window shrinks to zero over 0.25 s.
        m_bgMask.SetActive(false);
        AnimSystem.Scale(gameObject, Vector3.one, Vector3.zero, 0.25f, InterpType.Default, false, RepeatType.Once, -1, 0, delegate (object[] obj)
        {
            StartCoroutine(base.EnterAnim(animComplete, callBack, objs));

        });
        yield return new WaitForEndOfFrame();
    }
}
