using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The world: the map and its lands, collecting, monsters and fighting, the arena.
/// </summary>
public class WorldTests : GameTest
{
    static Player Player
    {
        get { return GameManager.Instance.player; }
    }

    /// <summary>
    /// Starts a game and walks north out of the base into the next land (tile 6/7, centred at z 75).
    /// </summary>
    void EnterNextLand()
    {
        EnterGame();
        Run("key W 9", "wait 1");
    }

    /// <summary>
    /// Walks by the keys (speed 5) to about `stop` units short of the target, as a player steering
    /// toward what is on screen.
    /// </summary>
    void WalkTo(Vector3 target, float stop = 1f)
    {
        Vector3 d = target - Player.transform.position;
        float dz = Math.Max(Math.Abs(d.z) - stop, 0);
        Run("key " + (d.x > 0 ? "D " : "A ") + Seconds(Math.Abs(d.x)), "key " + (d.z > 0 ? "W " : "S ") + Seconds(dz));
    }

    static string Seconds(float distance)
    {
        return (distance / GameManager.Instance.PlayerData.MoveSpeed).ToString("F2", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Lets game time pass until the condition holds (at most 20 seconds).
    /// </summary>
    bool Until(Func<bool> condition)
    {
        for (int i = 0; i < 100 && !condition(); i++)
        {
            Run("wait 0.2");
        }
        return condition();
    }

    /// <summary>
    /// Walks to 8 short of the home of the land's first wolf, and returns that wolf.
    /// </summary>
    Monster ApproachWolf()
    {
        Vector3 home = GameManager.Instance.MonsterData.GetMonsters()["6/7"].First(m => m.MonsterId.StartsWith("AMM10007")).Pos;
        WalkTo(home, 8);
        return UnityEngine.Object.FindObjectsOfType<Monster>().OrderBy(m => Vector3.Distance(m.initialPosition, home)).First();
    }

    static T Nearest<T>(Func<T, bool> test) where T : Component
    {
        return UnityEngine.Object.FindObjectsOfType<T>().Where(test)
            .OrderBy(c => Vector3.Distance(c.transform.position, Player.transform.position)).FirstOrDefault();
    }

    [Fact]
    public void MapLaysOutLandsAroundThePlayerAndTheMiniMapShowsWhere()
    {
        EnterGame();
        Run("click MainUiWindow/MapBtn", "wait 1");
        Assert.Contains("MinMapWindow/LandText: Base", Shell.Texts("MinMapWindow"));
        Run("click MinMapWindow/CloseBtn", "wait 1", "key W 9", "wait 1", "click MainUiWindow/MapBtn", "wait 1");

        // The tile north of the base is loaded with its land from the saved layout, and its
        // collectables and monsters are rolled and kept per land.
        Land1 land = UnityEngine.Object.FindObjectsOfType<Land1>().Single(l => l.UUID == "6/7");
        Assert.Equal(new Vector3(0, 0, 75), land.transform.position);
        Assert.Equal(MapManager1.Instance.LandDataD["6/7"], land.PreLandID);
        Assert.Equal(6, GameManager.Instance.CollectionData.GetCollections()["6/7"].Count);
        Assert.Contains(GameManager.Instance.MonsterData.GetMonsters()["6/7"], m => m.MonsterId.StartsWith("AMM10007"));
        string name = GameManager.Instance.GetLanguageByString(DataGenerateManager<MapTableGenerate>.GetData(land.PreLandID).m_LandName);
        Assert.Contains("MinMapWindow/LandText: " + name, Shell.Texts("MinMapWindow"));
        Assert.Contains("MinMapWindow/PosText: 0, 43", Shell.Texts("MinMapWindow"));
    }

    [Fact]
    public void CollectingANearbyCollectableFillsTheBackpack()
    {
        EnterNextLand();
        // The land's collectables show as the player comes near them.
        WalkTo(GameManager.Instance.CollectionData.GetCollections()["6/7"].First(c => c.ItemId != "Veg150010").Pos);
        CollectionItem item = Nearest<CollectionItem>(c => c.table.m_Type != 6);
        int ghp = item.Info.GHP;
        string itemId = item.table.m_GetItem[0];
        int before = GameManager.Instance.BackpackData.GetItemCount(itemId);

        Run("click JoystickWindow/CollectBtn", "wait 1.5");

        Assert.Equal(before + int.Parse(item.table.m_GetCount[0]), GameManager.Instance.BackpackData.GetItemCount(itemId));
        Assert.Equal(ghp - 1, item.Info.GHP);
    }

    [Fact]
    public void AFullBackpackStopsGatheringAndAnEmptiedCollectableGrowsBack()
    {
        EnterNextLand();
        WalkTo(GameManager.Instance.CollectionData.GetCollections()["6/7"].First(c => c.ItemId != "Veg150010").Pos);
        CollectionItem item = Nearest<CollectionItem>(c => c.table.m_Type != 6);
        int ghp = item.Info.GHP;
        // A full backpack (Con0028 units) takes nothing and the gather is not used up.
        GameManager.Instance.BackpackData.AddItem("Amg100007", GameManager.Instance.BackpackData.AllChequerCount - GameManager.Instance.BackpackData.SelfChequerCount);
        Assert.DoesNotContain("[Exception]", Printed("click JoystickWindow/CollectBtn", "wait 1.5"));
        Assert.Equal(ghp, item.Info.GHP);
        Assert.False(Player.IsPickup);
        Assert.Contains(Shell.Texts("MessageBoxWindow"), line => line.EndsWith(": The backpack is full."));
        Run("click MessageBoxWindow/CloseBtn", "wait 0.5");

        // With room again it is gathered to the end, and after its RebirthTime it is whole again.
        GameManager.Instance.BackpackData.RemoveItem("Amg100007", 20);
        for (int i = 0; i < ghp; i++)
        {
            Run("click JoystickWindow/CollectBtn", "wait 1.5");
        }
        Assert.Equal(0, item.Info.GHP);
        Run("wait " + item.table.m_RebirthTime);
        Assert.Equal(item.table.m_GHP, item.Info.GHP);
        Run("click JoystickWindow/CollectBtn", "wait 1.5");
        Assert.Equal(item.table.m_GHP - 1, item.Info.GHP);
    }

    [Fact]
    public void AChasingMonsterFollowsThePlayerThenGoesHomeBeyondItsLeash()
    {
        EnterNextLand();
        Monster monster = ApproachWolf();
        // On its home the player is within its warning range wherever it wanders.
        WalkTo(monster.initialPosition, 0);
        Assert.True(Until(() => monster.currentState == MonsterState.Attack), "state " + monster.currentState);

        // The player runs off, away from its home: it follows, past its pursuit range from home it
        // turns back, and at home it wanders again.
        Run("key " + (Player.transform.position.z < monster.initialPosition.z ? "S" : "W") + " 3");
        Assert.True(Until(() => monster.currentState == MonsterState.Return), "state " + monster.currentState);
        Assert.True(Until(() => monster.currentState == MonsterState.Patrol), "state " + monster.currentState);
    }

    [Fact]
    public void SteppingOnATrapPoisonsThePlayerAndItCannotBeGathered()
    {
        EnterNextLand();
        WalkTo(GameManager.Instance.CollectionData.GetCollections()["6/7"].Single(c => c.ItemId == "Veg150010").Pos, 0);
        Run("wait 3");
        Assert.Contains(Player.buffList, b => b.buffId == "Buff10011");
        Assert.True(GameManager.Instance.PlayerData.HP < 100);

        // The collect button passes it by: it is no gatherable.
        int ghp = Nearest<CollectionItem>(c => true).Info.GHP;
        Run("click JoystickWindow/CollectBtn", "wait 1.5");
        Assert.Equal(ghp, Nearest<CollectionItem>(c => true).Info.GHP);
    }

    [Fact]
    public void MonsterChasesAttacksAndDiesToThePlayersBlowsThenRespawns()
    {
        EnterNextLand();
        WalkTo(ApproachWolf().initialPosition, 0);
        // It warned, chased and struck: one point a blow (attack 6 against defence 5).
        Assert.True(Until(() => GameManager.Instance.PlayerData.HP < 100));
        // Struck, the nearest wolf (a neighbour may have come too) shows its name coloured by the
        // blows it takes: 30 health at 8 a blow, green.
        Run("click JoystickWindow/AttackBtn", "wait 1.5");
        Monster monster = UnityEngine.Object.FindObjectsOfType<Monster>().Single(m => m.MonsterName.gameObject.activeSelf);
        Assert.Equal(Color.green, monster.MonsterName.color);
        for (int i = 0; i < 10 && monster.currentState != MonsterState.Die; i++)
        {
            Run("click JoystickWindow/AttackBtn", "wait 2");
        }
        Assert.Equal(MonsterState.Die, monster.currentState);
        Assert.True(monster.m_Hp <= 0);
        Assert.True(HudText.Instance.GetComponentsInChildren<HUD>(true).Length > 0);

        // Its drops lie around it; the collect button picks them up one by one.
        ItemInfo[] drops = UnityEngine.Object.FindObjectsOfType<ItemInfo>();
        int scrap = GameManager.Instance.BackpackData.GetItemCount("Amg100007");
        foreach (ItemInfo drop in drops)
        {
            WalkTo(drop.transform.position, 0);
            Run("click JoystickWindow/CollectBtn", "wait 1.5");
        }
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<ItemInfo>());
        Assert.Equal(scrap + drops.Where(d => d.ItemId == "Amg100007").Sum(d => d.count), GameManager.Instance.BackpackData.GetItemCount("Amg100007"));

        // On its timer it comes back at home with full health and, the player gone, wanders again.
        Run("key S 4", "wait " + monster.m_NorMalRefreshTime);
        Assert.NotEqual(MonsterState.Die, monster.currentState);
        Assert.Equal(monster.m_MaxHp, monster.m_Hp);
        Assert.True(Until(() => Vector3.Distance(monster.transform.position, monster.initialPosition) > 1));
    }

    [Fact]
    public void AMonsterThatReachesABuildingIsHaltedAndKeepsItsDistance()
    {
        EnterNextLand();
        Run("server {\"actionId\":\"10012\",\"items\":[{\"itemId\":\"Amg100007\",\"itemNum\":5}]}", "wait 0.5");
        Monster monster = ApproachWolf();
        Vector3 spot = Player.transform.position;
        // The player rouses the wolf on its home and goes back, 8 short of it; the wolf follows.
        WalkTo(monster.initialPosition, 0);
        Assert.True(Until(() => monster.currentState == MonsterState.Attack), "state " + monster.currentState);
        WalkTo(spot, 0);

        // A water collector (type 3: it needs no oxygen) is built on the spot and the player steps
        // onto it: the wolf that follows is halted there (BuildTriMonster), the light band becomes
        // its scale x 10, and it backs off to that band, on its own side of the player, and stays.
        Run("click MainUiWindow/BuildBtn", "wait 1", "click MainUiWindow/ZiYuan", "wait 0.5", "drag MainUiWindow/Arc100008 MainUiWindow/TipsText", "wait 0.5",
            "tap #Build 0 " + new Vector2(Mathf.Floor(spot.x) + 0.5f, Mathf.Floor(spot.z) + 0.5f), "wait 0.5", "click PlaceWindow/OK", "wait 1");
        WalkTo(GameManager.Instance.buildParent.GetComponentsInChildren<BuildInfo>().Single().transform.position, 0);
        BacksOff(monster);
        Assert.Equal(10, GameManager.Instance.PlayerData.LightDis);

        // The player steps back: it comes on again, and backs off again.
        WalkTo(Player.transform.position + (Player.transform.position - monster.transform.position).normalized * 2, 0);
        BacksOff(monster);
    }

    /// <summary>
    /// The monster retreats to the light band (10) and stays there, on its own side of the player.
    /// </summary>
    void BacksOff(Monster monster)
    {
        Assert.True(Until(() => monster.currentState == MonsterState.Retreat), "state " + monster.currentState);
        Vector3 side = monster.transform.position - Player.transform.position;
        Assert.True(Until(() => monster.currentState == MonsterState.Stay), "state " + monster.currentState);
        Vector3 back = monster.transform.position - Player.transform.position;
        Assert.InRange(back.magnitude, 9.5f, 10.5f);
        Assert.InRange(Vector2.Angle(new Vector2(side.x, side.z), new Vector2(back.x, back.z)), 0f, 30.5f);
    }

    [Fact]
    public void ATimidCreatureFleesThePlayerAndDropsFoodWhenCaught()
    {
        EnterNextLand();
        // A hare (AttackType 0 NoHaveFight, EscapeType 1 always) runs once the player is
        // within its warning range of its home.
        Vector3 home = GameManager.Instance.MonsterData.GetMonsters()["6/7"].First(m => m.MonsterId.StartsWith("AMM10011")).Pos;
        WalkTo(home, 8);
        Monster hare = Nearest<Monster>(m => m.m_nMonsterID.StartsWith("AMM10011"));
        WalkTo(home, 2);
        Assert.True(Until(() => hare.currentState == MonsterState.Escape));
        float before = Vector3.Distance(hare.transform.position, Player.transform.position);
        Assert.True(Until(() => Vector3.Distance(hare.transform.position, Player.transform.position) > before + 2));

        // At its flight's end it stands, poisoned as by a trap; the player catches up and one blow
        // kills it, and it drops once (the poison's ticks don't kill it again).
        Vector3 standing = Vector3.zero;
        for (int i = 0; i < 100 && hare.transform.position != standing; i++)
        {
            standing = hare.transform.position;
            Run("wait 0.2");
        }
        hare.TrapBuffer("Buff10011");
        WalkTo(hare.transform.position, 1);
        Run("click JoystickWindow/AttackBtn", "wait 4");
        Assert.Equal(MonsterState.Die, hare.currentState);
        Assert.Equal("Amg112006", UnityEngine.Object.FindObjectsOfType<ItemInfo>().Single().ItemId);
    }

    [Fact]
    public void AnOxygenStationCannotBePlacedOverAnotherStationsRange()
    {
        EnterGame();
        Run("server {\"actionId\":\"10012\",\"items\":[{\"itemId\":\"Amg100007\",\"itemNum\":10}]}", "wait 0.5");
        Run("click MainUiWindow/BuildBtn", "wait 1", "drag MainUiWindow/Arc100001 MainUiWindow/TipsText", "wait 0.5", "click PlaceWindow/OK", "wait 1");
        Vector3 first = GameManager.Instance.buildParent.GetComponentsInChildren<BuildInfo>().Single().transform.position;

        // A second station 4 cells off stands in the first one's oxygen range: it is marked red
        // and cannot be confirmed; 8 cells off it is clear again.
        Run("click MainUiWindow/BuildBtn", "wait 1", "drag MainUiWindow/Arc100001 MainUiWindow/TipsText", "wait 0.5",
            "tap #Build 0 " + new Vector2(Mathf.Floor(first.x) + 4.5f, Mathf.Floor(first.z) + 0.5f), "wait 0.5");
        BuildInfo second = GameManager.Instance.Buildinfo;
        Assert.Equal(Color.red, second.O2Obj.GetComponent<SpriteRenderer>().color);
        Assert.False(Shell.Element("PlaceWindow/OK").GetComponent<UnityEngine.UI.Button>().interactable);
        Run("tap #Build 0 " + new Vector2(Mathf.Floor(first.x) + 8.5f, Mathf.Floor(first.z) + 0.5f), "wait 0.5");
        Assert.Equal(new Color(0, 1, 1, 1), second.O2Obj.GetComponent<SpriteRenderer>().color);
        Run("click PlaceWindow/OK", "wait 1");
        Assert.Equal(2, GameManager.Instance.BuildData.BuidDatas.Count);
    }
}
