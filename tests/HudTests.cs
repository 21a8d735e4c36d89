using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The HUD bars, the day clock, buffs, moving the player, the flashlight and the special
/// resources, played from the start.
/// </summary>
public class HudTests : GameTest
{
    private static PlayerData Data
    {
        get { return GameManager.Instance.PlayerData; }
    }

    private static Image HudImage(string name)
    {
        return Shell.Element("MainUiWindow/" + name).GetComponent<Image>();
    }

    private static string HudText(string name)
    {
        return Shell.Element("MainUiWindow/" + name).GetComponent<Text>().text;
    }

    [Fact]
    public void HudBarsFollowServerMessagesAndStats()
    {
        EnterGame();
        Run("server {\"actionId\":\"20002\",\"diamond\":50}", "server {\"actionId\":\"10024\",\"name\":\"Hero\"}");
        Assert.Contains("MainUiWindow/DiamondText: 50", Shell.Texts("MainUiWindow"));
        Assert.Contains("MainUiWindow/NameText: Hero", Shell.Texts("MainUiWindow"));

        // HP is a fraction of MaxHP; a damage refresh flashes the outline.
        Data.HP = Data.MaxHP / 4f;
        GlobalEvent.DispatchEvent(UIEventType.RefreshHP, DiedCause.DieBattle);
        Assert.Equal(0.25f, HudImage("HPAmount").fillAmount, 3);
        Assert.True(Shell.Element("MainUiWindow/HPOutline").GetComponent<Animator>().enabled);

        // Under 35 % the outline turns red, above it is black.
        Data.Immunity = Data.MaxImmunity * 0.3f;
        GlobalEvent.DispatchEvent(UIEventType.RefreshImmunity);
        Assert.Equal(Color.red, HudImage("ImmunityOutline").color);
        Data.HungerValue = Data.MaxHungerValue * 0.5f;
        GlobalEvent.DispatchEvent(UIEventType.RefreshHungerValue);
        Assert.Equal(Color.black, HudImage("FullDegreesOutline").color);

        // Weapon durability is the worn weapon's persistence over EquipTable's m_Durability (100).
        Data.CurWeaponItem = new GoodItem { goodsId = "Amg301001_1", persistence = 30 };
        GlobalEvent.DispatchEvent(UIEventType.RefreshATK);
        Assert.Equal(0.3f, HudImage("ATKAmount").fillAmount, 3);
        Data.CurEquipItem = new GoodItem();
        GlobalEvent.DispatchEvent(UIEventType.RefreshDEF);
        Assert.Equal(0f, HudImage("DEFAmount").fillAmount);
    }

    [Fact]
    public void DayClockTurnsDaysNightsAndSeasons()
    {
        EnterGame();
        int start = Data.GameTime;
        float hunger = Data.HungerValue;
        Run("wait 9");
        Assert.InRange(Data.GameTime - start, 8, 10);
        Assert.Equal(hunger - 1, Data.HungerValue);

        // Con0021 8 minutes a day, the first Con0022 4 of them daylight, Con0024 5 days a season.
        Data.GameTime = 480 + 239;
        Run("wait 2");
        Assert.Contains("MainUiWindow/DayText: Day 2", Shell.Texts("MainUiWindow"));
        Assert.Equal(GameDayState.Day, Data.CurrGameDayState);
        Data.GameTime = 480 + 269;
        Run("wait 2");
        Assert.Equal(GameDayState.Night, Data.CurrGameDayState);

        Data.GameTime = 5 * 480 - 2;
        Run("wait 3", "click MainUiWindow/Top");
        Assert.Equal(Season.RainySeason, Data.CurrSeason);
        Assert.Contains("MainUiWindow/landText: Black rain season", Shell.Texts("MainUiWindow"));
        Assert.Contains("MainUiWindow/Top/TopTips/PropertyBG/Text: Black rain season", Shell.Texts("MainUiWindow"));
        Transform tips = GameManager.Instance.MainUiWindow.transform.Find("Top/TopTips");
        Assert.True(tips.gameObject.activeSelf);
        Run("wait 2");
        Assert.False(tips.gameObject.activeSelf);
    }

    [Fact]
    public void StarvationTakesHealthAndRecordsTheCause()
    {
        EnterGame();
        // On day 1 hunger costs no health yet.
        Data.HungerValue = 0;
        Data.HP = 1;
        Run("wait 9");
        Assert.Equal(1f, Data.HP);

        Data.GameTime = 480 - 1;
        Run("wait 9");
        Assert.Equal(0f, Data.HP);
        Assert.Equal(DiedCause.Hunger, Data.DiedCause);
        Assert.False(Data.IsAlive);
        WaitForRequest("10101");
    }

    [Fact]
    public void BuffsTickWithTheClockAndEnd()
    {
        EnterGame();
        // A trap's poison (Buff10011) costs 5 HP a tick for 5 ticks, then ends.
        GameManager.Instance.player.TrapBuffer("Buff10011");
        GameManager.Instance.player.TrapBuffer("Buff10011");
        Run("wait 8");
        Assert.Equal(Data.MaxHP - 25, Data.HP);
        Assert.Empty(GameManager.Instance.player.buffList);
    }

    [Fact]
    public void FoodBuffFromTheBackpackShowsTicksAndEnds()
    {
        EnterGame();
        // Hidden until a food buff begins.
        Assert.False(GameManager.Instance.MainUiWindow.transform.FindDeep("FoodBuffIcon").gameObject.activeSelf);
        // Herb soup (ItemTable Amg112008, use 307) brings Buff40001: immunity +2 every 5 s for 30 s.
        Run("server {\"actionId\":\"10012\",\"items\":[{\"itemId\":\"Amg112008\",\"itemNum\":1}]}");
        Data.Immunity = 50;
        Run("click MainUiWindow/BackpackBtn", "wait 1", "click BackpackWindow/FoodBtn", "click BackpackWindow/GoodsInfo",
            "click BackpackWindow/UseBtn", "click BackpackWindow/Close", "wait 3", "click MainUiWindow/FoodBuffIcon");
        Assert.Equal(0, GameManager.Instance.BackpackData.GetItemCount("Amg112008"));
        Assert.True(Shell.Element("MainUiWindow/FoodBuffIcon").activeSelf);
        Assert.StartsWith("00:2", HudText("FoodBuffTime"));
        Assert.Equal("Herbal\nImmunity +2 every 5 seconds for 30 seconds.", HudText("NPCBuffTips"));

        Run("wait 30");
        Assert.False(GameManager.Instance.MainUiWindow.transform.FindDeep("FoodBuffIcon").gameObject.activeSelf);
        Assert.Null(GameManager.Instance.player.curBuff);
        Assert.InRange(Data.Immunity, 50 + 12 - 5, 50 + 12);
    }

    [Fact]
    public void MovingByKeysAndJoystickWithTheCameraFollowing()
    {
        EnterGame();
        Transform player = GameManager.Instance.player.transform;
        Vector3 start = player.position;
        Run("key W 1");
        Assert.Equal(start.z + Data.MoveSpeed, player.position.z, 1);
        Run("key A 1");
        Assert.True(player.position.x < start.x - 4);

        Vector3 before = player.position;
        Run("drag JoystickWindow/joystick JoystickWindow/AttackBtn");
        Assert.NotEqual(before, player.position);

        Run("wait 2");
        Assert.True(Vector3.Distance(player.position, GameObject.Find("MainCameraParent").transform.position) < 0.01f);

        // A tap on the world is marked where it landed.
        Run("tap " + player.name);
        Assert.Equal(player.position, ClickCursor.Instance.transform.position);
        Assert.True(ClickCursor.Instance.ani.gameObject.activeSelf);

        // The attack button strikes the monster within reach, a blow each ATKSpeed seconds.
        GameManager.Instance.CreateMonster("AMM109104", player.position + Vector3.right, "7");
        Actor monster = Object.FindObjectsOfType<Actor>().Single();
        int hp = monster.m_Hp;
        Run("click JoystickWindow/AttackBtn", "wait " + (Data.ATKSpeed + 0.2f));
        Assert.True(monster.m_Hp < hp);

        // A dead player neither moves by the stick nor acts.
        Data.HP = 0;
        Run("wait 1");
        before = player.position;
        Run("key W 1", "click JoystickWindow/AttackBtn", "click JoystickWindow/CollectBtn");
        Assert.Equal(before, player.position);
    }

    [Fact]
    public void FlashlightBurnsTheLightItemAndGoesOff()
    {
        EnterGame();
        // The first step after the tutorial hands a flashlight (ListGuild Task10101: Amg303010,1).
        Assert.Equal(300, Data.LightTime);
        Run("click MainUiWindow/LightBtn", "wait 5");
        Assert.True(Data.IsOpenLight);
        Assert.True(GameManager.Instance.player.OwnLight.gameObject.activeSelf);
        Assert.InRange(Data.LightTime, 294, 296);
        Assert.StartsWith("MainUiWindow/LightTime: 00:04:5", Shell.Texts("MainUiWindow").First(t => t.StartsWith("MainUiWindow/LightTime")));

        // Off stops the count; on again resumes it.
        Run("click MainUiWindow/LightBtn", "wait 3");
        int left = Data.LightTime;
        Assert.False(Data.IsOpenLight);
        // A tick is the first frame after each second, so the clock runs a little slow.
        Run("click MainUiWindow/LightBtn", "wait " + (left + 15));
        Assert.False(Data.IsOpenLight);
        Assert.Equal(0, Data.LightTime);
        Assert.Empty(GameManager.Instance.BackpackData.Items().Keys.Where(key => key.StartsWith("Amg303010")));
        Assert.False(GameManager.Instance.player.OwnLight.gameObject.activeSelf);
    }

    [Fact]
    public void FlashlightIsRefusedWhileDeadOrPlacing()
    {
        EnterGame();
        GameManager.Instance.BackpackData.AddItem("Amg303010", 1);
        Data.IsAlive = false;
        Run("click MainUiWindow/LightBtn");
        Assert.False(Data.IsOpenLight);
        Data.IsAlive = true;
        GameManager.Instance.CurrBuild = new GameObject("Build");
        Run("click MainUiWindow/LightBtn");
        Assert.False(Data.IsOpenLight);
    }

    [Fact]
    public void SpecialResourcesAddRemoveAndShowOnTheHud()
    {
        EnterGame();
        BackpackData backpack = GameManager.Instance.BackpackData;
        SpecialResourceData resources = GameManager.Instance.SpecialResourceData;
        backpack.AddItem("Amg101012", 5);
        backpack.AddItem("Amg101014", 2);
        Assert.Contains("MainUiWindow/GoldText: 5", Shell.Texts("MainUiWindow"));
        Assert.Contains("MainUiWindow/SpecialText: 2", Shell.Texts("MainUiWindow"));

        // The first gain is kept as given; later ones are capped at the maximum.
        Data.MaxOxygen = 100;
        resources.AddSpecialResource("Amg101002", 150);
        Assert.Equal(150, resources.GetValue("Amg101002"));
        resources.AddSpecialResource("Amg101002", 1);
        Assert.Equal(100, resources.GetValue("Amg101002"));
        // Holding exactly what is asked is enough.
        Assert.True(resources.IsSatisfy("Amg101002", 100));
        resources.RemoveSpecialResource("Amg101002", 100);
        Assert.Equal(0, resources.GetValue("Amg101002"));

        resources.AddSpecialResource("Amg101004", 7);
        Run("click MainUiWindow/HP");
        Assert.Contains("MainUiWindow/CurWater: Water: 7/" + Data.MaxWater, Shell.Texts("MainUiWindow"));
        Assert.Contains("MainUiWindow/CurO2: Oxygen: 0", Shell.Texts("MainUiWindow"));
    }
}
