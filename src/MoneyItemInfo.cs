/*
 * Drives a diamond-for-gold purchase panel. InitData stores the selected item's id, type and
 * diamond price, and for item type 402 reads the gold amount from the item's drop table entry.
 * OnClickBuy checks stock and the diamond balance, then sends a purchase request through
 * WebworkManager. CallBackBuySuccess, called once that request succeeds, credits the stored gold
 * and refreshes the diamond total shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

public class MoneyItemInfo : MonoBehaviour
{

    public Text priceText;
    public Text allPriceText;
    public Text nameText;
    public Image Icon;
    public Text NumText;
    public Button BuyBtn;
    SpriteAtlas ItemAtlas;
    SpriteAtlas BtnAtlas;

    private int CurrNum = 1;
    private int price;

    /// <summary>
    /// Each Awake overwrites this, so only the most recently awakened panel is reachable through
    /// it.
    /// </summary>
    public static MoneyItemInfo Instance = null;

    string ItemUUID;
    string ItemId;
    int itemType;
    int buyGold;
    void Awake()
    {
        Instance = this;
        ItemAtlas = ResourceManager.Load<SpriteAtlas>("ItemIcon");
        BtnAtlas = ResourceManager.Load<SpriteAtlas>("WarehouseBtnIcon");
    }

    // Start is called before the first frame update
    void Start()
    {
        if (BuyBtn != null)
        {
            BuyBtn.onClick.AddListener(OnClickBuy);
        }
    }

    #region 购买

    private void OnClickBuy()
    {
        GameManager.Instance.ClickButtonSFX();

        if (string.IsNullOrEmpty(ItemUUID))
        {
            Debug.Log("没有选中目标");
            return;
        }
        // ItemId must be a key of ShopDic, because this lookup runs before the type 402 test. For
        // type 402 the stock count does not matter.
        if (GameManager.Instance.shopData.ShopDic[ItemId] >= CurrNum || itemType == 402)
        {
            // Nothing in this class changes CurrNum after InitData sets it to 1, so the cost
            // checked here is one unit price.
            if (GameManager.Instance.Diamond >= CurrNum * price)
            {
                // Only type 402 sends a request. Any other item with enough diamonds just gets the
                // Prompt_10001 tip.
                if(itemType == 402)
                {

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
                            {"parameter1" , "购买金币" },
                            {"parameter2" , "" },
                        };
                        WebworkManager.GetInstance().SendMsg(msg2);
                        GameManager.Instance.DeathRecordData.SetIsSpendDiamond();

                    }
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
    /// <summary>
    /// The gold is credited only here, not when the request is sent. buyGold is whatever the last
    /// InitData stored for a type 402 item.
    /// </summary>
    public void CallBackBuySuccess()
    {
        GameManager.Instance.PlayerData.Gold += buyGold;
        allPriceText.text = GameManager.Instance.Diamond.ToString();


    }
    #endregion

    #region 初始化

    public void InitData(ItemTableGenerate itemTable, string itemUUID, int maxCount)
    {

        ItemUUID = itemUUID;
        ItemId = itemTable.m_key;

        CurrNum = 1;

        itemType = itemTable.m_ItemType;

        Icon.sprite = ItemAtlas.GetSprite(itemTable.m_Icon);

        if (itemTable.m_ItemType == 402)
        {
            // The first drop amount is parsed as an int, so a non-numeric entry throws here.
            DropTableGenerate tabletDataDrop = DataGenerateManager<DropTableGenerate>.GetData(itemTable.m_UseNum);
            buyGold = int.Parse(tabletDataDrop.m_DropNum[0]);
        }
        if (NumText != null)
        {
            // buyGold is assigned only for type 402. Any other item shows the value left by an
            // earlier InitData, or 0 if none.
            NumText.text = buyGold.ToString();
        }
        if (nameText != null)
        {
            nameText.text = GameManager.Instance.GetLanguageByString(itemTable.m_Tid);
        }


        price = itemTable.m_BuyDiamond;
        // This is the total for the current quantity. With CurrNum reset to 1, it equals the unit
        // diamond price.
        priceText.text = (CurrNum * price).ToString();
        allPriceText.text = GameManager.Instance.Diamond.ToString();


    }
    /// <summary>
    /// This resets only the display. ItemUUID, ItemId and buyGold keep the last item's values.
    /// </summary>
    public void InitPage()
    {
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
        if (nameText != null)
        {
            nameText.text = "";
        }
        allPriceText.text = GameManager.Instance.Diamond.ToString();

    }

    #endregion
}
