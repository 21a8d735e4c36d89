using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Purchases, skins, holidays, ad rewards, revives, death records and the end of a run.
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

    /// <summary>The PC title (started again) shows slot 1's run dead; its revive offer is opened.</summary>
    void OpenDeadSlot(int savedRevives)
    {
        Boot(pc: true);
        Run("click LoginWindow_PC/Start", "wait 1");
        Assert.True(Shell.Element("ArchiveWindow/DieImg1").activeSelf);
        Run("click ArchiveWindow/ArchiveBtn1", "wait 1");
        Assert.Equal("Revives held: " + savedRevives, Text("ShopWindow/Serve1/DiamondText"));
    }

    /// <summary>
    /// The player dies of suffocation (day 2, one HP, no oxygen); the server sets the free revive that many seconds
    /// from the game's clock (600 ahead or behind: the countdown runs, or is over, however long the machine takes).
    /// </summary>
    void Die(int freeInSeconds)
    {
        PlayerPrefs.SetInt(GameManager.Instance.ArchiveName, 1);
        GameManager.Instance.PlayerData.HP = 1;
        PutAwayOxygenTanks();
        Shell.Wait(12);
        Assert.False(GameManager.Instance.PlayerData.IsAlive);
        Server("{\"actionId\":\"10102\",\"deadTime\":" + (TimeHelper.NowSeconds() + freeInSeconds) + "}");
        WaitUntil(() => Open("DeathWindow"), "no death window");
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
        // The player dies in slot 1 of the PC build holding scrap, and the game is started again: the shop lists it.
        EnterGame(pc: true);
        GameManager.Instance.BackpackData.AddItem("Amg100007", 3);
        Die(600);
        OpenDeadSlot(0);
        Assert.Contains("ShopWindow/Content/GoodsInfo/nameText: Scrap metal", Shell.Texts("ShopWindow"));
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
        Saved("ArchiveNameData", "{\"ArchiveNames\":[\"Archive1\"],\"ArchiveStateDic\":{\"Archive1\":true},\"ReviveCount\":{\"Archive1\":1}}");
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
        Run("click SkinWindow/Ski10003", "click SkinWindow/SureBtn", "click MessageBoxWindow/SureBtn");
        WaitForRequest("10111");
        Assert.False(GameManager.Instance.skinData.SkinDic["Ski10003"]);
        Server("{\"actionId\":\"10112\"}");
        Assert.Equal("Ski10003", GameManager.Instance.skinData.CurSkinDic[0]);
        Assert.True(ship.skins[2].activeSelf && !ship.skins[1].activeSelf);

        // An owned skin is chosen at once, for the ship or the head.
        Run("click SkinWindow/Ski10001", "click SkinWindow/SureBtn");
        Assert.True(ship.skins[0].activeSelf);
        Run("click SkinWindow/HeadBtn", "click SkinWindow/Ski20001", "click SkinWindow/SureBtn", "wait 0.5");
        Assert.Equal("Ski20001", GameManager.Instance.skinData.CurSkinDic[1]);
        Assert.Equal(1, Count("10111"));
    }

    [Fact]
    public void HolidayPointsBuyTheHolidayWeapon()
    {
        // The const table of a holiday season: Halloween (Con0041) spans today and tomorrow (should the date turn
        // meanwhile), Christmas (Con0044) is on.
        string shipped = Engine.ResourcesPath;
        string resources = Path.Combine(DataPath, "Resources");
        foreach (string file in Directory.GetFiles(shipped, "*", SearchOption.AllDirectories))
        {
            string copy = Path.Combine(resources, Path.GetRelativePath(shipped, file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        DateTime today = DateTime.Today, tomorrow = today.AddDays(1);
        string consts = Path.Combine(resources, "Data", "ConstTable.txt");
        File.WriteAllText(consts, File.ReadAllText(consts).Replace("Con0041\t10:25-11:5",
            "Con0041\t" + today.Month + ":" + today.Day + "-" + tomorrow.Month + ":" + tomorrow.Day).Replace("Con0044\t0", "Con0044\t1"));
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
    public void EachVideoPaysItsRewardOnceWithinTheDaysAllowance()
    {
        // One gold video is left today (a day that never turns here).
        Saved("DeathRecordData", "{\"TodayTime\":99991231,\"GoldNum\":1}");
        EnterGame();
        DeathRecordData record = GameManager.Instance.DeathRecordData;
        float gold = GameManager.Instance.PlayerData.Gold;

        // Gold: what the offer shows, with its diamonds from the server; then none is left today.
        Run("click MainUiWindow/AdVideoAwardBtn", "wait 1");
        Assert.Equal("275", Text("VideoWindow/CurGoldText"));
        Run("click VideoWindow/PlayVideoBtn", "wait 1");
        Assert.Equal(gold + 275, GameManager.Instance.PlayerData.Gold);
        WaitForRequest("10013");
        Assert.Equal(55, Convert.ToInt32(Scene.GameServer.Requests.Single(r => Convert.ToString(r["actionId"]) == "10013")["num"]));
        Run("click MainUiWindow/AdVideoAwardBtn", "wait 1");
        Assert.False(Open("VideoWindow"));
        Assert.True(Open("MessageBoxWindow"));
        Run("click MessageBoxWindow/CloseBtn", "wait 0.5");

        // Box: a waiting box is opened by its video at once.
        Server("{\"actionId\":\"10012\",\"items\":[{\"itemId\":\"Amg401012\",\"itemNum\":1}]}");
        WaitUntil(() => GameManager.Instance.boxData.BoxItems.Count == 1, "no box");
        Run("click MainUiWindow/BackpackBtn", "wait 1", "click BackpackWindow/GoodsInfo", "click BackpackWindow/UseBtn", "wait 1",
            "click RewardWindow/sureBtn", "wait 0.5", "click BackpackWindow/Close", "wait 1");
        Assert.Empty(GameManager.Instance.boxData.BoxItems);

        // Light: its video is offered once the light has run out, and gives a flashlight, one of the day's three.
        int lights = GameManager.Instance.BackpackData.GetItemCount("Amg303010");
        Run("click MainUiWindow/ADLightBtn", "wait 1");
        Assert.Equal(lights, GameManager.Instance.BackpackData.GetItemCount("Amg303010"));
        Run("click MainUiWindow/LightBtn", "wait " + (GameManager.Instance.PlayerData.LightTime + 15));
        Assert.Equal(lights - 1, GameManager.Instance.BackpackData.GetItemCount("Amg303010"));
        Run("click MainUiWindow/ADLightBtn", "wait 1");
        Assert.Equal(lights, GameManager.Instance.BackpackData.GetItemCount("Amg303010"));
        Assert.Equal(2, record.LightNum);

        // Revive: the video ends the countdown at once, and the server is told (one of the day's three).
        Die(600);
        Run("click DeathWindow/CountDownReviveBtn", "wait 0.5");
        Assert.True(GameManager.Instance.PlayerData.IsAlive);
        Assert.False(Open("DeathWindow"));
        WaitForRequest("10103");
        Assert.Equal(2, record.ReviveNum);
    }

    [Fact]
    public void DailyVideoAllowanceIsRenewedEachDay()
    {
        // Yesterday's allowance was used up; a new day gives it back.
        Saved("DeathRecordData", "{\"TodayTime\":20000101,\"GoldNum\":0,\"ReviveNum\":0,\"LightNum\":0}");
        EnterGame();
        DeathRecordData record = GameManager.Instance.DeathRecordData;
        Assert.Equal(new[] { 10, 3, 3 }, new[] { record.GoldNum, record.ReviveNum, record.LightNum });
    }

    [Fact]
    public void RevivesWithAnItemThenFreeAndDeathsAreListed()
    {
        EnterGame();
        GameManager.Instance.ArchiveNameData.SetValue(GameManager.Instance.ArchiveName, 1);
        Die(600);
        // The free revive waits for the countdown.
        Assert.False(UIManager.s_UIs["DeathWindow"][0].GetGameObject("FreeReviveBtn").activeSelf);
        Run("click DeathWindow/PropReviveBtn", "click MessageBoxWindow/SureBtn");
        WaitForRequest("10103");
        Server("{\"actionId\":\"10104\"}");
        Assert.True(GameManager.Instance.PlayerData.IsAlive);
        Assert.Equal(0, GameManager.Instance.ArchiveNameData.GetValue(GameManager.Instance.ArchiveName));
        Assert.False(GameManager.Instance.ArchiveNameData.ArchiveStateDic[GameManager.Instance.ArchiveName]);

        // Again, with no item left and the countdown over: the free revive is offered.
        Die(-600);
        Run("click DeathWindow/PropReviveBtn");
        Assert.False(Open("MessageBoxWindow"));
        Assert.True(UIManager.s_UIs["DeathWindow"][0].GetGameObject("FreeReviveBtn").activeSelf);
        Run("click DeathWindow/FreeReviveBtn");
        WaitForRequest("10103", 2);
        Server("{\"actionId\":\"10104\"}");
        Assert.True(GameManager.Instance.PlayerData.IsAlive);

        // Started again, the PC title's save slots open the death records: both deaths are listed.
        Boot(pc: true);
        Run("click LoginWindow_PC/Start", "wait 1", "click ArchiveWindow/DeathRecordBtn", "wait 1");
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
