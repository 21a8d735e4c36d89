/*
 * Shows the warehouse contents under one of four category tabs and lets the player pick an item,
 * choose a quantity in a "Tips" popup, and then move it to the backpack or delete it. OnOpen loads
 * the sprite atlases and calls InitItem, which copies the current tab's dictionary into tempDic
 * and creates one tile per stack. A tab click swaps the button highlight and dispatches
 * RefreshItemView; the OnRefresh handler destroys the tiles and rebuilds them for the new tab. The
 * Backpack and Delete buttons set IsToBackpack and open the popup; Confirm passes itemID and the
 * chosen count to WarehouseData.RemoveItem. Novice-guide steps Task00612 to Task00614 show and
 * hide overlays and are advanced through NextGuide.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using TouchScreenKeyboardType = UnityEngine.TouchScreenKeyboardType;

/// <summary>
/// A UI window built on UIWindowBase. It reaches its child widgets through string-keyed helpers
/// such as GetText, GetImage and GetGameObject, so renaming a child object in the prefab breaks the
/// matching lookup.
/// </summary>
public class WarehouseWindow : UIWindowBase
{
    /// <summary>
    /// BtnAtlas holds the tab and quantity-button sprites, picked by names such as "Base_ON" or
    /// "Add_OFF". ItemAtlas holds item icons. Both are loaded in OnOpen, before any tile or sprite
    /// swap needs them.
    /// </summary>
    private UnityEngine.U2D.SpriteAtlas BtnAtlas;
    private UnityEngine.U2D.SpriteAtlas ItemAtlas;
    /// <summary>
    /// Index and itemID together mark the selected tile: the storage key and the position of its
    /// stack. The defaults -1 and "" match no tile. CreateItem compares against them to restore the
    /// selection after a rebuild, and ShowTips and Confirm use itemID as the key.
    /// </summary>
    public int Index = -1;
    public string itemID = "";

    /// <summary>
    /// The selected tile. OnClickBackpack and OnClickDelete do nothing while it is null or
    /// destroyed. OnClickConfirm, UpdateInfo and OnClickItem read its ItemInfo without checking it.
    /// </summary>
    public WarehouseIconDrag CurrIconDrag;

    /// <summary>
    /// True when the popup was opened by the Backpack button and false when it was opened by
    /// Delete. It is passed to RemoveItem, and it also chooses the confirm sound.
    /// </summary>
    public bool IsToBackpack;
    /// <summary>
    /// The most recently created tile. CreateItem clones it to make the next tile. OnRefresh sets
    /// it to null so that the first tile of a rebuild comes from the prefab again.
    /// </summary>
    private GameObject ItemOriginal;

    /// <summary>
    /// The four tabs. BaseBtn is the first member, so a fresh OldBtnType is BaseBtn, which matches
    /// the button highlighted in OnOpen.
    /// </summary>
    private enum BtnType
    {
        BaseBtn,
        FoodBtn,
        EweaponlBtn,
        EquiplBtn
    }

    /// <summary>
    /// The active tab. The fields below hold that tab's button Image and RectTransform, so the next
    /// tab switch can turn it back to its _OFF sprite and reparent it.
    /// </summary>
    private BtnType OldBtnType;
    private Image OldBtnImg;
    private RectTransform OldBtnRectTransform;
    /// <summary>
    /// CurrNum is the quantity shown in the "Num" field and is kept between 1 and NumMax. NumMax is
    /// set by ShowTips from the stored count of the selected item.
    /// </summary>
    private int CurrNum;
    private int NumMax;

    /// <summary>
    /// A key-to-count copy of the current tab's items, rebuilt by InitItem. UpdateInfo checks it to
    /// decide whether the selected key still exists.
    /// </summary>
    private Dictionary<string, int> tempDic = new Dictionary<string, int>();
    /// <summary>
    /// The tiles created during the current build. It is cleared at the start of each InitItem.
    /// </summary>
    private List<WarehouseIconDrag> drags = new List<WarehouseIconDrag>();

    public GameObject GuideBG;

    public GameObject Guide;

    /// <summary>
    /// The tip text shown by the guide. Its parent GameObject is the bubble that the guide steps
    /// show and hide.
    /// </summary>
    public Text TipContent;

    /// <summary>
    /// ListGuide is the guide table row for the current step. fGuide is the player's guide
    /// progress, whose CurGuideID decides which step's actions run.
    /// </summary>
    ListGuildGenerate ListGuide;

    FGuideData fGuide;

    /// <summary>
    /// Order matters here. The atlases must load before InitItem creates tiles, and OldBtnImg and
    /// OldBtnRectTransform point at BaseBtn because OldBtnType starts as BaseBtn. The
    /// RefreshItemView handler added here is removed in ExitAnim.
    /// </summary>
    public override void OnOpen()
    {
        this.BtnAtlas = ResourceManager.Load<UnityEngine.U2D.SpriteAtlas>("WarehouseBtnIcon");
        this.ItemAtlas = ResourceManager.Load<UnityEngine.U2D.SpriteAtlas>("ItemIcon");
        
        OldBtnImg = GetImage("BaseBtn");
        OldBtnRectTransform = GetRectTransform("BaseBtn");

        GlobalEvent.AddEvent(UIEventType.RefreshItemView, OnRefresh);

        // Asks for a numeric keypad on touch devices. It does not stop other text from reaching
        // OnValueChange.
        GetInputField("Num").keyboardType = TouchScreenKeyboardType.NumberPad;

        InitItem();
        UpdataVolume();
        InitEvent();
        Translate();
    }

    /// <summary>
    /// Fills the static labels with localized strings by key. The tab labels reuse the backpack's
    /// language keys.
    /// </summary>
    private void Translate() {
        GetText("Title").text  = GameManager.Instance.GetLanguageByString("Warehouse_10001");
        GetText("TipsTitle").text  = GameManager.Instance.GetLanguageByString("Warehouse_10002");
        GetText("CancleText").text  = GameManager.Instance.GetLanguageByString("Warehouse_10003");
        GetText("ConfirmText").text  = GameManager.Instance.GetLanguageByString("Warehouse_10004");
        GetText("BaseText").text   = GameManager.Instance.GetLanguageByString("Backpack_10005");
        GetText("FoodText").text   = GameManager.Instance.GetLanguageByString("Backpack_10006");
        GetText("EweaponlText").text   = GameManager.Instance.GetLanguageByString("Backpack_10007");
        GetText("EquiplText").text     = GameManager.Instance.GetLanguageByString("Backpack_10008");
    }

    /// <summary>
    /// Shows used over total slots and the fill ratio. The float cast avoids integer division. For
    /// example, 12 used of 40 gives "12 / 40" and a fillAmount of 0.3.
    /// </summary>
    private void UpdataVolume()
    {
        GetText("Volume").text = $"{GameManager.Instance.WarehouseData.UseGirdNum} / {GameManager.Instance.WarehouseData.GirdNum}";
        GetImage("BarAmount").fillAmount = (float)GameManager.Instance.WarehouseData.UseGirdNum / GameManager.Instance.WarehouseData.GirdNum;
    }

    private void InitItem()
    {
        // Each red dot is switched on when the category's new-item flag is set. Only the matching
        // tab click switches the dot off and clears the flag.
        if (GameManager.Instance.WarehouseData.B_Base)
        {
            GetGameObject("BaseDian").SetActive(true);
        }

        if (GameManager.Instance.WarehouseData.B_Food)
        {
            GetGameObject("FoodDian").SetActive(true);
        }

        if (GameManager.Instance.WarehouseData.B_Equip)
        {
            GetGameObject("EquiplDian").SetActive(true);
        }

        if (GameManager.Instance.WarehouseData.B_Ewrapon)
        {
            GetGameObject("EweaponlDian").SetActive(true);
        }

        // The dictionary is cleared before refilling. Equipment and weapon entries hold objects,
        // so their goodsCount is copied; base and food entries are plain counts.
        tempDic.Clear();
        switch (OldBtnType)
        {
            case BtnType.BaseBtn:
                foreach (var item in GameManager.Instance.WarehouseData.BaseItems)
                {
                    tempDic.Add(item.Key, item.Value);
                }

                break;
            case BtnType.EquiplBtn:
                foreach (var item in GameManager.Instance.WarehouseData.EquiplItems)
                {
                    tempDic.Add(item.Key, item.Value.goodsCount);
                }

                break;
            case BtnType.EweaponlBtn:
                foreach (var item in GameManager.Instance.WarehouseData.EwraponlItems)
                {
                    tempDic.Add(item.Key, item.Value.goodsCount);
                }

                break;
            case BtnType.FoodBtn:
                foreach (var item in GameManager.Instance.WarehouseData.FoodItems)
                {
                    tempDic.Add(item.Key, item.Value);
                }

                break;
        }

        drags.Clear();
        // A key containing an underscore is split on each "_" and the part before the first one is
        // the table id. Such a key always gets a single tile at index 0 that holds its whole
        // count.
        foreach (var id in tempDic.Keys)
        {
            string[] str = Regex.Split(id, "_");
            if (str.Length > 1)
            {
                ItemTableGenerate itemInfo = DataGenerateManager<ItemTableGenerate>.GetData(str[0]);
                int num = tempDic[id];
                this.CreateItem(itemInfo, num, id, 0);
            }
            else
            {
                // Any other key is split into stacks of m_StackMax. For a count of 25 with
                // m_StackMax 10, the loop makes tiles of 10 (index 0) and 10 (index 1), and the
                // remainder branch adds 5 at index 2. A count of 20 gives only two full tiles.
                ItemTableGenerate itemInfo = DataGenerateManager<ItemTableGenerate>.GetData(id);
                int num = tempDic[id];
                int index = 0;
                for (; index < num / itemInfo.m_StackMax; index++)
                {
                    this.CreateItem(itemInfo, itemInfo.m_StackMax, id, index);
                }

                if (num % itemInfo.m_StackMax > 0)
                {
                    this.CreateItem(itemInfo, num % itemInfo.m_StackMax, id, index);
                }
            }
        }
    }

    /// <summary>
    /// Creates one tile under "Content", gives it its key, stack index, icon and count text, and
    /// adds it to drags. The first tile comes from the "WarehouseInfo" prefab, and each later one
    /// is cloned from the previous tile. localScale is reset to one each time.
    /// </summary>
    private void CreateItem(ItemTableGenerate itemInfo, int num, string id, int index)
    {
        if (!this.ItemOriginal)
        {
            this.ItemOriginal = GameObjectManager.CreateGameObject("WarehouseInfo", GetGameObject("Content"));
            this.ItemOriginal.GetComponent<RectTransform>().localScale = Vector3.one;
        }
        else
        {
            this.ItemOriginal = Object.Instantiate(this.ItemOriginal, GetRectTransform("Content"));
            this.ItemOriginal.GetComponent<RectTransform>().localScale = Vector3.one;
        }

        var drag = this.ItemOriginal.GetComponent<WarehouseIconDrag>();
        drag.id = id;
        drag.Index = index;

        // Restores the highlight when the tile's key and stack index match the remembered
        // selection. Every other tile has its BG hidden, so at most one tile ends up highlighted
        // per build.
        if (this.itemID == id && this.Index == index)
        {
            this.CurrIconDrag = drag;
            this.CurrIconDrag.BG.SetActive(true);
        }
        else
        {
            drag.BG.SetActive(false);
        }
        // For keys that boxData.isCase accepts, a seasonal icon variant is used.
        // SpriteAtlas.GetSprite takes a name, so m_Icon + 1 appends "1" to the icon name.
        // Halloween is checked first and wins if both season flags are set.
        if (GameManager.Instance.boxData.isCase(id)) {
        if (GameManager.Instance.isHalloween){
        drag.Init(this, this.ItemAtlas.GetSprite(itemInfo.m_Icon + 1), num.ToString(), itemInfo, GetScrollRect("ScrollView"), id);
        }else if(GameManager.Instance.isChristmas){
            drag.Init(this, this.ItemAtlas.GetSprite(itemInfo.m_Icon + 2), num.ToString(), itemInfo, GetScrollRect("ScrollView"), id);
        }else{
        drag.Init(this, this.ItemAtlas.GetSprite(itemInfo.m_Icon), num.ToString(), itemInfo, GetScrollRect("ScrollView"), id);
        }
        }
        else  {
        drag.Init(this, this.ItemAtlas.GetSprite(itemInfo.m_Icon), num.ToString(), itemInfo, GetScrollRect("ScrollView"), id);
        }
        drags.Add(drag);
    }

    /// <summary>
    /// Binds every button by its child name. The guide and CloseGameUI events are removed again in
    /// ExitAnim.
    /// </summary>
    private void InitEvent()
    {
        AddOnClickListener("Close", OnCloseClick);
        AddOnClickListener("Upgrade", OnUpgradeClick);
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

        GlobalEvent.AddEvent(GuideWindowName.WarehouseWindow, GuideWarehouse);
        GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI);
    }

    /// <summary>
    /// Closes the window and destroys it in the close callback, so the destroy happens only once
    /// the close has run.
    /// </summary>
    private void CloseGameUI(params object[] args)
    {
        UIManager.CloseUIWindow(this, true, (UI, objs) => { UIManager.DestroyUI(this); });
    }

    /// <summary>
    /// A dead player gets a notice instead of the upgrade window.
    /// </summary>
    private void OnUpgradeClick(InputUIOnClickEvent e)
    {
        if (!GameManager.Instance.PlayerData.IsAlive)
        {
            GUIData.AddNotifyData_Attr(GameManager.Instance.GetLanguageByString("Notice_10010"));
            return;
        }

        UIManager.OpenUIWindow<WarehouseUpgradeWindow>();
    }

    #region 界面点击事件

    /// <summary>
    /// 关闭界面
    /// </summary>
    /// <param name="e"></param>
    private void OnCloseClick(InputUIOnClickEvent e)
    {
        // Begin is set to true before the close. If the novice guide is unfinished and its current
        // step is Task00614, that step is advanced before the window closes.
        GameManager.Instance.CloseWindowSFX();
        GameManager.Instance.Begin = true;
        if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
        {
            fGuide = GameManager.Instance.GuideData.Task;
            if (fGuide != null && fGuide.CurGuideID == "Task00614")
            {
                NextGuide(fGuide);
            }
        }
        UIManager.CloseUIWindow(this, true, (UI, objs) => { UIManager.DestroyUI(this); });
    }

    /// <summary>
    /// 点击基础栏
    /// </summary>
    /// <param name="e"></param>
    private void OnBaseBtnClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        // Opening the tab clears its new-item flag and dot. BlinkWarehous is dispatched so other
        // listeners can react to the changed flag.
        if (GameManager.Instance.WarehouseData.B_Base)
        {
            GetGameObject("BaseDian").SetActive(false);
            GameManager.Instance.WarehouseData.B_Base = false;
            GlobalEvent.DispatchEvent(UIEventType.BlinkWarehous);
        }

        // Clicking the tab that is already active does nothing beyond the flag clearing above.
        if (OldBtnType != BtnType.BaseBtn)
        {
            string OldBtnImgName = "";
            switch (OldBtnType)
            {
                case BtnType.EquiplBtn:
                    OldBtnImgName = "Equipl_OFF";
                    break;
                case BtnType.EweaponlBtn:
                    OldBtnImgName = "Eweaponl_OFF";
                    break;
                case BtnType.FoodBtn:
                    OldBtnImgName = "Food_OFF";
                    break;
            }

            // The previous tab's button gets its _OFF sprite. The switch has no case for this
            // tab's own type because that path cannot reach here.
            this.OldBtnImg.sprite = this.BtnAtlas.GetSprite(OldBtnImgName);
            this.OldBtnImg = GetImage("BaseBtn");
            this.OldBtnImg.sprite = this.BtnAtlas.GetSprite("Base_ON");

            // The old button is parented under "OFF" before OldBtnRectTransform is reassigned. The
            // new button then moves under "ON".
            this.OldBtnRectTransform.parent = GetRectTransform("OFF");
            this.OldBtnRectTransform = GetRectTransform("BaseBtn");
            this.OldBtnRectTransform.parent = GetRectTransform("ON");

            this.OldBtnType = BtnType.BaseBtn;

            // Dispatched only after OldBtnType is updated, because OnRefresh rebuilds the grid
            // from OldBtnType.
            GlobalEvent.DispatchEvent(UIEventType.RefreshItemView);
        }
    }

    /// <summary>
    /// 点击食物栏
    /// </summary>
    /// <param name="e"></param>
    private void OnFoodBtnClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        if (GameManager.Instance.WarehouseData.B_Food)
        {
            GetGameObject("FoodDian").SetActive(false);
            GameManager.Instance.WarehouseData.B_Food = false;
            GlobalEvent.DispatchEvent(UIEventType.BlinkWarehous);
        }

        // Same switch as the base tab: clear the flag, swap the sprites and parents, then refresh
        // for the food tab.
        if (OldBtnType != BtnType.FoodBtn)
        {
            string OldBtnImgName = "";
            switch (OldBtnType)
            {
                case BtnType.EquiplBtn:
                    OldBtnImgName = "Equipl_OFF";
                    break;
                case BtnType.EweaponlBtn:
                    OldBtnImgName = "Eweaponl_OFF";
                    break;
                case BtnType.BaseBtn:
                    OldBtnImgName = "Base_OFF";
                    break;
            }

            this.OldBtnImg.sprite = this.BtnAtlas.GetSprite(OldBtnImgName);
            this.OldBtnImg = GetImage("FoodBtn");
            this.OldBtnImg.sprite = this.BtnAtlas.GetSprite("Food_ON");

            this.OldBtnRectTransform.parent = GetRectTransform("OFF");
            this.OldBtnRectTransform = GetRectTransform("FoodBtn");
            this.OldBtnRectTransform.parent = GetRectTransform("ON");

            this.OldBtnType = BtnType.FoodBtn;
            GlobalEvent.DispatchEvent(UIEventType.RefreshItemView);
        }
    }

    /// <summary>
    /// 点击武器栏
    /// </summary>
    /// <param name="e"></param>
    private void OnEweaponlBtnClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        if (GameManager.Instance.WarehouseData.B_Ewrapon)
        {
            GetGameObject("EweaponlDian").SetActive(false);
            GameManager.Instance.WarehouseData.B_Ewrapon = false;
            GlobalEvent.DispatchEvent(UIEventType.BlinkWarehous);
        }

        // Same tab switch as the other tabs, for the weapon tab.
        if (OldBtnType != BtnType.EweaponlBtn)
        {
            string OldBtnImgName = "";
            switch (OldBtnType)
            {
                case BtnType.EquiplBtn:
                    OldBtnImgName = "Equipl_OFF";
                    break;
                case BtnType.FoodBtn:
                    OldBtnImgName = "Food_OFF";
                    break;
                case BtnType.BaseBtn:
                    OldBtnImgName = "Base_OFF";
                    break;
            }

            this.OldBtnImg.sprite = this.BtnAtlas.GetSprite(OldBtnImgName);
            this.OldBtnImg = GetImage("EweaponlBtn");
            this.OldBtnImg.sprite = this.BtnAtlas.GetSprite("Eweaponl_ON");

            this.OldBtnRectTransform.parent = GetRectTransform("OFF");
            this.OldBtnRectTransform = GetRectTransform("EweaponlBtn");
            this.OldBtnRectTransform.parent = GetRectTransform("ON");

            this.OldBtnType = BtnType.EweaponlBtn;
            GlobalEvent.DispatchEvent(UIEventType.RefreshItemView);
        }
    }

    /// <summary>
    /// 点击装备栏
    /// </summary>
    /// <param name="e"></param>
    private void OnEquiplBtnClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        if (GameManager.Instance.WarehouseData.B_Equip)
        {
            GetGameObject("EquiplDian").SetActive(false);
            GameManager.Instance.WarehouseData.B_Equip = false;
            GlobalEvent.DispatchEvent(UIEventType.BlinkWarehous);
        }
        // Same tab switch as the other tabs, for the equipment tab, plus a guide check after the
        // refresh.
        if (OldBtnType != BtnType.EquiplBtn)
        {
            string OldBtnImgName = "";
            switch (OldBtnType)
            {
                case BtnType.EweaponlBtn:
                    OldBtnImgName = "Eweaponl_OFF";
                    break;
                case BtnType.FoodBtn:
                    OldBtnImgName = "Food_OFF";
                    break;
                case BtnType.BaseBtn:
                    OldBtnImgName = "Base_OFF";
                    break;
            }

            this.OldBtnImg.sprite = this.BtnAtlas.GetSprite(OldBtnImgName);
            this.OldBtnImg = GetImage("EquiplBtn");
            this.OldBtnImg.sprite = this.BtnAtlas.GetSprite("Equipl_ON");

            this.OldBtnRectTransform.parent = GetRectTransform("OFF");
            this.OldBtnRectTransform = GetRectTransform("EquiplBtn");
            this.OldBtnRectTransform.parent = GetRectTransform("ON");

            this.OldBtnType = BtnType.EquiplBtn;
            GlobalEvent.DispatchEvent(UIEventType.RefreshItemView);
            // Guide step Task00612 waits for this tab click. It hides the button overlay and tip
            // bubble and then advances to the next step.
            if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
            {
                fGuide = GameManager.Instance.GuideData.Task;
                if (fGuide != null && fGuide.CurGuideID == "Task00612")
                {
                    //关闭装备按钮引导
                    GetGameObject("EquiplBtnGuide").SetActive(false);
                    TipContent.transform.parent.gameObject.SetActive(false);
                    NextGuide(fGuide);
                }
            }

        }
    }

    /// <summary>
    /// 点击放入背包
    /// </summary>
    /// <param name="e"></param>
    private void OnClickBackpack(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        // Does nothing until a tile is selected. The flag must be set before ShowTips, because
        // Confirm reads it.
        if (this.CurrIconDrag)
        {
            IsToBackpack = true;
            ShowTips();
        }
    }

    /// <summary>
    /// 点击删除
    /// </summary>
    /// <param name="e"></param>
    private void OnClickDelete(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        // Same as the Backpack button, but with IsToBackpack false, so Confirm deletes the items.
        if (this.CurrIconDrag)
        {
            IsToBackpack = false;
            ShowTips();
        }
    }

    /// <summary>
    /// 数量小按钮
    /// </summary>
    /// <param name="e"></param>
    private void OnClickSubMin(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        // At the minimum the click is ignored. Otherwise the count drops to 1, the minus buttons
        // grey out and the plus buttons light up.
        if (CurrNum == 1)
        {
            return;
        }

        CurrNum = 1;
        GetInputField("Num").text = CurrNum.ToString();

        GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_OFF");
        GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_OFF");
        GetImage("Add").sprite = BtnAtlas.GetSprite("Add_ON");
        GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_ON");
    }

    /// <summary>
    /// 数量大按钮
    /// </summary>
    /// <param name="e"></param>
    private void OnClickAddMax(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        // Jumps straight to NumMax, greys the plus buttons and lights the minus buttons.
        if (this.CurrNum == this.NumMax)
        {
            return;
        }

        this.CurrNum = this.NumMax;
        GetInputField("Num").text = CurrNum.ToString();

        GetImage("Add").sprite = BtnAtlas.GetSprite("Add_OFF");
        GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_OFF");
        GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_ON");
        GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_ON");
    }

    /// <summary>
    /// 数量小按钮
    /// </summary>
    /// <param name="e"></param>
    private void OnClickSub(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        // Steps down by one. For example, going from 2 to 1 greys the minus buttons; going from 4
        // to 3 lights all four.
        if (this.CurrNum == 1)
        {
            return;
        }

        this.CurrNum--;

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
    /// 数量大按钮
    /// </summary>
    /// <param name="e"></param>
    private void OnClickAdd(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        // Steps up by one. For example, with NumMax 5, going from 4 to 5 greys the plus buttons.
        if (this.CurrNum == this.NumMax)
        {
            return;
        }

        this.CurrNum++;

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

    /// <summary>
    /// 取消
    /// </summary>
    /// <param name="e"></param>
    private void OnClickCancle(InputUIOnClickEvent e)
    {
        // Closes the popup without removing anything.
        GameManager.Instance.ClickButtonSFX();
        HideTips();
    }

    /// <summary>
    /// 确认
    /// </summary>
    /// <param name="e"></param>
    private void OnClickConfirm(InputUIOnClickEvent e)
    {
       // Moving to the backpack plays the normal click sound. Deleting plays the resource of sound
       // row Sou20307.
       if (IsToBackpack)
        {
        GameManager.Instance.ClickButtonSFX();
        } else {
                AudioPlayManager.PlaySFX2D(DataGenerateManager<SoundTableGenerate>.GetData("Sou20307").m_Resource);
        }
        
        // The count is read back from the input text rather than from CurrNum. Anything below 1
        // closes nothing and removes nothing.
        if (int.Parse(GetInputField("Num").text) > 0)
        {
            GameManager.Instance.WarehouseData.RemoveItem(itemID, CurrIconDrag.ItemInfo.m_Type, int.Parse(GetInputField("Num").text), IsToBackpack);

            // UpdateInfo refreshes or clears the detail text depending on whether itemID is still
            // in tempDic. The popup then scales out.
            UpdateInfo();
            HideTips();

            // If the removed item is the current carrier and it is being ridden, the player
            // dismounts fully. If it is not being ridden, the carrier is only hidden.
            if (CurrIconDrag.ItemInfo.m_key == GameManager.Instance.carrierData.CurCarrier)
            {
                if (GameManager.Instance.carrierData.isRide)
                {
                    GameManager.Instance.carrierData.isRide = false;
                    GameManager.Instance.carrierData.CurCarrier = null;
                    GameManager.Instance.GetDownCarrier();
                    GameManager.Instance.player.CancelCarrier(true);
                    GameManager.Instance.HideCarrier();
                }
                else
                {
                    GameManager.Instance.HideCarrier();
                }
            }
            // Step Task00614 only hides its confirm overlay and tip here. It is advanced when the
            // window is closed.
            if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
            {
                fGuide = GameManager.Instance.GuideData.Task;
                if (fGuide != null && fGuide.CurGuideID == "Task00614")
                {
                    //关闭确认按钮引导
                    GetGameObject("ConfirmGuide").gameObject.SetActive(false);
                    TipContent.transform.parent.gameObject.SetActive(false);
                }
            }
        }
    }

    #endregion

    /// <summary>
    /// 数量修改
    /// </summary>
    public void OnValueChange()
    {
        // Clamps whatever is typed in "Num" to the range 1 to NumMax and sets the button sprites
        // to match. When NumMax is 1, the field is forced to "1" and all four buttons grey out.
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
        // TryParse leaves value at 0 for text that is not a number, so such text falls into the
        // value <= 1 branch and becomes "1". For example, with NumMax 8, typing 12 gives 8, typing
        // 0 gives 1, and typing 5 stays 5.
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
            return;
        }

        if (value <= 1)
        {
            GetInputField("Num").text = "1";
            CurrNum = 1;
            GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_OFF");
            GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_OFF");
            GetImage("Add").sprite = BtnAtlas.GetSprite("Add_ON");
            GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_ON");
            return;
        }

        // This parse only runs when value is above 1, which means TryParse has already accepted
        // the same text.
        CurrNum = int.Parse(GetInputField("Num").text);
        GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_ON");
        GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_ON");
        GetImage("Add").sprite = BtnAtlas.GetSprite("Add_ON");
        GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_ON");
    }

    /// <summary>
    /// 更新物品属性
    /// </summary>
    public void UpdateInfo()
    {
        // Shows the name and description while the selected key is still listed, and blanks all
        // three fields otherwise.
        if (tempDic.ContainsKey(itemID))
        {
            GetText("IconName").text = GameManager.Instance.GetLanguageByString(CurrIconDrag.ItemInfo.m_Tid);
            GetText("Des").text = GameManager.Instance.GetLanguageByString(CurrIconDrag.ItemInfo.m_DesId);
            GetText("MiaoSu").text = "";
        }
        else
        {
            GetText("IconName").text = "";
            GetText("Des").text = "";
            GetText("MiaoSu").text = "";
        }
    }

    /// <summary>
    /// 显示物品属性
    /// </summary>
    public void OnClickItem()
    {
        // CurrIconDrag must be set before this is called, because its ItemInfo is read directly.
        GetText("IconName").text = GameManager.Instance.GetLanguageByString(CurrIconDrag.ItemInfo.m_Tid);
        GetText("Des").text = GameManager.Instance.GetLanguageByString(CurrIconDrag.ItemInfo.m_DesId);
        GetText("MiaoSu").text = "";
    }

    /// <summary>
    /// 展示Tips
    /// </summary>
    public void ShowTips()
    {
        // Each popup opens with a quantity of 1: the minus buttons are grey and the plus buttons
        // lit.
        this.CurrNum = 1;
        GetInputField("Num").text = CurrNum.ToString();
        GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_OFF");
        GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_OFF");
        GetImage("Add").sprite = BtnAtlas.GetSprite("Add_ON");
        GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_ON");

        // Base and food counts come from the stored dictionaries by itemID, so the key must exist
        // there. Equipment and weapons are capped at 1.
        switch (OldBtnType)
        {
            case BtnType.BaseBtn:
                this.NumMax = GameManager.Instance.WarehouseData.BaseItems[itemID];
                break;
            case BtnType.EquiplBtn:
                this.NumMax = 1;
                break;
            case BtnType.EweaponlBtn:
                this.NumMax = 1;
                break;
            case BtnType.FoodBtn:
                this.NumMax = GameManager.Instance.WarehouseData.FoodItems[itemID];
                break;
        }

        // When only one item can be chosen, all four quantity buttons grey out.
        if (this.NumMax == 1)
        {
            GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_OFF");
            GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_OFF");
            GetImage("Add").sprite = BtnAtlas.GetSprite("Add_OFF");
            GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_OFF");
        }

        GetGameObject("Tips").SetActive(true);
        // Scales the popup from its current scale to full size over 0.25 seconds.
        AnimSystem.Scale(GetGameObject("Tips"), GetRectTransform("Tips").localScale, Vector3.one, 0.25f);
        if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
        {
            fGuide = GameManager.Instance.GuideData.Task;
            // Step Task00613 re-enables the scrolling that GuideWarehouse locked, hides the item
            // and backpack overlays, and advances the guide.
            if (fGuide != null && fGuide.CurGuideID == "Task00613")
            {
                GetScrollRect("ScrollView").vertical = true;
                //关闭物品引导
                GetGameObject("ScrollViewGuide").SetActive(false);
                GetGameObject("BackpackGuide").SetActive(false);
                NextGuide(fGuide);
            }

        }
    }

    private void HideTips()
    {
        // Scales the popup to zero and deactivates it only in the completion callback, so it
        // disappears after the animation ends.
        AnimSystem.Scale(GetGameObject("Tips"), GetRectTransform("Tips").localScale, Vector3.zero, 0.25f,InterpType.Default,false,RepeatType.Once,-1,0f,
            delegate (object[] obj)
            {
                GetGameObject("Tips").SetActive(false);
            });
    }

    /// <summary>
    /// 展示禁止标志
    /// </summary>
    public void ShowNotPlaceImg()
    {
        // Shows the "NotPlaceImg" marker.
        GetGameObject("NotPlaceImg").SetActive(true);
    }

    /// <summary>
    /// 隐藏禁止标志
    /// </summary>
    public void HideNotplaceImg()
    {
        // Hides the "NotPlaceImg" marker.
        GetGameObject("NotPlaceImg").SetActive(false);
    }

    public void OnRefresh(params object[] args)
    {
        // Cleared so that CreateItem starts from the prefab instead of cloning a tile that is
        // about to be destroyed. Unity's Destroy takes effect later in the frame, so the old tiles
        // go away after the new ones are added.
        this.ItemOriginal = null;
        foreach (var child in GetRectTransform("Content"))
        {
            Destroy(((Transform)child).gameObject);
        }

        InitItem();
        UpdataVolume();
    }

    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        // Runs the base enter animation as its own coroutine, while this one waits only until the
        // end of the frame.
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        // Removes the three handlers added in OnOpen and InitEvent, so a closed window no longer
        // receives these events.
        GlobalEvent.RemoveEvent(UIEventType.RefreshItemView, OnRefresh);
        GlobalEvent.RemoveEvent(GuideWindowName.WarehouseWindow, GuideWarehouse);
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        GameManager.Instance.Begin = true;
        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Acts only when given exactly two arguments: the guide table row and the guide progress. Each
    /// known step turns on its own overlay.
    /// </summary>
    private void GuideWarehouse(params object[] args)
    {
        if (args.Length == 2)
        {
            ListGuide = args[0] as ListGuildGenerate;
            fGuide = args[1] as FGuideData;
            if (fGuide != null && fGuide.CurGuideID == "Task00612")
            {
                //打开装备按钮引导
                GetGameObject("EquiplBtnGuide").SetActive(true);
                TipContent.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                TipContent.transform.parent.gameObject.SetActive(true);
                
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task00613")
            {
                // Step Task00613 locks vertical scrolling and resets the content position to zero,
                // so the overlays line up with the tiles.
                GetScrollRect("ScrollView").vertical = false;
                GetRectTransform("Content").anchoredPosition = Vector2.zero;
                //打开物品引导
                GetGameObject("ScrollViewGuide").SetActive(true);
                GetGameObject("BackpackGuide").SetActive(true);
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task00614")
            {
                 // Step Task00614 shows the confirm overlay and the step's tip text.
                 GetGameObject("ConfirmGuide").SetActive(true);
                TipContent.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                TipContent.transform.parent.gameObject.SetActive(true);
            }

        }
    }

    /// <summary>
    /// Moves the guide one step forward. It fetches the row named by NextGuideID, makes that row's
    /// key the current step and its m_NextID the next step, then stores the result. For example, if
    /// Task00613 is next, the fetched row's key becomes CurGuideID.
    /// </summary>
    private void NextGuide(FGuideData fGuideData)
    {
        if (fGuideData == null) return;
        GameManager.Instance.Begin = true;
        ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(fGuideData.NextGuideID);
        fGuideData.CurGuideID = ListGuide.m_key;
        fGuideData.NextGuideID = ListGuide.m_NextID;
        GameManager.Instance.GuideData.SetNewGuideData(fGuideData);
    }
}
