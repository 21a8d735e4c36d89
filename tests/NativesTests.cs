/*
 * Drives the game through the test shell to check recruiting the wandering native of day 1,
 * repairing airship parts, and summoning, riding and leaving the cart. Each test starts with
 * EnterGame, sets player, backpack or warehouse data directly, then runs shell commands (wait,
 * click, tap) and asserts on window texts and game data. OpenNativeToggle is shared by the two
 * recruiting tests and only works once the native's window lists an entry, which both tests reach
 * by waiting 500 first.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Natives and NPCs, vehicles, the airship and time-back.
/// </summary>
public class NativesTests : GameTest
{
    /// <summary>
    /// The wandering native of day 1 (its toggle keyed by the native's UUID name), opened as a player does.
    /// </summary>
    string OpenNativeToggle()
    {
        // The UUID comes from the first window text with a numeric path segment after /root/; for
        // "AboriginalNativesWindow/root/123/Text: ..." it is "123". First throws if no text
        // matches, so the native must already be listed.
        string uuid = Shell.Texts("AboriginalNativesWindow")
            .Select(text => Regex.Match(text, "/root/([0-9]+)/"))
            .First(match => match.Success).Groups[1].Value;
        // The card's Recruit and DriveAway buttons take effect only after this tap on the native's
        // toggle.
        Run("click AboriginalNativesWindow/" + uuid);
        return uuid;
    }

    [Fact]
    public void NativeOfDayOneIsRecruitedThroughItsToggle()
    {
        EnterGame();
        // A hut gives room for four (BuildInfo.AddBuildBuff adds its Population to MaxPopulation).
        PlayerData player = GameManager.Instance.PlayerData;
        // Setting MaxPopulation gives the room a hut would; left unset, Recruit shows the
        // build-a-hut message instead, as the next test checks.
        player.MaxPopulation = 4;
        // The native's card takes no click before its toggle is tapped.
        Run("wait 500");
        // The printed output of clicks made before the toggle is opened must hold no exception,
        // and the population must stay at 0.
        Assert.DoesNotContain("Exception", Printed("click AboriginalNativesWindow/Recruit", "click AboriginalNativesWindow/DriveAway", "wait 1"));
        Assert.Equal(0, player.Population);
        string uuid = OpenNativeToggle();
        AboriginalNatives native = GameObject.Find(uuid).GetComponent<AboriginalNatives>();
        Assert.Equal(NPCType.Aboriginal, (NPCType)native.npcTable.m_NpcType);
        Assert.Contains("AboriginalNativesWindow/root/" + uuid + "/Text: A native wants to join you.", Shell.Texts("AboriginalNativesWindow"));

        Run("click AboriginalNativesWindow/Recruit", "wait 1");

        // Recruiting adds one to Population, IdlerNumber and resource Amg101001, and removes both
        // the native's object and its entry in the window.
        Assert.Equal(1, player.Population);
        Assert.Equal(1, player.IdlerNumber);
        Assert.Equal(1, GameManager.Instance.SpecialResourceData.GetValue("Amg101001"));
        Assert.Null(GameObject.Find(uuid));
        Assert.DoesNotContain(Shell.Texts("AboriginalNativesWindow"), text => text.Contains(uuid));
    }

    [Fact]
    public void RecruitIsRefusedWithoutAHutAndPastMaxPopulation()
    {
        EnterGame();
        Run("wait 500");
        string uuid = OpenNativeToggle();
        Run("click AboriginalNativesWindow/Recruit", "wait 1");
        Assert.Contains("MessageBoxWindow/Infotext: Build a hut before recruiting natives.", Shell.Texts("MessageBoxWindow"));

        PlayerData player = GameManager.Instance.PlayerData;
        player.MaxPopulation = 4;
        player.Population = 4;
        // After the message box closes, the toggle is tapped again before Recruit; with Population
        // equal to MaxPopulation the warning shows and nothing changes.
        Run("click MessageBoxWindow/CloseBtn", "wait 0.5", "click AboriginalNativesWindow/" + uuid, "click AboriginalNativesWindow/Recruit", "wait 0.5");
        Assert.Equal("The population is full.", ((WarningWindow)UIManager.s_UIs["WarningWindow"][0]).Content.text);
        Assert.Equal(4, player.Population);
        Assert.Equal(0, player.IdlerNumber);
        Assert.NotNull(GameObject.Find(uuid));
    }

    [Fact]
    public void AirshipPartIsRepairedWithMaterialsFromBackpackThenWarehouse()
    {
        EnterGame();
        GameManager.Instance.BackpackData.AddItem("Amg100007", 4);
        GameManager.Instance.WarehouseData.AddItem("Amg100007", 1, 8);
        Run("tap FeiChuan", "wait 1", "click FeiChuanWindow/AirShip01");
        Assert.Contains("FeiChuanWindow/Repair/NameText: Engine", Shell.Texts("FeiChuanWindow"));
        // 12 is the 4 in the backpack plus the 8 in the warehouse, shown against the 10 the part
        // needs.
        Assert.Contains("FeiChuanWindow/Repair/Goods1/Num: <color=#608100>12</color>/10", Shell.Texts("FeiChuanWindow"));

        Run("click FeiChuanWindow/RepairBtn");
        Assert.True(GameManager.Instance.AirShipData.AirShipDic["AirShip01"]);
        // The backpack is drawn on first: all 4 go, then 6 of the warehouse's 8, leaving the 2
        // checked next.
        Assert.Null(GameManager.Instance.BackpackData.GetItem("Amg100007"));
        Assert.Equal(2, GameManager.Instance.WarehouseData.GetItemNum("Amg100007"));
        Assert.False(Shell.Element("FeiChuanWindow/Parts").transform.Find("AirShip01").gameObject.activeSelf);
        // One repaired part of four does not start the ship.
        Assert.False(GameManager.Instance.AirShipData.GetIsStart());
    }

    [Fact]
    public void AirshipRepairShortOfMaterialsShowsTipsAndKeepsThePart()
    {
        EnterGame();
        GameManager.Instance.BackpackData.AddItem("Amg100007", 9);
        Run("tap FeiChuan", "wait 1", "click FeiChuanWindow/AirShip01", "click FeiChuanWindow/RepairBtn");
        // With 9 of the 10 needed, the tips show and the backpack keeps all 9.
        Assert.True(Shell.Element("FeiChuanWindow/Tips").activeSelf);
        Assert.False(GameManager.Instance.AirShipData.AirShipDic["AirShip01"]);
        Assert.Equal(9, GameManager.Instance.BackpackData.GetItem("Amg100007").goodsCount);

        // Unknown keys are ignored; all four parts in start the ship.
        AirShipData ship = GameManager.Instance.AirShipData;
        // An unknown key adds no entry, so the dictionary still holds its four parts.
        ship.SetValue("AirShip99", true);
        Assert.Equal(4, ship.AirShipDic.Count);
        foreach (string key in ship.AirShipDic.Keys.ToList())
        {
            ship.SetValue(key, true);
        }
        Assert.True(ship.GetIsStart());
    }

    [Fact]
    public void CartIsSummonedFromTheListRiddenAndLeft()
    {
        EnterGame();
        GameManager.Instance.WarehouseData.AddItem("Amg304001", 1, 1);
        Run("click MainUiWindow/CarrierBtn", "click MainUiWindow/CarrierItem", "wait 1");
        Carrier cart = GameManager.Instance.carrierObj;
        Assert.NotNull(cart);
        Assert.Equal("Amg304001", GameManager.Instance.carrierData.CurCarrier);

        // Tap the cart for its menu, ride: the player walks to it and its trigger boards him.
        Run("tap Carrier", "click AboriginalNativesWindow/RideBtn", "wait 8");
        // Once riding, the cart reports isRide, the player is in Ride status and the cart's
        // backpack holds 30.
        Assert.True(GameManager.Instance.carrierData.isRide);
        Assert.Equal(PlayerStatusType.Ride, GameManager.Instance.player.PlayerStatus);
        Assert.Equal(30, GameManager.Instance.carrierData.CurCarrierBackpackCount);

        // The same tap and Ride button used while riding take the player off the cart.
        Run("tap Carrier", "click AboriginalNativesWindow/RideBtn", "wait 1");
        Assert.False(GameManager.Instance.carrierData.isRide);
        Assert.Equal(PlayerStatusType.Normal, GameManager.Instance.player.PlayerStatus);
    }
}
