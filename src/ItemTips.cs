/*
 * Drives the item detail popup: InitGoods fills the icon, name, count or durability, buttons and
 * source icons for an owned GoodItem, while InitTips shows table defaults for a bare item key with
 * the use and cancel buttons hidden. OnEnable registers the button handlers and OnDisable removes
 * them, stops the RefreshLight countdown coroutine and resets the source icons. OnUseClick acts on
 * the item held in Item: it rolls drop tables, opens boxes, uses consumables, equips or unequips
 * gear, and can advance the novice task guide. The repair panel reads consumptionDurability, which
 * InitGoods computes, so InitGoods must run before OnFixClick; OnSureFixBtnClick then spends the
 * listed materials and restores the item to full.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

//道具tips
public class ItemTips : MonoBehaviour
{
    //引入精灵图集
    private SpriteAtlas GoodsAtlas;
    private SpriteAtlas BuildAtlas;
    private SpriteAtlas CollectionAtlas;
    private SpriteAtlas NPCAtlas;
    private SpriteAtlas MonsterAtlas;
    /// <summary>
    /// Holds the button sprites aniu01, aniu03 and aniu04, which swap the use and fix buttons
    /// between their normal and unclickable looks.
    /// </summary>
    private SpriteAtlas WarehouseBtnAtlas;
    //道具图
    public Image Icon;
    //道具名
    public Text nameText;
    //道具数量
    public Text NumText;
    //使用按钮
    public Button UseBtn;
    //修复按钮
    public Button FixBtn;
    public Image FixImg;
    //引导图
    public GameObject UseBtnGuide;
    //说明
    public Text UseText;
    public Text FixText;
    public Text CancleText;
    public RectTransform UseRect;
    public RectTransform CancelRect;
    //取消按钮
    public Button CancleBtn;
    //透明按钮
    public Button CancleBg;

    /// <summary>
    /// Assigned in Awake, so it points at whichever instance awoke last.
    /// </summary>
    public static ItemTips Instance;

    /// <summary>
    /// Goods type of the current item, read from the item table. OnUseClick branches on it, so it
    /// must come from the latest InitGoods or InitTips call.
    /// </summary>
    GoodsType type;
    /// <summary>
    /// Horizontal sizes for the use and cancel buttons. foodWidth is used for Base and Food, where
    /// the fix button is hidden, and equipWidth for Weapon and Equip, which show the fix button
    /// beside them.
    /// </summary>
    float foodWidth = 281f;
    float equipWidth = 200f;

    /// <summary>
    /// The GoodItem passed to InitGoods. OnUseClick and the repair code read and write it, so
    /// InitGoods must have run first; InitTips leaves it unchanged.
    /// </summary>
    GoodItem Item;
    //物品基础描述
    public Text Content;
    //获取来源描述
    public Text LaiYuanText;
    //装备属性容器
    public GameObject PropertyCon;
    //属性预制池
    public List<GameObject> PropertyList;
    //来源物品列表
    public List<Image> GetList;
    /// <summary>
    /// Window passed to InitGoods. OnUseClick uses it to hide the ItemTips object after a drop roll
    /// and to refresh its weapon display after equipping.
    /// </summary>
    BackpackWindow BackpackWindow;
    //物品数据
    ItemTableGenerate itemTable;
    //=================================================
    public GameObject goodTips;
    public Text goodTipName;
    public Text TimeText;
    public Text WatchVideoText;
    public Image WatchVideoImg;
    //=================================================
    //修复界面
    public Transform fixTips;
    public Button closeFixTipsBtn;
    public Button sureFixBtn;
    public InputField item1Input;
    public InputField item2Input;
    public GameObject item1Obj;
    public GameObject item2Obj;
    public Image item1Img;
    public Image item2Img;
    /// <summary>
    /// Local positions for the two material slots when a repair needs two materials. vec1 centres
    /// the second slot when only one material is needed.
    /// </summary>
    Vector3[] vec = new Vector3[] { new Vector3(-208, 33.5f, 0), new Vector3(103.9f, 33.5f, 0) };
    Vector3 vec1 = new Vector3(-23, 33.5f, 0);
    /// <summary>
    /// Holds the goodsId of the box being shown, or null. RefreshLight shows the box countdown
    /// while it is set, and InitGetWay picks the source label from it.
    /// </summary>
    [HideInInspector]public string boxId = null;

    /// <summary>
    /// Set by InitFixTips and read by OnSureFixBtnClick, so the repair panel must be opened before
    /// a repair is confirmed.
    /// </summary>
    EquipTableGenerate fixEquipTable;
    /// <summary>
    /// Fraction of durability or time already used, from 0 when full to 1 when empty. InitGoods
    /// sets it, and InitFixTips scales the repair costs by it.
    /// </summary>
    float consumptionDurability;
    /// <summary>
    /// Material amounts shown in the repair panel. InitFixTips computes both and writes them into
    /// the input fields.
    /// </summary>
    int costItem1;
    int costItem2;
    void Awake()
    {
        Instance = this;
        // Every atlas is loaded once here, so the Init methods can fetch sprites by name without
        // loading again.
        GoodsAtlas = ResourceManager.Load<SpriteAtlas>("ItemIcon");
        BuildAtlas = ResourceManager.Load<SpriteAtlas>("BuildIcon");
        CollectionAtlas = ResourceManager.Load<SpriteAtlas>("CollectionIcon");
        NPCAtlas = ResourceManager.Load<SpriteAtlas>("BuffIcon");
        MonsterAtlas = ResourceManager.Load<SpriteAtlas>("MonsterIcon");
        WarehouseBtnAtlas = ResourceManager.Load<SpriteAtlas>("WarehouseBtnIcon");

        // These lookups overwrite whatever the Inspector assigned to UseRect and CancelRect with
        // the buttons' own RectTransforms.
        UseRect = UseBtn.GetComponent<RectTransform>();
        CancelRect = CancleBtn.GetComponent<RectTransform>();
    }
    void OnEnable()
    {
        // Listeners are added on each enable and removed in OnDisable, so repeated show and hide
        // cycles do not stack duplicate handlers.
        InitEvent();
    }

    //初始化物品属性
    public void InitGoods(GoodItem item, BackpackWindow backpackWindow)
    {
        Item = item;
        BackpackWindow = backpackWindow;
        FixText.text = GameManager.Instance.GetLanguageByString("Backpack_10011");
        // The table key is the part of goodsId before the first underscore, so an id of the form
        // key_suffix reads the row for key. An id without an underscore is used whole.
        itemTable = DataGenerateManager<ItemTableGenerate>.GetData(item.goodsId.Split('_')[0]);
        // Box items get a holiday variant icon, named after the base icon with 1 appended under
        // isHalloween or 2 under isChristmas. Halloween wins when both flags are set.
        if (GameManager.Instance.boxData.isBox(item))
        {
            if (GameManager.Instance.isHalloween){
                Icon.sprite = GoodsAtlas.GetSprite(string.Format("{0}1", itemTable.m_Icon));
            }else if (GameManager.Instance.isChristmas){
                Icon.sprite = GoodsAtlas.GetSprite(string.Format("{0}2", itemTable.m_Icon));
            }else{
                Icon.sprite = GoodsAtlas.GetSprite(itemTable.m_Icon);
            }
        }else{
            Icon.sprite = GoodsAtlas.GetSprite(itemTable.m_Icon);
        }
        // The use button sprite is reset to aniu01 on each call, because OnUseClick can swap it to
        // aniu03 when a food stack runs out.
        UseBtn.GetComponent<Image>().sprite = WarehouseBtnAtlas.GetSprite("aniu01");
        Content.text = GameManager.Instance.GetLanguageByString(itemTable.m_DesId);
        nameText.text = GameManager.Instance.GetLanguageByString(itemTable.m_Tid);
        type = (GoodsType)itemTable.m_Type;
        UseBtn.gameObject.SetActive(true);
        UseText.gameObject.SetActive(true);
        // The countdown and watch-video widgets start hidden. Only the box branch below or
        // RefreshLight turns them back on.
        TimeText.gameObject.SetActive(false);
        WatchVideoText.gameObject.SetActive(false);
        WatchVideoImg.gameObject.SetActive(false);
        // Items with m_ItemType 401 show a fixed count of 1, native icon size and no repair
        // button. They return before the type switch, so InitGetWay is not called and the source
        // row is not refilled for them.
        if (itemTable.m_ItemType == 401)
        {
            Icon.SetNativeSize();
            NumText.text = string.Format(GameManager.Instance.GetLanguageByString("ItemTips_10002"), 1);
            PropertyCon.SetActive(false);
            Content.gameObject.SetActive(true);
            UseText.text = GameManager.Instance.GetLanguageByString("ItemTips_10001");
            CancleText.text = GameManager.Instance.GetLanguageByString("ItemTips_10013");
            fixTips.SetScale(Vector3.zero);
            FixBtn.gameObject.SetActive(false);
            return;
        }
        CancleText.text = GameManager.Instance.GetLanguageByString("ItemTips_10013");
        fixTips.SetScale(Vector3.zero);
        // Cleared before the switch so a previous box does not carry over into RefreshLight or
        // InitGetWay. Only the regular box case sets it again.
        boxId = null;
        switch (type)
        {
            case GoodsType.Base:
                UseText.text = GameManager.Instance.GetLanguageByString("ItemTips_10001");
                NumText.text = string.Format(GameManager.Instance.GetLanguageByString("ItemTips_10002"), item.goodsCount);
                UseBtn.gameObject.SetActive(false);
                Content.gameObject.SetActive(true);
                PropertyCon.gameObject.SetActive(false);
                // Regular boxes store boxId and start RefreshLight for a live countdown. Special
                // boxes only show the use button and timer text, without starting the countdown.
                if (GameManager.Instance.boxData.isBox(item))
                {
                    boxId = item.goodsId;
                    UseBtn.gameObject.SetActive(true);
                    TimeText.gameObject.SetActive(true);
                    // Started by name, so the StopCoroutine call with the same string in OnDisable
                    // can stop it.
                    StartCoroutine("RefreshLight");
                }else if (GameManager.Instance.boxData.isSpecialBox(item)){
                    UseBtn.gameObject.SetActive(true);
                    TimeText.gameObject.SetActive(true);
                }
                FixBtn.gameObject.SetActive(false);
                UseRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, foodWidth);
                CancelRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, foodWidth);
                break;

            case GoodsType.Food:
                UseText.text = GameManager.Instance.GetLanguageByString("ItemTips_10003");
                NumText.text = string.Format(GameManager.Instance.GetLanguageByString("ItemTips_10002"), item.goodsCount);
                UseBtn.gameObject.SetActive(true);
                Content.gameObject.SetActive(true);
                PropertyCon.gameObject.SetActive(false);
                FixBtn.gameObject.SetActive(false);
                UseRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, foodWidth);
                CancelRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, foodWidth);
                break;

            case GoodsType.Weapon:
            case GoodsType.Equip:
                FixBtn.gameObject.SetActive(true);
                UseRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, equipWidth);
                CancelRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, equipWidth);
                // Items with itemType 303 show a percentage or remaining time instead of equipment
                // stats, along with the description text and no use button.
                if (item.itemType == 303) {
                    EquipTableGenerate equipTable = DataGenerateManager<EquipTableGenerate>
                    .GetData(item.goodsId.Split('_')[0]);
                    UseText.text = GameManager.Instance.GetLanguageByString("ItemTips_10001");
                    if (item.goodsId.Split('_')[0] == "Amg303000" || item.goodsId.Split('_')[0] == "Amg303007" || item.goodsId.Split('_')[0] == "Amg303008" || item.goodsId.Split('_')[0] == "Amg303009")
                    {
                        // When this item is the one in CurO2UUID, the live PlayerData.CurO2 value
                        // is used instead of the stored item.time.
                        if (item.goodsId == GameManager.Instance.PlayerData.CurO2UUID)
                        {
                            // percentage and consumptionDurability are complements. With m_UseNum
                            // 600 and CurO2 450, percentage is 75 and consumptionDurability is
                            // 0.25, and InitFixTips later prices the repair from the 0.25.
                            float percentage = Convert.ToSingle(GameManager.Instance.PlayerData.CurO2) / int.Parse(itemTable.m_UseNum) * 100;
                            consumptionDurability = Convert.ToSingle(int.Parse(itemTable.m_UseNum) - GameManager.Instance.PlayerData.CurO2) / int.Parse(itemTable.m_UseNum);
                            NumText.text = string.Format(GameManager.Instance.GetLanguageByString("ItemTips_10004"), percentage.ToString("F2"));
                            ShowFixImg(equipTable, percentage);
                        }else{
                            float percentage = Convert.ToSingle(item.time) / int.Parse(itemTable.m_UseNum) * 100;
                            consumptionDurability = Convert.ToSingle(int.Parse(itemTable.m_UseNum) - item.time) / int.Parse(itemTable.m_UseNum);
                            NumText.text = string.Format(GameManager.Instance.GetLanguageByString("ItemTips_10004"), percentage.ToString("F2"));
                            ShowFixImg(equipTable, percentage);
                        }
                        
                    }else if (item.goodsId.Split('_')[0] == "Amg303010" || item.goodsId.Split('_')[0] == "Amg303011" || item.goodsId.Split('_')[0] == "Amg303012"){ 
                        Debug.Log(equipTable);
                        // For the item in CurLightUUID, the remaining time comes from
                        // PlayerData.curLightTime, and RefreshLight keeps NumText updated while
                        // the popup is open. Other items show their stored time once.
                        if (GameManager.Instance.PlayerData.CurLightUUID != null && item.goodsId == GameManager.Instance.PlayerData.CurLightUUID){
                            NumText.text = string.Format(GameManager.Instance.GetLanguageByString("ItemTips_10005"), GameManager.Instance.PlayerData.curLightTime);
                            float percentage = Convert.ToSingle(GameManager.Instance.PlayerData.curLightTime) / int.Parse(itemTable.m_UseNum) * 100;
                            ShowFixImg(equipTable, percentage);
                            StartCoroutine("RefreshLight");
                        }else{
                            NumText.text = string.Format(GameManager.Instance.GetLanguageByString("ItemTips_10005"), item.time);
                            float percentage = Convert.ToSingle(item.time) / int.Parse(itemTable.m_UseNum) * 100;
                            ShowFixImg(equipTable, percentage);
                        }
                        
                    }else{
                        // Other 303 items compare persistence with the equip table's m_Durability.
                        // ShowFixImg gets null here, so only a full 100 percent greys out the fix
                        // button.
                        var maxDurability = DataGenerateManager<EquipTableGenerate>
                        .GetData(item.goodsId.Split('_')[0]).m_Durability;
                        var percentage = Convert.ToSingle(item.persistence) / maxDurability * 100;
                        consumptionDurability = Convert.ToSingle(maxDurability - item.persistence) / maxDurability;
                        NumText.text = string.Format(GameManager.Instance.GetLanguageByString("ItemTips_10006"), percentage.ToString("F2"));
                        ShowFixImg(null, percentage);
                    }
                    UseBtn.gameObject.SetActive(false);
                    Content.gameObject.SetActive(true);
                    PropertyCon.gameObject.SetActive(false);
                }else {
                    Content.gameObject.SetActive(false);
                    PropertyCon.gameObject.SetActive(true);
                    UseBtn.gameObject.SetActive(true);
                    // useType picks between the two use-button labels. OnUseClick treats a true
                    // value as an equipped item and unequips it.
                    if (item.useType)
                    {
                        UseText.text = GameManager.Instance.GetLanguageByString("ItemTips_10007");
                    }
                    else
                    {
                        UseText.text = GameManager.Instance.GetLanguageByString("ItemTips_10008");
                    }
                    var maxDurability = DataGenerateManager<EquipTableGenerate>
                        .GetData(item.goodsId.Split('_')[0]).m_Durability;
                    float percentage;
                    // If this item matches the equipped armor or weapon by goodsId, persistence is
                    // read from PlayerData's current item rather than from the passed GoodItem.
                    if (item.goodsId == GameManager.Instance.PlayerData.CurEquipItem.goodsId)
                    {
                        percentage = Convert.ToSingle(
                        GameManager.Instance.PlayerData.CurEquipItem.persistence) / maxDurability * 100;
                        consumptionDurability = Convert.ToSingle(
                        maxDurability - GameManager.Instance.PlayerData.CurEquipItem.persistence) / maxDurability;
                    }
                    else if (item.goodsId == GameManager.Instance.PlayerData.CurWeaponItem.goodsId)
                    {
                        percentage = Convert.ToSingle(
                        GameManager.Instance.PlayerData.CurWeaponItem.persistence) / maxDurability * 100;
                        consumptionDurability = Convert.ToSingle(
                        maxDurability - GameManager.Instance.PlayerData.CurWeaponItem.persistence) / maxDurability;
                    }
                    else
                    {
                        percentage = Convert.ToSingle(
                        item.persistence) / maxDurability * 100;
                        consumptionDurability = Convert.ToSingle(
                        maxDurability - item.persistence) / maxDurability;
                    }
                    NumText.text = string.Format(GameManager.Instance.GetLanguageByString("ItemTips_10006"), percentage.ToString("F2"));
                    ShowFixImg(null, percentage);
                    // Stat rows are looked up by the table key, not by the full instance id.
                    InitProperty(item.goodsId.Split('_')[0]);
                }
                break;
        }
        InitGetWay();
    }
    /// <summary>
    /// Shows a preview for a bare table key with no owned item. Values are table maxima (100
    /// percent, m_UseNum or m_Durability), the use and cancel buttons are hidden, and only Weapon
    /// and Equip types update NumText and the stat rows.
    /// </summary>
    public void InitTips(string key)
    {
        itemTable = DataGenerateManager<ItemTableGenerate>.GetData(key);
        // isCase takes the key rather than a GoodItem, but the icon follows the same holiday rule
        // as in InitGoods.
        if (GameManager.Instance.boxData.isCase(key))
        {
            if (GameManager.Instance.isHalloween){
                Icon.sprite = GoodsAtlas.GetSprite(string.Format("{0}1", itemTable.m_Icon));
            }else if (GameManager.Instance.isChristmas){
                Icon.sprite = GoodsAtlas.GetSprite(string.Format("{0}2", itemTable.m_Icon));
            }else{
                Icon.sprite = GoodsAtlas.GetSprite(itemTable.m_Icon);
            }
        }else{
            Icon.sprite = GoodsAtlas.GetSprite(itemTable.m_Icon);
        }
        Content.gameObject.SetActive(false);
        nameText.text = GameManager.Instance.GetLanguageByString(itemTable.m_Tid);
        type = (GoodsType)itemTable.m_Type;
        UseBtn.gameObject.SetActive(false);
        UseBtn.GetComponent<Image>().sprite = WarehouseBtnAtlas.GetSprite("aniu01");
        CancleBtn.gameObject.SetActive(false);
        switch (type)
        {
            case GoodsType.Weapon:
            case GoodsType.Equip:
                if (itemTable.m_ItemType == 303) {
                    UseText.text = GameManager.Instance.GetLanguageByString("ItemTips_10001");
                    if (itemTable.m_key == "Amg303000" || itemTable.m_key == "Amg303007" || itemTable.m_key == "Amg303008" || itemTable.m_key == "Amg303009")
                    {
                        NumText.text = string.Format(GameManager.Instance.GetLanguageByString("ItemTips_10004"), 100);
                    }else if (itemTable.m_key == "Amg303010" || itemTable.m_key == "Amg303011" || itemTable.m_key == "Amg303012")
                    {
                        NumText.text = string.Format(GameManager.Instance.GetLanguageByString("ItemTips_10005"), itemTable.m_UseNum);
                    }else{
                        NumText.text = string.Format(GameManager.Instance.GetLanguageByString("ItemTips_10006"), 
                        DataGenerateManager<EquipTableGenerate>.GetData(itemTable.m_key).m_Durability);
                    }
                    UseBtn.gameObject.SetActive(false);
                    Content.gameObject.SetActive(true);
                    PropertyCon.gameObject.SetActive(false);
                }else{
                    Content.gameObject.SetActive(false);
                    PropertyCon.gameObject.SetActive(true);
                    UseBtn.gameObject.SetActive(false);
                    NumText.text = string.Format(GameManager.Instance.GetLanguageByString("ItemTips_10006"), 100);
                    InitProperty(itemTable.m_key);
                }
                
                break;
        }
        InitGetWay();
    }

    /// <summary>
    /// The fix image switches to aniu03 and stops receiving raycasts when the equip table's m_Fix
    /// is the single entry -1, or when percentage truncates to 100. A value of 99.9 truncates to
    /// 99, so the image stays on aniu04 and stays active. Passing null skips the table test.
    /// </summary>
    void ShowFixImg(EquipTableGenerate equipTable, float percentage = 0)
    {
        if ((equipTable != null && equipTable.m_Fix.Length == 1 && equipTable.m_Fix[0] == "-1") || (int)percentage == 100)
        {
            FixImg.sprite = WarehouseBtnAtlas.GetSprite("aniu03");
            FixImg.raycastTarget = false;
        }else{
            FixImg.sprite = WarehouseBtnAtlas.GetSprite("aniu04");
            FixImg.raycastTarget = true;
        }
    }

    /// <summary>
    /// Loops until stopped, updating once per GameManager.Instance.delay, and OnDisable stops it by
    /// name. While boxId is set it shows the box countdown; otherwise it refreshes the remaining
    /// light time while curLightTime is above 0.
    /// </summary>
    IEnumerator RefreshLight()
    {
        while (true)
        {
            if (boxId != null)
            {
                if (GameManager.Instance.boxData.getBoxTime(boxId) > 0){
                    // When this GameManager value is 0, the plain use label is shown. Any other
                    // value swaps it for the watch-video text and image, matching the branch
                    // OnUseClick takes for boxes.
                    if (GameManager.Instance.VivoProb == 0){
                        UseText.text = GameManager.Instance.GetLanguageByString("ItemTips_10016");
                        UseText.gameObject.SetActive(true);
                        WatchVideoImg.gameObject.SetActive(false);
                        WatchVideoText.gameObject.SetActive(false);
                    }else{
                        WatchVideoText.text = GameManager.Instance.GetLanguageByString("ItemTips_10015");
                        UseText.gameObject.SetActive(false);
                        WatchVideoImg.gameObject.SetActive(true);
                        WatchVideoText.gameObject.SetActive(true);
                    }
                    var time = GameManager.Instance.boxData.getBoxTime(boxId);
                    // Splits seconds into hours, minutes and seconds: 3725 gives 1, 2 and 5, shown
                    // as 01:02:05. D2 pads each part to two digits, and hours above 99 simply
                    // print more digits.
                    var hour = time / 3600;
                    var min = (time % 3600) / 60;
                    var sec = time % 60;
                    TimeText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", hour, min, sec);
                    NumText.text = string.Format(GameManager.Instance.GetLanguageByString("ItemTips_10002"), 1);
                }else{
                    // Once the timer reaches zero, TimeText keeps its last value and the use label
                    // returns, since OnUseClick then opens the reward window.
                    UseText.gameObject.SetActive(true);
                    UseText.text = GameManager.Instance.GetLanguageByString("ItemTips_10016");
                    WatchVideoImg.gameObject.SetActive(false);
                    WatchVideoText.gameObject.SetActive(false);
                }
            }else if (GameManager.Instance.PlayerData.curLightTime > 0){
                NumText.text = string.Format(GameManager.Instance.GetLanguageByString("ItemTips_10005"), GameManager.Instance.PlayerData.curLightTime);
                WatchVideoImg.gameObject.SetActive(false);
                WatchVideoText.gameObject.SetActive(false);
            }
            yield return GameManager.Instance.delay;
        }
    }

    //获得物品途径
    void InitGetWay()
    {
        if (string.IsNullOrEmpty(boxId)){
            LaiYuanText.text = GameManager.Instance.GetLanguageByString("ItemTips_10014");
        }else{
            LaiYuanText.text = GameManager.Instance.GetLanguageByString("ItemTips_10017");
        }
        
        // Each m_ByBuild entry, once quotes are removed, has the form type,id. An empty array, or
        // a first entry of 0 or -1, means there are no sources, and the icon slots are left
        // untouched.
        if (itemTable.m_ByBuild.Length != 0 && itemTable.m_ByBuild[0] != "0" && itemTable.m_ByBuild[0] != "-1")
        {
            Debug.Log(itemTable.m_ByBuild[0]);
            // During Christmas a shown box gets one extra slot after the table entries, filled
            // with item Amg101014 as type 5. GetList must therefore hold at least len images.
            var len = itemTable.m_ByBuild.Length;
            if (GameManager.Instance.isChristmas && !string.IsNullOrEmpty(boxId)){
                len += 1;
            }
            for (int i = 0; i < len; i++)
            {
                string itemID = null;
                string type = null;
                if (GameManager.Instance.isChristmas && !string.IsNullOrEmpty(boxId) && i == len - 1){
                    itemID = "Amg101014";
                    type = "5";
                }else{
                    itemID = itemTable.m_ByBuild[i].Replace("\"", "").Split(',')[1];
                    type = itemTable.m_ByBuild[i].Replace("\"", "").Split(',')[0];
                }
                // The type chooses both the table and the atlas: 1 is build, 2 collection, 3
                // monster, 4 the NPC table drawn from the buff atlas, and 5 item. Any other value
                // leaves the slot unchanged.
                switch(type){
                    case "1":
                        GetList[i].sprite = BuildAtlas.GetSprite(DataGenerateManager<BuildTableGenerate>.GetData(itemID).m_IconImg);
                        break;
                    case "2":
                        GetList[i].sprite = CollectionAtlas.GetSprite(DataGenerateManager<CollectionTableGenerate>.GetData(itemID).m_SourcesCol);
                        break;
                    case "3":
                        GetList[i].sprite = MonsterAtlas.GetSprite(DataGenerateManager<MonsterTableGenerate>.GetData(itemID).m_PrefabName);
                        break;
                    case "4":
                        GetList[i].sprite = NPCAtlas.GetSprite(DataGenerateManager<NPCTableGenerate>.GetData(itemID).m_NPCIcon);
                        break;
                    case "5":
                        GetList[i].sprite = GoodsAtlas.GetSprite(DataGenerateManager<ItemTableGenerate>.GetData(itemID).m_Icon);
                        break;
                }
            }
        }
        
    }

    //使用
    void OnUseClick()
    {
        switch (type)
        {
            case GoodsType.Base:
            case GoodsType.Food:
            // Types 401 and 403 roll the drop table keyed by m_UseNum and grant the result. They
            // call UseItem only if isClose ends true, then hide the popup and return before the
            // shared tail.
            if (itemTable.m_ItemType == 401 || itemTable.m_ItemType == 403){
                bool isClose = false;
                // Resets the icon to 160 by 160, undoing the native size that InitGoods applies to
                // 401 items.
                Icon.rectTransform.sizeDelta = Vector2.one * 160;
                DropTableGenerate dropItemtable = DataGenerateManager<DropTableGenerate>.GetData(itemTable.m_UseNum);
                // Drop type 1 picks one entry by weight from m_DropPro. Its count comes from
                // m_DropNum in the form lo_hi, and integer Random.Range excludes hi, so 2_5 gives
                // 2, 3 or 4 before the Halloween doubling.
                if(dropItemtable.m_DropType == 1){
                    var index = Utils.RandomItemByWeight(dropItemtable.m_DropPro.ToList());
                    var DropItem = dropItemtable.m_DropItem[index];
                    var DropNum = UnityEngine.Random.Range(int.Parse(dropItemtable.m_DropNum[index].Split('_')[0]), int.Parse(dropItemtable.m_DropNum[index].Split('_')[1]));
                    if (GameManager.Instance.isHalloween){
                        DropNum *= 2;
                    }
                    // Amg101012 is added to PlayerData.Gold and Amg101013 is sent through
                    // WebworkManager, and both count as granted. Any other id counts only if
                    // AddItem returns true.
                    if(DropItem == "Amg101012"){
                        GameManager.Instance.PlayerData.Gold += DropNum;
                        isClose = true;
                    }else if(DropItem == "Amg101013"){
                        var data = new Dictionary<string, object> {
                            { "actionId", "10013" },
                            { "type", 2},
                            { "num", DropNum},
                            { "cause", "特殊道具"}
                        };
                        WebworkManager.GetInstance().SendMsg(data);
                        isClose = true;
                    }else{
                        isClose = GameManager.Instance.BackpackData.AddItem(DropItem, DropNum);
                    }
                }else{
                    // Other drop types roll each entry on its own. Random.Range(0, 10000) yields 0
                    // to 9999 and passes when it is at most m_DropPro, so a value of 2500 passes
                    // 2501 times in 10000. Counts in this branch can include hi.
                    for (int i = 0; i < dropItemtable.m_DropItem.Length; i++)
                    {
                        var pro = UnityEngine.Random.Range(0, 10000);
                        if (pro <= dropItemtable.m_DropPro[i])
                        {
                            if(dropItemtable.m_DropItem[i] == "Amg101012"){
                                isClose = true;
                                GameManager.Instance.PlayerData.Gold += UnityEngine.Random.Range(int.Parse(dropItemtable.m_DropNum[i].Split('_')[0]), int.Parse(dropItemtable.m_DropNum[i].Split('_')[1]) + 1);
                            }else if(dropItemtable.m_DropItem[i] == "Amg101013"){
                                var data = new Dictionary<string, object> {
                                    { "actionId", "10013" },
                                    { "type", 2},
                                    { "num", UnityEngine.Random.Range(int.Parse(dropItemtable.m_DropNum[i].Split('_')[0]), int.Parse(dropItemtable.m_DropNum[i].Split('_')[1]) + 1)},
                                    { "cause", "特殊道具"}
                                };
                                WebworkManager.GetInstance().SendMsg(data);
                                isClose = true;
                            }else{
                                // The |= keeps isClose true once any entry has been granted, so a
                                // single successful AddItem is enough to use the item.
                                isClose |= GameManager.Instance.BackpackData.AddItem(dropItemtable.m_DropItem[i], UnityEngine.Random.Range(int.Parse(dropItemtable.m_DropNum[i].Split('_')[0]), int.Parse(dropItemtable.m_DropNum[i].Split('_')[1]) + 1));
                            }
                            
                        }
                    }
                }
                if (isClose){
                    GameManager.Instance.BackpackData.UseItem(Item.goodsId);
                }
                GameManager.Instance.ClickButtonSFX();
                BackpackWindow.GetGameObject("ItemTips").gameObject.SetActive(false);
                return;
            }else{
                // A box still counting down either requests an ad video, with ADVideoMode.Box set
                // first, or shows the wait time in a message box when the GameManager value is 0.
                // A finished box opens RewardWindow instead.
                if(GameManager.Instance.boxData.isBox(Item)){
                    if(GameManager.Instance.boxData.getBoxTime(Item.goodsId) > 0){
                        if (GameManager.Instance.VivoProb != 0){
                            //广告模式
                            GameManager.Instance.ClickButtonSFX();
                            GameManager.Instance.ADVideoMode = ADVideoMode.Box;
                            // The report message is sent only when the ad load call returns true.
                            if (GameManager.Instance.VivoSDK.VivoVideoLoadAd()){
                                var data = new Dictionary<string, object> {
                                    { "actionId", 11001 },
                                    { "playerId", GameManager.Instance.playerId },
                                    { "pointType", 7 },
                                    { "parameter1", 1 },
                                    { "parameter2", 0 }
                                };
                                WebworkManager.GetInstance().SendMsg(data);
                            }
                        }else{
                            // The message box is opened only when it is missing or inactive, so
                            // taps made while it is showing do nothing here.
                            if (MessageBoxWindow.Instance == null || !MessageBoxWindow.Instance.gameObject.activeSelf)
                            {
                                UIManager.OpenUIWindow("MessageBoxWindow", (UI, objs) =>
                                {
                                    // 弹窗文本内容修改为配置表读取
                                    MessageBoxWindow.ShowMessagePage(string.Format(GameManager.Instance.GetLanguageByString("MessageBox_10009"), GameManager.Instance.boxData.getBoxTime(Item.goodsId)));
                                });
                            }
                        }

                    }else{
                        UIManager.OpenUIWindow<RewardWindow>();
                    }
                }else{
                    // Ordinary items are used once, then goodsCount is reread from the backpack,
                    // so NumText and the empty check at the end reflect the new count.
                    GameManager.Instance.BackpackData.UseItem(Item.goodsId);
                    {
                        Item.goodsCount = GameManager.Instance.BackpackData.GetItemCount(Item.goodsId);
                        NumText.text = string.Format(GameManager.Instance.GetLanguageByString("ItemTips_10002"), Item.goodsCount);
                        AudioPlayManager.PlaySFX2D(DataGenerateManager<SoundTableGenerate>.GetData("Sou20308").m_Resource);
                    }
                }
                // During the novice guide, using an item at task step Task00307 or Task00309 hides
                // the use-button hint and moves the task guide to the next step taken from
                // ListGuildGenerate.
                if(!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
                {
                    FGuideData taskGuide = GameManager.Instance.GuideData.Task;
                    if (taskGuide!=null&&(taskGuide.CurGuideID == "Task00307" || taskGuide.CurGuideID == "Task00309"))
                    {
                        UseBtnGuide.SetActive(false);
                        ListGuildGenerate list = DataGenerateManager<ListGuildGenerate>.GetData(taskGuide.NextGuideID);
                        taskGuide.CurGuideID = list.m_key;
                        taskGuide.NextGuideID = list.m_NextID;
                        GameManager.Instance.GuideData.SetNewGuideData(taskGuide);
                    }
                }
            }
                break;

            case GoodsType.Equip:
            case GoodsType.Weapon:
                GameManager.Instance.ClickButtonSFX();
                // useType true unequips the item. Otherwise the item is equipped, unless its
                // persistence is 0, in which case a notice is shown and the method returns with
                // the popup still open.
                if (Item.useType)
                {
                    //卸载装备
                    GameManager.Instance.BackpackData.CancleItem(Item.goodsId);
                    GameManager.Instance.player.RefreshWeapon();
                    BackpackWindow.RefreshWeapon();
                }
                else
                {
                    if (Item.persistence == 0)
                    {
                        GUIData.AddNotifyData_Attr(GameManager.Instance.GetLanguageByString("Notice_10027"), 3f);
                        return;
                    }
                    //装备装备
                    GameManager.Instance.BackpackData.UseItem(Item.goodsId);
                    if(((GoodsType)(Item.goodsType)) == GoodsType.Equip || ((GoodsType)(Item.goodsType)) == GoodsType.Weapon)
                    {
                        GameManager.Instance.player.RefreshWeapon();
                        BackpackWindow.RefreshWeapon();
                    }
                }
                if(!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
                {
                    FGuideData taskGuide = GameManager.Instance.GuideData.Task;
                    if (taskGuide!=null && taskGuide.CurGuideID == "Task00509")
                    {
                        UseBtnGuide.SetActive(false);
                        // At guide step Task00509, the goodsId is also saved to PlayerPrefs under
                        // CurEquip before the guide advances.
                        PlayerPrefs.SetString("CurEquip", Item.goodsId);
                        PlayerPrefs.Save();
                        ListGuildGenerate list = DataGenerateManager<ListGuildGenerate>.GetData(taskGuide.NextGuideID);
                        taskGuide.CurGuideID = list.m_key;
                        taskGuide.NextGuideID = list.m_NextID;
                        GameManager.Instance.GuideData.SetNewGuideData(taskGuide);
                    }
                }
                break;
        }
        // Shared tail for the branches that reach it. Food keeps the popup open so more can be
        // used and greys the button once the count is 0 or below; every other type closes the
        // popup.
        GameManager.Instance.ClickButtonSFX();
        //使用食物
        if (type == GoodsType.Food)
        {
            //物品数量为0时，把图片换成不可点击
            if (Item.goodsCount <= 0)
            {
                UseBtn.GetComponent<Image>().sprite = WarehouseBtnAtlas.GetSprite("aniu03");
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    //初始化装备属性
    void InitProperty(string equipId)
    {
        EquipTableGenerate equipTable = DataGenerateManager<EquipTableGenerate>
                    .GetData(equipId);
        // m_BaseType and m_BaseNum are read by the same index, and PropertyList needs at least as
        // many entries; rows beyond the count, left from an earlier equip, are hidden.
        for (int i = 0; i < equipTable.m_BaseType.Length; i++)
        {
            PropertyList[i].gameObject.SetActive(true);
            new PropertyItem(PropertyList[i]).InitData(equipTable.m_BaseType[i], equipTable.m_BaseNum[i]);
        }
        for (int i = equipTable.m_BaseType.Length; i < PropertyList.Count; i++)
        {
            PropertyList[i].SetActive(false);
        }
    }

    /// <summary>
    /// Undoes OnEnable: it stops the countdown, resets every source icon to Share_BG1 so a later
    /// item with fewer sources shows no stale icons, and removes all listeners. FixBtn and the
    /// repair buttons are null-checked, matching InitEvent.
    /// </summary>
    void OnDisable()
    {
        StopCoroutine("RefreshLight");
        for (int i = 0; i < GetList.Count; i++)
        {
            GetList[i].sprite = ResourceManager.Load<Sprite>("Share_BG1");
        }
        UseBtn.onClick.RemoveListener(OnUseClick);
        if(FixBtn != null) FixBtn.onClick.RemoveListener(OnFixClick);
        if(closeFixTipsBtn != null)closeFixTipsBtn.onClick.RemoveListener(OnCloseFixTipsBtnClick);
        if(sureFixBtn != null)sureFixBtn.onClick.RemoveListener(OnSureFixBtnClick);
        CancleBtn.onClick.RemoveListener(OnCancleClick);
        CancleBg.onClick.RemoveListener(OnCancleClick);
    }
    void InitEvent()
    {
        UseBtn.onClick.AddListener(OnUseClick);
        if (FixBtn != null) FixBtn.onClick.AddListener(OnFixClick);
        if (closeFixTipsBtn != null) closeFixTipsBtn.onClick.AddListener(OnCloseFixTipsBtnClick);
        if (sureFixBtn != null) sureFixBtn.onClick.AddListener(OnSureFixBtnClick);
        CancleBtn.onClick.AddListener(OnCancleClick);
        CancleBg.onClick.AddListener(OnCancleClick);
    }
    /// <summary>
    /// The cancel button and the transparent background both close the popup this way, which in
    /// turn runs OnDisable.
    /// </summary>
    void OnCancleClick()
    {
        GameManager.Instance.ClickButtonSFX();
        gameObject.SetActive(false);
    }
    //初始化修复信息
    void InitFixTips(){
        // Reads the repair recipe by itemTable.m_key, so InitGoods or InitTips must already have
        // set the item table.
        fixEquipTable = DataGenerateManager<EquipTableGenerate>.GetData(itemTable.m_key);
        // Two or more m_Fix entries show both slots at the vec positions, using only the first
        // two. A single entry hides slot 1 and centres slot 2 at vec1. An empty m_Fix makes the
        // m_Fix[0] read fail.
        if(fixEquipTable.m_Fix.Length > 1){
            item1Obj.SetActive(true);
            item1Obj.GetComponent<Transform>().localPosition = vec[0];
            var item1 = fixEquipTable.m_Fix[0].Replace("\"", "").Split(',')[0];
            var item1table = DataGenerateManager<ItemTableGenerate>.GetData(item1);
            var item1Num = int.Parse(fixEquipTable.m_Fix[0].Replace("\"", "").Split(',')[1]);
            item1Img.sprite = GoodsAtlas.GetSprite(item1table.m_Icon);
            // Cost is the table amount times (0.3 + 0.7 × consumptionDurability), truncated. For
            // 10 units at 0.25 used: 10 × 0.475 = 4.75, shown as 4. At 0 used the factor is still
            // 0.3.
            costItem1 = (int)(item1Num * (0.3 + 0.7 * consumptionDurability));
            item1Input.text = costItem1.ToString();
            item2Obj.GetComponent<Transform>().localPosition = vec[1];
            var item2 = fixEquipTable.m_Fix[1].Replace("\"", "").Split(',')[0];
            var item2table = DataGenerateManager<ItemTableGenerate>.GetData(item2);
            var item2Num = int.Parse(fixEquipTable.m_Fix[1].Replace("\"", "").Split(',')[1]);
            item2Img.sprite = GoodsAtlas.GetSprite(item2table.m_Icon);
            costItem2 = (int)(int.Parse(fixEquipTable.m_Fix[1].Replace("\"", "").Split(',')[1]) * (0.3 + 0.7 * consumptionDurability));
            item2Input.text = costItem2.ToString();
        }else{
            item1Obj.SetActive(false);
            item2Obj.GetComponent<Transform>().localPosition = vec1;
            var item2 = fixEquipTable.m_Fix[0].Replace("\"", "").Split(',')[0];
            var item2table = DataGenerateManager<ItemTableGenerate>.GetData(item2);
            var item2Num = int.Parse(fixEquipTable.m_Fix[0].Replace("\"", "").Split(',')[1]);
            item2Img.sprite = GoodsAtlas.GetSprite(item2table.m_Icon);
            costItem2 = (int)(int.Parse(fixEquipTable.m_Fix[0].Replace("\"", "").Split(',')[1]) * (0.3 + 0.7 * consumptionDurability));
            item2Input.text = costItem2.ToString();
        }
    }
    //确认修理装备
    void OnSureFixBtnClick(){
        var builds = GameManager.Instance.BuildData;
        // Repairing requires build Arc100028 and the player within 8 units of BuildData.toolPos.
        // Otherwise a notice is shown and nothing is spent.
        if(builds.IsHaveBuild("Arc100028")){//检查是否有工作台
            if (Vector3.Distance(GameManager.Instance.player.gameObject.transform.position, GameManager.Instance.BuildData.toolPos) > 8){
                GUIData.AddNotifyData_Attr(GameManager.Instance.GetLanguageByString("Notice_10020"), 3f);
                return;
            }
        }else{
            GUIData.AddNotifyData_Attr(GameManager.Instance.GetLanguageByString("Notice_10018"), 3f);
            return;
        }
        var contens = fixEquipTable.m_Fix;
        bool IsCanFix = false;
        // Cost entries are checked in order, and a shortfall shows Notice_10019 and stops with
        // IsCanFix false. When Diamond covers the Amg101013 entry, continue skips the
        // special-resource check for that entry. An empty m_Fix leaves IsCanFix false, so nothing
        // happens.
        for (int i = 0; i < contens.Length; i++)
        {
            var content = contens[i].Replace("\"", "").Split(',')[0];
            var num = int.Parse(contens[i].Replace("\"", "").Split(',')[1]);
            if(DataGenerateManager<ItemTableGenerate>.GetData(content).m_Type == -1){
                if(content == "Amg101012"){
                    if(GameManager.Instance.PlayerData.Gold >= num){
                        IsCanFix = true;
                    }
                }
                if (content == "Amg101013")
                {
                    if (GameManager.Instance.Diamond >= num){
                        IsCanFix = true;
                        continue;
                    }
                }
                if(GameManager.Instance.SpecialResourceData.GetValue(content) >= num){
                    IsCanFix = true;
                }else{
                    GUIData.AddNotifyData_Attr(GameManager.Instance.GetLanguageByString("Notice_10019"), 3f);
                    IsCanFix = false;
                    break;
                }
            }else{
                if(GameManager.Instance.BackpackData.GetItemCount(content) >= num)
                {
                    IsCanFix = true;
                }else{
                    GUIData.AddNotifyData_Attr(GameManager.Instance.GetLanguageByString("Notice_10019"), 3f);
                    IsCanFix = false;
                    break;
                }
            }
        }
        int type = 0;
        if(IsCanFix){
            AudioPlayManager.PlaySFX2D("fix");
            for (int i = 0; i < contens.Length; i++)
            {
                var content = contens[i].Replace("\"", "").Split(',')[0];
                var num = int.Parse(contens[i].Replace("\"", "").Split(',')[1]);
                // Backpack items and diamonds are not deducted here.
                if (DataGenerateManager<ItemTableGenerate>.GetData(content).m_Type == -1){
                    if (content == "Amg101012"){
                        GameManager.Instance.PlayerData.Gold -= num;
                    }else{
                        GameManager.Instance.SpecialResourceData.SetValue(content, -num);
                    }
                }
            }
            // Items matched against CurO2UUID are refilled to m_UseNum and the gap is added to
            // PlayerData.O2: a capacity of 600 with 450 left gives fixTime 150. The live CurO2 is
            // used for the current item, and the stored time for any other.
            if (Item.goodsId.Split('_')[0] == "Amg303000" || Item.goodsId.Split('_')[0] == "Amg303007" || Item.goodsId.Split('_')[0] == "Amg303008" || Item.goodsId.Split('_')[0] == "Amg303009")
            {
                var fixTime = 0;
                type = 1;
                if (GameManager.Instance.PlayerData.CurO2UUID == Item.goodsId){
                    fixTime = int.Parse(itemTable.m_UseNum) - GameManager.Instance.PlayerData.CurO2;
                    Item.time = int.Parse(itemTable.m_UseNum);
                    GameManager.Instance.PlayerData.CurO2 = Item.time;
                    GameManager.Instance.PlayerData.O2 += fixTime;
                }else{
                    fixTime = int.Parse(itemTable.m_UseNum) - Item.time;
                    Item.time = int.Parse(itemTable.m_UseNum);
                    GameManager.Instance.PlayerData.O2 += fixTime;
                }
                GlobalEvent.DispatchEvent(UIEventType.RefreshO2);
                GameManager.Instance.BackpackData.UpdateValue(Item);
            }
            else if (Item.goodsId.Split('_')[0] == "Amg303010" || Item.goodsId.Split('_')[0] == "Amg303011" || Item.goodsId.Split('_')[0] == "Amg303012"){
                // Same refill for items matched against CurLightUUID, with the gap added to
                // PlayerData.LightTime and the current light time updated as well.
                var fixTime = 0;
                type = 2;
                if (GameManager.Instance.PlayerData.CurLightUUID == Item.goodsId){
                    fixTime = int.Parse(itemTable.m_UseNum) - GameManager.Instance.PlayerData.curLightTime;
                    Item.time = int.Parse(itemTable.m_UseNum);
                    GameManager.Instance.PlayerData.curLightTime = Item.time;
                    GameManager.Instance.PlayerData.LightTime += fixTime;
                }else{
                    fixTime = int.Parse(itemTable.m_UseNum) - Item.time;
                    Item.time = int.Parse(itemTable.m_UseNum);
                    GameManager.Instance.PlayerData.LightTime += fixTime;
                }
                GlobalEvent.DispatchEvent(UIEventType.RefreshPlayerLight);
                GameManager.Instance.BackpackData.UpdateValue(Item);
            }else{
                // Any other item has its persistence reset to the table m_Durability.
                type = 3;
                Item.persistence = fixEquipTable.m_Durability;
                 GameManager.Instance.BackpackData.UpdateValue(Item);
            }
            GUIData.AddNotifyData_Attr(GameManager.Instance.GetLanguageByString("Notice_10021"), 3f);
            // type only picks which NumText format to show after the repair. ShowFixImg(null, 100)
            // greys the fix image, since the item is now full.
            if (type == 1){
                NumText.text = string.Format(GameManager.Instance.GetLanguageByString("ItemTips_10004"), 100);
                ShowFixImg(null, 100);
            }else if (type == 2){
                NumText.text = string.Format(GameManager.Instance.GetLanguageByString("ItemTips_10005"), Item.time);
                ShowFixImg(null, 100);
            }else{
                NumText.text = string.Format(GameManager.Instance.GetLanguageByString("ItemTips_10006"), 100);
                ShowFixImg(null, 100);
            }
            // Hides the repair panel by scaling it to zero, just as InitGoods and the close button
            // do. When a check fails, the panel stays open.
            fixTips.SetScale(Vector3.zero);
        }
    }
    void OnCloseFixTipsBtnClick(){
        fixTips.SetScale(Vector3.zero);
    }
    //打开修理界面
    void OnFixClick(){
        GameManager.Instance.ClickButtonSFX();
        // The panel is shown by scale rather than SetActive, and InitFixTips runs after that to
        // fill the material slots for the current item.
        fixTips.SetScale(Vector3.one);
        InitFixTips();
    }

    /// <summary>
    /// While a source slot is pressed, shows its name above that slot. Indexes past the end of
    /// m_ByBuild do nothing, and type 5 leaves goodTipName unchanged.
    /// </summary>
    public void OnGoodItemDown(int index)
    {
        if (itemTable.m_ByBuild.Length != 0 && index < itemTable.m_ByBuild.Length)
        {
            goodTips.gameObject.SetActive(true);
            goodTips.transform.position = GetList[index].transform.position;
            for (int i = 0; i < itemTable.m_ByBuild.Length; i++)
            {
                if (index == i) {
                    var itemID = itemTable.m_ByBuild[i].Replace("\"", "").Split(',')[1];
                    var type = itemTable.m_ByBuild[i].Replace("\"", "").Split(',')[0];
                    switch(type){
                        case "1":
                            goodTipName.text = GameManager.Instance.GetLanguageByString(DataGenerateManager<BuildTableGenerate>.GetData(itemID).m_TID);
                            break;
                        case "2":
                            goodTipName.text = GameManager.Instance.GetLanguageByString(DataGenerateManager<CollectionTableGenerate>.GetData(itemID).m_NameId);
                            break;
                        case "3":
                            goodTipName.text = GameManager.Instance.GetLanguageByString(DataGenerateManager<MonsterTableGenerate>.GetData(itemID).m_TId);
                            break;
                        case "4":
                            goodTipName.text = GameManager.Instance.GetLanguageByString(DataGenerateManager<NPCTableGenerate>.GetData(itemID).m_TNId);
                            break;
                        case "5":
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Hides the source name popup on release; the index argument is not used.
    /// </summary>
    public void OnGoodItemUp(int index)
    {
        goodTips.gameObject.SetActive(false);
    }
}
