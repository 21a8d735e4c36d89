using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Visiting NPCs, the guide natives, native dialogue and crew, vehicle cargo and time-back.
/// </summary>
public class NpcTests : GameTest
{
    static GameManager Game
    {
        get { return GameManager.Instance; }
    }

    static AboriginalNatives Visitor(string key)
    {
        return Object.FindObjectsOfType<AboriginalNatives>().SingleOrDefault(npc => npc.key == key);
    }

    static GameObject Part(string window, string name)
    {
        return UIManager.s_UIs[window][0].GetGameObject(name);
    }

    /// <summary>
    /// Places a hut (the Dormitory type) from the build bar.
    /// </summary>
    void PlaceHut()
    {
        Game.BackpackData.AddItem("Amg100007", 10);
        Run("click MainUiWindow/BuildBtn", "wait 1", "click MainUiWindow/ZiYuan", "wait 0.5",
            "drag MainUiWindow/Arc100016 MainUiWindow/TipsText", "wait 0.5", "click PlaceWindow/OK", "wait 1");
    }

    /// <summary>
    /// A save made on day 3 holds the next NPC day (1 + Con0013); the clock then strikes day 4.
    /// </summary>
    void StrikeNpcDay()
    {
        Game.PlayerData.NpcRefreshDay = 4;
        Game.PlayerData.GameTime = 4 * 480 - 3;
        Run("wait 5");
    }

    [Fact]
    public void MerchantComesOnItsDayToAHutGreetsAndLeaves()
    {
        EnterGame();
        PlaceHut();
        StrikeNpcDay();
        AboriginalNatives merchant = Visitor("ANP100019");
        Assert.Equal(NPCType.Shopkeeper, (NPCType)merchant.npcTable.m_NpcType);
        Assert.Equal("ANP100019", Game.PlayerData.NPCID);
        Assert.Equal(1, Game.PlayerData.ReceiveGuest);
        Assert.True(Part("MainUiWindow", "NPCBuffIcon").activeSelf);
        // Its buff runs down with the clock from its four minutes.
        Run("wait 3");
        Assert.StartsWith("00:03:5", Part("MainUiWindow", "NpcBuffTime").GetComponent<Text>().text);
        Run("click MainUiWindow/NPCBuffIcon");
        Assert.Contains("MainUiWindow/NPCBuffTips: Travelling merchant\nResearch costs 20% less.", Shell.Texts("MainUiWindow"));

        // Tapped from afar the shop asks the player to come closer; it greets him once near.
        Run("tap ShopNPC", "wait 0.5");
        Assert.Contains("MainUiWindow/NotifyTips/NoticeText: Come closer to trade.", Shell.Texts("MainUiWindow"));
        Text greeting = merchant.transform.Find("DialogObj/Dialog").GetComponent<Text>();
        for (int i = 0; i < 40 && greeting.text == ""; i++)
        {
            Run("wait 1");
        }
        Assert.Equal("Welcome, come and trade!", greeting.text);
        Assert.Equal("Merchant", merchant.transform.Find("Name").GetComponent<Text>().text);

        // Its wander time over, it clears the visit, walks back to its spot and fades out.
        Run("wait 230");
        Assert.Equal("", Game.PlayerData.NPCID);
        Assert.Equal(0, Game.PlayerData.NPCTime);
        Assert.False(Part("MainUiWindow", "NPCBuffIcon").activeSelf);
        for (int i = 0; i < 60 && Visitor("ANP100019") != null; i++)
        {
            Run("wait 1");
        }
        Assert.Null(Visitor("ANP100019"));
    }

    [Fact]
    public void NoVisitorWithoutAHutAndTheKnightsBuffHalvesNativeUpkeep()
    {
        EnterGame();
        StrikeNpcDay();
        Assert.Equal("", Game.PlayerData.NPCID ?? "");
        Assert.Null(Visitor("ANP100019"));

        // A save made while the knight was visiting brings him back with his buff.
        Game.PlayerData.NPCID = "ANP100028";
        Game.PlayerData.NPCBuffID = "Buff20004";
        Game.PlayerData.NPCTime = 100;
        Run("wait 1.5");
        Assert.Equal(NPCType.Preachers, (NPCType)Visitor("ANP100028").npcTable.m_NpcType);

        // Four natives breathe 1 oxygen each every 10 s (Con0019); the knight halves it.
        Game.SpecialResourceData.AddSpecialResource("Amg101001", 4);
        Game.SpecialResourceData.AddSpecialResource("Amg101002", 100);
        int oxygen = Game.SpecialResourceData.GetValue("Amg101002");
        Run("wait 10");
        Assert.Equal(oxygen - 2, Game.SpecialResourceData.GetValue("Amg101002"));
    }

    [Fact]
    public void GuideNativesWalkInTalkAndLeave()
    {
        EnterGame(tutorial: true);
        Run("click ContinueGuideWindow/ContinueGuide", "wait 8");
        Engonus[] natives = Object.FindObjectsOfType<Engonus>();
        Assert.Equal(new[] { new Vector3(-2f, 0f, -2f), new Vector3(-3f, 0f, -3f) },
            natives.Select(native => native.transform.position).OrderByDescending(pos => pos.x));
        Assert.Contains("NativeDialogueWindow/PaoPaoText: Look, someone is coming.", Shell.Texts("NativeDialogueWindow"));

        Run("wait 3");
        Assert.Contains("NativeDialogueWindow/PaoPaoText: Stranger, are you hurt?", Shell.Texts("NativeDialogueWindow"));
        Run("wait 16");
        Assert.Empty(Object.FindObjectsOfType<Engonus>());
        Assert.Empty(Game.EngonusDic);
    }

    [Fact]
    public void TrainedGuardIsSentToACommandSlotOnce()
    {
        EnterGame();
        float atk = Game.PlayerData.ATK;
        float def = Game.PlayerData.DEF;
        // Before any guard is trained, the listed one is sent nowhere and adds nothing.
        Run("click MainUiWindow/BackpackBtn", "wait 1", "click BackpackWindow/AddPeople1");
        Assert.Contains("BackpackWindow/Command/Man1/ManCount: 0", Shell.Texts("BackpackWindow"));
        Run("click BackpackWindow/Man1");
        Assert.True(string.IsNullOrEmpty(Game.PlayerData.man1Key));
        Assert.Equal(atk, Game.PlayerData.ATK);

        // A guard collected from a station's finished job (CookingInfo hands type -1 output to ManData).
        Game.ManData.SetValue("Amg103001", 2);
        Run("click BackpackWindow/AddPeople1");
        Assert.Contains("BackpackWindow/Command/Man1/ManName: Guard", Shell.Texts("BackpackWindow"));
        Assert.Contains("BackpackWindow/Command/Man1/ManCount: 2", Shell.Texts("BackpackWindow"));

        Run("click BackpackWindow/Man1");
        Assert.False(Part("BackpackWindow", "Command").activeSelf);
        Assert.Equal("Amg103001", Game.PlayerData.man1Key);
        Assert.Equal(1, Game.ManData.ManDic["Amg103001"]);
        Assert.Equal(atk + 5, Game.PlayerData.ATK);
        Assert.Equal(def + 3, Game.PlayerData.DEF);

        // The slot is taken now.
        Run("click BackpackWindow/AddPeople1", "wait 0.5");
        Assert.Contains("MessageBoxWindow/Infotext: This slot already has a companion.", Shell.Texts("MessageBoxWindow"));
    }

    /// <summary>
    /// Summons the cart from the vehicle list and rides it (the path of NativesTests).
    /// </summary>
    void RideCart()
    {
        Game.WarehouseData.AddItem("Amg304001", 1, 1);
        Run("click MainUiWindow/CarrierBtn", "click MainUiWindow/CarrierItem", "wait 1",
            "tap Carrier", "click AboriginalNativesWindow/RideBtn", "wait 8");
    }

    [Fact]
    public void CartTakesWhatTheFullBackpackCannotAndUnloadsIt()
    {
        EnterGame();
        RideCart();
        Game.BackpackData.AddItem("Amg100007", 38);
        // With the oxygen tank and flashlight of the first step, the backpack is full: mushrooms picked up while riding go into the cart.
        Assert.True(Game.BackpackData.AddItem("Amg112006", 6));
        Assert.Equal(6, Game.carrierData.GetItem("Amg112006").goodsCount);

        Run("tap Carrier", "click AboriginalNativesWindow/StoreRoomBtn", "wait 1", "click CarrierBackpackWindow/FoodBtn", "wait 0.5");
        Assert.Contains("CarrierBackpackWindow/Volume: 6 / 30", Shell.Texts("CarrierBackpackWindow"));

        // Two go to the warehouse (the cart stands at the camp).
        Run("drag CarrierBackpackWindow/GoodsInfo CarrierBackpackWindow/Warehouse", "click CarrierBackpackWindow/Add",
            "click CarrierBackpackWindow/Confirm", "wait 1");
        Assert.Equal(2, Game.WarehouseData.GetItemNum("Amg112006"));
        Assert.Contains("CarrierBackpackWindow/Volume: 4 / 30", Shell.Texts("CarrierBackpackWindow"));

        // The full backpack takes none; the rest are thrown away.
        Run("drag CarrierBackpackWindow/GoodsInfo CarrierBackpackWindow/Backpack", "click CarrierBackpackWindow/Confirm", "wait 1");
        Assert.Contains("MessageBoxWindow/Infotext: The backpack is full.", Shell.Texts("MessageBoxWindow"));
        Assert.Equal(4, Game.carrierData.GetItem("Amg112006").goodsCount);
        Run("click MessageBoxWindow/CloseBtn", "wait 0.5", "drag CarrierBackpackWindow/GoodsInfo CarrierBackpackWindow/Delete",
            "type CarrierBackpackWindow/Num 99", "click CarrierBackpackWindow/Confirm", "wait 1");
        Assert.Equal(0, Game.carrierData.CurSelfChequerCount);
        Assert.Equal(0, Game.BackpackData.GetItemCount("Amg112006"));
        Assert.Equal(2, Game.WarehouseData.GetItemNum("Amg112006"));
    }
}
