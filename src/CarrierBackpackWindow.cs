/*
 * Shows the carrier's backpack contents as a scrolling list filtered by one of four goods
 * categories, with a volume bar, and lets the player remove a chosen quantity of the selected item
 * through a quantity popup. OnOpen loads the button atlas, subscribes to RefreshItemView, builds
 * the list and wires the buttons. Each category tab swaps the tab sprites and parents, then
 * dispatches RefreshItemView, which comes back through OnRefresh to rebuild the list and the
 * volume bar. Backpack and Delete open the popup only while CurrIconDrag is set, and CurGoodsItem
 * must already be set because ShowTips and Confirm read it. ExitAnim removes both global event
 * subscriptions.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;
using System.Collections;
using System.Collections.Generic;

public class CarrierBackpackWindow : UIWindowBase
{
    /// <summary>
    /// Pool of list rows: rows are reused on each rebuild, and any beyond the current item count
    /// are hidden rather than destroyed.
    /// </summary>
    List<GoodsItem> ItemList = new List<GoodsItem>();
    public int Index = -1;
    public string itemID = "";
    /// <summary>
    /// Currently selected category tab; it starts at Base to match BaseBtn, which OnOpen records as
    /// the highlighted tab.
    /// </summary>
    GoodsType OldGoodsType = GoodsType.Base;

    SpriteAtlas BtnAtlas;
    /// <summary>
    /// Only checked for being set; Backpack and Delete do nothing while it is unset.
    /// </summary>
    public WarehouseIconDrag CurrIconDrag;
    /// <summary>
    /// Set to true by the Backpack button and to false by the Delete button just before the popup
    /// opens.
    /// </summary>
    public bool IsToBackpack;

    /// <summary>
    /// The highlighted tab's Image and RectTransform, kept so the next tab switch can restore its
    /// OFF sprite and move it back under the "OFF" container.
    /// </summary>
    Image OldBtnImg;
    RectTransform OldBtnRectTransform;

    public GoodsItem CurGoodsItem;

    public CarrierType carrierType;

    /// <summary>
    /// Quantity chosen in the popup, kept between 1 and NumMax by the step buttons and
    /// OnValueChange; ShowTips sets NumMax to the stored count of the selected item.
    /// </summary>
    int CurrNum;
    int NumMax;

    public override void OnOpen()
    {
        // The atlas must be loaded before any handler swaps button sprites, because every
        // plus/minus and tab handler reads from it.
        BtnAtlas = ResourceManager.Load<SpriteAtlas>("WarehouseBtnIcon");
        OldBtnImg = GetImage("BaseBtn");
        OldBtnRectTransform = GetRectTransform("BaseBtn");
        // Paired with the RemoveEvent in ExitAnim; tab clicks dispatch this event to rebuild the
        // list through OnRefresh.
        GlobalEvent.AddEvent(UIEventType.RefreshItemView, OnRefresh);
        GetInputField("Num").keyboardType = TouchScreenKeyboardType.NumberPad;
        InitGoodsItem();
        UpdataVolume();
        InitEvent();
        Translate();
    }

    private void Translate()
    {
        GetText("Title").text = GameManager.Instance.GetLanguageByString("Warehouse_10005");
        GetText("TipsTitle").text = GameManager.Instance.GetLanguageByString("Warehouse_10002");
        GetText("CancleText").text = GameManager.Instance.GetLanguageByString("Warehouse_10003");
        GetText("ConfirmText").text = GameManager.Instance.GetLanguageByString("Warehouse_10004");
        GetText("BaseText").text = GameManager.Instance.GetLanguageByString("Backpack_10005");
        GetText("FoodText").text = GameManager.Instance.GetLanguageByString("Backpack_10006");
        GetText("EweaponlText").text = GameManager.Instance.GetLanguageByString("Backpack_10007");
        GetText("EquiplText").text = GameManager.Instance.GetLanguageByString("Backpack_10008");
    }


    void UpdataVolume()
    {
        GetText("Volume").text = string.Format("{0} / {1}", GameManager.Instance.carrierData.CurSelfChequerCount,
            GameManager.Instance.carrierData.CurCarrierBackpackCount);
        // The fill is used cells over capacity, computed as a float: 12 of 40 gives 0.3. A
        // capacity of 0 gives Infinity or NaN instead of an exception.
        GetImage("BarAmount").fillAmount = GameManager.Instance.carrierData.CurSelfChequerCount / 
            (float)GameManager.Instance.carrierData.CurCarrierBackpackCount;
    }

    /// <summary>
    /// Hides every pooled row, then for each item of the current category either reuses row i or
    /// creates a new row from the GoodsInfo template under Content. With 5 pooled rows and 3 items,
    /// rows 0–2 are re-initialised and shown, and rows 3–4 stay hidden.
    /// </summary>
    void InitGoodsItem()
    {
        HideGoodsItem();
        List<GoodItem> list = GameManager.Instance.carrierData.GetItemListByType((int)OldGoodsType);

        for (int i = 0; i < list.Count; i++)
        {
            // i + 1 > Count means no pooled row exists yet at index i.
            if (i + 1 > ItemList.Count)
            {
                GameObject obj = GameObjectManager.CreateGameObject(GetGameObject("GoodsInfo"), GetGameObject("Content"));
                obj.GetComponent<RectTransform>().localScale = Vector3.one;
                GoodsItem item = obj.GetComponent<GoodsItem>();
                item.Init(list[i], GetScrollRect("ScrollView"),false, null);
                ItemList.Add(item);
            }
            else
            {
                ItemList[i].gameObject.SetActive(true);
                ItemList[i].Init(list[i], GetScrollRect("ScrollView"), false, null);
            }
        }
        // Both callers run UpdataVolume right after this, and it rewrites the same text in its
        // spaced "{0} / {1}" form.
        GetText("Volume").text = string.Format("{0}/{1}", GameManager.Instance.carrierData.CurSelfChequerCount,
            GameManager.Instance.carrierData.CurCarrierBackpackCount);
    }

    private void HideGoodsItem()
    {
        for (int i = 0; i < ItemList.Count; i++)
        {
            ItemList[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 初始化需要监听的事件
    /// </summary>
    private void InitEvent()
    {
        AddOnClickListener("CloseBtn", OnCloseClick);
        AddOnClickListener("BaseBtn", OnBaseBtnClick);
        AddOnClickListener("FoodBtn", OnFoodBtnClick);
        AddOnClickListener("EweaponlBtn", OnEweaponlBtnClick);
        AddOnClickListener("EquiplBtn", OnEquiplBtnClick);

        AddOnClickListener("Sub", OnClickSub);
        AddOnClickListener("SubMin", OnClickSubMin);
        AddOnClickListener("Add", OnClickAdd);
        AddOnClickListener("AddMax", OnClickAddMax);
        AddOnClickListener("Cancle", OnClickCancle);
        AddOnClickListener("Confirm", OnClickConfirm);

        AddOnClickListener("Backpack", OnClickBackpack);
        AddOnClickListener("Delete", OnClickDelete);

        GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI);
    }

    /// <summary>
    /// Global CloseGameUI handler; it closes this window with its exit animation and destroys it
    /// once closing completes.
    /// </summary>
    private void CloseGameUI(params object[] args)
    {
        UIManager.CloseUIWindow(this, true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }

    /// <summary>
    /// 关闭按键点击触发
    /// </summary>
    private void OnCloseClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.CloseWindowSFX();
        GameManager.Instance.Begin = true;
        UIManager.CloseUIWindow(this, true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }

    /// <summary>
    /// The four tab handlers share one pattern. Nothing happens if the tab is already active.
    /// Otherwise the switch picks the OFF sprite for the previously active tab, the clicked tab
    /// gets its ON sprite, the old tab moves under "OFF" and the new one under "ON", OldGoodsType
    /// is updated, and RefreshItemView rebuilds the list for the new category.
    /// </summary>
    private void OnBaseBtnClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        if (OldGoodsType != GoodsType.Base)
        {
            string name = "";
            switch (OldGoodsType)
            {
                case GoodsType.Equip:
                    name = "Equipl_OFF";
                    break;
                case GoodsType.Weapon:
                    name = "Eweaponl_OFF";
                    break;
                case GoodsType.Food:
                    name = "Food_OFF";
                    break;
                case GoodsType.Base:
                    break;
                default:
                    break;
            }
            OldBtnImg.sprite = BtnAtlas.GetSprite(name);
            OldBtnImg = GetImage("BaseBtn");
            OldBtnImg.sprite = BtnAtlas.GetSprite("Base_ON");

            // The stored references are swapped between the two reparent steps so the old tab
            // leaves "ON" before the new tab enters it.
            OldBtnRectTransform.parent = GetRectTransform("OFF");
            OldBtnRectTransform = GetRectTransform("BaseBtn");
            OldBtnRectTransform.parent = GetRectTransform("ON");
            OldGoodsType = GoodsType.Base;
            GlobalEvent.DispatchEvent(UIEventType.RefreshItemView);
        }
    }

    private void OnFoodBtnClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        if (OldGoodsType != GoodsType.Food)
        {
            string name = "";
            switch (OldGoodsType)
            {
                case GoodsType.Equip:
                    name = "Equipl_OFF";
                    break;
                case GoodsType.Weapon:
                    name = "Eweaponl_OFF";
                    break;
                case GoodsType.Food:
                    break;
                case GoodsType.Base:
                    name = "Base_OFF";
                    break;
                default:
                    break;
            }
            OldBtnImg.sprite = BtnAtlas.GetSprite(name);
            OldBtnImg = GetImage("FoodBtn");
            OldBtnImg.sprite = BtnAtlas.GetSprite("Food_ON");

            OldBtnRectTransform.parent = GetRectTransform("OFF");
            OldBtnRectTransform = GetRectTransform("FoodBtn");
            OldBtnRectTransform.parent = GetRectTransform("ON");
            OldGoodsType = GoodsType.Food;
            GlobalEvent.DispatchEvent(UIEventType.RefreshItemView);
        }
    }

    private void OnEweaponlBtnClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        if (OldGoodsType != GoodsType.Weapon)
        {
            string name = "";
            switch (OldGoodsType)
            {
                case GoodsType.Equip:
                    name = "Equipl_OFF";
                    break;
                case GoodsType.Weapon:
                    break;
                case GoodsType.Food:
                    name = "Food_OFF";
                    break;
                case GoodsType.Base:
                    name = "Base_OFF";
                    break;
                default:
                    break;
            }
            OldBtnImg.sprite = BtnAtlas.GetSprite(name);
            OldBtnImg = GetImage("EweaponlBtn");
            OldBtnImg.sprite = BtnAtlas.GetSprite("Eweaponl_ON");

            OldBtnRectTransform.parent = GetRectTransform("OFF");
            OldBtnRectTransform = GetRectTransform("EweaponlBtn");
            OldBtnRectTransform.parent = GetRectTransform("ON");
            OldGoodsType = GoodsType.Weapon;
            GlobalEvent.DispatchEvent(UIEventType.RefreshItemView);
        }
    }

    private void OnEquiplBtnClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        if (OldGoodsType != GoodsType.Equip)
        {
            string name = "";
            switch (OldGoodsType)
            {
                case GoodsType.Equip:
                    break;
                case GoodsType.Weapon:
                    name = "Eweaponl_OFF";
                    break;
                case GoodsType.Food:
                    name = "Food_OFF";
                    break;
                case GoodsType.Base:
                    name = "Base_OFF";
                    break;
                default:
                    break;
            }
            OldBtnImg.sprite = BtnAtlas.GetSprite(name);
            OldBtnImg = GetImage("EquiplBtn");
            OldBtnImg.sprite = BtnAtlas.GetSprite("Equipl_ON");

            OldBtnRectTransform.parent = GetRectTransform("OFF");
            OldBtnRectTransform = GetRectTransform("EquiplBtn");
            OldBtnRectTransform.parent = GetRectTransform("ON");
            OldGoodsType = GoodsType.Equip;
            GlobalEvent.DispatchEvent(UIEventType.RefreshItemView);
        }
    }

    /// <summary>
    /// Opens the quantity popup, marking it as opened from the Backpack button.
    /// </summary>
    private void OnClickBackpack(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        if (CurrIconDrag)
        {
            IsToBackpack = true;
            ShowTips();
        }
    }

    /// <summary>
    /// Opens the quantity popup, marking it as opened from the Delete button.
    /// </summary>
    private void OnClickDelete(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        if (CurrIconDrag)
        {
            IsToBackpack = false;
            ShowTips();
        }
    }

    /// <summary>
    /// Jumps straight to 1, greys out both minus buttons and re-enables both plus buttons.
    /// </summary>
    private void OnClickSubMin(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        if (CurrNum == 1)
            return;
        CurrNum = 1;
        GetInputField("Num").text = CurrNum.ToString();
        GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_OFF");
        GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_OFF");
        GetImage("Add").sprite = BtnAtlas.GetSprite("Add_ON");
        GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_ON");
    }

    /// <summary>
    /// Jumps straight to NumMax, greys out both plus buttons and re-enables both minus buttons.
    /// </summary>
    private void OnClickAddMax(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        if (CurrNum == NumMax)
            return;
        CurrNum = NumMax;
        GetInputField("Num").text = CurrNum.ToString();
        GetImage("Add").sprite = BtnAtlas.GetSprite("Add_OFF");
        GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_OFF");
        GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_ON");
        GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_ON");
    }

    /// <summary>
    /// Steps down and stops at 1. With NumMax 5, going from 3 to 2 leaves all four buttons on, and
    /// going from 2 to 1 greys out the minus buttons.
    /// </summary>
    private void OnClickSub(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        if (CurrNum == 1)
            return;
        CurrNum--;
        GetInputField("Num").text = CurrNum.ToString();
        if (CurrNum == 1)
        {
            GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_OFF");
            GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_OFF");
            GetImage("Add").sprite = BtnAtlas.GetSprite("Add_ON");
            GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_ON");
        }
        else
        {
            GetImage("Add").sprite = BtnAtlas.GetSprite("Add_ON");
            GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_ON");
            GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_ON");
            GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_ON");
        }
    }

    /// <summary>
    /// Mirror of OnClickSub. It stops at NumMax and greys out the plus buttons when the count
    /// reaches NumMax.
    /// </summary>
    private void OnClickAdd(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        if (CurrNum == NumMax)
            return;
        CurrNum++;
        GetInputField("Num").text = CurrNum.ToString();
        if (CurrNum == NumMax)
        {
            GetImage("Add").sprite = BtnAtlas.GetSprite("Add_OFF");
            GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_OFF");
            GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_ON");
            GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_ON");
        }
        else
        {
            GetImage("Add").sprite = BtnAtlas.GetSprite("Add_ON");
            GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_ON");
            GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_ON");
            GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_ON");
        }
    }

    private void OnClickCancle(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        HideTips();
    }

    /// <summary>
    /// The quantity is parsed again from the field text rather than taken from CurrNum, so
    /// non-numeric text makes int.Parse throw. Food and Base items are removed directly. Equip and
    /// Weapon items are removed only when their equip table row has m_IsDiscard equal to 1. The
    /// popup is hidden after either outcome.
    /// </summary>
    private void OnClickConfirm(InputUIOnClickEvent e)
    {
        AudioPlayManager.PlaySFX2D(DataGenerateManager<SoundTableGenerate>.GetData("Sou20307").m_Resource, 1F);
        if (int.Parse(GetInputField("Num").text) > 0)
        {
            GoodsType t = (GoodsType)CurGoodsItem.Item.goodsType;
            switch (t)
            {
                case GoodsType.Food:
                case GoodsType.Base:
                    GameManager.Instance.carrierData.RemoveItem(CurGoodsItem.Item.goodsId,
                        int.Parse(GetInputField("Num").text), carrierType);
                    break;
                case GoodsType.Equip:
                case GoodsType.Weapon:
                    EquipTableGenerate equipTable = DataGenerateManager<EquipTableGenerate>.
                    GetData(CurGoodsItem.Item.goodsId.Split('_')[0]);
                    if (equipTable.m_IsDiscard == 1)
                    {
                        GameManager.Instance.carrierData.RemoveItem(CurGoodsItem.Item.goodsId,
                        int.Parse(GetInputField("Num").text), carrierType);
                    }
                    break;
                default:
                    break;
            }
        }
        HideTips();
    }

    /// <summary>
    /// Input-field change handler that clamps the typed value. When NumMax is 1, it forces "1" and
    /// greys out all four buttons. Otherwise, with NumMax 5, "9" becomes "5", "0" becomes "1", and
    /// "3" sets CurrNum to 3. Unparsable or empty text leaves value at 0 and falls into the
    /// reset-to-1 branch.
    /// </summary>
    public void OnValueChange()
    {
        if (NumMax == 1)
        {
            GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_OFF");
            GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_OFF");
            GetImage("Add").sprite = BtnAtlas.GetSprite("Add_OFF");
            GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_OFF");
            GetInputField("Num").text = "1";
            CurrNum = 1;
            return;
        }
        int value;
        int.TryParse(GetInputField("Num").text, out value);
        if (value >= NumMax)
        {
            GetInputField("Num").text = NumMax.ToString();
            CurrNum = NumMax;
            GetImage("Add").sprite = BtnAtlas.GetSprite("Add_OFF");
            GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_OFF");
            GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_ON");
            GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_ON");
            Debug.Log("数量过多");
        }
        else if (value <= 1)
        {
            GetInputField("Num").text = "1";
            CurrNum = 1;
            GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_OFF");
            GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_OFF");
            GetImage("Add").sprite = BtnAtlas.GetSprite("Add_ON");
            GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_ON");
        }
        else
        {
            // This parse succeeds because TryParse already produced a value between 2 and NumMax −
            // 1.
            CurrNum = int.Parse(GetInputField("Num").text);
            GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_ON");
            GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_ON");
            GetImage("Add").sprite = BtnAtlas.GetSprite("Add_ON");
            GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_ON");
        }
    }

    /// <summary>
    /// Fills the popup's name and description from the localisation keys in the selected item's
    /// table row.
    /// </summary>
    public void UpdateInfo()
    {
        GetText("IconName").text = GameManager.Instance.GetLanguageByString(CurGoodsItem.ItemTable.m_Tid);

        GetText("Des").text = GameManager.Instance.GetLanguageByString(CurGoodsItem.ItemTable.m_DesId);
    }

    /// <summary>
    /// Resets the popup to quantity 1 with the minus buttons greyed out. NumMax becomes the stored
    /// count of the item found by the goodsId prefix; if that count is 1, the plus buttons are
    /// greyed out as well. The popup then scales from its current scale to one over 0.25 s.
    /// </summary>
    public void ShowTips()
    {
        CurrNum = 1;
        GetInputField("Num").text = "1";
        GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_OFF");
        GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_OFF");
        GetImage("Add").sprite = BtnAtlas.GetSprite("Add_ON");
        GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_ON");
        NumMax = GameManager.Instance.carrierData.GetItem(CurGoodsItem.Item.goodsId.Split('_')[0]).goodsCount;
        if (NumMax == 1)
        {
            GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_OFF");
            GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_OFF");
            GetImage("Add").sprite = BtnAtlas.GetSprite("Add_OFF");
            GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_OFF");
        }
        GetGameObject("Tips").SetActive(true);

        AnimSystem.Scale(GetGameObject("Tips"), GetRectTransform("Tips").localScale, Vector3.one, 0.25f, InterpType.Default);
    }

    /// <summary>
    /// The popup is deactivated only in the callback after it shrinks to zero, so a later ShowTips
    /// grows it again from zero.
    /// </summary>
    private void HideTips()
    {
        AnimSystem.Scale(GetGameObject("Tips"), GetRectTransform("Tips").localScale, Vector3.zero, 0.25f,
            InterpType.Default, callBack: (obj) => 
            {
                GetGameObject("Tips").SetActive(false);
            });
    }

    public void OnRefresh(params object[] args)
    {
        InitGoodsItem();
        UpdataVolume();
    }

    /// <summary>
    /// Runs the base enter animation as its own coroutine and then waits for the end of the frame.
    /// </summary>
    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Both global events are removed before the base exit animation starts, so a RefreshItemView
    /// or CloseGameUI raised while closing no longer reaches this window.
    /// </summary>
    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        GlobalEvent.RemoveEvent(UIEventType.RefreshItemView, OnRefresh);
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        GameManager.Instance.Begin = true;
        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }
}
