using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Shop, purchases, skins, holidays, rewards, death and revive.
/// </summary>
public class ShopTests : GameTest
{
    static string Text(string element)
    {
        return Shell.Element(element).GetComponent<Text>().text;
    }

    static string Tip()
    {
        return Shell.Texts("ShopWindow").Single(text => text.StartsWith("ShopWindow/TipsText: "))
            .Substring("ShopWindow/TipsText: ".Length);
    }

    static void Server(string json)
    {
        Shell.Execute("server " + json);
    }

    [Fact]
    public void ShopBuysWithDiamondsAndGoldAndSells()
    {
        EnterGame();
        Server("{\"actionId\":\"20002\",\"diamond\":60}");
        Run("click MainUiWindow/ShopBtn", "wait 1", "click ShopWindow/BuyBtn");

        // The cart costs diamonds: the server confirms, and it goes to the warehouse.
        Run("click ShopWindow/Cart", "click ShopWindow/BuyItemBtn");
        WaitForRequest("10005");
        Server("{\"actionId\":\"10006\"}");
        Assert.Equal(1, GameManager.Instance.WarehouseData.GetItemNum("Amg304001"));
        Assert.Equal(0, GameManager.Instance.shopData.ShopDic["Amg304001"]);

        // A gold pouch on the money tab: 100 gold once the server confirms.
        Run("click ShopWindow/MoneyBtn", "click ShopWindow/MoneyGoods1", "click ShopWindow/BuyMoneyBtn");
        Server("{\"actionId\":\"10006\"}");
        Assert.Equal(100f, GameManager.Instance.PlayerData.Gold);

        // Scrap for gold: all 50 cost too much, then three by the picker.
        Run("click ShopWindow/GoodBtn", "click ShopWindow/GoodsInfo", "click ShopWindow/AddMax", "click ShopWindow/BuyItemBtn");
        Assert.Equal("Not enough gold.", Tip());
        Run("click ShopWindow/SubMin", "click ShopWindow/Add", "click ShopWindow/Add", "click ShopWindow/BuyItemBtn");
        Assert.Equal(85f, GameManager.Instance.PlayerData.Gold);
        Assert.Equal(3, GameManager.Instance.BackpackData.GetItemCount("Amg100007"));
        Assert.Equal(47, GameManager.Instance.shopData.ShopDic["Amg100007"]);

        // Two sold back at 2 gold each.
        Run("click ShopWindow/SellBtn", "click ShopWindow/GoodsInfo", "type ShopWindow/Num 2", "click ShopWindow/SellItemBtn");
        Assert.Equal(89f, GameManager.Instance.PlayerData.Gold);
        Assert.Equal(1, GameManager.Instance.BackpackData.GetItemCount("Amg100007"));
    }

    [Fact]
    public void GearSellsForItsPrice()
    {
        EnterGame();
        Server("{\"actionId\":\"10012\",\"items\":[{\"itemId\":\"Amg301001\",\"itemNum\":1}]}");
        WaitUntil(() => GameManager.Instance.BackpackData.GetItemCount("Amg301001") == 1, "no knife");
        float gold = GameManager.Instance.PlayerData.Gold;
        Run("click MainUiWindow/ShopBtn", "wait 1", "click ShopWindow/SellBtn", "click ShopWindow/GoodsInfo", "click ShopWindow/SellItemBtn");
        Assert.Equal(gold + 10, GameManager.Instance.PlayerData.Gold);
        Assert.Equal(0, GameManager.Instance.BackpackData.GetItemCount("Amg301001"));
    }

    [Fact]
    public void ShopRefusesWhatCannotBeBoughtOrHeld()
    {
        EnterGame();
        // The server's purchase history lowers the stock.
        Server("{\"actionId\":\"10008\",\"shop\":[{\"shopId\":\"Amg100007\",\"buyNum\":5},{\"shopId\":\"Nope\",\"buyNum\":1}]}");
        Assert.Equal(45, GameManager.Instance.shopData.ShopDic["Amg100007"]);
        GameManager.Instance.PlayerData.Gold = 1000;
        Run("click MainUiWindow/ShopBtn", "wait 1", "click ShopWindow/BuyBtn");

        // 45 scrap need 45 slots of the 40.
        Run("click ShopWindow/GoodsInfo", "click ShopWindow/AddMax", "click ShopWindow/BuyItemBtn");
        Assert.Equal("Backpack is full.", Tip());
        Assert.Equal(0, GameManager.Instance.BackpackData.GetItemCount("Amg100007"));

        // No diamonds: nothing goes to the server.
        Run("click ShopWindow/Cart", "click ShopWindow/BuyItemBtn", "wait 0.5");
        Assert.Equal("Not enough diamonds.", Tip());
        Assert.Equal(0, Count("10005"));

        // A cart already owned is not sold twice.
        GameManager.Instance.Diamond = 100;
        GameManager.Instance.WarehouseData.AddItem("Amg304001", 1, 1);
        Run("click ShopWindow/BuyItemBtn", "wait 0.5");
        Assert.Equal(0, Count("10005"));

        // The dead buy nothing.
        GameManager.Instance.PlayerData.IsAlive = false;
        Run("click ShopWindow/GoodsInfo", "click ShopWindow/BuyItemBtn");
        Assert.Equal(1000f, GameManager.Instance.PlayerData.Gold);

        // The last three bought: the picker's most, or a cleared count, buys no more.
        GameManager.Instance.PlayerData.IsAlive = true;
        Server("{\"actionId\":\"10008\",\"shop\":[{\"shopId\":\"Amg100007\",\"buyNum\":42}]}");
        Run("click ShopWindow/BuyBtn", "click ShopWindow/GoodsInfo", "click ShopWindow/AddMax", "click ShopWindow/BuyItemBtn",
            "click ShopWindow/AddMax", "click ShopWindow/BuyItemBtn", "type ShopWindow/Num", "click ShopWindow/BuyItemBtn");
        Assert.Equal(3, GameManager.Instance.BackpackData.GetItemCount("Amg100007"));
        Assert.Equal(985f, GameManager.Instance.PlayerData.Gold);
    }
    [Fact]
    public void PlayerSuffocatesAndRevivesWithDiamonds()
    {
        EnterGame();
        // Day 2, out of oxygen, one HP left: the next oxygen tick kills.
        PlayerPrefs.SetInt(GameManager.Instance.ArchiveName, 1);
        GameManager.Instance.PlayerData.HP = 1;
        PutAwayOxygenTanks();
        Shell.Wait(12);
        Assert.False(GameManager.Instance.PlayerData.IsAlive);
        Assert.Equal(DiedCause.Asphyxia, GameManager.Instance.PlayerData.DiedCause);
        WaitForRequest("10101");

        // The server answers with the time the free revive comes (ten minutes ahead of the game's clock, so the
        // countdown runs however long the machine takes).
        Server("{\"actionId\":\"10102\",\"deadTime\":" + (TimeHelper.NowSeconds() + 600) + "}");
        Assert.Equal("2", Text("DeathWindow/SurvivalDayText"));
        Assert.Equal(GameManager.Instance.GetLanguageByString("DiaD_10003"), Text("DeathWindow/DeathCauseText"));
        Assert.Equal("窒息", GameManager.Instance.DeathRecordData.DeathRecords.Last().Death);

        // No revive item, no diamonds: still dead, nothing sent.
        Run("click DeathWindow/PropReviveBtn", "click DeathWindow/DiamondReviveBtn", "wait 0.5");
        Assert.Equal(0, Count("10103"));
        Assert.DoesNotContain("MessageBoxWindow", UIManager.s_UIs.Keys);

        Server("{\"actionId\":\"20002\",\"diamond\":50}");
        Run("click DeathWindow/DiamondReviveBtn", "click MessageBoxWindow/SureBtn");
        WaitForRequest("10103");
        Server("{\"actionId\":\"10104\"}");
        Assert.True(GameManager.Instance.PlayerData.IsAlive);
        Assert.Equal(GameManager.Instance.PlayerData.MaxHP, GameManager.Instance.PlayerData.HP);
        Assert.DoesNotContain("DeathWindow", UIManager.s_UIs.Keys);
    }
}
