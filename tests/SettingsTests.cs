/*
 * Drives the game through scripted steps (clicks, waits, drags, key presses and server messages)
 * and checks settings, language, save and quit, popups and help by reading back window state,
 * PlayerPrefs, saved records and UI components. Each test starts from a fresh boot of the mobile
 * or PC title, or enters the game directly. EnterSlot1 chains the PC title steps into a running
 * save slot. IsOpen, Text and Sprite read state back, and the order of steps matters because a
 * window must be showing before its elements are clicked.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Settings, language, save and quit, popups and help.
/// </summary>
public class SettingsTests : GameTest
{
    /// <summary>
    /// From the PC title: save slot 1, intro comic and tutorial skipped, controls help closed.
    /// </summary>
    void EnterSlot1()
    {
        // Each wait lets the previous window finish opening before the next click, since a click
        // on an element of a window not yet shown has no target. The last wait lets the controls
        // help close so the HUD is ready for the caller.
        Run("click LoginWindow_PC/Start", "wait 1", "click ArchiveWindow/ArchiveBtn1", "wait 3",
            "click ComicInsetWindow/JumpOver", "wait 2", "click ContinueGuideWindow/CloseGuide", "wait 1",
            "click BaseOperateWindow/Close", "wait 1");
    }

    /// <summary>
    /// A window counts as open only while UIManager.s_UIs holds its name, and the checks after
    /// Close clicks expect the key to be gone.
    /// </summary>
    static bool IsOpen(string window)
    {
        return UIManager.s_UIs.ContainsKey(window);
    }

    /// <summary>
    /// Assumes the element exists and carries a Text, so a missing element fails the test instead
    /// of returning a default.
    /// </summary>
    static string Text(string element)
    {
        return Shell.Element(element).GetComponent<Text>().text;
    }

    /// <summary>
    /// Assumes an Image with a sprite on the element.
    /// </summary>
    static string Sprite(string element)
    {
        return Shell.Element(element).GetComponent<Image>().sprite.name;
    }

    [Fact]
    public void SettingsSwitchSoundAndJoystickAndOpenLanguage()
    {
        Boot();
        // Each switch toggles from its starting state, so one click leaves it off and the checks
        // below expect 0. A second click turns it back on, as the PC test shows with Music.
        Run("click LoginWindow/Setting", "wait 1", "click SettingWindow/Sound", "click SettingWindow/Joystick", "click SettingWindow/Music");
        Assert.Equal(0f, AudioPlayManager.SFXVolume);
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
        Assert.Equal(0, PlayerPrefs.GetInt("Joystick"));
        // The music switch saves at once (the title has no HUD or player yet).
        Assert.Contains("\"Music\": 0", File.ReadAllText(Path.Combine(DataPath, "PlayerPrefs.json")));

        Run("click SettingWindow/Language", "wait 1");
        // The language window replaces the settings window instead of opening over it.
        Assert.True(IsOpen("LanguageWindow"));
        Assert.False(IsOpen("SettingWindow"));

        // The joystick switch is read when play starts: its background stays hidden.
        Run("click LanguageWindow/Close", "wait 1", "click LoginWindow/Start", "wait 3");
        // Index 0 takes the first instance registered under the window name.
        Assert.False(UIManager.s_UIs["JoystickWindow"][0].GetComponent<JoystickWindow>().joystickBG.gameObject.activeSelf);
    }

    [Fact]
    public void PcSettingsTabsMusicAndScreenMode()
    {
        Boot(pc: true);
        // One click on Music turns it off (volume 0, pref 0), and the next click turns it on
        // again.
        Run("click LoginWindow_PC/Setting", "wait 1", "click SettingWindow_PC/YinXiao", "click SettingWindow_PC/Music");
        Assert.Equal(0f, AudioPlayManager.MusicVolume);
        Assert.Equal(0, PlayerPrefs.GetInt("Music"));
        Run("click SettingWindow_PC/Music");
        // 0.6 is the volume the switch sets when music is turned back on.
        Assert.Equal(0.6f, AudioPlayManager.MusicVolume);

        // One tab body shows at a time.
        Run("click SettingWindow_PC/TuXing", "click SettingWindow_PC/Window");
        Assert.False(UIManager.s_UIs["SettingWindow_PC"][0].GetGameObject("YinXiaoToggleBody").activeSelf);
        // Full screen starts off with pref 0, and one click on FullScreen turns both on.
        Assert.False(Screen.fullScreen);
        Assert.Equal(0, PlayerPrefs.GetInt("FullScreen"));
        Run("click SettingWindow_PC/FullScreen");
        Assert.True(Screen.fullScreen);
        Assert.Equal(1, PlayerPrefs.GetInt("FullScreen"));

        Run("click SettingWindow_PC/Close", "wait 1");
        Assert.False(IsOpen("SettingWindow_PC"));
    }

    [Fact]
    public void ChoosingALanguageChangesTheTexts()
    {
        Boot();
        Run("click LoginWindow/Setting", "wait 1", "click SettingWindow/Language", "wait 1");
        // One row per LanguageTable row; the saved language (English) is checked.
        LanguageInfo[] rows = Shell.Element("LanguageWindow/Content").GetComponentsInChildren<LanguageInfo>();
        // Row order follows LanguageTable, and a row's index is its LanguageType value: clicking
        // the first row stores 0, and English, the third row, matches the saved 2.
        Assert.Equal(new[] { "简体中文", "繁體中文", "English" }, rows.Select(row => row.Name.text));
        Assert.Equal(new[] { "Unchecked", "Unchecked", "Checked" }, rows.Select(row => row.BGImg.sprite.name));

        Run("click LanguageWindow/简体中文");
        Assert.Equal(0, PlayerPrefs.GetInt("LanguageType"));
        Assert.Equal(new[] { "Checked", "Unchecked", "Unchecked" }, rows.Select(row => row.BGImg.sprite.name));
        // Changing the language refreshes windows already open, both the language window and the
        // title beneath it, including localized sprites.
        Assert.Equal("语言", Text("LanguageWindow/Text"));
        Assert.Equal("开始游戏", Text("LoginWindow/Text (1)"));
        Assert.Equal("Logo_Z", Sprite("LoginWindow/TitleImg"));
        // An unknown key does not throw; the lookup returns a text starting with this marker, so a
        // missing translation shows on screen.
        Assert.StartsWith("没有翻译Key:", GameManager.Instance.GetLanguageByString("No_Such_Key"));
    }

    [Fact]
    public void PcLanguageIsAppliedOnlyOnConfirm()
    {
        Boot(pc: true);
        // On PC, choosing a language only marks it: the pref stays 2 and the title stays English
        // until Confirm.
        Run("click LoginWindow_PC/Setting", "wait 1", "click SettingWindow_PC/Complex");
        Assert.Equal(2, PlayerPrefs.GetInt("LanguageType"));
        Assert.Equal("Settings", Text("SettingWindow_PC/Title"));

        Run("click SettingWindow_PC/Confirm");
        // Confirm stores 1 and refreshes both the settings title and the PC title's start sprite.
        Assert.Equal(1, PlayerPrefs.GetInt("LanguageType"));
        Assert.Equal("设置", Text("SettingWindow_PC/Title"));
        Assert.Equal("yxcd2", Sprite("LoginWindow_PC/StartImg"));
    }

    [Fact]
    public void SaveAndQuitThenTheSameSlotBringsTheGameBack()
    {
        Boot(pc: true);
        EnterSlot1();
        GameManager game = GameManager.Instance;
        game.PlayerData.Gold = 321;
        Assert.True(game.BackpackData.AddItem("Amg100007", 9));
        // Dropping the building on TipsText and pressing OK places it, and the single BuidDatas
        // entry confirms that.
        Run("click MainUiWindow/BuildBtn", "wait 1", "drag MainUiWindow/Arc100001 MainUiWindow/TipsText", "click PlaceWindow/OK", "wait 1");
        Assert.Single(game.BuildData.BuidDatas);
        // The clock reaches day 3: a new day opens the save window, which saves.
        game.PlayerData.GameTime = 2 * 480 - 2;
        Run("wait 2.5");
        Assert.True(IsOpen("SaveWindow"));
        Run("wait 3");
        Assert.False(IsOpen("SaveWindow"));
        // The saved GameTime divided by 480 gives 2, the zero-based day that the slot list and HUD
        // show as 3.
        Assert.Equal(2, RecordManager.GetIntRecord("Archive1PlayerData", "GameTime", 0) / 480);
        // The land values are copied to an array before quitting so they can be compared after the
        // reload.
        string[] land = MapManager1.Instance.LandDataD.Values.ToArray();

        Run("click MainUiWindow/QuitBtn", "wait 1", "click QuitWindow/SaveQuit");
        // The quit is only recorded as a request, so the test can boot again on the same data.
        Assert.True(Engine.QuitRequested);

        // The program starts again on the same data folder and the player picks the same slot.
        Boot(pc: true);
        Run("click LoginWindow_PC/Start", "wait 1");
        Assert.Equal("3", Text("ArchiveWindow/ArchiveText1"));
        Run("click ArchiveWindow/ArchiveBtn1", "wait 3");
        game = GameManager.Instance;
        Assert.Equal(321f, game.PlayerData.Gold);
        // Sums every stack of Amg100007. The expected 4, not the 9 added, is the count that was
        // saved at quit time.
        Assert.Equal(4, game.BackpackData.Items().Values.Where(item => item.goodsId == "Amg100007").Sum(item => item.goodsCount));
        Assert.Equal("Day 3", Text("MainUiWindow/DayText"));
        // The land keeps its layout.
        Assert.Equal(land, MapManager1.Instance.LandDataD.Values);
        Assert.Equal("Arc100001", game.BuildData.BuidDatas.Values.Single().BuildID);
        // The reload rebuilds exactly one building object under buildParent.
        Assert.Single(game.buildParent.GetComponentsInChildren<BuildInfo>());
        // A slot that already has a save does not show the intro comic again.
        Assert.False(IsOpen("ComicInsetWindow"));
    }

    [Fact]
    public void ResetGameConfirmReturnsToTheTitle()
    {
        EnterGame();
        Run("click MainUiWindow/QuitBtn", "wait 1", "click QuitWindow/ResetGame", "wait 1");
        // The reset confirmation stops time while it is open.
        Assert.Equal(0f, Time.timeScale);
        // The box's close button runs the (empty) cancel callback and keeps the game.
        Run("click MessageBoxWindow/CloseBtn", "wait 1");
        Assert.False(IsOpen("MessageBoxWindow"));
        // Closing the box must not send request 10113; only the confirm path sends it.
        Assert.False(Requested("10113"));

        Run("click QuitWindow/ResetGame", "wait 1");
        // The expected text comes from the same lookup, so the check holds in any language.
        Assert.Equal(GameManager.Instance.GetLanguageByString("Notice_10014"), Text("MessageBoxWindow/Infotext"));
        Run("click MessageBoxWindow/SureBtn", "wait 2");
        // After confirming, the game waits for request 10113, returns to the title, removes the
        // HUD and sets time back to 1.
        WaitForRequest("10113");
        Assert.True(IsOpen("LoginWindow"));
        Assert.False(IsOpen("MainUiWindow"));
        Assert.Equal(1f, Time.timeScale);

        // The flag is set to true first, so the check below shows that message 10114 clears it.
        GameManager.Instance.isHaveEmail = true;
        Run("server {\"actionId\":\"10114\"}");
        Assert.False(GameManager.Instance.isHaveEmail);
    }

    [Fact]
    public void SavingNeedsTheTutorialDone()
    {
        EnterGame(tutorial: true);
        GameManager.Instance.PlayerData.Gold = 55;
        Run("click MainUiWindow/QuitBtn", "wait 1", "click QuitWindow/SaveQuit", "wait 1");
        // Nothing is saved and the game goes on.
        Assert.False(Engine.QuitRequested);
        Assert.Equal(0f, RecordManager.GetFloatRecord("StartPlayerData", "Gold", 0));
        Run("click QuitWindow/Close", "wait 1");
        Assert.False(IsOpen("QuitWindow"));
        // Closing the quit window puts time back to 1.
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void PopupsShowTheirTexts()
    {
        EnterGame();
        // A server notice, in English as LanguageType 2 says; the button closes it.
        Run("server {\"actionId\":\"20014\",\"noticeName\":\"公告\",\"noticeContent\":\"内容\",\"noticeEnName\":\"News\",\"noticeEnContent\":\"Restart at noon\"}");
        Assert.Equal("News", Text("NoticeWindow/NoticeName"));
        Assert.Equal("Restart at noon", Text("NoticeWindow/Content"));
        Run("click NoticeWindow/KnowBtn", "wait 1");
        Assert.False(IsOpen("NoticeWindow"));

        // The warehouse far from the base: a warning that closes itself.
        Run("key W 6", "click MainUiWindow/Warehouse", "wait 0.5");
        Assert.Equal(GameManager.Instance.GetLanguageByString("MainUi_10001"), Text("WarningWindow/Content"));
        Run("wait 2");
        // The warning closes by itself within the two seconds.
        Assert.False(IsOpen("WarningWindow"));

        // A queued notice shows on the HUD.
        Run("server {\"actionId\":\"10114\"}");
        Assert.Equal(GameManager.Instance.GetLanguageByString("Notice_10015"), Text("MainUiWindow/NoticeText"));
        Run("wait 2");
        // The HUD notice clears to an empty string after about two seconds.
        Assert.Equal("", Text("MainUiWindow/NoticeText"));
    }

    [Fact]
    public void PauseMenuSwitchesSaveMusicAndSound()
    {
        EnterGame();
        // The pause menu switches write the same prefs as the title settings.
        Run("click MainUiWindow/QuitBtn", "wait 1", "click QuitWindow/Music", "click QuitWindow/Sound");
        Assert.Equal(0, PlayerPrefs.GetInt("Music"));
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
        Assert.Equal(0f, AudioPlayManager.SFXVolume);
    }

    [Fact]
    public void ControlsHelpAdvancesTheGuideOnClose()
    {
        EnterGame(tutorial: true);
        Run("click ContinueGuideWindow/CloseGuide", "wait 1");
        // Skipping the tutorial marks the slot.
        Assert.True(GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName));
        Assert.True(GameManager.Instance.ArchiveNameData.GetGuideValue(GameManager.Instance.ArchiveName));
        // Waiting for request 11001 gives the skip window time to close before the help is
        // checked.
        WaitForRequest("11001");
        // The controls help opens once the skip window has closed, and time stops under it.
        Assert.True(IsOpen("BaseOperateWindow"));
        Assert.Equal(0f, Time.timeScale);
        int time = GameManager.Instance.PlayerData.GameTime;
        Run("wait 5");
        // GameTime stays the same through a five-second wait, which shows the clock is stopped
        // while timeScale is 0.
        Assert.Equal(time, GameManager.Instance.PlayerData.GameTime);
        Assert.Equal("CZJS0_2", Shell.Element("BaseOperateWindow/IMG").GetComponent<Image>().sprite.name);
        // No guide step is active while the help is open; closing it starts Task10101, with
        // Task10102 next.
        Assert.Null(GameManager.Instance.GuideData.Task.CurGuideID);
        Run("click BaseOperateWindow/Close", "wait 1");
        Assert.False(IsOpen("BaseOperateWindow"));
        Assert.Equal(1f, Time.timeScale);
        // The first step after the tutorial starts, with its build hint.
        Assert.Equal("Task10101", GameManager.Instance.GuideData.Task.CurGuideID);
        Assert.Equal("Task10102", GameManager.Instance.GuideData.Task.NextGuideID);
        Assert.True(IsOpen("HintBuildWindow"));
    }

    [Fact]
    public void HelpTabsAndPages()
    {
        EnterGame();
        Run("click MainUiWindow/HelpBtn", "wait 1");
        HelpWindow help = UIManager.s_UIs["HelpWindow"][0].GetComponent<HelpWindow>();
        // The first tab shows 6 pages, starting with the same CZJS0_2 image as the controls help,
        // and Pre is disabled on the first page.
        Assert.Equal(6, help.Pages.Count(page => page.gameObject.activeSelf));
        Assert.Equal("CZJS0_2", help.Pages[0].sprite.name);
        Assert.False(help.GetButton("Pre").interactable);

        // A page turn wipes the current page away; a click during the wipe is ignored.
        Run("click HelpWindow/Next", "click HelpWindow/Next", "wait 1");
        // Two Next clicks advance only one page, because the second click lands during the wipe.
        Assert.False(help.Pages[0].gameObject.activeSelf);
        Assert.True(help.Pages[1].gameObject.activeSelf);
        Assert.True(help.GetButton("Pre").interactable);

        Run("click HelpWindow/JZJS");
        // The JZJS tab shows 3 pages, and its label is wrapped in a color tag.
        Assert.Equal(3, help.Pages.Count(page => page.gameObject.activeSelf));
        Assert.Equal("<color=#F2FF8E>Buildings</color>", Text("HelpWindow/JZJSLabel"));
        Run("click HelpWindow/Close", "wait 1");
        Assert.False(IsOpen("HelpWindow"));
    }
}
