/*
 * Returns the program to the login screen. It prepares audio and default preferences and clears
 * game, map and placement state left from an earlier session. It then tears down in-game windows,
 * opens the account, login and notice windows, and tells listeners to close game UI. The account
 * and notice windows are checked in UIManager.s_UIs first, so re-entering this state does not open
 * a second one.
 */
using System.Net;
using UnityEngine;

public class LoginStatus : IApplicationStatus // 登录状态注销页面
{
    public override void OnEnterStatus()
    {
        AudioPlayManager.Init();
        LoadPlayerPrefs();

        GameManager.Instance.StartClear();              //清除缓存记录，背包数据；再进游戏时数据加载更新
        GameManager.Instance.Begin = false;             //引导中每次进入游戏需要放到这里了
        MapManager.Clear();                             //NPC数据清除

        if (GameManager.Instance.IsPlace)               //否则会报错
        {
            GameManager.Instance.IsPlace = false;
            UIManager.CloseUIWindow<PlaceWindow>(true);
        }
        if (GameManager.Instance.BuildTipsParent)
        {
            UIManager.CloseUIWindow<PlaceWindow>(true);
        }

        string localip = string.Empty;
        IPHostEntry ipEntry = Dns.GetHostEntry(Dns.GetHostName());
        // Keeps the last IPv4 address in the list, since each match overwrites the previous one;
        // localip stays empty when there is none.
        foreach (IPAddress item in ipEntry.AddressList)
        {
            if (item.AddressFamily.ToString() == "InterNetwork")//IPV4
            {
                localip = item.ToString();
            }
        }
        localip.ToString();

        if (UIManager.s_UIs.ContainsKey("ComicInsetWindow"))
        {
            // Each registered in-game window is closed and then destroyed in the close callback.
            UIManager.CloseUIWindow<ComicInsetWindow>(true, delegate (UIWindowBase UI, object[] objs)
            {
                UIManager.DestroyUI(UI as ComicInsetWindow);
            });
        }
        if (UIManager.s_UIs.ContainsKey("DeathWindow"))
        {
            UIManager.CloseUIWindow<DeathWindow>(true, delegate (UIWindowBase UI, object[] objs)
            {
                UIManager.DestroyUI(UI as DeathWindow);
            });
        }
        if (UIManager.s_UIs.ContainsKey("MainUiWindow"))
        {
            UIManager.CloseUIWindow<MainUiWindow>(true, delegate (UIWindowBase UI, object[] objs)
            {
                UIManager.DestroyUI(UI as MainUiWindow);
            });
        }
        if (!UIManager.s_UIs.ContainsKey("AccountWindow"))
        {
            UIManager.OpenUIWindow<AccountWindow>();
        }
        // The Windows standalone player gets LoginWindow_PC; every other platform gets
        // LoginWindow.
        if (Application.platform == RuntimePlatform.WindowsPlayer)
            this.OpenUI<LoginWindow_PC>();
        else
            this.OpenUI<LoginWindow>();  //LoginStatus状态生命周期开始执行

        if (!UIManager.s_UIs.ContainsKey("CentreNoticeWindow"))
        {
            UIManager.OpenUIWindow<CentreNoticeWindow>();
        }

        // -1 equals SleepTimeout.NeverSleep, which keeps the screen on at the login screen.
        Screen.sleepTimeout = -1;
        GlobalEvent.DispatchEvent(UIEventType.CloseGameUI);
    }

    /// <summary>
    /// Seeds missing keys with defaults and applies the stored audio settings. Archive1 to Archive5
    /// and Start begin at -1 when absent.
    /// </summary>
    private void LoadPlayerPrefs()
    {
        if (!PlayerPrefs.HasKey("Archive1"))
        {
            PlayerPrefs.SetInt("Archive1", -1);
        }
        if (!PlayerPrefs.HasKey("Archive2"))
        {
            PlayerPrefs.SetInt("Archive2", -1);
        }
        if (!PlayerPrefs.HasKey("Archive3"))
        {
            PlayerPrefs.SetInt("Archive3", -1);
        }
        if (!PlayerPrefs.HasKey("Archive4"))
        {
            PlayerPrefs.SetInt("Archive4", -1);
        }
        if (!PlayerPrefs.HasKey("Archive5"))
        {
            PlayerPrefs.SetInt("Archive5", -1);
        }
        if (!PlayerPrefs.HasKey("Start"))
        {
            PlayerPrefs.SetInt("Start", -1);
        }
        // Only a Chinese or English system language seeds LanguageType, as 0 or 2; any other
        // language leaves the key unset.
        if (!PlayerPrefs.HasKey("LanguageType"))
        {
            if (Application.systemLanguage == SystemLanguage.Chinese)
            {
                PlayerPrefs.SetInt("LanguageType", 0);
            }
            else if (Application.systemLanguage == SystemLanguage.English)
            {
                PlayerPrefs.SetInt("LanguageType", 2);
            }
        }
        // A missing key or a stored 1 means on and is stored as 1; any other value means off.
        // Sound on sets effects to full volume, and music on sets 0.6.
        if (!PlayerPrefs.HasKey("Sound") || PlayerPrefs.GetInt("Sound") == 1)
        {
            PlayerPrefs.SetInt("Sound", 1);
            AudioPlayManager.SFXVolume = 1f;
        }
        else
        {
            Debug.Log("音效关闭");
            AudioPlayManager.SFXVolume = 0f;
        }

        if (!PlayerPrefs.HasKey("Music") || PlayerPrefs.GetInt("Music") == 1)
        {
            PlayerPrefs.SetInt("Music", 1);
            AudioPlayManager.MusicVolume = 0.6f;
        }
        else
        {
            Debug.Log("背景音乐关闭");
            AudioPlayManager.MusicVolume = 0f;
        }

        // Joystick follows the same rule but only stores the on value; the off branch just logs.
        if (!PlayerPrefs.HasKey("Joystick") || PlayerPrefs.GetInt("Joystick") == 1)
        {
            PlayerPrefs.SetInt("Joystick", 1);
        }
        else
        {
            Debug.Log("摇杆关闭");
        }
        // Writes all seeded values to disk in one save.
        PlayerPrefs.Save();
    }
}
