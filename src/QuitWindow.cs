/*
 * Pauses the game behind a settings and exit dialog and handles its buttons. OnOpen stops play,
 * sets Time.timeScale to 0, wires the buttons and the CloseGameUI global event, and loads the
 * sound and music toggles from PlayerPrefs. ExitAnim undoes the pause and the event registration,
 * so closing the window through UIManager resumes play. The save, save-and-quit and reset actions
 * write the game through GameManager, and some of them report to the server with WebworkManager.
 * The sound and music handlers store the toggle state in PlayerPrefs and push the volume to live
 * audio sources.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class QuitWindow : UIWindowBase
{
    public override void OnOpen()
    {
        // Stops gameplay and clears any joystick touch or drag in progress, so a held stick is not
        // still registered when play resumes.
        GameManager.Instance.Begin = false;
        if (GameManager.Instance.Joystick != null)
        {
            GameManager.Instance.Joystick.isTouch = false;
            GameManager.Instance.Joystick.isOnDrag = false;
        }
        if (GameManager.Instance.player != null)
        {
            // A dead player is left in its death state; any other state is switched to idle.
            if (GameManager.Instance.player.PlayerStatus != PlayerStatusType.Die)
            {
                GameManager.Instance.player.PlayerIdle();
            }
        }
        // Freezes scaled time while the window is open; ExitAnim sets it back to 1.
        Time.timeScale = 0;
        InitEvent();
        // PlayerPrefs.GetInt returns 0 for a missing key, so a setting never saved shows its
        // toggle as off.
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
        Translate();
    }
    private void Translate()
    {
        GetText("SaveQuitText").text = GameManager.Instance.GetLanguageByString("Quit_10001");
        GetText("SaveText").text = GameManager.Instance.GetLanguageByString("Quit_10002");
        GetText("MusicLabel").text = GameManager.Instance.GetLanguageByString("Quit_10003");
        GetText("SoundLabel").text = GameManager.Instance.GetLanguageByString("Quit_10004");
        GetText("Text").text = GameManager.Instance.GetLanguageByString("Quit_10005");
        GetText("ResetGameText").text = GameManager.Instance.GetLanguageByString("Setting_10011");
    }
    private void InitEvent()
    {
        AddOnClickListener("SaveQuit", OnSaveQuitClick);
        AddOnClickListener("Close", OnCloseClick);
        AddOnClickListener("Save", OnSaveClick);
        AddOnClickListener("ResetGame", OnResetGameClick);

        // Lets a global CloseGameUI broadcast close this window; the listener is removed again in
        // ExitAnim.
        GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI);
    }
    //重置游戏
    private void OnResetGameClick(InputUIOnClickEvent inputEvent)
    {
        // Opens the confirmation only when no message box is currently showing, so repeated clicks
        // do not stack dialogs.
        if (MessageBoxWindow.Instance == null || !MessageBoxWindow.Instance.gameObject.activeSelf)
        {
            UIManager.OpenUIWindow("MessageBoxWindow", delegate (UIWindowBase UI, object[] objs)
            {
                MessageBoxWindow.ShowMessagePage(GameManager.Instance.GetLanguageByString("Notice_10014"),
                    delegate (object[] a)
                    {
                        // Confirm path: wipes the record, resets the death counter, uploads the
                        // save for both SendSaveData flags, then returns to the login state and
                        // reports action 10113 to the server.
                        GameManager.Instance.CleanRecord(true);
                        GameManager.Instance.deathTime = 0;
                        GameManager.Instance.SendSaveData(true);
                        GameManager.Instance.SendSaveData(false);

                        ApplicationStatusManager.EnterStatus<LoginStatus>();

                        var data = new Dictionary<string, object>()
                        {
                            { "actionId", 10113 },
                        };
                        WebworkManager.GetInstance().SendMsg(data);
                    },
                    GameManager.Instance.GetLanguageByString("BuildTips_10004"),
                    delegate (object[] b)
                    {
                    },
                    "", true,false,true);
            });
        }
    }
    /// <summary>
    /// Reads the Music toggle's new state: on stores 1 and sets music, rain and car audio to 0.6,
    /// off stores 0 and mutes all three; the rain and car sources are only touched when they exist.
    /// </summary>
    public void OnMusicClick()
    {
        GameManager.Instance.ClickButtonSFX();
        if (GetToggle("Music").isOn)
        {
            PlayerPrefs.SetInt("Music", 1);
            AudioPlayManager.MusicVolume = 0.6f;
            if (GameManager.Instance.MainUiWindow.rainAudioSource != null)
            {
                GameManager.Instance.MainUiWindow.rainAudioSource.volume = 0.6f;
            }
            if (GameManager.Instance.player.carAudioSource != null)
            {
                GameManager.Instance.player.carAudioSource.volume = 0.6f;
            }
        }
        else
        {
            PlayerPrefs.SetInt("Music", 0);
            AudioPlayManager.MusicVolume = 0;
            if (GameManager.Instance.MainUiWindow.rainAudioSource != null)
            {
                GameManager.Instance.MainUiWindow.rainAudioSource.volume = 0;
            }
            if (GameManager.Instance.player.carAudioSource != null)
            {
                GameManager.Instance.player.carAudioSource.volume = 0;
            }
        }
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Same pattern for effects: SFX volume becomes 1 or 0 and is then copied onto every source in
    /// GameManager.SpecialAudioSource.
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
        foreach (var item in GameManager.Instance.SpecialAudioSource)
        {
            item.volume = AudioPlayManager.SFXVolume;
        }
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Closes this window and destroys it once the close completes; registered in InitEvent for the
    /// CloseGameUI event.
    /// </summary>
    private void CloseGameUI(params object[] args)
    {
        UIManager.CloseUIWindow(this, true,
            delegate (UIWindowBase UI, object[] objs)
            {
                UIManager.DestroyUI(this);
            });
    }
    /// <summary>
    /// Saves the player position first; everything after it, including quitting, happens only for
    /// isSelfStar with the guide flag set for the current archive, otherwise the window stays open
    /// and the game stays paused.
    /// </summary>
    private void OnSaveQuitClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        GameManager.Instance.player.SetPos();

        if (GameManager.Instance.isSelfStar)
        {
            if (GameManager.Instance.ArchiveNameData.GetGuideValue(GameManager.Instance.ArchiveName))
            {
                // The exit report is sent only once per record, because SetIsFirstSignOutGame
                // flips the flag right after sending.
                if(GameManager.Instance.DeathRecordData.isFirstSignOutGame == false)
                {
                    string result = "";
                    // The status sent as parameter1 is the death label for a dead player and the
                    // finished or unfinished novice label for a living one.
                    if (GameManager.Instance.PlayerData.IsAlive == false)
                    {
                        result = "死亡";
                    }
                    else
                    {
                        if (GameManager.Instance.ArchiveNameData.GetGuideValue(GameManager.Instance.ArchiveName) || GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
                        {
                            result = "完成新手";
                        }
                        else
                        {
                            result = "未完新手";
                        }
                    }
                    var a = new Dictionary<string, object>()
                    {
                        { "actionId", 11001 },//暂存时间点
                        { "playerId", GameManager.Instance.playerId },//玩家ID
                        { "pointType", 6},//暂存节点类型：退出对局时
                        { "parameter1", result },//状态：死亡、完成新手、未完新手
                        { "parameter2", "" },//String
                    };
                    WebworkManager.GetInstance().SendMsg(a);
                    GameManager.Instance.DeathRecordData.SetIsFirstSignOutGame();
                }
                
                // Writes the local save, uploads it for both SendSaveData flags, then exits the
                // application.
                GameManager.Instance.SaveData();
                GameManager.Instance.SendSaveData(true);
                GameManager.Instance.SendSaveData(false);
                Application.Quit();
            }

        }
    }
    /// <summary>
    /// Resumes play and closes without saving; ExitAnim also restores timeScale.
    /// </summary>
    private void OnCloseClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();

        GameManager.Instance.Begin = true;
        UIManager.CloseUIWindow<QuitWindow>(true,
            delegate (UIWindowBase UI, object[] objs)
            {
                UIManager.DestroyUI(this);
            });
    }
    /// <summary>
    /// Same save gate as OnSaveQuitClick but without the report or quitting; the window closes
    /// whether or not the save ran.
    /// </summary>
    private void OnSaveClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        GameManager.Instance.Begin = true;
        GameManager.Instance.player.SetPos();
        if (GameManager.Instance.isSelfStar)
        {
            if (GameManager.Instance.ArchiveNameData.GetGuideValue(GameManager.Instance.ArchiveName))
            {
                GameManager.Instance.SaveData();
                GameManager.Instance.SendSaveData(true);
                GameManager.Instance.SendSaveData(false);
            }
        }
        UIManager.CloseUIWindow<QuitWindow>(true,
            delegate (UIWindowBase UI, object[] objs)
            {
                UIManager.DestroyUI(this);
            });
    }

    /// <summary>
    /// Runs the base enter animation as its own coroutine and finishes after one end-of-frame wait,
    /// not after the base animation.
    /// </summary>
    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Undoes OnOpen before running the base exit animation: restores time, resumes play and drops
    /// the CloseGameUI listener so a later broadcast does not reach this closed window.
    /// </summary>
    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        Time.timeScale = 1;
        GameManager.Instance.Begin = true;
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }
}
