/*
 * Settings window: on open it sets the sound, music and joystick toggles from stored preferences
 * and fills localized labels. The toggle handlers write each choice back as 1 or 0, apply it to
 * the audio volumes and save. The close and language buttons both close and destroy the window;
 * the language button first opens the language window. Opening and closing scale the window
 * between zero and full size over 0.25 seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SettingWindow : UIWindowBase
{
    public override void OnOpen()
    {
        InitEvent();




        // PlayerPrefs.GetInt returns 0 for a missing key, so each toggle starts off until its
        // handler has stored a 1.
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
        if (PlayerPrefs.GetInt("Joystick") == 1)
        {
            GetToggle("Joystick").isOn = true;
        }
        else
        {
            GetToggle("Joystick").isOn = false;
        }

        Translate();
    }

    private void Translate()
    {
        GetText("Title").text = GameManager.Instance.GetLanguageByString("Setting_10001");
        GetText("LanguageText").text = GameManager.Instance.GetLanguageByString("Setting_10002");
        GetText("MusicLabel").text = GameManager.Instance.GetLanguageByString("Quit_10003");
        GetText("SoundLabel").text = GameManager.Instance.GetLanguageByString("Quit_10004");

    }
    private void InitEvent()
    {
        AddOnClickListener("Close", OnCloseClick);
        AddOnClickListener("Language", OnLanguageClick);

    }

    private void OnCloseClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.CloseWindowSFX();
        UIManager.CloseUIWindow(this, true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }

    private void OnLanguageClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        UIManager.OpenUIWindow<LanguageWindow>();
        UIManager.CloseUIWindow(this, true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }



    public void OnMusicClick()
    {
        GameManager.Instance.ClickButtonSFX();

        // The handler reads the toggle's current isOn rather than the stored preference.
        if (GetToggle("Music").isOn)
        {

            PlayerPrefs.SetInt("Music", 1);

            // Music on sets 0.6 for the music volume and for the rain and car sources. The null
            // checks let this run when the main UI window, the player or their sources do not
            // exist.
            AudioPlayManager.MusicVolume = 0.6f;
            if (GameManager.Instance.MainUiWindow!=null&&GameManager.Instance.MainUiWindow.rainAudioSource!=null)
            {
                GameManager.Instance.MainUiWindow.rainAudioSource.volume = 0.6f;
            }
            if (GameManager.Instance.player!=null&&GameManager.Instance.player.carAudioSource!=null)
            {
                GameManager.Instance.player.carAudioSource.volume = 0.6f;
            }



        }
        else
        {
            PlayerPrefs.SetInt("Music", 0);

            AudioPlayManager.MusicVolume = 0;
            if (GameManager.Instance.MainUiWindow!=null&&GameManager.Instance.MainUiWindow.rainAudioSource != null)
            {
                GameManager.Instance.MainUiWindow.rainAudioSource.volume = 0f;
            }
            if (GameManager.Instance.player!=null&&GameManager.Instance.player.carAudioSource != null)
            {
                GameManager.Instance.player.carAudioSource.volume = 0;
            }
        }
        // Save writes the preferences to disk now instead of waiting for the application to exit.
        PlayerPrefs.Save();


    }

    public void OnSoundClick()
    {
        GameManager.Instance.ClickButtonSFX();

        if (GetToggle("Sound").isOn)
        {
            PlayerPrefs.SetInt("Sound", 1);

            // Sound effects use full volume 1 when on, unlike the 0.6 used for music.
            AudioPlayManager.SFXVolume = 1;

        }
        else
        {
            PlayerPrefs.SetInt("Sound", 0);
            AudioPlayManager.SFXVolume = 0;
        }
        PlayerPrefs.Save();
    }

    public void OnJoystickClick()
    {

        GameManager.Instance.ClickButtonSFX();

        // The joystick choice is only stored; nothing here applies it.
        if (GetToggle("Joystick").isOn)
        {
            PlayerPrefs.SetInt("Joystick", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Joystick", 0);
        }
        PlayerPrefs.Save();
    }

    public override void OnRefresh()
    {

    }
    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        // The window starts at zero scale. The mask and the base enter animation wait for the 0.25
        // second scale-up to complete.
        gameObject.GetComponent<RectTransform>().localScale = Vector3.zero;
        AnimSystem.Scale(gameObject, Vector3.zero, Vector3.one, 0.25f, InterpType.Default, false, RepeatType.Once, -1, 0, (obj) =>
        {
            m_bgMask.SetActive(true);
            StartCoroutine(base.EnterAnim(animComplete, callBack, objs));

        },null);

        yield return new WaitForEndOfFrame();
    }

    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        // The background mask is hidden before the 0.25 second scale-down starts.
        m_bgMask.SetActive(false);
        AnimSystem.Scale(gameObject, Vector3.one, Vector3.zero, 0.25f, InterpType.Default, false, RepeatType.Once, -1, 0, (obj) =>
        {
            StartCoroutine(base.EnterAnim(animComplete, callBack, objs));

        },null);

        yield return new WaitForEndOfFrame();
    }

}
