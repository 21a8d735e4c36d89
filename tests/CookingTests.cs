/*
 * Plays the workshop window through from end to end. Each test enters the game and feeds scripted
 * steps to Run: server messages, clicks, drags, taps and waits. It then checks both the texts
 * shown and the game data behind them. Jobs are tracked in CookData.Cooks by recipe key, where
 * Times holds the game time at which the job is done and is 0 when idle. OpenWorkbench is the
 * shared set-up, so backpack counts asserted later start from its grant minus the workbench's
 * cost, and products land in the warehouse, or in ManData when they are crew.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CookingTests : GameTest
{
    /// <summary>
    /// Path prefix of the first recipe card; Shell.Texts entries are compared as "path: text"
    /// strings built on it.
    /// </summary>
    const string Card = "CookingWindow/ScrollView/Content/CookingInfo(Clone)/";

    /// <summary>
    /// The player is granted scrap, builds a workbench from the build bar (8 scrap), keeps the
    /// rest in the backpack and taps the workbench.
    /// </summary>
    void OpenWorkbench(int scrap, bool debug = false)
    {
        // With scrap 10, the server message grants 18, placing the workbench takes 8 and 10 stay
        // in the backpack for the recipes; the steps open the build bar, switch to the GongNeng
        // tab, drag the workbench onto the map, confirm it and tap it to open CookingWindow.
        EnterGame(debug: debug);
        Run("server {\"actionId\":\"10012\",\"items\":[{\"itemId\":\"Amg100007\",\"itemNum\":" + (scrap + 8) + "}]}",
            "click MainUiWindow/BuildBtn", "wait 1", "click MainUiWindow/GongNeng", "wait 0.5",
            "drag MainUiWindow/Arc100028 MainUiWindow/TipsText", "wait 0.5", "click PlaceWindow/OK", "wait 1", "tap #Build", "wait 1");
    }

    static string Text(string path)
    {
        // Reads the Text component at a window path; an element without one ends in a
        // NullReferenceException.
        return Shell.Element(path).GetComponent<UnityEngine.UI.Text>().text;
    }

    [Fact]
    public void WorkbenchMakesAWorkSuitFromScrapIntoTheWarehouse()
    {
        OpenWorkbench(10);
        Assert.Equal("Workbench", Text("CookingWindow/Title"));
        // The materials cell shows what the player has against what one work suit needs: 10
        // against 3.
        Assert.Contains(Card + "Materials/Viewport/Content/Cell(Clone)/Text: <color=#F2EEB4>10</color> <color=#464C15>/ 3</color>", Shell.Texts("CookingWindow"));

        Run("click CookingWindow/Execute", "wait 1");
        // Fetched once the job has started, so the same record can be checked again after
        // collection.
        FCookData cook = GameManager.Instance.CookData.Cooks["Mic10109"];
        // 10 - 3 = 7: starting takes the materials at once, not on completion.
        Assert.Equal(7, GameManager.Instance.BackpackData.GetItemCount("Amg100007"));
        // Times is the finish moment in game time, now plus the 29 the recipe takes; "wait 30"
        // below passes it.
        Assert.Equal(GameManager.Instance.PlayerData.GameTime + 29, cook.Times);
        Assert.Contains(Card + "ExecuteText: Making...", Shell.Texts("CookingWindow"));
        // The refreshed cards keep the flashlight locked behind its science.
        CookingInfo light = Object.FindObjectsOfType<CookingInfo>().Single(c => c.CookTable != null && c.CookTable.m_key == "Mic10110");
        Assert.False(light.Execute.GetComponent<UnityEngine.UI.Button>().enabled);

        // A click on Execute after the finish time collects the job: the suit reaches the
        // warehouse and Times falls back to 0.
        Run("wait 30", "click CookingWindow/Execute", "wait 1");
        Assert.Equal(1, GameManager.Instance.WarehouseData.GetItemNum("Amg302014"));
        Assert.Equal(0, cook.Times);
    }

    [Fact]
    public void ShortMaterialsLockedRecipesDeathAndAFullWarehouseStopTheJob()
    {
        // 2 scrap remain after the workbench, one short of the work suit's 3.
        OpenWorkbench(2);
        // 2 of 3 scrap: the cell is red and the work suit can't be started; the flashlight
        // waits for the tool science.
        var texts = Shell.Texts("CookingWindow");
        Assert.Contains(Card + "Materials/Viewport/Content/Cell(Clone)/Text: <color=#DC3300>2</color> <color=#464C15>/ 3</color>", texts);
        // Only cards bound to a recipe are kept; Single then fails if a recipe appears twice or
        // not at all.
        CookingInfo[] cards = Object.FindObjectsOfType<CookingInfo>().Where(c => c.CookTable != null).ToArray();
        CookingInfo suit = cards.Single(c => c.CookTable.m_key == "Mic10109");
        CookingInfo light = cards.Single(c => c.CookTable.m_key == "Mic10110");
        Assert.False(suit.Execute.GetComponent<UnityEngine.UI.Button>().enabled);
        Assert.False(light.Execute.GetComponent<UnityEngine.UI.Button>().enabled);

        // The science is marked as studied directly in the data; closing the window and tapping
        // the workbench again gives fresh cards that reflect it, so the card is looked up again.
        GameManager.Instance.ScienceData.SetStudyScienceValue("Sci30101");
        Run("click CookingWindow/Close", "wait 1", "tap #Build", "wait 1");
        light = Object.FindObjectsOfType<CookingInfo>().Single(c => c.CookTable != null && c.CookTable.m_key == "Mic10110");
        Assert.True(light.Execute.GetComponent<UnityEngine.UI.Button>().enabled);

        // Dead: nothing is taken.
        GameManager.Instance.PlayerData.IsAlive = false;
        // "#2" picks another Execute button than the bare path; the checks on Mic10110 that follow
        // show it is the flashlight's.
        Run("click CookingWindow/Execute#2", "wait 0.2");
        Assert.Equal(2, GameManager.Instance.BackpackData.GetItemCount("Amg100007"));
        // Times stays 0, so no job was started either.
        Assert.Equal(0, GameManager.Instance.CookData.Cooks["Mic10110"].Times);

        // Alive, the flashlight is made; with the warehouse full it stays uncollected.
        GameManager.Instance.PlayerData.IsAlive = true;
        Run("click CookingWindow/Execute#2", "wait 0.2");
        // The flashlight takes both remaining scrap: 2 - 2 = 0.
        Assert.Equal(0, GameManager.Instance.BackpackData.GetItemCount("Amg100007"));
        // Adds scrap to the warehouse with the difference between GirdNum and UseGirdNum as the
        // last argument, so that collecting finds no room.
        GameManager.Instance.WarehouseData.AddItem("Amg100007", 1, GameManager.Instance.WarehouseData.GirdNum - GameManager.Instance.WarehouseData.UseGirdNum);
        // 63 s of play pass the flashlight's finish time, so the next click tries to collect.
        Run("wait 63");
        Run("click CookingWindow/Execute#2", "wait 0.2");
        Assert.Equal(0, GameManager.Instance.WarehouseData.GetItemNum("Amg303010"));
        // The refusal is read from the Content text of the first open WarningWindow.
        Assert.Equal("Not enough warehouse space.", UIManager.s_UIs["WarningWindow"][0].GetComponent<WarningWindow>().Content.text);
    }

    [Fact]
    public void AutomaticProductionTakesABatchAndRefundsItWhenTurnedOff()
    {
        OpenWorkbench(10);
        FCookData cook = GameManager.Instance.CookData.Cooks["Mic10109"];
        // SelfImg switches automatic production; switching it on starts a batch at once, taking
        // the same 3 scrap and 29 time units as a manual start.
        Run("click CookingWindow/SelfImg", "wait 1");
        Assert.True(cook.IsSelfMotion);
        Assert.Equal(7, GameManager.Instance.BackpackData.GetItemCount("Amg100007"));
        Assert.Equal(GameManager.Instance.PlayerData.GameTime + 29, cook.Times);

        Run("click CookingWindow/SelfImg", "wait 1");
        Assert.False(cook.IsSelfMotion);
        Assert.Equal(0, cook.Times);
        // Switching off gives the 3 scrap back; the sum over warehouse and backpack is checked, so
        // the refund may land in either.
        Assert.Equal(10, GameManager.Instance.WarehouseData.GetItemNum("Amg100007") + GameManager.Instance.BackpackData.GetItemCount("Amg100007"));
    }

    [Fact]
    public void StovePlacedFromTheBuildBarCooksMushroomsIntoTheWarehouse()
    {
        EnterGame(debug: true);
        // A native, idle.
        Gm("Amg101001+1+1");
        // Grants 15 scrap and 3 mushrooms, places an oxygen station (Arc100001) from the ZiYuan
        // tab, then the stove (Arc100033) from the GongNeng tab, moving it with the tap at (2.5,
        // 2.5) before confirming.
        Run("server {\"actionId\":\"10012\",\"items\":[{\"itemId\":\"Amg100007\",\"itemNum\":15},{\"itemId\":\"Amg112006\",\"itemNum\":3}]}",
            "wait 0.5", "click MainUiWindow/BuildBtn", "wait 1", "click MainUiWindow/ZiYuan", "wait 0.5",
            "drag MainUiWindow/Arc100001 MainUiWindow/TipsText", "wait 0.5", "click PlaceWindow/OK", "wait 1",
            "click MainUiWindow/GongNeng", "wait 0.5",
            "drag MainUiWindow/Arc100033 MainUiWindow/TipsText", "wait 0.5", "tap #Build 0 (2.5, 2.5)", "wait 0.5",
            "click PlaceWindow/OK", "wait 1", "tap #Build", "wait 1");
        // The stove cooks once a native works it.
        Run("click BuildTipsWindow/Work", "wait 0.5");
        // Without a worker, Work opens no CookingWindow; both a missing key and an empty list
        // count as closed.
        Assert.False(UIManager.s_UIs.ContainsKey("CookingWindow") && UIManager.s_UIs["CookingWindow"].Count > 0);
        // Assigning the native granted above sets the stove to Working.
        Run("click BuildTipsWindow/Native", "click BuildTipsWindow/AddNative", "wait 0.5");
        Assert.Contains("BuildTipsWindow/WorkText: Working", Shell.Texts("BuildTipsWindow"));
        Run("click BuildTipsWindow/Work", "wait 1");
        Assert.Equal("Stove", Text("CookingWindow/Title"));
        Assert.Contains(Card + "HungerValueBG1/HungerValue: Hunger +50", Shell.Texts("CookingWindow"));

        Run("click CookingWindow/Execute", "wait 1");
        // 3 - 2 = 1: the mushroom recipe takes 2.
        Assert.Equal(1, GameManager.Instance.BackpackData.GetItemCount("Amg112006"));
        Assert.Contains(Card + "ExecuteText: Cooking...", Shell.Texts("CookingWindow"));
        // 20 s pass the cooking time; the second click collects one cooked portion (Amg112007).
        Run("wait 20", "click CookingWindow/Execute", "wait 1");
        Assert.Equal(1, GameManager.Instance.WarehouseData.GetItemNum("Amg112007"));

        // Staffed, it can't be taken down.
        Run("click CookingWindow/Close", "wait 1", "tap #Build 1", "wait 0.5", "click PlaceWindow/Delete", "click PlaceWindow/QueDing", "wait 0.5");
        // Only the stove has a worker, so the warning shows that the tap's index reached it.
        Assert.Contains("WarningWindow/Content: Dismiss the workers first.", Shell.Texts("WarningWindow"));
    }

    [Fact]
    public void EveryOtherWorkshopKindOpensWithItsTitleAndCardAndMakesItsProduct()
    {
        EnterGame(debug: true);
        GameManager game = GameManager.Instance;
        // The warehouse, not the backpack, is stocked: 63 scrap, mushrooms and two further items,
        // for the recipes of all the kinds below.
        game.WarehouseData.AddItem("Amg100007", 1, 63);
        game.WarehouseData.AddItem("Amg112006", 2, 2);
        game.WarehouseData.AddItem("Amg215005", 1, 1);
        game.WarehouseData.AddItem("Amg130001", 1, 1);
        // The hunters' cabin sends the idler out and brings it back; the training camp counts it.
        Gm("Amg101001+1+1");
        // Counts a product in the warehouse plus the crew, since crew products go to ManData;
        // GetValueOrDefault gives 0 for an id that has none.
        int Made(string id) => game.WarehouseData.GetItemNum(id) + game.ManData.ManDic.GetValueOrDefault(id);
        // Building, title, the card's button.
        string[,] kinds = { { "Arc100051", "Forge", "Forge" }, { "Arc100052", "Hunters' cabin", "Train" }, { "Arc100054", "Clinic", "Make" },
            { "Arc100055", "Beauty salon", "Make" }, { "Arc100057", "Planting box", "Plant" }, { "Arc100058", "Culture room", "Culture" },
            { "Arc100059", "Armoury", "Make" }, { "Arc100060", "Equipment store", "Make" }, { "Arc100061", "Training camp", "Train" } };
        // One round per row: build from the GongNeng tab, check title and button label, start the
        // first recipe, collect it, then take the building down.
        for (int i = 0; i < kinds.GetLength(0); i++)
        {
            Run("click MainUiWindow/BuildBtn", "wait 1", "click MainUiWindow/GongNeng", "wait 0.5",
                "drag MainUiWindow/" + kinds[i, 0] + " MainUiWindow/TipsText", "wait 0.5", "click PlaceWindow/OK", "wait 1", "tap #Build", "wait 1");
            Assert.Equal(kinds[i, 1], Text("CookingWindow/Title"));
            Assert.Contains(Card + "ExecuteText: <color=#773800>" + kinds[i, 2] + "</color>", Shell.Texts("CookingWindow"));
            // The recipe-bound card gives the output id and amount; Single needs exactly one such
            // card per workshop.
            CookTableGenerate recipe = Object.FindObjectsOfType<CookingInfo>().Single(c => c.CookTable != null).CookTable;
            Run("click CookingWindow/Execute", "wait 1");
            // Counted after the start, so materials the start took that share the product's id are
            // already gone and only the collection changes the count.
            int made = Made(recipe.m_Output[0]);
            // 5 s must cover the duration of each workshop's first recipe.
            Run("wait 5", "click CookingWindow/Execute", "wait 1");
            // With 0 before and an m_OutputNum[0] of 1, for example, 1 is expected after
            // collection.
            Assert.Equal(made + recipe.m_OutputNum[0], Made(recipe.m_Output[0]));
            // Taken down again, it leaves its spot to the next.
            Run("click CookingWindow/Close", "wait 1", "tap #Build 1", "wait 0.5", "click PlaceWindow/Delete", "click PlaceWindow/QueDing", "wait 1");
        }
    }

    [Fact]
    public void AGuardMadeAtTheWorkbenchNeedsAnIdlerAndJoinsTheCrew()
    {
        // 10 scrap remain after the workbench, in debug mode.
        OpenWorkbench(10, true);
        CookingInfo guard = Object.FindObjectsOfType<CookingInfo>().Single(c => c.CookTable != null && c.CookTable.m_key == "Mic10111");
        // With no idle worker, the guard's button starts disabled.
        Assert.False(guard.Execute.GetComponent<UnityEngine.UI.Button>().enabled);

        // With an idle worker the guard can be made; the idler is counted, not taken.
        Run("click CookingWindow/Close", "wait 1");
        Gm("Amg101001+1+1");
        // Reopening after the grant rebuilds the cards; "#3" is the guard's button, as the
        // Mic10111 checks below show.
        Run("tap #Build", "wait 1", "click CookingWindow/Execute#3", "wait 0.2");
        // 10 - 2 = 8: the guard takes 2 scrap.
        Assert.Equal(8, GameManager.Instance.BackpackData.GetItemCount("Amg100007"));
        // IdlerNumber stays 1: the idler is a condition, not a material.
        Assert.Equal(1, GameManager.Instance.PlayerData.IdlerNumber);

        // Collected, the type -1 output goes to the crew (ManData), not the warehouse.
        Run("wait 31");
        Run("click CookingWindow/Execute#3", "wait 0.2");
        Assert.Equal(1, GameManager.Instance.ManData.ManDic["Amg103001"]);
        Assert.Equal(0, GameManager.Instance.WarehouseData.GetItemNum("Amg103001"));
        Assert.Equal(0, GameManager.Instance.CookData.Cooks["Mic10111"].Times);
    }

    [Fact]
    public void ResearchingOxygenTechnologyOpensItsNextLevel()
    {
        EnterGame();
        // Survival1 is the first node of the survival column; its button text and its 0/10 cost
        // cell are checked before researching.
        Run("click MainUiWindow/TechnologyBtn", "wait 1", "click ScienceWindow/Survival1");
        Assert.Equal("研究", Text("ScienceWindow/ResearchText"));
        Assert.Contains("ScienceWindow/ScienceDetail/ContentRect/ScienceItem/Text: <color=#711A1F>0</color>/10", Shell.Texts("ScienceWindow"));

        Run("click ScienceWindow/ResearchBtn", "wait 1");
        Assert.Contains("Sci10101", GameManager.Instance.ScienceData.StudyScienceIDs);
        // One more oxygen station may be built (BuildTable's 5 + 1).
        Assert.Equal(6, GameManager.Instance.BuildListData.BuildList["Arc100001"].MaxNumber);
        // The column's second slot now holds the next level, Sci10102.
        Assert.Equal("Sci10102", GameManager.Instance.ScienceData.Survivals[1].ScienceID);
        Assert.Equal("1: 需要存活3天\n2: 需要解锁制氧技术1\n", Text("ScienceWindow/Need"));
        Assert.Equal("不可研究", Text("ScienceWindow/ResearchText"));

        // On day 4 the next level can be researched.
        PlayerPrefs.SetInt(GameManager.Instance.ArchiveName, 4);
        GameManager.Instance.PlayerData.GameTime = 4 * 480;
        Run("click ScienceWindow/Close", "wait 1", "click MainUiWindow/TechnologyBtn", "wait 1", "click ScienceWindow/Survival1");
        Assert.Equal("研究", Text("ScienceWindow/ResearchText"));
    }

    [Fact]
    public void SciencePrerequisitesCostTipsAndAFinishedNode()
    {
        EnterGame();
        ScienceData science = GameManager.Instance.ScienceData;
        // Build and population conditions, and a classify outside 1-4 stored nowhere.
        FScience node = new FScience { Classify = 2, ID = 9, PreType = 2, PreId = "Arc100028,1|", Lifetime = 0 };
        science.SetFScienceValue(node);
        Assert.Equal(0, node.State);
        node.PreType = 3;
        // Population + 1 is one more than the player has, so State stays 0; the exact population
        // below meets it and State becomes 1.
        node.PreId = "Amg101001," + (GameManager.Instance.PlayerData.Population + 1) + "|";
        science.SetFScienceValue(node);
        Assert.Equal(0, node.State);
        node.PreId = "Amg101001," + GameManager.Instance.PlayerData.Population + "|";
        science.SetFScienceValue(node);
        Assert.Equal(1, node.State);
        // A node whose conditions are met is stored in Manages under its ID.
        Assert.Same(node, science.Manages[9]);
        // A node with Classify 5 is stored nowhere, so Manages[9] keeps the earlier node.
        science.SetFScienceValue(new FScience { Classify = 5, ID = 9, PreId = "0" });
        Assert.Same(node, science.Manages[9]);

        // Holding a cost shows its name; a node without an upgrade ends researched.
        Run("click MainUiWindow/TechnologyBtn", "wait 1", "click ScienceWindow/Livelihood", "click ScienceWindow/Livelihood1",
            "press ScienceWindow/ScienceItem 0.5");
        Assert.Equal("名称 :  废金属", Text("ScienceWindow/TipsName"));
        Run("click ScienceWindow/ResearchBtn", "wait 1");
        Assert.Contains("Sci30101", science.StudyScienceIDs);
        Assert.Equal("已研究", Text("ScienceWindow/ResearchText"));
    }
}
