using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Purchases, skins, holidays, ad rewards, revives, death records and the end of a run (issue 11).
/// </summary>
public class RewardsTests : GameTest
{
    static void Server(string json)
    {
        Shell.Execute("server " + json);
    }

    /// <summary>A text by "Window/Element[/Path below it]".</summary>
    static string Text(string path)
    {
        string[] parts = path.Split('/', 3);
        Transform element = Shell.Element(parts[0] + "/" + parts[1]).transform;
        return (parts.Length == 3 ? element.Find(parts[2]) : element).GetComponent<Text>().text;
    }

    static bool Open(string window)
    {
        return UIManager.s_UIs.ContainsKey(window) && UIManager.s_UIs[window].Count > 0;
    }

    /// <summary>A record saved by an earlier session, written before the boot.</summary>
    void Saved(string record, string json)
    {
        Directory.CreateDirectory(Path.Combine(DataPath, "Saves"));
        File.WriteAllText(Path.Combine(DataPath, "Saves", record + ".json"), json);
    }

    /// <summary>The PC title with slot 1 holding a dead run; its revive offer is opened.</summary>
    void OpenDeadSlot(int savedRevives)
    {
        Saved("ArchiveNameData", "{\"ArchiveNames\":[\"Archive1\"],\"ArchiveStateDic\":{\"Archive1\":true},\"ReviveCount\":{\"Archive1\":" + savedRevives + "}}");
        Scene.Boot(DataPath, true);
        Run("wait 2", "click LoginWindow_PC/Start", "wait 1", "click ArchiveWindow/ArchiveBtn1", "wait 1");
        Assert.Equal("Revives held: " + savedRevives, Text("ShopWindow/Serve1/DiamondText"));
    }

    /// <summary>The player dies of suffocation (day 2, one HP, no oxygen); the server sets the free revive in that many seconds.</summary>
    void Die(int freeInSeconds)
    {
        PlayerPrefs.SetInt(GameManager.Instance.ArchiveName, 1);
        GameManager.Instance.PlayerData.HP = 1;
        PutAwayOxygenTanks();
        Shell.Wait(12);
        Assert.False(GameManager.Instance.PlayerData.IsAlive);
        Server("{\"actionId\":\"10102\",\"deadTime\":" + (TimeHelper.NowSeconds() + freeInSeconds) + "}");
    }

    static void RepairAirship()
    {
        foreach (string part in GameManager.Instance.AirShipData.AirShipDic.Keys.ToList())
        {
            GameManager.Instance.AirShipData.SetValue(part, true);
        }
    }

    [Fact]
    public void DeadSlotIsRevivedOnlyByAConfirmedPurchase()
    {
        OpenDeadSlot(0);
        // The host never takes the payment: nothing is granted, the slot stays dead.
        Run("click ShopWindow/Serve1", "wait 1");
        Server("{\"actionId\":\"20008\",\"addNum\":0}");
        Assert.True(Open("ShopWindow"));
        Assert.False(Open("MainUiWindow"));
        Assert.True(GameManager.Instance.ArchiveNameData.ArchiveStateDic["Archive1"]);

        // The server's confirmation revives the run and enters the game.
        Server("{\"actionId\":\"20008\",\"addNum\":1}");
        Shell.Wait(2);
        Assert.True(Open("MainUiWindow"));
        Assert.False(Open("ArchiveWindow"));
        Assert.False(GameManager.Instance.ArchiveNameData.ArchiveStateDic["Archive1"]);
        Assert.True(GameManager.Instance.PlayerData.IsAlive);
        Assert.Equal(GameManager.Instance.PlayerData.MaxHP, GameManager.Instance.PlayerData.HP);
    }

    [Fact]
    public void SavedReviveIsUsedWithoutBuying()
    {
        OpenDeadSlot(1);
        Run("click ShopWindow/Serve1", "wait 2");
        Assert.True(Open("MainUiWindow"));
        Assert.False(GameManager.Instance.ArchiveNameData.ArchiveStateDic["Archive1"]);
        Assert.Equal(0, GameManager.Instance.ArchiveNameData.GetValue("Archive1"));
    }

    [Fact]
    public void SkinsAreUnlockedWithGoldOrDiamondsAndApplied()
    {
        EnterGame();
        RepairAirship();
        Run("tap FeiChuan", "wait 1", "click FeiChuanWindow/AirShipBtn", "wait 1");
        Assert.Equal("500", Text("SkinWindow/Ski10002/m_Num"));
        ChangeSkin ship = GameManager.Instance.m_AirShipObjSkin;

        // Gold short: confirmed, but the skin stays locked.
        Run("click SkinWindow/Ski10002", "click SkinWindow/SureBtn", "click MessageBoxWindow/SureBtn");
        Assert.False(GameManager.Instance.skinData.SkinDic["Ski10002"]);
        GameManager.Instance.PlayerData.Gold = 500;
        Run("click SkinWindow/SureBtn", "click MessageBoxWindow/SureBtn");
        Assert.Equal(0f, GameManager.Instance.PlayerData.Gold);
        Assert.Equal("Owned", Text("SkinWindow/Ski10002/m_Des"));
        Assert.True(ship.skins[1].activeSelf);

        // Diamonds: the server takes them (10111), and its 10112 unlocks and applies the skin.
        Server("{\"actionId\":\"20002\",\"diamond\":60}");
        int buys = Scene.GameServer.Requests.Count(r => Convert.ToString(r["actionId"]) == "10111");
        Run("click SkinWindow/Ski10003", "click SkinWindow/SureBtn", "click MessageBoxWindow/SureBtn");
        WaitForRequest("10111");
        Assert.False(GameManager.Instance.skinData.SkinDic["Ski10003"]);
        Server("{\"actionId\":\"10112\"}");
        Assert.Equal("Ski10003", GameManager.Instance.skinData.CurSkinDic[0]);
        Assert.True(ship.skins[2].activeSelf && !ship.skins[1].activeSelf);

        // An owned skin is chosen at once, for the ship or the head.
        Run("click SkinWindow/Ski10001", "click SkinWindow/SureBtn");
        Assert.True(ship.skins[0].activeSelf);
        Run("click SkinWindow/HeadBtn", "click SkinWindow/Ski20001", "click SkinWindow/SureBtn");
        Assert.Equal("Ski20001", GameManager.Instance.skinData.CurSkinDic[1]);
        Assert.Equal(buys + 1, Scene.GameServer.Requests.Count(r => Convert.ToString(r["actionId"]) == "10111"));
    }

    [Fact]
    public void HolidayPointsBuyTheHolidayWeapon()
    {
        // The const table of a holiday season: Halloween (Con0041) spans today, Christmas (Con0044) is on.
        string shipped = Engine.ResourcesPath;
        string resources = Path.Combine(DataPath, "Resources");
        foreach (string file in Directory.GetFiles(shipped, "*", SearchOption.AllDirectories))
        {
            string copy = Path.Combine(resources, Path.GetRelativePath(shipped, file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        string today = DateTime.Now.Month + ":" + DateTime.Now.Day;
        string consts = Path.Combine(resources, "Data", "ConstTable.txt");
        File.WriteAllText(consts, File.ReadAllText(consts)
            .Replace("Con0041\t10:25-11:5", "Con0041\t" + today + "-" + today).Replace("Con0044\t0", "Con0044\t1"));
        Engine.ResourcesPath = resources;
        try
        {
            EnterGame();
            Assert.True(GameManager.Instance.isHalloween);
            Run("click MainUiWindow/ChristmasBtn", "wait 1");

            // Held, the weapon shows its stats; released, they hide.
            Run("press ChristmasWindow/ChristmasWeapon 0.5");
            Transform stats = ((ChristmasWindow)UIManager.s_UIs["ChristmasWindow"][0]).PropertyList[0].transform;
            Assert.Equal("Attack", stats.Find("Name").GetComponent<Text>().text);
            Assert.Equal("10", stats.Find("Num").GetComponent<Text>().text);
            Assert.False(UIManager.s_UIs["ChristmasWindow"][0].GetGameObject("PropertyTips").activeSelf);

            Run("click ChristmasWindow/WeaponExchangeBtn", "wait 0.5");
            Assert.Contains("MessageBoxWindow/Infotext: Not enough points.", Shell.Texts("MessageBoxWindow"));
            Run("click MessageBoxWindow/CloseBtn", "wait 0.5");
            GameManager.Instance.PlayerData.SpecialMoney = 30;
            Run("click ChristmasWindow/WeaponExchangeBtn");
            Assert.Equal(0, GameManager.Instance.PlayerData.SpecialMoney);
            Assert.Equal(1, GameManager.Instance.BackpackData.GetItemCount("Amg301021"));
        }
        finally
        {
            Engine.ResourcesPath = shipped;
        }
    }

    [Fact]
    public void FinishedVideoOpensTheWaitingBox()
    {
        EnterGame();
        Server("{\"actionId\":\"10012\",\"items\":[{\"itemId\":\"Amg401012\",\"itemNum\":1}]}");
        Run("click MainUiWindow/BackpackBtn", "wait 1", "click BackpackWindow/GoodsInfo", "click BackpackWindow/UseBtn",
            "wait 0.5", "click MessageBoxWindow/CloseBtn", "wait 0.5");

        // The video offer; no ad is there to watch, so nothing is granted.
        Run("click MainUiWindow/AdVideoAwardBtn", "wait 1");
        Assert.Equal("50", Text("VideoWindow/CurGoldText"));
        Run("click VideoWindow/PlayVideoBtn", "wait 1");
        Assert.False(Open("VideoWindow"));
        Assert.False(Open("RewardWindow"));

        // The host reports a finished video: the box opens at once and its weighted roll is granted.
        InterOp.Answer(7, "video");
        Shell.Wait(1);
        Run("click RewardWindow/sureBtn", "wait 0.5");
        Assert.Empty(GameManager.Instance.boxData.BoxItems);
        Assert.True(GameManager.Instance.PlayerData.Gold >= 100 || GameManager.Instance.BackpackData.GetItemCount("Amg100007") >= 5
            || Requested("10013"));
    }

    [Fact]
    public void DailyVideoAllowanceIsRenewedEachDay()
    {
        // Yesterday's allowance was used up; a new day gives it back.
        Saved("DeathRecordData", "{\"TodayTime\":20000101,\"GoldNum\":0,\"ReviveNum\":0,\"LightNum\":0}");
        EnterGame();
        DeathRecordData record = GameManager.Instance.DeathRecordData;
        Assert.Equal(new[] { 10, 3, 3 }, new[] { record.GoldNum, record.ReviveNum, record.LightNum });

        // None left today: the offer is refused.
        record.SetGoldNum(0);
        Run("click MainUiWindow/AdVideoAwardBtn", "wait 1");
        Assert.False(Open("VideoWindow"));
        Assert.True(Open("MessageBoxWindow"));
    }

    [Fact]
    public void RevivesWithAnItemThenFreeAndDeathsAreListed()
    {
        EnterGame();
        GameManager.Instance.ArchiveNameData.SetValue(GameManager.Instance.ArchiveName, 1);
        Die(600);
        Run("click DeathWindow/PropReviveBtn", "click MessageBoxWindow/SureBtn");
        WaitForRequest("10103");
        Server("{\"actionId\":\"10104\"}");
        Assert.True(GameManager.Instance.PlayerData.IsAlive);
        Assert.Equal(0, GameManager.Instance.ArchiveNameData.GetValue(GameManager.Instance.ArchiveName));

        // Again, with no item left: the free revive comes when the countdown ends.
        Die(2);
        Run("click DeathWindow/PropReviveBtn");
        Assert.False(Open("MessageBoxWindow"));
        Assert.False(UIManager.s_UIs["DeathWindow"][0].GetGameObject("FreeReviveBtn").activeSelf);
        Run("wait 4", "click DeathWindow/FreeReviveBtn");
        Server("{\"actionId\":\"10104\"}");
        Assert.True(GameManager.Instance.PlayerData.IsAlive);

        // The death record lists both deaths (nothing in the game opens it; opened as a button would).
        UIManager.OpenUIWindow<DeathRecordWindow>();
        Shell.Wait(1);
        Assert.Equal(2, Shell.Texts("DeathRecordWindow").Count(line => line.EndsWith("DeathText: Suffocated")));
    }

    [Fact]
    public void LaunchedRunEndsAfterTheFarewellClip()
    {
        EnterGame();
        RepairAirship();
        Run("tap FeiChuan", "wait 1", "click FeiChuanWindow/StartBtn", "click FeiChuanWindow/LaunchBtn", "wait 8");
        Assert.True(Open("GameOverWindow"));
        // A tap before the farewell clip and the closing fade have ended does nothing.
        Run("click GameOverWindow/CloseBG", "wait 1");
        Assert.True(Open("MainUiWindow"));
        Run("wait 10", "click GameOverWindow/CloseBG", "wait 2");
        Assert.True(Open("LoginWindow"));
        Assert.False(Open("MainUiWindow"));
        Assert.Equal(-1, PlayerPrefs.GetInt(GameManager.Instance.ArchiveName));
    }
}
