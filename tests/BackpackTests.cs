using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Backpack, item use, equipment, boxes and the warehouse, played from the HUD; items arrive as the
/// game server's item grant (10012).
/// </summary>
public class BackpackTests : GameTest
{
    private static void Grant(string id, int num)
    {
        Shell.Execute("server {\"actionId\":\"10012\",\"items\":[{\"itemId\":\"" + id + "\",\"itemNum\":" + num + "}]}");
    }

    private static bool Shows(string window, string text)
    {
        return Shell.Texts(window).Any(line => line.EndsWith(": " + text));
    }

    private static bool Active(string window, string element)
    {
        return UIManager.s_UIs[window].Last().GetGameObject(element).activeInHierarchy;
    }

    private static BackpackData Backpack
    {
        get { return GameManager.Instance.BackpackData; }
    }

    [Fact]
    public void BackpackTabsStacksDotsDiscardAndFullMessage()
    {
        EnterGame();
        Grant("Amg112006", 25);
        Grant("Amg100007", 10);
        Run("click MainUiWindow/BackpackBtn", "wait 1");
        Assert.True(Active("BackpackWindow", "FoodDian"));
        // The count includes the oxygen tank and flashlight that the first step after the tutorial hands.
        Assert.True(Shows("BackpackWindow", "37/40"));

        // Food tab: 25 mushrooms lie in stacks of StackMax 20 and 5; the tab's dot is cleared.
        Run("click BackpackWindow/FoodBtn");
        Assert.False(Active("BackpackWindow", "FoodDian"));
        Assert.Contains("BackpackWindow/ScrollView/Viewport/Content/GoodsInfo/Num: <color=#fffffe>20</color>", Shell.Texts("BackpackWindow"));
        Assert.Contains("BackpackWindow/ScrollView/Viewport/Content/GoodsInfo/Num: <color=#fffffe>5</color>", Shell.Texts("BackpackWindow"));

        // Dragged onto Delete, a chosen count (all but one) is thrown away.
        Run("drag BackpackWindow/GoodsInfo BackpackWindow/Delete", "click BackpackWindow/AddMax", "click BackpackWindow/Sub",
            "click BackpackWindow/Confirm", "wait 1");
        Assert.Equal(1, Backpack.GetItemCount("Amg112006"));
        Assert.True(Shows("BackpackWindow", "13/40"));

        // More than the free room is refused with the full-backpack message.
        Grant("Amg100007", 30);
        Assert.Equal(10, Backpack.GetItemCount("Amg100007"));
        Assert.True(Shows("MessageBoxWindow", "The backpack is full."));
    }

    [Fact]
    public void BackpackGrowsByServerGrantUpToTheLimit()
    {
        EnterGame();
        Run("click MainUiWindow/BackpackBtn", "wait 1");
        Run("server {\"actionId\":\"20010\",\"num\":1}");
        Assert.True(Shows("BackpackWindow", "2/50"));

        // Steps stop at the Con0050 limit.
        for (int i = 0; i < 6; i++)
        {
            Run("server {\"actionId\":\"20010\",\"num\":1}");
        }
        Assert.Equal(100, Backpack.AllChequerCount);
        Assert.True(Shows("BackpackWindow", "2/100"));
    }

    [Fact]
    public void EatOpenPackageEquipAndRepair()
    {
        EnterGame();
        Grant("Amg112006", 2);
        Grant("Amg401000", 1);
        Grant("Amg301001", 1);
        Grant("Amg302009", 1);
        PlayerData player = GameManager.Instance.PlayerData;
        float gold = player.Gold;
        int tanks = Backpack.GetItemCount("Amg303000");
        float hunger = player.HungerValue;
        float atk = player.ATK;
        float def = player.DEF;
        Run("click MainUiWindow/BackpackBtn", "wait 1");

        Run("click BackpackWindow/FoodBtn", "click BackpackWindow/GoodsInfo", "click BackpackWindow/UseBtn");
        Assert.Equal(1, Backpack.GetItemCount("Amg112006"));
        Assert.Equal(System.Math.Min(hunger + 20, player.MaxHungerValue), player.HungerValue);

        // The supply box rolls Dro40100: 50 gold or one oxygen tank, and is used up.
        Run("click BackpackWindow/BaseBtn", "click BackpackWindow/GoodsInfo", "click BackpackWindow/UseBtn");
        Assert.Null(Backpack.GetItem("Amg401000"));
        Assert.True(player.Gold == gold + 50 ^ Backpack.GetItemCount("Amg303000") == tanks + 1);

        Run("click BackpackWindow/EweaponlBtn", "click BackpackWindow/GoodsInfo", "click BackpackWindow/UseBtn");
        Assert.Equal(atk + 5, player.ATK);
        Assert.StartsWith("Amg301001_", player.CurWeaponItem.goodsId);
        Run("click BackpackWindow/EquiplBtn", "click BackpackWindow/GoodsInfo", "click BackpackWindow/UseBtn");
        Assert.Equal(def + 3, player.DEF);

        // Taking the armour off (its tips now offer Unequip) gives the defence back.
        Run("click BackpackWindow/GoodsInfo");
        Assert.True(Shows("BackpackWindow", "Unequip"));
        Run("click BackpackWindow/UseBtn");
        Assert.Equal(def, player.DEF);
        Assert.Null(player.CurEquipItem.goodsId);

        // Repair needs a workbench first.
        Run("click BackpackWindow/GoodsInfo", "click BackpackWindow/FixBtn", "click BackpackWindow/sureFixBtn");
        Assert.True(Shows("MainUiWindow", "Build a workbench first."));
    }

    [Fact]
    public void TypedCountIsKeptToWhatIsHeld()
    {
        EnterGame();
        Grant("Amg112006", 2);
        Run("click MainUiWindow/BackpackBtn", "wait 1", "click BackpackWindow/FoodBtn", "drag BackpackWindow/GoodsInfo BackpackWindow/Delete", "wait 0.5");
        Run("type BackpackWindow/Num 50");
        Assert.Equal("2", Shell.Element("BackpackWindow/NumTips").transform.Find("Num").GetComponent<InputField>().text);
        Run("click BackpackWindow/Confirm", "wait 1");
        Assert.Null(Backpack.GetItem("Amg112006"));
        Assert.True(Shows("BackpackWindow", "2/40"));
    }

    [Fact]
    public void WornWeaponWearsWithTimeDownToZero()
    {
        EnterGame();
        Grant("Amg301001", 1);
        Run("click MainUiWindow/BackpackBtn", "wait 1", "click BackpackWindow/EweaponlBtn", "click BackpackWindow/GoodsInfo",
            "click BackpackWindow/UseBtn", "click BackpackWindow/Close", "wait 1");
        GoodItem knife = GameManager.Instance.PlayerData.CurWeaponItem;
        // EquipTable DurDecay 60,1: a point a minute.
        Run("wait 60");
        Assert.Equal(99, knife.persistence);
        // The last point (after a hundred minutes of play) goes, and then no more.
        knife.persistence = 1;
        Run("wait 125", "click MainUiWindow/BackpackBtn", "wait 1", "click BackpackWindow/EweaponlBtn", "click BackpackWindow/GoodsInfo");
        Assert.Equal(0, knife.persistence);
        Assert.True(Shows("BackpackWindow", "Durability: 0.00%"));
    }

    [Fact]
    public void RepairAtTheWorkbenchRefillsTheWornTank()
    {
        EnterGame();
        Grant("Amg100007", 10);
        Run("click MainUiWindow/BuildBtn", "wait 1", "click MainUiWindow/GongNeng", "wait 0.5",
            "drag MainUiWindow/Arc100028 MainUiWindow/TipsText", "wait 0.5", "click PlaceWindow/OK", "wait 10");
        PlayerData player = GameManager.Instance.PlayerData;
        Assert.True(player.CurO2 < 120);

        // Too far from the workbench nothing is repaired; back within 8 units the breathed tank is full again.
        Run("key D 3", "click MainUiWindow/BackpackBtn", "wait 1", "click BackpackWindow/EquiplBtn", "click BackpackWindow/GoodsInfo",
            "click BackpackWindow/FixBtn", "click BackpackWindow/sureFixBtn");
        Assert.True(Shows("MainUiWindow", "Too far from the workbench."));
        Assert.True(player.CurO2 < 120);
        Run("click BackpackWindow/Close", "wait 1", "key A 3", "click MainUiWindow/BackpackBtn", "wait 1", "click BackpackWindow/EquiplBtn",
            "click BackpackWindow/GoodsInfo", "click BackpackWindow/FixBtn", "click BackpackWindow/sureFixBtn");
        // The refill costs 10 of the base's stored oxygen (EquipTable Fix); short of it, nothing is repaired.
        Assert.True(Shows("MainUiWindow", "Not enough materials to repair."));
        Assert.True(player.CurO2 < 120);
        GameManager.Instance.SpecialResourceData.SetValue("Amg101002", 15);
        Run("click BackpackWindow/sureFixBtn", "wait 2");
        Assert.Equal(5, GameManager.Instance.SpecialResourceData.GetValue("Amg101002"));
        Assert.Equal(120, player.CurO2);
        Assert.True(Shows("BackpackWindow", "Oxygen left: 100%"));
        Assert.True(Shows("MainUiWindow", "Repaired."));
    }

    [Fact]
    public void YearlyBoxOpensWhenItsTimerRunsOut()
    {
        EnterGame();
        Grant("Amg401012", 1);
        GoodItem box = GameManager.Instance.boxData.BoxItems.Single();
        Assert.Equal(600, box.time);
        Run("wait 620");
        Assert.Equal(0, box.time);

        Run("click MainUiWindow/BackpackBtn", "wait 1", "click BackpackWindow/GoodsInfo", "click BackpackWindow/UseBtn", "wait 0.5", "click RewardWindow/sureBtn", "wait 0.5");
        Assert.Empty(GameManager.Instance.boxData.BoxItems);
        Assert.Null(Backpack.GetItem("Amg401012"));
        // Its roll (Dro40101) is gold or scrap, or diamonds that the server is asked to grant.
        if (GameManager.Instance.PlayerData.Gold == 0 && Backpack.GetItemCount("Amg100007") == 0)
        {
            WaitForRequest("10013");
        }
    }

    [Fact]
    public void NoMoreThanNineBoxesAreHeld()
    {
        EnterGame();
        string box = "{\"itemId\":\"Amg401012\",\"itemNum\":1}";
        Run("server {\"actionId\":\"10012\",\"items\":[" + string.Join(",", Enumerable.Repeat(box, 10)) + "]}");
        Assert.Equal(9, GameManager.Instance.boxData.BoxItems.Count);
        Assert.True(Shows("MessageBoxWindow", "You cannot hold more boxes this year."));
    }

    [Fact]
    public void WarehouseTakesAndGivesBackItemsWithinItsGridsAndRange()
    {
        EnterGame();
        Grant("Amg100007", 30);
        Run("click MainUiWindow/BackpackBtn", "wait 1", "drag BackpackWindow/GoodsInfo BackpackWindow/Warehouse",
            "click BackpackWindow/AddMax", "click BackpackWindow/Confirm", "wait 1", "click BackpackWindow/Close", "wait 1");
        Run("click MainUiWindow/Warehouse", "wait 1");
        Assert.True(Shows("WarehouseWindow", "30 / 100"));

        // Back to the backpack by dragging (2 of them), thrown away by tapping the slot and Delete (a typed 0 is kept at 1).
        Run("drag WarehouseWindow/WarehouseInfo WarehouseWindow/Backpack", "click WarehouseWindow/Add", "click WarehouseWindow/Confirm", "wait 1");
        Run("click WarehouseWindow/WarehouseInfo", "click WarehouseWindow/Delete", "type WarehouseWindow/Num 0", "click WarehouseWindow/Confirm", "wait 1");
        Assert.True(Shows("WarehouseWindow", "27 / 100"));
        Assert.Equal(2, Backpack.GetItemCount("Amg100007"));

        // An emptied amount counts as 1; the dead drag nothing out, and no floating icon is left behind.
        Run("click WarehouseWindow/WarehouseInfo", "click WarehouseWindow/Delete", "type WarehouseWindow/Num", "click WarehouseWindow/Confirm", "wait 1");
        Assert.True(Shows("WarehouseWindow", "26 / 100"));
        GameManager.Instance.PlayerData.IsAlive = false;
        Run("drag WarehouseWindow/WarehouseInfo WarehouseWindow/Backpack", "wait 1");
        Assert.Null(GameObject.Find("icon"));
        Assert.True(Shows("WarehouseWindow", "26 / 100"));
        GameManager.Instance.PlayerData.IsAlive = true;
        Run("click WarehouseWindow/Close", "wait 1");

        // Out of the base's reach the warehouse does not open.
        Run("key D 6", "click MainUiWindow/Warehouse", "wait 0.5");
        Assert.True(Shows("WarningWindow", "Too far from the base to open the warehouse."));
    }

    [Fact]
    public void FullWarehouseRefusesMore()
    {
        EnterGame();
        // 38 fill the backpack beside the oxygen tank and flashlight handed after the tutorial.
        for (int i = 0; i < 3; i++)
        {
            Grant("Amg100007", 38);
            Run("click MainUiWindow/BackpackBtn", "wait 1", "drag BackpackWindow/GoodsInfo BackpackWindow/Warehouse",
                "click BackpackWindow/AddMax", "click BackpackWindow/Confirm", "wait 1");
            if (i < 2)
            {
                Run("click BackpackWindow/Close", "wait 1");
            }
        }
        Assert.Equal(76, GameManager.Instance.WarehouseData.UseGirdNum);
        Assert.Equal(38, Backpack.GetItemCount("Amg100007"));
        Assert.True(Shows("MessageBoxWindow", "The warehouse is full."));
    }

    [Fact]
    public void WarehouseUpgradeTakesMaterialsAndRaisesCapacity()
    {
        EnterGame();
        Grant("Amg100007", 20);
        Run("click MainUiWindow/BackpackBtn", "wait 1", "drag BackpackWindow/GoodsInfo BackpackWindow/Warehouse",
            "click BackpackWindow/AddMax", "click BackpackWindow/Confirm", "wait 1", "click BackpackWindow/Close", "wait 1");
        Run("click MainUiWindow/Warehouse", "wait 1", "click WarehouseWindow/Upgrade", "wait 1");
        Assert.True(Shows("WarehouseUpgradeWindow", "Slots: 150"));
        Assert.Contains("WarehouseUpgradeWindow/UpgradeText: Upgrade", Shell.Texts("WarehouseUpgradeWindow"));

        // 20 of the 30 scrap metal needed: refused with its tips.
        Run("click WarehouseUpgradeWindow/Upgrade");
        Assert.True(Active("WarehouseUpgradeWindow", "Tips"));
        Assert.Equal(100, GameManager.Instance.WarehouseData.GirdNum);

        // With 15 more in the backpack, the backpack pays first and the warehouse the rest.
        Grant("Amg100007", 15);
        Run("click WarehouseUpgradeWindow/CloseTips", "click WarehouseUpgradeWindow/Close", "wait 1", "click WarehouseWindow/Upgrade", "wait 1",
            "click WarehouseUpgradeWindow/Upgrade");
        Assert.Equal(150, GameManager.Instance.WarehouseData.GirdNum);
        Assert.Equal("Arc100044", GameManager.Instance.WarehouseData.LVID);
        Assert.Equal(0, Backpack.GetItemCount("Amg100007"));
        Assert.Equal(5, GameManager.Instance.WarehouseData.GetItemNum("Amg100007"));
    }
}
