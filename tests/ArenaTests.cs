using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The arena: the fight building at the base opens FightWindow; the player enters the arena, fights
/// its monster, wins or loses, and leaves back to the camp. The time machine it holds.
/// </summary>
public class ArenaTests : GameTest
{
    static GameManager Game
    {
        get { return GameManager.Instance; }
    }

    static bool FightWindowOpen
    {
        get { return UIManager.s_UIs.ContainsKey("FightWindow"); }
    }

    /// <summary>
    /// A save in progress whose energy bar is full; the player taps the arena at the base.
    /// </summary>
    void OpenArena()
    {
        EnterGame();
        Game.PlayerData.EnergyValue = 1;
        Run("tap Arena", "wait 1");
    }

    /// <summary>
    /// Enters and starts a fight; returns the arena's monster once it has come to the player.
    /// </summary>
    FightMonster StartFight()
    {
        Run("click FightWindow/EnterBtn", "wait 0.5", "click FightWindow/FightBtn", "wait 1");
        FightMonster monster = Object.FindObjectOfType<FightMonster>();
        for (int i = 0; i < 300 && monster.currentState == MonsterState.Chase; i++)
        {
            Run("wait 0.2");
        }
        return monster;
    }

    static bool Shown(string part, string window = "FightWindow")
    {
        return UIManager.s_UIs[window].Last().GetGameObject(part).activeSelf;
    }

    static bool InArena(Vector3 position)
    {
        Vector3 centre = Game.fightLand.transform.position;
        return Mathf.Abs(position.x - centre.x) <= 40 && Mathf.Abs(position.z - centre.z) <= 30;
    }

    [Fact]
    public void WinningAnArenaFightGivesLootAndLeavesBackToTheCamp()
    {
        OpenArena();
        Vector3 camp = Game.player.transform.position;
        FightMonster monster = StartFight();
        MonsterTableGenerate row = DataGenerateManager<MonsterTableGenerate>.GetData(Game.FightData.MonsterId);
        Assert.False(FightWindowOpen);
        Assert.True(Game.FightData.isStartFight);
        Assert.True(InArena(Game.player.transform.position) && InArena(monster.transform.position));
        // The arena monster fights by its table row (FightLand.CreateMonster has to Init it).
        Assert.Equal(row.m_HP, monster.m_Hp);
        Assert.Equal(row.m_ATK, monster.m_Attack);
        // The mini-map names the camp left behind the base, though its tile is unloaded meanwhile.
        Run("click MainUiWindow/MapBtn", "wait 1");
        Assert.Contains("MinMapWindow/LandText: Base", Shell.Texts("MinMapWindow"));
        Run("click MinMapWindow/CloseBtn", "wait 1");

        Run("click JoystickWindow/AttackBtn");
        for (int i = 0; i < 120 && !FightWindowOpen; i++)
        {
            Run("wait 1");
        }
        Assert.True(FightWindowOpen);
        Assert.True(Game.FightData.isOver && Game.FightData.isWin);
        Assert.True(Shown("Settlement"));
        // The loot shown is an item Amg101001-Amg101008; Leave takes it along.
        string loot = "Amg" + Shell.Element("FightWindow/getImage").GetComponent<Image>().sprite.name.Substring(4);
        ItemTableGenerate item = DataGenerateManager<ItemTableGenerate>.GetData(loot);
        int before = item.m_Type == -1 ? Game.SpecialResourceData.GetValue(loot) : Game.BackpackData.GetItemCount(loot);

        Run("click FightWindow/EndBtn", "wait 1");
        Assert.False(FightWindowOpen);
        Assert.Equal(camp, Game.player.transform.position);
        Assert.False(Game.FightData.isStartFight || Game.FightData.isOver);
        Assert.Null(Object.FindObjectOfType<FightMonster>());
        Assert.Equal(before + 1, item.m_Type == -1 ? Game.SpecialResourceData.GetValue(loot) : Game.BackpackData.GetItemCount(loot));
    }

    [Fact]
    public void TheArenaNeedsFullEnergyAndAFallenPlayerLosesAndLeavesEmptyHanded()
    {
        // Below a full bar the entry is refused, also when the part-full bar was saved and loaded.
        EnterGame();
        Game.PlayerData.EnergyValue = 0.55f;
        Run("click MainUiWindow/QuitBtn", "wait 1", "click QuitWindow/SaveQuit");
        Boot();
        Run("click LoginWindow/Start", "wait 3", "tap Arena", "wait 1", "click FightWindow/EnterBtn", "wait 0.5");
        Assert.True(Shown("Enter"));
        Assert.False(Shown("Fight"));
        Run("click FightWindow/CloseBtn", "wait 1");

        // With a full bar the player goes in and lets the monster win.
        Game.PlayerData.EnergyValue = 1;
        Run("tap Arena", "wait 1");
        Vector3 camp = Game.player.transform.position;
        StartFight();
        for (int i = 0; i < 300 && Game.PlayerData.IsAlive; i++)
        {
            Run("wait 1");
        }
        Assert.True(FightWindowOpen);
        Assert.True(Game.FightData.isOver);
        Assert.False(Game.FightData.isWin);
        Assert.True(Shown("Settlement"));
        int items = Game.BackpackData.itemList.Count;

        // Fighting on is refused after a loss; Leave goes back to the camp without loot.
        Run("click FightWindow/ContinueBtn", "wait 0.5");
        Assert.True(FightWindowOpen);
        Run("click FightWindow/EndBtn", "wait 1");
        Assert.Equal(camp, Game.player.transform.position);
        Assert.Null(Object.FindObjectOfType<FightMonster>());
        Assert.Equal(items, Game.BackpackData.itemList.Count);
    }

    [Fact]
    public void TheTimeMachineOnTheArenaIsRepairedWithItsMaterialsButRefusesToCharge()
    {
        EnterGame(debug: true);
        Run("tap FuHuo", "wait 1");
        Assert.True(UIManager.s_UIs.ContainsKey("TimebackWindow"));

        // Without the materials the part stays and the tip says so.
        Run("click TimebackWindow/AirShip21", "click TimebackWindow/RepairBtn");
        Assert.True(Shown("Tips", "TimebackWindow"));
        Assert.True(Shown("AirShip21", "TimebackWindow"));
        Run("click TimebackWindow/Tips", "click TimebackWindow/CloseGoodBtn");

        // Scrap metal from the GM window: each part takes 5.
        int scrap = Game.BackpackData.GetItemCount("Amg100007");
        Run("click MainUiWindow/GM", "type GMWindow/InputField Amg100007+15+1", "click GMWindow/OK", "click GMWindow/Close", "wait 1");
        foreach (string part in new[] { "AirShip21", "AirShip22", "AirShip23" })
        {
            Run("click TimebackWindow/" + part, "click TimebackWindow/RepairBtn");
            Assert.False(Shown(part, "TimebackWindow"));
        }
        Assert.True(Game.timebackData.GetIsStart());
        Assert.Equal(scrap, Game.BackpackData.GetItemCount("Amg100007"));

        // Charging is refused while time-back is not active.
        Run("click TimebackWindow/Item1", "click TimebackWindow/AddStoneBtn", "wait 1");
        Assert.Equal(Game.GetLanguageByString("MessageBox_10006"), UIManager.s_UIs["MessageBoxWindow"].Last().GetText("Infotext").text);
        Assert.Equal(0, Game.PlayerData.curReviveEnergy);
    }
}
