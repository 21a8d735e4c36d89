/*
 * Drives the game from a cold boot through login, the title screen, save slots and entering the
 * game, checking the windows, preferences, server requests and quit flag each step leaves behind.
 * Each test boots through the shared base class, feeds shell commands through Run, and waits on
 * numbered requests. Two tests build a second data folder by copying files: one to alter a data
 * table before booting, one to boot again on what a quit left behind.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The start: boot, login state, title, save slots, entering the game, and what its input reaches.
/// </summary>
public class StartTests : GameTest
{
    [Fact]
    public void BootLogsInThroughHostLoginServerAndGameServer()
    {
        Boot();
        // The player id and name asserted next come from the login reply, so they are checked only
        // after request 10001 has gone out.
        WaitForRequest("10001");
        Run("wait 1");
        Assert.Equal(10001, GameManager.Instance.playerId);
        Assert.Equal("Player10001", GameManager.Instance.name);
        Assert.False(UIManager.s_UIs.ContainsKey("MGWindow"));
        Assert.Contains(Shell.Texts("AccountWindow"), text => text.EndsWith("/NameText: Player10001"));
        Run("wait 16");
        WaitForRequest("10003");
    }

    [Fact]
    public void LoginStateSetsPreferenceDefaultsAndKeepsSwitchesOff()
    {
        Boot();
        // These are the values a first boot writes when no preference exists yet.
        Assert.Equal(-1, PlayerPrefs.GetInt("Archive3"));
        Assert.Equal(-1, PlayerPrefs.GetInt("Start"));
        Assert.Equal(2, PlayerPrefs.GetInt("LanguageType"));
        Assert.Equal(1, PlayerPrefs.GetInt("Joystick"));
        Assert.Equal(1f, AudioPlayManager.SFXVolume);
        Assert.Equal(0.6f, AudioPlayManager.MusicVolume);
        Assert.True(UIManager.s_UIs.ContainsKey("AccountWindow") && UIManager.s_UIs.ContainsKey("LoginWindow")
            && UIManager.s_UIs.ContainsKey("CentreNoticeWindow"));

        // Zeroed switches read at the next boot override the 1 and 0.6 defaults checked above.
        PlayerPrefs.SetInt("Sound", 0);
        PlayerPrefs.SetInt("Music", 0);
        Boot();
        Assert.Equal(0f, AudioPlayManager.SFXVolume);
        Assert.Equal(0f, AudioPlayManager.MusicVolume);
    }

    [Fact]
    public void TitleButtonsOpenSettingsAndQuit()
    {
        Boot();
        Assert.False(UIManager.s_UIs.ContainsKey("MessageBoxWindow"));
        Run("click LoginWindow/Setting", "wait 1");
        Assert.True(UIManager.s_UIs.ContainsKey("SettingWindow"));
        Run("click LoginWindow/Quit");
        Assert.True(Engine.QuitRequested);

        // The PC boot swaps in the _PC title and settings windows, reached by the same clicks.
        Boot(pc: true);
        Run("click LoginWindow_PC/Setting", "wait 1");
        Assert.True(UIManager.s_UIs.ContainsKey("SettingWindow_PC"));
    }

    [Fact]
    public void PastTrialCutoffShowsTheExpiryBoxOverTheTitleWhoseButtonsQuit()
    {
        string defaults = Engine.ResourcesPath;
        // The tables are copied into the test's data folder so the edited constant never touches
        // the shared defaults.
        string tables = Path.Combine(DataPath, "Resources");
        CopyFolder(defaults, tables);
        string constTable = Path.Combine(tables, "Data", "ConstTable.txt");
        // Moving the cutoff from 2030 to 2020 puts it in the past; if that text were absent,
        // Replace would leave the file unchanged and no expiry box would appear.
        File.WriteAllText(constTable, File.ReadAllText(constTable).Replace("2030:6:15", "2020:6:15"));
        Engine.ResourcesPath = tables;
        try
        {
            Boot();
            Assert.Contains("MessageBoxWindow/Infotext: This version has expired.", Shell.Texts("MessageBoxWindow"));
            // The box's full-screen background takes the click meant for the title's Start.
            Run("click LoginWindow/Start", "wait 3");
            // Neither the HUD nor request 10007 appearing shows the Start click never reached the
            // title.
            Assert.False(UIManager.s_UIs.ContainsKey("MainUiWindow") || Requested("10007"));
            Run("click MessageBoxWindow/CloseBtn");
            Assert.True(Engine.QuitRequested);
        }
        finally
        {
            // Restored even on failure, so later tests load the default tables.
            Engine.ResourcesPath = defaults;
        }
    }

    [Fact]
    public void SaveSlotIsChosenOrCreatedAndTheGameEntersOnIt()
    {
        Boot(pc: true);
        Run("click LoginWindow_PC/Start", "wait 1");
        Assert.Contains("ArchiveWindow/ArchiveText2: Start Game", Shell.Texts("ArchiveWindow"));
        Run("click ArchiveWindow/ArchiveBtn2", "wait 3");
        Assert.Equal("Archive2", GameManager.Instance.ArchiveName);
        // Entering a fresh slot turns its preference from -1 to 0.
        Assert.Equal(0, PlayerPrefs.GetInt("Archive2"));
        Assert.True(UIManager.s_UIs.ContainsKey("MainUiWindow"));
    }

    [Fact]
    public void EnteringTheGameLoadsThenOpensTheHudWithPlayerAndAirship()
    {
        Boot();
        Run("click LoginWindow/Start");
        Assert.True(UIManager.s_UIs.ContainsKey("LoadingWindow"));
        Run("wait 3");
        Assert.False(UIManager.s_UIs.ContainsKey("LoadingWindow"));
        Assert.True(UIManager.s_UIs.ContainsKey("MainUiWindow") && UIManager.s_UIs.ContainsKey("JoystickWindow"));
        Assert.NotNull(GameManager.Instance.player);
        Assert.NotNull(GameObject.Find("FeiChuan"));
        WaitForRequest("10007");
        WaitForRequest("10123");
    }

    [Fact]
    public void QuitWritesThePreferencesTheNextStartReads()
    {
        Boot();
        Run("click LoginWindow/Setting", "wait 1", "click SettingWindow/Language", "wait 1", "click LanguageWindow/简体中文", "quit");
        // The next start, on what the quit left in the data folder.
        string next = DataPath + "-next";
        // Copying into a new folder lets the second boot read exactly what the quit wrote.
        CopyFolder(DataPath, next);
        Scene.Boot(next);
        Shell.Wait(2);
        // The Chinese start label proves the language choice survived the quit.
        Assert.Contains("LoginWindow/Text (1): 开始游戏", Shell.Texts("LoginWindow"));
    }

    [Fact]
    public void AButtonScaledToNothingTakesNoClick()
    {
        // In the tutorial the HUD's video offer is scaled to zero.
        EnterGame(tutorial: true);
        Run("click MainUiWindow/AdVideoAwardBtn", "wait 1");
        Assert.False(UIManager.s_UIs.ContainsKey("VideoWindow"));
    }

    static void CopyFolder(string from, string to)
    {
        // Walks every file in every subfolder, recreating each one's relative path under the
        // target.
        foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            string target = Path.Combine(to, Path.GetRelativePath(from, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            // File.Copy without overwrite throws if the file already exists, so the target folder
            // must start empty.
            File.Copy(file, target);
        }
    }
}
