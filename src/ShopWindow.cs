/*
 * Runs a shop window with a sell tab and a buy tab. The sell tab lists backpack items that can be
 * sold. The buy tab has category buttons that switch between goods, currency, diamond and service
 * pages. OnOpen builds the sell list and wires the click handlers and localized labels. Init
 * selects the buy tab, then the service page, and turns off raycasts on the Sell and Buy tabs. The
 * category handlers share shopType, OldBtnImg and OldBtnRectTransform to restore the previous
 * button's idle sprite and move it from the ON container to OFF. RefreshShopItem fills a pool of
 * GoodsItem rows that are reused by index, and while the window is enabled GlobalEvent can trigger
 * it, a close, or a timed tip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class ShopWindow : UIWindowBase
{

    /// <summary>
    /// Pool of row components created under Content. Rows are reused by position and hidden, not
    /// destroyed, when a list gets shorter.
    /// </summary>
    private List<GoodsItem> Items = new List<GoodsItem>();

    /// <summary>
    /// Entries for the current sell or buy listing, rebuilt from scratch on each RefreshShopItem
    /// call.
    /// </summary>
    private List<GoodItem> ItemList = new List<GoodItem>();

    /// <summary>
    /// Currency entries gathered by InitMoneyItem. Moneys[i] is bound to MoneyList[i].
    /// </summary>
    private List<GoodItem> MoneyList = new List<GoodItem>();
    /// <summary>
    /// 钻石
    /// </summary>
    public List<GoodsItem> Moneys = new List<GoodsItem>();

    /// <summary>
    /// Recharge rows for the diamond page. InitDiamondItem indexes the first six, so at least six
    /// must be assigned.
    /// </summary>
    public List<RechargeItem> Diamonds = new List<RechargeItem>();

    /// <summary>
    /// Recharge rows for the service page, filled in table order by InitServeItem.
    /// </summary>
    public List<RechargeItem> Serves = new List<RechargeItem>();


    /// <summary>
    /// Row currently marked as chosen. RefreshShopItem compares goodsId against it to keep the
    /// highlight on reused rows.
    /// </summary>
    public GoodsItem CurGoodsItem;

    public UnityEngine.U2D.SpriteAtlas ShopAtlas;

    /// <summary>
    /// Selected category. Each handler compares against it so that re-clicking the active category
    /// does nothing except the info-panel refresh in OnResetBase.
    /// </summary>
    public ShopType shopType;

    /// <summary>
    /// Image of the currently selected category button. The next category switch resets it to its
    /// idle sprite before pointing it at the new button.
    /// </summary>
    private Image OldBtnImg;

    /// <summary>
    /// Transform of the selected category button. Selected buttons are parented under ON, the rest
    /// under OFF.
    /// </summary>
    private RectTransform OldBtnRectTransform;

    public static ShopWindow Instance;

    /// <summary>
    /// True when the window was opened through Init(true). It skips the shop-stock refresh and is
    /// passed on to recharge rows.
    /// </summary>
    private bool isStart;
    private void Awake()
    {
        // Static handle used by other UI code. It points at whichever ShopWindow woke last.
        Instance = this;
    }
    public override void OnOpen()
    {

        // The window opens on the sell listing, built from sellable backpack items.
        RefreshShopItem(true);
        // GoodBtn starts as the tracked button, and shopType is Normal rather than Good. Because
        // of this, the first OnGoodBtnClick still runs the full tab switch.
        OldBtnImg = GetImage("GoodBtn");
        OldBtnRectTransform = GetRectTransform("GoodBtn");
        shopType = ShopType.Normal;

        AddOnClickListener("Close", OnCloseClick);
        AddOnClickListener("GoodBtn", OnGoodBtnClick);
        AddOnClickListener("MoneyBtn", OnMoneyBtnClick);
        AddOnClickListener("SellBtn", OnSellBtnClick);
        AddOnClickListener("BuyBtn", OnBuyBtnClick);
        
        GetGameObject("ON").SetActive(false);
        GetGameObject("OFF").SetActive(false);
        GetGameObject("DiamondBtn").SetActive(false);
        GetGameObject("ServeBtn").SetActive(false);
        GetGameObject("DiamondPage").SetActive(false);
        GetGameObject("ServePage").SetActive(false);
        GetGameObject("ADCoinBtn").SetActive(false);
        GetGameObject("ADDiamondBtn").SetActive(false);
        GetText("AllPriceText").text = GameManager.Instance.PlayerData.Gold.ToString();
        GetText("AllPrice").text = GameManager.Instance.GetLanguageByString("Buy_10001");
        GetText("MoneyAllPrice").text = GameManager.Instance.GetLanguageByString("Buy_10001");
        GetText("price").text = GameManager.Instance.GetLanguageByString("Buy_10002");
        GetText("MoneyPrice").text = GameManager.Instance.GetLanguageByString("Buy_10002");
        GetText("HBText").text = GameManager.Instance.GetLanguageByString("Buy_10003");
        GetText("DiamondText").text = GameManager.Instance.GetLanguageByString("MessageBox_10020");
        GetText("ServeText").text = GameManager.Instance.GetLanguageByString("MessageBox_10019");
        GetText("DJText").text = GameManager.Instance.GetLanguageByString("Buy_10004");
        GetText("BuyText").text = GameManager.Instance.GetLanguageByString("BuildTips_10009");
        GetText("MoneyBuyText").text = GameManager.Instance.GetLanguageByString("BuildTips_10009");
        GetText("BuyBtnText").text = string.Format("<color=#CDBFA8>{0}</color>", GameManager.Instance.GetLanguageByString("BuildTips_10009"));
        GetText("SellBtnText").text = string.Format("<color=#E2DDB0>{0}</color>", GameManager.Instance.GetLanguageByString("BuildTips_10008"));
        GetText("CurText").text = GameManager.Instance.GetLanguageByString("Sell_10001");
        GetText("BackpackNum").text = string.Format("{0}/{1}", GameManager.Instance.BackpackData.SelfChequerCount, GameManager.Instance.BackpackData.AllChequerCount);
        // This reassigns the price label set a few lines earlier to the Sell_10002 text, matching
        // the sell listing that opens first.
        GetText("price").text = GameManager.Instance.GetLanguageByString("Sell_10002");
        GetText("ContentText").text = GameManager.Instance.GetLanguageByString("BuildTips_10010");
        // Re-initializes the detail panel in sell mode only if it already exists and is showing.
        if (ShopItemInfo.Instance != null && ShopItemInfo.Instance.gameObject.activeSelf)
        {
            ShopItemInfo.Instance.InitPage(true);
        }
    }
    void CloseGameUI(object[] args)
    {
        // Closes the window, then destroys it in the close callback. OnCloseClick and
        // RefreshCloseShop follow the same sequence.
        UIManager.CloseUIWindow<ShopWindow>(true, (UI, objs) => { UIManager.DestroyUI(this); });
    }
    public void Update()
    {

    }
    /// <summary>
    /// Switches to the sell tab. It hides the ON/OFF category buttons, shows the backpack capacity,
    /// swaps both tab sprites to their "1" variants, and rebuilds the list from the backpack.
    /// </summary>
    void OnSellBtnClick(InputUIOnClickEvent inputEvent)
    {
        GetGameObject("ON").SetActive(false);
        GetGameObject("OFF").SetActive(false);
        GetGameObject("ItemPage").SetActive(true);
        GetGameObject("MoneyPage").SetActive(false);
        GetGameObject("DiamondPage").SetActive(false);
        GetGameObject("ServePage").SetActive(false);
        GetGameObject("BackpackNum").SetActive(true);
        GetGameObject("CurText").SetActive(true);
        GetImage("SellBtn").sprite = ShopAtlas.GetSprite("shopli1");
        GetImage("BuyBtn").sprite = ShopAtlas.GetSprite("shopri1");
        GetText("BuyBtnText").text = string.Format("<color=#CDBFA8>{0}</color>", GameManager.Instance.GetLanguageByString("BuildTips_10009"));
        GetText("SellBtnText").text = string.Format("<color=#E2DDB0>{0}</color>", GameManager.Instance.GetLanguageByString("BuildTips_10008"));
        // The detail panel gets InitPage(true) and then the parameterless InitPage. If it is
        // inactive, it is activated first so the same two calls apply.
        if (ShopItemInfo.Instance != null && ShopItemInfo.Instance.gameObject.activeSelf)
        {
            ShopItemInfo.Instance.InitPage(true);
            ShopItemInfo.Instance.InitPage();
        }
        else
        {
            ShopItemInfo.Instance.gameObject.SetActive(true);
            ShopItemInfo.Instance.InitPage(true);
            ShopItemInfo.Instance.InitPage();
        }
        RefreshShopItem(true);
        GetText("price").text = GameManager.Instance.GetLanguageByString("Sell_10002");
        GetText("CurText").text = GameManager.Instance.GetLanguageByString("Sell_10001");
        // The capacity is shown as used/total. For example, 12 filled slots out of 30 gives
        // "12/30".
        GetText("BackpackNum").text = string.Format("{0}/{1}", GameManager.Instance.BackpackData.SelfChequerCount, GameManager.Instance.BackpackData.AllChequerCount);
    }
    /// <summary>
    /// Switches to the buy tab and always finishes by selecting the goods category through
    /// OnGoodBtnClick(null).
    /// </summary>
    void OnBuyBtnClick(InputUIOnClickEvent inputEvent)
    {
        // Hides the empty-list hint that the sell listing may have turned on.
        GetGameObject("BuyTipsText").SetActive(false);
        GetGameObject("ON").SetActive(true);
        GetGameObject("OFF").SetActive(true);
        GetGameObject("ItemPage").SetActive(true);
        GetGameObject("MoneyPage").SetActive(false);
        GetGameObject("DiamondPage").SetActive(false);
        GetGameObject("ServePage").SetActive(false);
        GetGameObject("BackpackNum").SetActive(false);
        GetGameObject("CurText").SetActive(false);

        GetImage("SellBtn").sprite = ShopAtlas.GetSprite("shopli2");
        GetImage("BuyBtn").sprite = ShopAtlas.GetSprite("shopri2");

        GetText("BuyBtnText").text = string.Format("<color=#E2DDB0>{0}</color>", GameManager.Instance.GetLanguageByString("BuildTips_10009"));
        GetText("SellBtnText").text = string.Format("<color=#CDBFA8>{0}</color>", GameManager.Instance.GetLanguageByString("BuildTips_10008"));
        // In start mode the shop-stock listing is not built. Init goes straight on to the service
        // page.
        if (!isStart)
        {
            RefreshShopItem(false);
            if (ShopItemInfo.Instance != null && ShopItemInfo.Instance.gameObject.activeSelf)
            {
                ShopItemInfo.Instance.InitPage(false);
            }
        }
        OnGoodBtnClick(null);

    }

    void OnGoodBtnClick(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.ClickButtonSFX();
        OnResetBase();
    }
    /// <summary>
    /// Selects the goods category. The previous button's sprite is chosen from the old shopType:
    /// category buttons use a "1" sprite when selected and a "2" sprite when idle, but goods uses
    /// "shopsdj2" when selected.
    /// </summary>
    private void OnResetBase()
    {
        if (shopType != ShopType.Good)
        {
            // From Normal no case matches, so the old button (GoodBtn itself) briefly gets an
            // empty-name sprite before being reassigned below.
            string spriteName = "";
            switch (shopType)
            {
                case ShopType.Money:
                    spriteName = "shopsbqb2";
                    break;
                case ShopType.Diamond:
                    spriteName = "shopsbqb2";
                    break;
                case ShopType.Serve:
                    spriteName = "shopsbqb2";
                    break;
            }
            OldBtnImg.sprite = ShopAtlas.GetSprite(spriteName);
            OldBtnImg = GetImage("GoodBtn");
            OldBtnImg.sprite = ShopAtlas.GetSprite("shopsdj2");
            // The old button must be moved to OFF before OldBtnRectTransform is replaced.
            // Otherwise it would stay under ON.
            OldBtnRectTransform.parent = GetRectTransform("OFF");
            OldBtnRectTransform = GetRectTransform("GoodBtn");
            OldBtnRectTransform.parent = GetRectTransform("ON");
            GetGameObject("ItemPage").gameObject.SetActive(true);
            GetGameObject("MoneyPage").gameObject.SetActive(false);
            GetGameObject("ShopItemInfo").gameObject.SetActive(true);
            GetGameObject("MoneyItemInfo").gameObject.SetActive(false);
            GetGameObject("DiamondPage").SetActive(false);
            GetGameObject("ServePage").SetActive(false);
            GetText("AllPriceText").text = GameManager.Instance.PlayerData.Gold.ToString();

            if (!isStart)
            {
                RefreshShopItem(false);
            }
            // Clears the highlight on the previously chosen row so that no selection carries over
            // between categories.
            if (CurGoodsItem != null)
                CurGoodsItem.Choose.SetActive(false);
            shopType = ShopType.Good;
        }
        // This runs even when goods was already selected, so the detail panel is refreshed on
        // every goods click.
        if (ShopItemInfo.Instance != null && ShopItemInfo.Instance.gameObject.activeSelf)
        {
            ShopItemInfo.Instance.InitPage(false);
            ShopItemInfo.Instance.InitPage();
        }
    }

    /// <summary>
    /// Selects the currency category. It shows MoneyPage with its info panel, displays the diamond
    /// balance, and binds the currency rows.
    /// </summary>
    void OnMoneyBtnClick(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.ClickButtonSFX();
        if (shopType != ShopType.Money)
        {
            string spriteName = "";
            switch (shopType)
            {
                case ShopType.Good:
                    spriteName = "shopsdj1";
                    break;
                case ShopType.Diamond:
                    spriteName = "shopsbqb2";
                    break;
                case ShopType.Serve:
                    spriteName = "shopsbqb2";
                    break;
            }
            OldBtnImg.sprite = ShopAtlas.GetSprite(spriteName);
            OldBtnImg = GetImage("MoneyBtn");
            OldBtnImg.sprite = ShopAtlas.GetSprite("shopsbqb1");
            OldBtnRectTransform.parent = GetRectTransform("OFF");
            OldBtnRectTransform = GetRectTransform("MoneyBtn");
            OldBtnRectTransform.parent = GetRectTransform("ON");
            GetGameObject("ItemPage").gameObject.SetActive(false);
            GetGameObject("ShopItemInfo").gameObject.SetActive(false);
            GetGameObject("MoneyPage").gameObject.SetActive(true);
            GetGameObject("MoneyItemInfo").gameObject.SetActive(true);
            GetGameObject("DiamondPage").SetActive(false);
            GetGameObject("ServePage").SetActive(false);
            GetText("MoneyAllPriceText").text = GameManager.Instance.Diamond.ToString();
            InitMoneyItem();
            if (CurGoodsItem != null)
                CurGoodsItem.Choose.SetActive(false);
            if (MoneyItemInfo.Instance != null && MoneyItemInfo.Instance.gameObject.activeSelf)
            {
                MoneyItemInfo.Instance.InitPage();
            }
            shopType = ShopType.Money;
        }
    }
    /// <summary>
    /// Selects the diamond recharge page using the same button swap as the other categories. It
    /// binds six recharge rows.
    /// </summary>
    void OnDiamondBtnClick(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.ClickButtonSFX();
        if (shopType != ShopType.Diamond)
        {
            string spriteName = "";
            switch (shopType)
            {
                case ShopType.Good:
                    spriteName = "shopsdj1";
                    break;
                case ShopType.Money:
                    spriteName = "shopsbqb2";
                    break;
                case ShopType.Serve:
                    spriteName = "shopsbqb2";
                    break;
            }
            OldBtnImg.sprite = ShopAtlas.GetSprite(spriteName);
            OldBtnImg = GetImage("DiamondBtn");
            OldBtnImg.sprite = ShopAtlas.GetSprite("shopsbqb1");
            OldBtnRectTransform.parent = GetRectTransform("OFF");
            OldBtnRectTransform = GetRectTransform("DiamondBtn");
            OldBtnRectTransform.parent = GetRectTransform("ON");
            GetGameObject("ItemPage").gameObject.SetActive(false);
            GetGameObject("ShopItemInfo").gameObject.SetActive(false);
            GetGameObject("MoneyPage").gameObject.SetActive(false);
            GetGameObject("MoneyItemInfo").gameObject.SetActive(false);
            GetGameObject("DiamondPage").SetActive(true);
            GetGameObject("ServePage").SetActive(false);
            InitDiamondItem();
            shopType = ShopType.Diamond;

        }
    }
    /// <summary>
    /// Selects the service recharge page and binds its rows through InitServeItem.
    /// </summary>
    void OnServeBtnClick(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.ClickButtonSFX();
        if (shopType != ShopType.Serve)
        {
            string spriteName = "";
            switch (shopType)
            {
                case ShopType.Good:
                    spriteName = "shopsdj1";
                    break;
                case ShopType.Diamond:
                    spriteName = "shopsbqb2";
                    break;
                case ShopType.Money:
                    spriteName = "shopsbqb2";
                    break;
            }
            OldBtnImg.sprite = ShopAtlas.GetSprite(spriteName);
            OldBtnImg = GetImage("ServeBtn");
            OldBtnImg.sprite = ShopAtlas.GetSprite("shopsbqb1");
            OldBtnRectTransform.parent = GetRectTransform("OFF");
            OldBtnRectTransform = GetRectTransform("ServeBtn");
            OldBtnRectTransform.parent = GetRectTransform("ON");
            GetGameObject("ItemPage").gameObject.SetActive(false);
            GetGameObject("ShopItemInfo").gameObject.SetActive(false);
            GetGameObject("MoneyPage").gameObject.SetActive(false);
            GetGameObject("MoneyItemInfo").gameObject.SetActive(false);
            GetGameObject("DiamondPage").SetActive(false);
            GetGameObject("ServePage").SetActive(true);
            InitServeItem();
            shopType = ShopType.Serve;
        }
    }

    /// <summary>
    /// Expects OnOpen to have run, because the handlers it calls use OldBtnImg and
    /// OldBtnRectTransform. The flag is stored first so that OnBuyBtnClick sees it. Trace: the buy
    /// click ends in OnResetBase, which sets shopType to Good, so OnServeBtnClick then resets
    /// GoodBtn to "shopsdj1" and selects ServeBtn.
    /// </summary>
    public void Init(bool isStart)
    {
        this.isStart = isStart;
        if (isStart)
        {
            OnBuyBtnClick(new InputUIOnClickEvent());
            // Start mode also hides the goods and currency buttons, leaving only the service page
            // reachable.
            GetGameObject("MoneyBtn").SetActive(false);
            GetGameObject("GoodBtn").SetActive(false);
            OnServeBtnClick(new InputUIOnClickEvent());
            // Turning off raycastTarget stops the Sell and Buy tab images from receiving clicks
            // after Init.
            GetImage("SellBtn").raycastTarget = false;
            GetImage("BuyBtn").raycastTarget = false;
        }
        else
        {
            OnBuyBtnClick(new InputUIOnClickEvent());
            OnServeBtnClick(new InputUIOnClickEvent());
            GetImage("SellBtn").raycastTarget = false;
            GetImage("BuyBtn").raycastTarget = false;
        }
    }

    /// <summary>
    /// Deactivates every pooled row. RefreshShopItem then reactivates only as many as it needs.
    /// </summary>
    private void HideShopItem()
    {
        for (int i = 0; i < Items.Count; i++)
        {
            Items[i].gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Subscriptions live only while the component is enabled. OnDisable removes the same four
    /// handlers.
    /// </summary>
    private void OnEnable()
    {
        GlobalEvent.AddEvent(UIEventType.RefreshCloseShop, RefreshCloseShop);
        GlobalEvent.AddEvent(UIEventType.RefreshShopItem, RefreshShopItem);
        GlobalEvent.AddEvent(UIEventType.RefreshShopTips, RefreshShopTips);
        GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI);
    }
    private void OnDisable()
    {
        GlobalEvent.RemoveEvent(UIEventType.RefreshShopItem, RefreshShopItem);
        GlobalEvent.RemoveEvent(UIEventType.RefreshCloseShop, RefreshCloseShop);
        GlobalEvent.RemoveEvent(UIEventType.RefreshShopTips, RefreshShopTips);
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
    }
    /// <summary>
    /// args[0] must be a bool. True lists backpack items whose table row has m_IsSell equal to 1.
    /// False lists ShopDic stock, excluding item type 402, which InitMoneyItem handles.
    /// </summary>
    private void RefreshShopItem(params object[] args)
    {
        HideShopItem();
        ItemList.Clear();
        if ((bool)args[0])
        {
            //货仓道具
            for (int i = 0; i < GameManager.Instance.BackpackData.itemList.Count; i++)
            {
                // The table key is the part of goodsId before the first underscore. For example,
                // "1001_3" looks up "1001".
                ItemTableGenerate itemTable = DataGenerateManager<ItemTableGenerate>.GetData(GameManager.Instance.BackpackData.itemList[i].goodsId.Split('_')[0]);
                if (itemTable.m_IsSell == 1)
                {
                    ItemList.Add(GameManager.Instance.BackpackData.itemList[i]);
                }
            }
            // An empty sell list shows the Shop_10002 hint instead of rows.
            if (ItemList.Count == 0)
            {
                GetGameObject("BuyTipsText").SetActive(true);
                GetText("BuyTipsText").text = GameManager.Instance.GetLanguageByString("Shop_10002");
            }
            else
            {
                GetGameObject("BuyTipsText").SetActive(false);
            }
        }
        else
        {
            foreach (var item in GameManager.Instance.shopData.ShopDic)
            {
                ItemTableGenerate itemTable = DataGenerateManager<ItemTableGenerate>.GetData(item.Key);
                if (itemTable.m_ItemType != 402)
                {
                    // A new GoodItem is built per shop entry: the dictionary key is the id and the
                    // value is the count.
                    GoodItem goodItem = new GoodItem();
                    goodItem.goodsId = item.Key;
                    goodItem.goodsCount = item.Value;
                    ItemList.Add(goodItem);
                }
            }
        }
        // Rows are matched by index. With 3 pooled rows and 5 entries, rows 0–2 are reused and 2
        // new rows are cloned from the GoodsInfo template under Content.
        for (int i = 0; i < ItemList.Count; i++)
        {
            GoodItem goodItem = ItemList[i];
            if (i + 1 > Items.Count)
            {
                GameObject obj = GameObjectManager.CreateGameObject(GetGameObject("GoodsInfo"), GetGameObject("Content"));
                obj.GetComponent<RectTransform>().localScale = Vector3.one;
                GoodsItem goodsItem = obj.GetComponent<GoodsItem>();
                // Newly created rows always start unselected. Only reused rows can restore the
                // chosen highlight.
                goodsItem.Init(goodItem, GetScrollRect("ScrollView"), false, this);
                Items.Add(goodsItem);
            }
            else
            {
                Items[i].gameObject.SetActive(true);
                if (CurGoodsItem != null)
                {
                    // A reused row keeps the chosen state when its goodsId equals that of
                    // CurGoodsItem.
                    if (CurGoodsItem.Item.goodsId == goodItem.goodsId)
                    {
                        Items[i].Init(goodItem, GetScrollRect("ScrollView"), true,this);
                    }
                    else
                    {
                        Items[i].Init(goodItem, GetScrollRect("ScrollView"), false,this);
                    }
                }
                else
                {
                    Items[i].Init(goodItem, GetScrollRect("ScrollView"), false, this);
                }
            }
        }
    }
    /// <summary>
    /// Collects every table item of type 402, with its m_StackMax as the count, then binds
    /// Moneys[i] to MoneyList[i]. MoneyList is not cleared here, so later calls append and the
    /// binding reads the first Moneys.Count entries.
    /// </summary>
    public void InitMoneyItem()
    {
        foreach (var item in DataGenerateManager<ItemTableGenerate>.GetAllData())
        {
            if(item.Value.m_ItemType == 402)
            {
                GoodItem goodItem = new GoodItem();
                goodItem.goodsId = item.Key;
                goodItem.goodsCount = item.Value.m_StackMax;
                MoneyList.Add(goodItem);
            }
        }
        for (int i = 0; i < Moneys.Count; i++)
        {
            // No scroll rect is passed for currency rows, unlike the pooled listing rows.
            Moneys[i].GetComponent<GoodsItem>().Init(MoneyList[i], null, false, this);
        }
    }
    /// <summary>
    /// Binds Diamonds[0..5] to recharge keys 10007 through 10012. For example, i = 0 looks up
    /// "10007" and i = 5 looks up "10012".
    /// </summary>
    public void InitDiamondItem()
    {
        for (int i = 0; i < 6; i++)
        {
            RechargTableGenerate rechargTable = DataGenerateManager<RechargTableGenerate>.GetData((10007 + i).ToString());
            Diamonds[i].Init(rechargTable, isStart);
        }
    }
    /// <summary>
    /// Each recharge row with m_ServiceType equal to 2 goes into the next Serves slot in
    /// enumeration order. Serves needs at least as many slots as there are matching rows.
    /// </summary>
    public void InitServeItem()
    {
        int index = 0;
        foreach (var item in DataGenerateManager<RechargTableGenerate>.GetAllData())
        {
            if(item.Value.m_ServiceType == 2)
            {
                Serves[index].Init(item.Value, isStart);
                index++;
            }
        }
    }
    void RefreshCloseShop(params object[] args)
    {    
        UIManager.CloseUIWindow<ShopWindow>(true, (UI, objs) => { UIManager.DestroyUI(this); });
    }
    void OnCloseClick(InputUIOnClickEvent inputEvent)
    {  
        UIManager.CloseUIWindow<ShopWindow>(true, (UI, objs) => { UIManager.DestroyUI(this); });
    }



    /// <summary>
    /// args[0] must be the tip string. The tip panel is shown, left up for
    /// GameManager.Instance.delay, and then hidden.
    /// </summary>
    public void RefreshShopTips(object[] args)
    {
        StartCoroutine(ShowText((string)args[0]));
    }
    IEnumerator ShowText(string TipsText)
    {
        GetGameObject("Tips").SetActive(true);
        GetText("TipsText").text = TipsText;
        yield return GameManager.Instance.delay;
        GetGameObject("Tips").SetActive(false);
        StopCoroutine(ShowText(TipsText));
    }
}
