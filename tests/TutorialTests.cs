using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The tutorial (the guide's step machine from the first entry) and the encyclopedia, played
/// through the start's boot and input.
/// </summary>
public class TutorialTests : GameTest
{
    static GameManager Game
    {
        get { return GameManager.Instance; }
    }

    static string Step
    {
        get { return Game.GuideData.Task.CurGuideID; }
    }

    static bool Open(string window)
    {
        return UIManager.s_UIs.ContainsKey(window) && UIManager.s_UIs[window].Count > 0;
    }

    /// <summary>
    /// The names of the encyclopedia rows shown on a page (Base, Monster, Equip or Search).
    /// </summary>
    static string[] Rows(string page)
    {
        return Shell.Element("ManualWindow/" + page).GetComponentsInChildren<ResItem>()
            .Select(row => row.Name.text).ToArray();
    }

    [Fact]
    public void TutorialRunsFromWakingUpThroughBuildingTheBase()
    {
        EnterGame(tutorial: true);
        Run("click ContinueGuideWindow/ContinueGuide", "wait 30");

        // The natives walked in, talked and left; now the stick is pointed at, and its step
        // lists a detail window.
        Assert.Equal("Task00109", Step);
        Assert.Contains("JoystickWindow/LeftTextBG/LeftText: Drag the stick to move.", Shell.Texts("JoystickWindow"));
        Run("click MainUiWindow/GuideInfo", "wait 0.5");
        Assert.Contains("Guide1Window/Text: Hold the stick on the left and drag it: you walk that way.", Shell.Texts("Guide1Window"));
        Run("click Guide1Window/Close", "wait 0.5");

        // The first drag moves the guide on; the next dialogues and the home arrow run by
        // themselves up to the oxygen station.
        Run("drag JoystickWindow/joystick JoystickWindow/AttackBtn", "wait 25");
        Assert.Equal("Task00203", Step);
        Assert.Equal(3, Game.PlayerData.O2);
        Assert.Contains("MainUiWindow/PaoPao/PaoPaoText: Drag the oxygen station onto the ground.", Shell.Texts("MainUiWindow"));

        Run("click MainUiWindow/BuildBtn", "wait 1", "drag MainUiWindow/Arc100001 MainUiWindow/TipsText", "wait 0.5",
            "click PlaceWindow/OK", "wait 1");
        Assert.Equal("Task00204", Step);
        Assert.Equal("Arc100001", Game.BuildData.BuidDatas.Values.Single().BuildID);
        Assert.Contains("MainUiWindow/PaoPao/PaoPaoText: Now build a battery station.", Shell.Texts("MainUiWindow"));

        // The battery goes beside it; then it is moved (long press), the station is tapped and
        // upgraded, and the guide reaches the food chapter.
        Run("click MainUiWindow/BuildBtn", "wait 1", "drag MainUiWindow/Arc100005 MainUiWindow/TipsText", "wait 0.5",
            "tap #Build 0 (3.5, 0.5)", "wait 0.5", "click PlaceWindow/OK", "wait 5");
        Assert.Equal("Task00208", Step);
        Assert.True(Open("HintBuildWindow"));
        Run("tap #Build 1 (2.5, 1.5)", "wait 0.5", "click PlaceWindow/OK", "wait 1");
        Assert.Equal("Task00211", Step);
        string station = Game.BuildData.BuidDatas.Values.First(b => b.BuildID == "Arc100001").UUID.ToString();
        Run("tap " + station, "wait 1", "click BuildTipsWindow/Upgrade", "wait 1", "click BuildUpgradeWindow/Upgrade", "wait 1");
        Assert.Equal("Task00301", Step);
        Assert.Equal(2, Game.BuildData.BuidDatas[station].LV);

        // The slot is not marked done yet.
        Assert.False(Game.ArchiveNameData.GetNoviceGuideValue(Game.ArchiveName));
    }

    /// <summary>
    /// Taps a placed building of that id.
    /// </summary>
    void TapBuild(string buildId)
    {
        Run("tap " + Game.BuildData.BuidDatas.Values.First(b => b.BuildID == buildId).UUID, "wait 1");
    }

    [Fact]
    public void TutorialRunsFromTheFoodChapterToItsEnd()
    {
        // Chapters 1 and 2 as above: wake up, walk, build the oxygen and battery stations.
        EnterGame(tutorial: true);
        Run("click ContinueGuideWindow/ContinueGuide", "wait 30", "drag JoystickWindow/joystick JoystickWindow/AttackBtn", "wait 25",
            "click MainUiWindow/BuildBtn", "wait 1", "drag MainUiWindow/Arc100001 MainUiWindow/TipsText", "wait 0.5", "click PlaceWindow/OK", "wait 1",
            "click MainUiWindow/BuildBtn", "wait 1", "drag MainUiWindow/Arc100005 MainUiWindow/TipsText", "wait 0.5",
            "tap #Build 0 (3.5, 0.5)", "wait 0.5", "click PlaceWindow/OK", "wait 5", "tap #Build 1 (2.5, 1.5)", "wait 0.5", "click PlaceWindow/OK", "wait 1");
        TapBuild("Arc100001");
        Run("click BuildTipsWindow/Upgrade", "wait 1", "click BuildUpgradeWindow/Upgrade", "wait 1");
        Assert.Equal("Task00301", Step);

        // 3, food: walking up to the mushroom and gathering it, then eating twice from the backpack.
        Run("key D 1", "key S 1.8");
        Assert.Equal("Task00302", Step);
        Run("wait 1", "click JoystickWindow/CollectBtn", "wait 5");
        Assert.Equal("Task00304", Step);
        Run("click MainUiWindow/BackpackBtn", "wait 1", "click BackpackWindow/FoodBtn", "wait 0.5",
            "click BackpackWindow/GoodsInfo", "wait 0.5", "click BackpackWindow/UseBtn", "wait 0.5",
            "click BackpackWindow/GoodsInfo", "wait 0.5", "click BackpackWindow/UseBtn", "wait 0.5");
        Assert.Equal("Task00310", Step);
        Assert.Equal(75, Game.PlayerData.HungerValue);
        Run("click BackpackWindow/Close", "wait 4");
        Assert.Equal("Task00401", Step);
        Assert.Equal(1, Game.BackpackData.GetItemCount("Amg303010"));

        // 4, night and the workbench: the light on, the walk home, the workbench looked at, granted
        // scrap, placed and tapped.
        Run("wait 3", "click MainUiWindow/LightBtn");
        Assert.True(Game.PlayerData.IsOpenLight);
        Run("wait 8.5", "click MainUiWindow/BuildBtn", "wait 1", "press MainUiWindow/Arc100028 0.5");
        Assert.Equal("Task00409", Step);
        Assert.Equal(8, Game.BackpackData.GetItemCount("Amg100007"));
        Run("wait 4", "drag MainUiWindow/Arc100028 MainUiWindow/TipsText", "wait 0.5", "tap #Build 0 (-2.5, 2.5)", "wait 0.5",
            "click PlaceWindow/OK", "wait 1");
        Assert.Equal("Task00410", Step);
        TapBuild("Arc100028");
        Assert.Equal("Task00501", Step);
        Assert.True(Open("CookingWindow"));

        // 5, the work suit recipe and the stone axe: the recipe opened, a material held, the
        // dropped axe picked up and equipped, the season looked at.
        Run("click CookingWindow/ONBtn", "wait 1", "press CookingWindow/Cell(Clone) 1", "wait 1");
        Assert.Equal("Task00504", Step);
        Run("click CookingWindow/Close", "wait 4", "key D 1.6", "wait 0.5", "click JoystickWindow/CollectBtn", "wait 2");
        Assert.Equal("Task00506", Step);
        Run("click MainUiWindow/BackpackBtn", "wait 1", "click BackpackWindow/EweaponlBtn", "wait 0.5",
            "click BackpackWindow/GoodsInfo", "wait 0.5", "click BackpackWindow/UseBtn", "wait 0.5");
        Assert.True(Game.BackpackData.GetItem("Amg301004").useType);
        Run("click BackpackWindow/Close", "wait 4", "click MainUiWindow/Top", "wait 5");
        Assert.Equal("Task00601", Step);

        // 6, fighting: two mantises beaten and their drops picked up, the work suit made at the
        // workbench and taken out of the warehouse.
        Run("wait 3", "click JoystickWindow/AttackBtn", "wait 2");
        Assert.Equal("Task00603", Step);
        Run("click JoystickWindow/CollectBtn", "wait 6", "click JoystickWindow/AttackBtn", "wait 3");
        Assert.Equal("Task00606", Step);
        Run("click JoystickWindow/CollectBtn", "wait 6");
        Assert.Equal("Task00608", Step);
        TapBuild("Arc100028");
        Assert.Equal("Task00609", Step);
        Run("click CookingWindow/Execute", "wait 40");
        Assert.Equal("Task00610", Step);
        Run("click CookingWindow/Execute", "wait 1", "click CookingWindow/Close", "wait 1");
        Assert.Equal("Task00611", Step);
        Run("click MainUiWindow/Warehouse", "wait 1", "click WarehouseWindow/EquiplBtn", "wait 0.5",
            "click WarehouseWindow/WarehouseInfo", "wait 0.5", "click WarehouseWindow/Backpack", "wait 0.5",
            "click WarehouseWindow/Confirm", "wait 1", "click WarehouseWindow/Close", "wait 4");
        Assert.Equal("Task00702", Step);
        Assert.Equal(1, Game.BackpackData.GetItemCount("Amg302014"));

        // 7, the stove: scrap gathered where the mushroom was, the stove built and tapped.
        Run("key D 1", "key S 1.8", "wait 1", "click JoystickWindow/CollectBtn", "wait 2");
        Assert.Equal("Task00703", Step);
        Run("wait 6", "click MainUiWindow/BuildBtn", "wait 1", "drag MainUiWindow/Arc100033 MainUiWindow/TipsText", "wait 0.5",
            "tap #Build 0 (-2.5, -2.5)", "wait 0.5", "click PlaceWindow/OK", "wait 1");
        Assert.Equal("Task00705", Step);
        TapBuild("Arc100033");
        Assert.Equal("Task00706", Step);
        Assert.True(Open("BuildTipsWindow"));

        // The stove's worker slot: nobody is idle yet, so the guide says who may work there; then a
        // new day begins and a wandering native arrives.
        Run("click BuildTipsWindow/Native", "wait 0.5");
        Assert.False(Open("BuildTipsWindow"));
        Assert.Contains(Shell.Texts("NativeDialogueWindow"), text => text.EndsWith("PaoPaoText: Natives can work here."));
        Run("wait 4");
        Assert.Equal("Task00707", Step);
        Assert.Contains("MainUiWindow/DayText: Day 2", Shell.Texts("MainUiWindow"));
        string native = GameObject.FindGameObjectsWithTag("Natives").Single().name;

        // With no hut there is no room: the refusal moves the guide on to building one.
        Run("click AboriginalNativesWindow/" + native, "click AboriginalNativesWindow/Recruit", "wait 0.5");
        Assert.Contains("MessageBoxWindow/Infotext: Build a hut before recruiting natives.", Shell.Texts("MessageBoxWindow"));
        Run("click MessageBoxWindow/CloseBtn", "wait 10");
        Assert.Equal("Task00711", Step);
        Run("click MainUiWindow/ZiYuan", "wait 0.5", "drag MainUiWindow/Arc100016 MainUiWindow/TipsText", "wait 0.5",
            "tap #Build 0 (3.5, -1.5)", "wait 0.5", "click PlaceWindow/OK", "wait 1");
        Assert.Equal("Task00712", Step);
        Run("click AboriginalNativesWindow/" + native, "click AboriginalNativesWindow/Recruit", "wait 6");
        Assert.Equal(1, Game.PlayerData.Population);
        Assert.Equal("Task00802", Step);

        // 8, power: the generator, then the native put to work at the stove; a visitor brings a gift.
        Run("drag MainUiWindow/Arc100012 MainUiWindow/TipsText", "wait 0.5", "tap #Build 0 (0.5, -3.5)", "wait 0.5", "click PlaceWindow/OK", "wait 6");
        Assert.Equal("Task00805", Step);
        TapBuild("Arc100033");
        Run("click BuildTipsWindow/Native", "click BuildTipsWindow/AddNative", "wait 10");
        Assert.Equal("Task00811", Step);
        // The last dialogue earns the box; the slot is marked done once the end is confirmed.
        Run("key A 0.5", "click JoystickWindow/CollectBtn", "wait 6");
        Assert.True(Open("EndGuideWindow"));
        Assert.True(Game.GuideData.IsHaveBox);
        Assert.False(Game.ArchiveNameData.GetNoviceGuideValue(Game.ArchiveName));
        Run("click EndGuideWindow/OK", "wait 1");
        Assert.Equal("Task10101", Step);
        Assert.True(Game.ArchiveNameData.GetNoviceGuideValue(Game.ArchiveName));
        Assert.Equal(1f, Time.timeScale);

        // Walking out of the station's range, the oxygen drains a unit a tick.
        Run("key W 3");
        int o2 = Game.PlayerData.O2;
        Run("wait 8");
        Assert.Equal(o2 - 1, Game.PlayerData.O2);
    }

    [Fact]
    public void EncyclopediaTabsListTheEntriesAndOpenTheirPopups()
    {
        EnterGame();
        // A stone axe picked up unlocks its entry.
        Game.BackpackData.AddItem("Amg301004", 1);
        Run("click MainUiWindow/ManualBtn", "wait 1");

        Assert.Equal(new[] { "Mushroom patch", "Scrap pile" }, Rows("Base"));
        Run("click ManualWindow/Mushroom patch");
        Assert.Contains("ManualWindow/Tips/BaseTips/Name: Mushroom patch", Shell.Texts("ManualWindow"));
        Assert.Contains("ManualWindow/Tips/BaseTips/delectText: Cannot be removed", Shell.Texts("ManualWindow"));
        Run("click ManualWindow/Tree", "wait 0.5");
        Assert.Equal(new[] { "Mushroom patch" }, Rows("Base"));

        Run("click ManualWindow/MonsterBtn", "wait 0.5");
        Assert.False(UIManager.s_UIs["ManualWindow"][0].GetGameObject("BaseTips").activeSelf);
        Assert.Equal(new[] { "Young mantis" }, Rows("Monster"));
        Run("click ManualWindow/Young mantis");
        Assert.Contains("ManualWindow/Tips/MonsterTips/delectText: Drops:", Shell.Texts("ManualWindow"));

        // Only the weapon tab's entry, unlocked, opens its item tips.
        Run("click ManualWindow/EquiplBtn", "wait 0.5");
        ResItem axe = Shell.Element("ManualWindow/Equip").GetComponentsInChildren<ResItem>().Single();
        Assert.Equal("Stone axe", axe.Name.text);
        Assert.False(axe.isExplore.activeSelf);
        Run("click ManualWindow/Stone axe");
        Assert.Contains("ManualWindow/Pages/View/Equip/Tips/nameText: Stone axe", Shell.Texts("ManualWindow"));

        Run("click ManualWindow/Close", "wait 1");
        Assert.False(Open("ManualWindow"));
    }

    [Fact]
    public void EncyclopediaSearchFindsEntriesByItemName()
    {
        EnterGame();
        Run("click MainUiWindow/ManualBtn", "wait 1", "click ManualWindow/SearchBtn", "wait 0.5");

        Run("type ManualWindow/InputField Scrap metal", "click ManualWindow/Find", "wait 0.5");
        Assert.Equal(new[] { "Oxygen station", "Scrap pile", "Young mantis" }, Rows("Search").OrderBy(name => name));
        Run("click ManualWindow/Oxygen station");
        Assert.Contains("ManualWindow/Tips/BuildTips/HaveLab: Not built", Shell.Texts("ManualWindow"));

        Run("type ManualWindow/InputField Moon rock", "click ManualWindow/Find", "wait 0.5");
        Assert.Contains("ManualWindow/Pages/View/Search/SearchResultText: Nothing found.", Shell.Texts("ManualWindow"));
        Assert.Empty(Rows("Search"));
    }
}
