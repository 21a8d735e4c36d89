using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Building, upgrades, farming, water and lights, played through the start's boot and input.
/// </summary>
public class BuildingTests : GameTest
{
    const string Scrap = "Amg100007";

    static GameManager Game
    {
        get { return GameManager.Instance; }
    }

    /// <summary>
    /// Items granted into the backpack by the game server (10012).
    /// </summary>
    static void Grant(string id, int num)
    {
        Shell.Execute("server {\"actionId\":\"10012\",\"items\":[{\"itemId\":\"" + id + "\",\"itemNum\":" + num + "}]}");
    }

    /// <summary>
    /// Scrap the player holds: some granted into the backpack, some already in the warehouse.
    /// </summary>
    static void Hold(int backpack, int warehouse)
    {
        if (backpack > 0)
        {
            Grant(Scrap, backpack);
        }
        if (warehouse > 0)
        {
            Game.WarehouseData.AddItem(Scrap, 1, warehouse);
        }
    }

    static int Held()
    {
        GoodItem item = Game.BackpackData.GetItem(Scrap);
        return (item == null ? 0 : item.goodsCount) + Game.WarehouseData.GetItemNum(Scrap);
    }

    /// <summary>
    /// Opens the build bar and drags a building's icon out onto the ground.
    /// </summary>
    void DragOut(string buildId)
    {
        if (!Game.MainUiWindow.IsBuildOpen)
        {
            Run("click MainUiWindow/BuildBtn", "wait 1");
        }
        // Resource buildings are on the first tab, function buildings (Type2 2) on the second.
        string tab = DataGenerateManager<BuildTableGenerate>.GetData(buildId).m_Type2 == 2 ? "GongNeng" : "ZiYuan";
        Run("click MainUiWindow/" + tab, "wait 0.5");
        Run("drag MainUiWindow/" + buildId + " MainUiWindow/TipsText", "wait 0.5");
    }

    [Fact]
    public void PlacingABuildingTakesItsCostFromBackpackThenWarehouse()
    {
        EnterGame();
        Hold(3, 4);
        DragOut("Arc100001");
        Assert.True(UIManager.s_UIs.ContainsKey("PlaceWindow"));
        Run("click PlaceWindow/OK", "wait 1");

        Assert.False(UIManager.s_UIs.ContainsKey("PlaceWindow"));
        FBuildData placed = Game.BuildData.BuidDatas.Values.Single();
        Assert.Equal("Arc100001", placed.BuildID);
        Assert.Equal(1, placed.LV);
        Assert.Equal(1, Game.BuildListData.BuildList["Arc100001"].CurNumber);
        Assert.Null(Game.BackpackData.GetItem(Scrap));
        Assert.Equal(2, Game.WarehouseData.GetItemNum(Scrap));
        Assert.Contains("MainUiWindow/Content/Arc100001/OwnText: 1", Shell.Texts("MainUiWindow"));
    }

    [Fact]
    public void PlacingIsRefusedOutsideOxygenOrWithoutMaterialsAndCancelKeepsAll()
    {
        EnterGame();
        Hold(10, 0);
        // A battery station dragged away from any oxygen core cannot be confirmed.
        DragOut("Arc100005");
        Run("tap #Build 0 (20.5, 0.5)", "wait 0.5");
        Assert.False(Shell.Element("PlaceWindow/OK").GetComponent<Button>().interactable);
        Run("click PlaceWindow/OK", "click PlaceWindow/Close", "wait 1");
        Assert.False(UIManager.s_UIs.ContainsKey("PlaceWindow"));
        Assert.Empty(Game.BuildData.BuidDatas);
        Assert.Empty(Game.buildParent.GetComponentsInChildren<BuildInfo>());
        Assert.Equal(10, Held());

        // Without the scrap the confirm shows Place_10004 and places nothing.
        Game.BackpackData.UseItem(Scrap, 10);
        DragOut("Arc100001");
        Run("click PlaceWindow/OK", "wait 0.2");
        Assert.Contains("PlaceWindow/Hint/HintText: Not enough materials.", Shell.Texts("PlaceWindow"));
        Assert.Empty(Game.BuildData.BuidDatas);
    }

    /// <summary>
    /// Places an oxygen station where it lands, then a battery station moved to the given grid cell.
    /// </summary>
    void PlaceStationAndBattery(string cell)
    {
        Hold(20, 0);
        DragOut("Arc100001");
        Run("click PlaceWindow/OK", "wait 1");
        DragOut("Arc100005");
        Run("tap #Build 0 " + cell, "wait 0.5");
        Run("click PlaceWindow/OK", "wait 1");
    }

    [Fact]
    public void StandingInAStationsRangeKeepsTheOxygenAndOpensTheWarehouse()
    {
        EnterGame();
        Hold(5, 0);
        // Far from the origin, a station is placed beside the player.
        Run("key W 3");
        DragOut("Arc100001");
        Run("tap #Build 0 (0.5, 12.5)", "wait 0.5", "click PlaceWindow/OK", "wait 1");
        Assert.Equal(1, Game.PlayerData.InO2Range);
        int o2 = Game.PlayerData.O2;
        Run("wait 17", "click MainUiWindow/Warehouse", "wait 1");
        Assert.Equal(o2, Game.PlayerData.O2);
        Assert.True(UIManager.s_UIs.ContainsKey("WarehouseWindow"));

        // Out of its range the oxygen drains again.
        Run("click WarehouseWindow/Close", "wait 1", "key W 3", "wait 9");
        Assert.Equal(0, Game.PlayerData.InO2Range);
        Assert.True(Game.PlayerData.O2 < o2);
    }

    [Fact]
    public void TappingOpensTipsLongPressMovesAndDemolishRefundsWreck()
    {
        EnterGame();
        PlaceStationAndBattery("(3.5, 0.5)");
        // The battery in the station's range is covered by it.
        FBuildData station = Game.BuildData.BuidDatas.Values.First(b => b.BuildID == "Arc100001");
        FBuildData battery = Game.BuildData.BuidDatas.Values.First(b => b.BuildID == "Arc100005");
        Assert.Equal(station.UUID + ",", battery.OldO2UUID);
        Assert.Equal(new[] { battery.UUID.ToString() }, Game.BuildData.HaveBuilds[station.UUID.ToString()]);
        Run("tap #Build", "wait 1");
        Assert.True(UIManager.s_UIs.ContainsKey("BuildTipsWindow"));

        // Long-press picks it up; slid to another cell and confirmed, it stays there.
        Run("tap #Build 1 (2.5, 1.5)", "wait 0.5");
        Assert.False(UIManager.s_UIs.ContainsKey("BuildTipsWindow"));
        Run("click PlaceWindow/OK", "wait 1");
        Assert.Equal(new Vector3(2.5f, 0.1f, 1.5f), Game.BuildData.BuidDatas[battery.UUID.ToString()].Pos);

        // Demolished from the placement panel: gone from BuildData and the bar, its wreck refunded.
        int held = Held();
        Run("tap #Build 1", "wait 0.5", "click PlaceWindow/Delete", "click PlaceWindow/QueDing", "wait 1");
        Assert.False(Game.BuildData.BuidDatas.ContainsKey(battery.UUID.ToString()));
        Assert.Equal(0, Game.BuildListData.BuildList["Arc100005"].CurNumber);
        Assert.Equal(held + 2, Held());
        Assert.Empty(Game.BuildData.HaveBuilds.Values.Single());
    }

    /// <summary>
    /// Places a building from the bar on the given grid cell (the oxygen station where it lands).
    /// </summary>
    void Place(string buildId, string cell = null)
    {
        DragOut(buildId);
        if (cell != null)
        {
            Run("tap #Build 0 " + cell, "wait 0.5");
        }
        Run("click PlaceWindow/OK", "wait 1");
    }

    [Fact]
    public void UnstaffedGeneratorWorksTheTick()
    {
        EnterGame();
        Hold(30, 0);
        Place("Arc100001");
        Place("Arc100012", "(2.5, 2.5)");
        FBuildData generator = Game.BuildData.BuidDatas.Values.First(b => b.BuildID == "Arc100012");
        // Its tips offer the upgrade, no worker.
        Run("tap #Build", "wait 1");
        Assert.Equal(Vector3.zero, Shell.Element("BuildTipsWindow/Native").transform.localScale);
        Assert.Equal(0, generator.Station);

        // The 8-second tick: the station makes oxygen and the generator power, 8 times the table's rate.
        int o2 = Game.SpecialResourceData.GetValue("Amg101002");
        int power = Game.SpecialResourceData.GetValue("Amg101003");
        Run("wait 8");
        int ticks = (Game.SpecialResourceData.GetValue("Amg101002") - o2) / 8;
        Assert.InRange(ticks, 1, 2);
        Assert.Equal(o2 + 8 * ticks, Game.SpecialResourceData.GetValue("Amg101002"));
        Assert.Equal(power + 16 * ticks, Game.SpecialResourceData.GetValue("Amg101003"));
    }

    [Fact]
    public void BuildingLightsGoOnAtNightAndOffByDay()
    {
        EnterGame();
        Hold(5, 0);
        Place("Arc100001");
        BuildInfo station = Game.BuildData.BuildInfos.Values.Single();
        Assert.Equal(GameDayState.Day, Game.PlayerData.CurrGameDayState);
        Assert.False(station.Light.activeSelf);
        // Day is the first Con0022 (4) minutes of the Con0021 (8) minute day; the HUD refreshes every 30 ticks.
        Run("wait 270");
        Assert.Equal(GameDayState.Night, Game.PlayerData.CurrGameDayState);
        Assert.True(station.Light.activeSelf);
    }

    [Fact]
    public void UpgradingShowsRequirementsTakesMaterialsAndBuildsTheNextLevel()
    {
        EnterGame();
        Hold(5, 0);
        Place("Arc100001");
        FBuildData station = Game.BuildData.BuidDatas.Values.Single();
        Run("tap #Build", "wait 1", "click BuildTipsWindow/Upgrade", "wait 0.5");
        Assert.Contains("BuildUpgradeWindow/LVText: Level 1", Shell.Texts("BuildUpgradeWindow"));

        // Short of the 10 scrap: nothing changes.
        Hold(4, 4);
        Run("click BuildUpgradeWindow/Upgrade", "wait 0.5");
        Assert.Equal(1, station.LV);
        Assert.Contains("BuildUpgradeWindow/Content/Amg100007/Text: <color=#DF5134>0</color>/10", Shell.Texts("BuildUpgradeWindow"));

        Hold(2, 0);
        Run("click BuildUpgradeWindow/Close", "wait 0.5", "tap #Build", "wait 1", "click BuildTipsWindow/Upgrade", "wait 0.5");
        Assert.Contains("BuildUpgradeWindow/UpgradeText: Upgrade", Shell.Texts("BuildUpgradeWindow"));
        Run("click BuildUpgradeWindow/Upgrade", "wait 1");
        FBuildData upgraded = Game.BuildData.BuidDatas[station.UUID.ToString()];
        Assert.Equal(2, upgraded.LV);
        Assert.Equal("Arc100002", upgraded.BuildID);
        Assert.Equal("Arc100002", Game.BuildData.BuildInfos[station.UUID.ToString()].BuildID);
        Assert.Equal(0, Held());
        Assert.False(UIManager.s_UIs.ContainsKey("BuildUpgradeWindow"));
    }

    [Fact]
    public void BroadcastStationIsStaffedWithinItsCap()
    {
        EnterGame(debug: true);
        Hold(30, 0);
        // Three natives live in the base, all idle; the tower needs a population of 2.
        Gm("Amg101001+3+1");
        Place("Arc100001");
        Place("Arc100020", "(2.5, 2.5)");
        Run("tap #Build", "wait 1");
        Run("click BroadcastWindow/Add", "click BroadcastWindow/Add", "click BroadcastWindow/Add");
        // InPeople 2 caps the count below the 3 idle natives.
        Assert.Contains("BroadcastWindow/Num: 2", Shell.Texts("BroadcastWindow"));
        Run("click BroadcastWindow/Confirm", "wait 1");
        Assert.False(UIManager.s_UIs.ContainsKey("BroadcastWindow"));
        Assert.Equal(2, Game.BuildData.BuidDatas.Values.First(b => b.BuildID == "Arc100020").Station);
        Assert.Equal(1, Game.PlayerData.IdlerNumber);
        Assert.Equal(2, Game.PlayerData.BroadcastMan);
    }

    /// <summary>
    /// An oxygen station off the spot where new plots land, then a plot planted there, which the
    /// server grants as uid 7001.
    /// </summary>
    void PlantPlot()
    {
        Hold(5, 0);
        DragOut("Arc100001");
        Run("tap #Build 0 (3.5, 0.5)", "wait 0.5", "click PlaceWindow/OK", "wait 1");
        Grant("Amg110004", 20);
        Grant("Amg215005", 5);
        Run("click MainUiWindow/Plant", "wait 0.5", "drag MainUiWindow/Arc110001 MainUiWindow/TipsText", "wait 0.5", "click PlaceWindow/OK");
        WaitForRequest("10117");
        Run("server {\"actionId\":\"10118\",\"tillUid\":\"7001\",\"tillType\":\"Arc110001\",\"posX\":0,\"posY\":0,\"growTime\":0,\"OldO2UUID\":\"\"}");
    }

    [Fact]
    public void PlantingAPlotAsksTheServerAndKeepsItsAnswer()
    {
        EnterGame();
        PlantPlot();
        Assert.False(UIManager.s_UIs.ContainsKey("PlaceWindow"));
        Assert.Equal("Arc110001", Game.TillData.TillDic["7001"].tableKey);
        Assert.Equal(1, Game.TillData.TillListDic["Arc110001"].CurNumber);
        Assert.Null(Game.BackpackData.GetItem("Amg110004"));
        Assert.NotNull(GameObject.Find("7001"));

        // With no native on it, the plot's Work button points to the workers.
        Assert.DoesNotContain("Exception", Printed("tap 7001", "wait 1", "click BuildTipsWindow/Work", "wait 0.5"));
        Assert.Equal(Vector3.one, Shell.Element("BuildTipsWindow/RTips").transform.localScale);

        // Moved into a second station's range (the server keeping the ranges it is sent), the plot
        // leaves the first station's list for the second's.
        string first = Game.BuildData.BuidDatas.Values.Single().UUID.ToString();
        Assert.Equal(new[] { "7001" }, Game.BuildData.HaveBuilds[first]);
        Hold(5, 0);
        DragOut("Arc100001");
        Run("tap #Build 0 (3.5, -7.5)", "wait 0.5", "click PlaceWindow/OK", "wait 1");
        string second = Game.BuildData.BuidDatas.Keys.Single(uuid => uuid != first);
        Run("tap 7001 1 (3.5, -10.5)", "wait 0.5", "click PlaceWindow/OK");
        object sent = LastRequest("10117", 2)["OldO2UUID"];
        Run("server {\"actionId\":\"10118\",\"tillUid\":\"7001\",\"tillType\":\"Arc110001\",\"posX\":3,\"posY\":-10,\"growTime\":0,\"OldO2UUID\":\"" + sent + "\"}");
        Assert.Empty(Game.BuildData.HaveBuilds[first]);
        Assert.Equal(new[] { "7001" }, Game.BuildData.HaveBuilds[second]);
    }

    [Fact]
    public void ANativeGrowsThePlotAndTheHarvestGoesToTheWarehouse()
    {
        EnterGame(debug: true);
        PlantPlot();
        Gm("Amg101001+1+1");
        Run("tap 7001", "wait 1", "click BuildTipsWindow/Native", "click BuildTipsWindow/AddNative");
        WaitForRequest("10121");
        Run("server {\"actionId\":\"10122\",\"tillUid\":\"7001\",\"type\":1}");
        Assert.Equal(1, Game.TillData.TillDic["7001"].aboriginal);
        Assert.Equal(0, Game.PlayerData.IdlerNumber);

        // Not ripe yet: a tap asks for no harvest.
        Run("tap 7001", "wait 0.5");
        Assert.Equal(0, Count("10119"));
        Run("wait 95", "tap 7001");
        WaitForRequest("10119");
        Run("server {\"actionId\":\"10120\",\"tillUid\":\"7001\",\"type\":1}");
        Assert.Equal(3, Game.WarehouseData.GetItemNum("Amg112006"));
        // Growing starts over (the native keeps working through the server's half second).
        Assert.InRange(Game.TillData.TillItemDic["7001"].growTime, 0, 1);

        // The native leaves the plot again.
        Run("tap 7001", "wait 1", "click BuildTipsWindow/Native", "click BuildTipsWindow/Ok");
        WaitForRequest("10121", 2);
        Assert.Equal(2, Count("10121"));
        Run("server {\"actionId\":\"10122\",\"tillUid\":\"7001\",\"type\":2}");
        Assert.Equal(2, Game.TillData.TillDic["7001"].aboriginal);
        Assert.Equal(1, Game.PlayerData.IdlerNumber);
    }

    [Fact]
    public void PlotListOnEnteringAndRemovingAPlot()
    {
        EnterGame();
        WaitForRequest("10123");
        Run("server {\"actionId\":\"10124\",\"tillArray\":[{\"tillUid\":\"7002\",\"tillType\":\"Arc110001\",\"posX\":2,\"posY\":3,\"growTime\":0,\"aboriginals\":2,\"OldO2UUID\":\"\"}]}");
        Assert.Equal(new Vector3(2, 0, 3), GameObject.Find("7002").transform.localPosition);
        Assert.Equal(1, Game.TillData.TillListDic["Arc110001"].CurNumber);

        // Long-pressed, then deleted: the server is asked (type 2) and its answer removes the plot.
        Run("tap 7002 1", "wait 0.5", "click PlaceWindow/Delete", "click PlaceWindow/QueDing");
        WaitForRequest("10119");
        Run("server {\"actionId\":\"10120\",\"tillUid\":\"7002\",\"type\":2}", "wait 0.5");
        Assert.False(Game.TillData.TillDic.ContainsKey("7002"));
        Assert.Equal(0, Game.TillData.TillListDic["Arc110001"].CurNumber);
        Assert.Null(GameObject.Find("7002"));
        Assert.False(UIManager.s_UIs.ContainsKey("PlaceWindow"));
    }

    [Fact]
    public void WaterCollectorsCarrierFillsAndBringsWaterHome()
    {
        EnterGame();
        Hold(5, 0);
        Place("Arc100008", "(2.5, 2.5)");
        FBuildData collector = Game.BuildData.BuidDatas.Values.Single();
        WaterAir carrier = Game.waterData.GetWaterlist(collector.UUID.ToString()).Single().GetComponent<WaterAir>();
        Assert.Equal(0, carrier.waterItem.State);
        int water = Game.SpecialResourceData.GetValue("Amg101004");
        // It waits Con0036 (60 s) to fill, walks to the map's edge, hides Con0037 (60 s), walks back
        // and pours Con0039 (10) water into the base.
        Run("wait 60");
        Assert.Equal(2, carrier.waterItem.State);
        Assert.Equal(water, Game.SpecialResourceData.GetValue("Amg101004"));
        Run("wait 90");
        Assert.Equal(1, carrier.waterItem.State);
        Assert.Equal(water + 10, Game.SpecialResourceData.GetValue("Amg101004"));
    }
}
