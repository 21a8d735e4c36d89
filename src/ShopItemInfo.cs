/*
 * Runs a shop item panel that buys with gold or diamonds, or sells for gold. InitData loads the
 * selected item, sets the quantity to 1 and the cap NumMax to the given count, and picks the unit
 * price: the sell price when the sell button is showing, else the gold or diamond buy price by
 * isGold. The stepper buttons and the input field move CurrNum and repaint the button sprites and
 * the total. Gold buys and sells change the backpack, gold and shop stock at once. Diamond buys
 * send a request and apply its result later in CallBackBuySuccess. InitPage(bool) must run before
 * InitData, since the price choice reads the sell button's active state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

public class ShopItemInfo : MonoBehaviour
{
    public Text nameText;                       //物品名字
    public Text priceText;                      //物品单个价格
    public Text allPriceText;                   //物品总价格
    public GameObject allPriceObj;              //物品总价格按钮
    public Image Icon;                          //icon
    public InputField Num;                      //数值
    public Text NumText;                        //属性
    public Text sellText;
    public Button Sub;                          //减少
    public Button Add;                          //增加
    public Button SubMin;                       //最小
    public Button AddMax;                       //最大值
    public Button SellBtn;                      //出售
    public Button BuyBtn;   

    public Image SubImage;
    public Image AddImage;
    public Image SubMinImage;
    public Image AddMaxImage;
    public Image MoneyImage;
    public Image AllMoneyImage;

    SpriteAtlas ItemAtlas;
    public SpriteAtlas ShopAtlas;
    SpriteAtlas BtnAtlas;

    /// <summary>
    /// CurrNum is the quantity picked on the panel. buyNum is copied from it when a diamond request
    /// is sent.
    /// </summary>
    private int CurrNum = 0;
    private int buyNum = 0;

    /// <summary>
    /// This is the quantity cap, set by InitData, lowered after partial buys and reset to 0 by
    /// InitPage.
    /// </summary>
    private int NumMax = 0;
    private int price;

    /// <summary>
    /// This only decides whether InitPage() refreshes the balance text.
    /// </summary>
    private bool isSell = true;


    /// <summary>
    /// Each Awake overwrites this, so it refers to the most recently awakened panel.
    /// </summary>
    public static ShopItemInfo Instance = null;

    string ItemUUID;
    string ItemId;
    int itemType;
    int buyGold;
    /// <summary>
    /// This selects the currency branch in OnClickBuy and the currency icons in InitData and
    /// InitPage.
    /// </summary>
    bool isGold = true;
    void Awake()
    {
        Instance = this;
        ItemAtlas = ResourceManager.Load<SpriteAtlas>("ItemIcon");
        BtnAtlas = ResourceManager.Load<SpriteAtlas>("WarehouseBtnIcon");
    }

    // Start is called before the first frame update
    void Start()
    {
        if (Sub != null)
        {
            Sub.onClick.AddListener(OnClickSub);
        }
        if (Add != null)
        {
            Add.onClick.AddListener(OnClickAdd);
        }
        if (SubMin != null)
        {
            SubMin.onClick.AddListener(OnClickSubMin);
        }
        if (AddMax != null)
        {
            AddMax.onClick.AddListener(OnClickAddMax);
        }
        if (SellBtn != null)
        {
            SellBtn.onClick.AddListener(OnClickSell);
        }
        if (BuyBtn!=null)
        {
            BuyBtn.onClick.AddListener(OnClickBuy);
        }
        sellText.text = GameManager.Instance.GetLanguageByString("BuildTips_10008");
    }

    //监听输入框
    public void OnValueChange()
    {
        // Empty or non-numeric input gives 0, and the typed value is not clamped to
        // 1..NumMax.
        int.TryParse(Num.text, out CurrNum);
        // The cap check comes first, so with NumMax 1 and a typed 1, Sub and SubMin stay on while
        // Add is off.
        if (CurrNum == NumMax)
        {
            AddImage.sprite = BtnAtlas.GetSprite("Add_OFF");
            AddMaxImage.sprite = BtnAtlas.GetSprite("AddMax_OFF");
            SubImage.sprite = BtnAtlas.GetSprite("Sub_ON");
            SubMinImage.sprite = BtnAtlas.GetSprite("SubMin_ON");
        }
        else if (CurrNum == 1)
        {

            SubImage.sprite = BtnAtlas.GetSprite("Sub_OFF");
            SubMinImage.sprite = BtnAtlas.GetSprite("SubMin_OFF");
            AddImage.sprite = BtnAtlas.GetSprite("Add_ON");
            AddMaxImage.sprite = BtnAtlas.GetSprite("AddMax_ON");
        }
        else
        {
            AddImage.sprite = BtnAtlas.GetSprite("Add_ON");
            AddMaxImage.sprite = BtnAtlas.GetSprite("AddMax_ON");
            SubImage.sprite = BtnAtlas.GetSprite("Sub_ON");
            SubMinImage.sprite = BtnAtlas.GetSprite("SubMin_ON");
        }
        // The total shows quantity times unit price. Example: 3 × 20 shows 60.
        priceText.text = (CurrNum * price).ToString();
    }
    #region 购买

    private void OnClickBuy()
    {

        GameManager.Instance.ClickButtonSFX();

        // A dead player is stopped with a notice before any other check, for both currencies.
        if (!GameManager.Instance.PlayerData.IsAlive)
        {
            GUIData.AddNotifyData_Attr(GameManager.Instance.GetLanguageByString("Notice_10010"), 3f, false);
            return;
        }

        if (string.IsNullOrEmpty(ItemUUID))
        {
            Debug.Log("没有选中目标");
            return;
        }
        // The gold path completes the purchase locally. The diamond path below only sends a
        // request.
        if (isGold)
        {
            // A typed 0 or blank input leaves CurrNum below 1, and the click does nothing.
            if (CurrNum < 1)
            {
                return;
            }
            // ItemId must be a key of ShopDic, or this indexer lookup throws.
            if (GameManager.Instance.shopData.ShopDic[ItemId] >= CurrNum)
            {
                if (GameManager.Instance.PlayerData.Gold >= CurrNum * price)
                {

                    // Each unit counts as one slot. Example: 18 of 20 slots used allows at most 2
                    // units.
                    if (GameManager.Instance.BackpackData.SelfChequerCount + CurrNum <= GameManager.Instance.BackpackData.AllChequerCount)
                    {
                        
                        
                        // The item is added first, then gold is deducted and stock reduced, and
                        // then the list is refreshed with false. Selling passes true.
                        GameManager.Instance.BackpackData.AddItem(ItemUUID, CurrNum, false, null);
                        GameManager.Instance.PlayerData.Gold -= CurrNum * price;
                        if (GameManager.Instance.shopData.ShopDic.ContainsKey(ItemId))
                        {
                            GameManager.Instance.shopData.ShopDic[ItemId] -= CurrNum;

                        }

                        GlobalEvent.DispatchEvent(UIEventType.RefreshShopItem, false);
                        // Clears the page when the whole stock is bought; otherwise NumMax drops
                        // by the amount bought.
                        if (CurrNum == NumMax)
                        {
                            InitPage();
                        }
                        else
                        {
                            NumMax -= CurrNum;
                        }
                        // The balance shown is re-read after the deduction.
                        allPriceText.text = GameManager.Instance.PlayerData.Gold.ToString();
                    }
                    else
                    {
                        GlobalEvent.DispatchEvent(UIEventType.RefreshShopTips, GameManager.Instance.GetLanguageByString("Prompt_10001"));
                    }
                }
                else
                {
                    GlobalEvent.DispatchEvent(UIEventType.RefreshShopTips, GameManager.Instance.GetLanguageByString("Prompt_10003"));
                }
            }
        }
        else
        {

            // Type 402 skips the stock check. ItemId must still be a ShopDic key for the lookup.
            if (GameManager.Instance.shopData.ShopDic[ItemId] >= CurrNum || itemType == 402)
            {
                if (GameManager.Instance.Diamond >= CurrNum * price)
                {
                
                    // A carrier item is refused when any copy is already in the warehouse or the
                    // backpack.
                    if (GameManager.Instance.WarehouseData.IsCarrier(ItemId))
                    {
                        if (GameManager.Instance.WarehouseData.GetItemNum(ItemId) > 0
                            || GameManager.Instance.BackpackData.GetItemCount(ItemId) > 0)
                        {
                            GUIData.AddNotifyData_Attr(GameManager.Instance.GetLanguageByString("Notice_10028"), 3f, false);
                            return;
                        }
                    }
                    if (GameManager.Instance.BackpackData.SelfChequerCount + CurrNum <= GameManager.Instance.BackpackData.AllChequerCount)
                    {
                        buyNum = CurrNum;
                        // Nothing is deducted locally here. The diamond balance is only re-read in
                        // CallBackBuySuccess.
                        Dictionary<string, object> msg = new Dictionary<string, object>()
                        {
                            {"actionId" , "10005" },
                            {"shopId" , ItemId},
                            {"num" , CurrNum },
                        };
                        WebworkManager.GetInstance().SendMsg(msg);
                        // The tracking message is sent only while isSpendDiamond is false, and
                        // SetIsSpendDiamond is called right after it.
                        if (!GameManager.Instance.DeathRecordData.isSpendDiamond)
                        {
                            Dictionary<string, object> msg2 = new Dictionary<string, object>()
                            {
                                    {"actionId" , 11001 },
                                    {"playerId" , GameManager.Instance.playerId },
                                    {"pointType" , 4},
                                    {"parameter1" , "购买物品" },
                                    {"parameter2" , "" },
                            };
                            WebworkManager.GetInstance().SendMsg(msg2);
                            GameManager.Instance.DeathRecordData.SetIsSpendDiamond();

                        }
                        Debug.Log("购买消息");

                    }
                    else
                    {
                        GlobalEvent.DispatchEvent(UIEventType.RefreshShopTips, GameManager.Instance.GetLanguageByString("Prompt_10001"));
                    }
                }
                else
                {
                    GlobalEvent.DispatchEvent(UIEventType.RefreshShopTips, GameManager.Instance.GetLanguageByString("Prompt_10002"));
                }
            }
        }
    }
    /// <summary>
    /// Relies on ItemId still matching the request; the quantity used is the one sent with the
    /// request.
    /// </summary>
    public void CallBackBuySuccess()
    {
        // Carrier items go to the warehouse by ItemId and type. Everything else goes to the
        // backpack by ItemUUID.
        if (GameManager.Instance.WarehouseData.IsCarrier(ItemId))
        {
            GameManager.Instance.WarehouseData.AddItem(ItemId,itemType, buyNum, null);


        }
        else
        {
            GameManager.Instance.BackpackData.AddItem(ItemUUID, buyNum, false, null);

        }
        if (GameManager.Instance.shopData.ShopDic.ContainsKey(ItemId))
        {
            GameManager.Instance.shopData.ShopDic[ItemId] -= buyNum;
        }

        GlobalEvent.DispatchEvent(UIEventType.RefreshShopItem, false);
        // The cap is handled the same way as in the gold path: a full buy clears the page, and a
        // partial buy lowers NumMax.
        if (buyNum == NumMax)
        {
            InitPage();
        }
        else
        {
            NumMax -= buyNum;
        }
        // The callback itself changes no diamonds; it only displays the current value.
        allPriceText.text = GameManager.Instance.Diamond.ToString();

    }
    #endregion

    private void OnClickSub()
    {

        GameManager.Instance.ClickButtonSFX();
        // The quantity never goes below 1 through this button. At 1 the click is ignored.
        if (CurrNum <= 1)
        {
            return;
        }
        CurrNum--;

        Num.text = CurrNum.ToString();
        // Reaching 1 turns Sub and SubMin off. Any step down leaves Add and AddMax on.
        if (CurrNum == 1)
        {

            SubImage.sprite = BtnAtlas.GetSprite("Sub_OFF");
            SubMinImage.sprite = BtnAtlas.GetSprite("SubMin_OFF");
            AddImage.sprite = BtnAtlas.GetSprite("Add_ON");
            AddMaxImage.sprite = BtnAtlas.GetSprite("AddMax_ON");
        }
        else
        {
            AddImage.sprite = BtnAtlas.GetSprite("Add_ON");
            AddMaxImage.sprite = BtnAtlas.GetSprite("AddMax_ON");
            SubImage.sprite = BtnAtlas.GetSprite("Sub_ON");
            SubMinImage.sprite = BtnAtlas.GetSprite("SubMin_ON");
        }
        priceText.text = (CurrNum * price).ToString();
    }
    private void OnClickAdd()
    {

        GameManager.Instance.ClickButtonSFX();

        // The cap is tested by equality with NumMax. Reaching it turns Add and AddMax off.
        if (CurrNum == NumMax)
        {
            return;
        }
        CurrNum++;
        Num.text = CurrNum.ToString();
        if (CurrNum == NumMax)
        {
            AddImage.sprite = BtnAtlas.GetSprite("Add_OFF");
            AddMaxImage.sprite = BtnAtlas.GetSprite("AddMax_OFF");
            SubImage.sprite = BtnAtlas.GetSprite("Sub_ON");
            SubMinImage.sprite = BtnAtlas.GetSprite("SubMin_ON");
        }
        else
        {

            AddImage.sprite = BtnAtlas.GetSprite("Add_ON");
            AddMaxImage.sprite = BtnAtlas.GetSprite("AddMax_ON");
            SubImage.sprite = BtnAtlas.GetSprite("Sub_ON");
            SubMinImage.sprite = BtnAtlas.GetSprite("SubMin_ON");
        }
        priceText.text = (CurrNum * price).ToString();
    }
    private void OnClickSubMin()
    {

        GameManager.Instance.ClickButtonSFX();

        // Jumping to 1 always leaves the quantity off the cap unless NumMax is 1, so both Add
        // buttons are turned on.
        if (CurrNum <= 1)
        {
            return;
        }
        CurrNum = 1;
        Num.text = CurrNum.ToString();

        SubImage.sprite = BtnAtlas.GetSprite("Sub_OFF");
        SubMinImage.sprite = BtnAtlas.GetSprite("SubMin_OFF");
        AddImage.sprite = BtnAtlas.GetSprite("Add_ON");
        AddMaxImage.sprite = BtnAtlas.GetSprite("AddMax_ON");

        priceText.text = (CurrNum * price).ToString();
    }
    private void OnClickAddMax()
    {

        GameManager.Instance.ClickButtonSFX();
        if (CurrNum == NumMax)
        {
            return;
        }
        // Jumping to the cap turns Add and AddMax off and Sub and SubMin on.
        CurrNum = NumMax;
        Num.text = CurrNum.ToString();

        AddImage.sprite = BtnAtlas.GetSprite("Add_OFF");
        AddMaxImage.sprite = BtnAtlas.GetSprite("AddMax_OFF");
        SubImage.sprite = BtnAtlas.GetSprite("Sub_ON");
        SubMinImage.sprite = BtnAtlas.GetSprite("SubMin_ON");

        priceText.text = (CurrNum * price).ToString();
    }

    #region 出售

    private void OnClickSell()
    {

        GameManager.Instance.ClickButtonSFX();

        if (!GameManager.Instance.PlayerData.IsAlive)
        {
            GUIData.AddNotifyData_Attr(GameManager.Instance.GetLanguageByString("Notice_10010"), 3f, false);
            return;
        }
        if (string.IsNullOrEmpty(ItemUUID))
        {
            Debug.Log("没有选中目标");
            return;
        }
        if (CurrNum < 1)
        {
            return;
        }
        // The stock is counted by the part of ItemUUID before the first '_', so "1001_3" counts
        // "1001". Removal uses the full ItemUUID.
        if (GameManager.Instance.BackpackData.GetItemCount(ItemUUID.Split('_')[0]) >= CurrNum)
        {
            GameManager.Instance.BackpackData.RemoveItem(ItemUUID, CurrNum, false, true);
            // The price here is m_SellGold, set by InitData while the sell button was active.
            // Example: 4 × 15 adds 60 gold.
            GameManager.Instance.PlayerData.Gold += CurrNum * price;

            GlobalEvent.DispatchEvent(UIEventType.RefreshShopItem, true);
            // Selling the whole capped amount clears the page. A partial sale leaves NumMax
            // unchanged.
            if (CurrNum == NumMax)
            {
                InitPage();
            }
        }
    }
    #endregion

    #region 初始化

    public void InitData(ItemTableGenerate itemTable, string itemUUID,int maxCount,bool isSell=true,bool isGold = true)
    {

        ItemUUID = itemUUID;
        ItemId = itemTable.m_key;

        // Every selection starts at quantity 1, with the Sub buttons off and the Add buttons on.
        CurrNum = 1;

        itemType = itemTable.m_ItemType;
        if (nameText != null)
        {
            nameText.text = GameManager.Instance.GetLanguageByString(itemTable.m_Tid);
        }
        Icon.sprite = ItemAtlas.GetSprite(itemTable.m_Icon);
        if (SubImage != null)
        {
            SubImage.sprite = BtnAtlas.GetSprite("Sub_OFF");
        }
        if (SubMinImage != null)
        {
            SubMinImage.sprite = BtnAtlas.GetSprite("SubMin_OFF");
        }
        if (AddImage != null)
        {
            AddImage.sprite = BtnAtlas.GetSprite("Add_ON");
        }
        if (AddMaxImage != null)
        {
            AddMaxImage.sprite = BtnAtlas.GetSprite("AddMax_ON");
        }

        NumMax = maxCount;

        // buyGold is assigned only for type 402, and the drop amount must parse as an int. Any
        // other item shows the previous value in NumText.
        if (itemTable.m_ItemType == 402)
        {
            DropTableGenerate tabletDataDrop = DataGenerateManager<DropTableGenerate>.GetData(itemTable.m_UseNum);
            buyGold = int.Parse(tabletDataDrop.m_DropNum[0]);
        }
        if (Num != null)
        {
            Num.text = CurrNum.ToString();
        }
        if (NumText != null)
        {
            NumText.text = buyGold.ToString();
        }

        this.isSell = isSell;

        this.isGold = isGold;
        // Sell mode is read from SellBtn's active state, not from the isSell argument. In sell
        // mode allPriceText is left unchanged.
        if (SellBtn.gameObject.activeSelf)
        {
            MoneyImage.sprite = ShopAtlas.GetSprite("shopb");
            price = itemTable.m_SellGold;
            priceText.text = (CurrNum * price).ToString();

        }
        else
        {
            // The currency decides the icons, the unit price and which balance is shown.
            if (isGold)
            {
                MoneyImage.sprite = ShopAtlas.GetSprite("shopb");
                AllMoneyImage.sprite = ShopAtlas.GetSprite("shopb");
                price = itemTable.m_BuyGold;
                priceText.text = (CurrNum * price).ToString();
                allPriceText.text = GameManager.Instance.PlayerData.Gold.ToString();
            }
            else
            {
                MoneyImage.sprite = ShopAtlas.GetSprite("shopbgz");
                AllMoneyImage.sprite = ShopAtlas.GetSprite("shopbgz");
                price = itemTable.m_BuyDiamond;
                priceText.text = (CurrNum * price).ToString();
                allPriceText.text = GameManager.Instance.Diamond.ToString();
            }
        }
    }
    /// <summary>
    /// Resets the display and the quantity state to CurrNum 1 and NumMax 0. ItemUUID, ItemId and
    /// itemType keep the last item's values.
    /// </summary>
    public void InitPage()
    {
        if (SubImage != null)
        {
            SubImage.sprite = BtnAtlas.GetSprite("Sub_OFF");
        }
        if (SubMinImage != null)
        {
            SubMinImage.sprite = BtnAtlas.GetSprite("SubMin_OFF");
        }
        if (AddImage != null)
        {
            AddImage.sprite = BtnAtlas.GetSprite("Add_ON");
        }
        if (AddMaxImage != null)
        {
            AddMaxImage.sprite = BtnAtlas.GetSprite("AddMax_ON");
        }
        if (nameText != null)
        {
            nameText.text = "";
        }
        if (Num != null)
        {
           Num.text = 0.ToString();
        }
        if (NumText != null)
        {
            NumText.text = 0.ToString();
        }
        if (Icon != null)
        {
            Icon.sprite = ResourceManager.Load<Sprite>("Share_BG1");
        }
        if (priceText != null)
        {
            priceText.text = 0.ToString();
        }
        if (isGold)
        {
            MoneyImage.sprite = ShopAtlas.GetSprite("shopb");
        }
        else
        {
            MoneyImage.sprite = ShopAtlas.GetSprite("shopbgz");
        }

        CurrNum = 1;
        NumMax = 0;
        // The balance is refreshed only in buy mode, using the isSell and isGold values stored by
        // the last InitData.
        if (!isSell)
        {
            if (isGold)
            {

                allPriceText.text = GameManager.Instance.PlayerData.Gold.ToString();
            }
            else
            {
                allPriceText.text = GameManager.Instance.Diamond.ToString();
            }
        }
    }
    /// <summary>
    /// Switches which button is visible, and InitData reads that visibility when it picks the
    /// price. Buy mode shows the gold balance here; InitData replaces it with diamonds when isGold
    /// is false.
    /// </summary>
    public void InitPage(bool isSell)
    {
        if (isSell)
        {
            BuyBtn.gameObject.SetActive(false);
            SellBtn.gameObject.SetActive(true);
        }
        else
        {
            BuyBtn.gameObject.SetActive(true);
            SellBtn.gameObject.SetActive(false);
            allPriceText.text = GameManager.Instance.PlayerData.Gold.ToString();
        }
    }

    #endregion
}
