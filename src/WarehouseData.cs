/*
 * Keeps one archive's warehouse. Item types 1 and 2 are counted stacks keyed by item ID; types 3
 * and 4 are individual GoodItem objects keyed "itemId_uniqueId". Capacity, level and per-category
 * flags are kept alongside. AddItem files an item by its table m_Type, then GetUseGirdNum recounts
 * usage and, when over capacity, has RemoveItem take the amount back out. RemoveItem can first
 * hand items to BackpackData and deletes them here only when that succeeds. State persists only
 * through SaveData.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 仓库数据
/// </summary>
public class WarehouseData
{
    readonly string dataName;

    public Dictionary<string,int> BaseItems { get; private set; }

    public Dictionary<string, int> FoodItems { get; private set; }

    public Dictionary<string, GoodItem> EwraponlItems { get; private set; }

    public Dictionary<string, GoodItem> EquiplItems { get; private set; }
    public int GirdNum { get; private set; }
    public int UseGirdNum { get; private set; }

    //仓库等级
    public int LV = 1;
    public string LVID = "Arc100043";

    public bool B_Base;
    public bool B_Food;
    public bool B_Ewrapon;
    public bool B_Equip;

    public WarehouseData(bool isClean = false)
    {
        dataName = GameManager.Instance.ArchiveName + GetType();
        // The collections are created before the clean or load step, so CleanRecord can clear them
        // and a clean warehouse starts empty. LoadData replaces them.
        BaseItems = new Dictionary<string, int>();
        FoodItems = new Dictionary<string, int>();
        EwraponlItems = new Dictionary<string, GoodItem>();
        EquiplItems = new Dictionary<string, GoodItem>();
        if (isClean)
        {
            CleanRecord();
        }
        else
        {
            LoadData();
        }
    }

    /// <summary>
    /// 读仓
    /// </summary>
    public void LoadData()
    {
        BaseItems.Clear();
        FoodItems.Clear();
        EwraponlItems.Clear();
        EquiplItems.Clear();
        // When nothing was saved, the level defaults to 1 and "Arc100043".
        LV = RecordManager.GetIntRecord(dataName, "LV", 1);
        LVID = RecordManager.GetStringRecord(dataName, "LVID", "Arc100043");
        BaseItems = RecordManager.GetTRecord<Dictionary<string, int>>(dataName, "BaseItems", new Dictionary<string, int>());
        FoodItems = RecordManager.GetTRecord<Dictionary<string, int>>(dataName, "FoodItems", new Dictionary<string, int>());
        EwraponlItems = RecordManager.GetTRecord<Dictionary<string, GoodItem>>(dataName, "EwraponlItems", new Dictionary<string, GoodItem>());
        EquiplItems = RecordManager.GetTRecord<Dictionary<string, GoodItem>>(dataName, "EquiplItems", new Dictionary<string, GoodItem>());

        // The default capacity is the m_Note of const row Con0029, parsed as an int, which throws
        // if that text is not an integer.
        GirdNum = RecordManager.GetIntRecord(dataName, "GirdNum", int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0029").m_Note));
        UseGirdNum = RecordManager.GetIntRecord(dataName, "UseGirdNum", 0);
        B_Base = RecordManager.GetBoolRecord(dataName, "B_Base", false);
        B_Food = RecordManager.GetBoolRecord(dataName, "B_Food", false);
        B_Ewrapon = RecordManager.GetBoolRecord(dataName, "B_Ewrapon", false);
        B_Equip = RecordManager.GetBoolRecord(dataName, "B_Equip", false);

        // This overwrites the capacity just loaded with m_Population of the build-table row LVID,
        // so after a load the capacity always comes from the level's row.
        GirdNum = DataGenerateManager<BuildTableGenerate>.GetData(LVID).m_Population;
    }

    /// <summary>
    /// 存仓
    /// </summary>
    public void SaveData()
    {
        // Each key matches one read in LoadData.
        RecordManager.SaveRecord(dataName, "LV", LV);
        RecordManager.SaveRecord(dataName, "LVID", LVID);
        RecordManager.SaveRecord(dataName, "BaseItems", BaseItems);
        RecordManager.SaveRecord(dataName, "FoodItems", FoodItems);
        RecordManager.SaveRecord(dataName, "EwraponlItems", EwraponlItems);
        RecordManager.SaveRecord(dataName, "EquiplItems", EquiplItems);
        RecordManager.SaveRecord(dataName, "GirdNum", GirdNum);
        RecordManager.SaveRecord(dataName, "UseGirdNum", UseGirdNum);
        RecordManager.SaveRecord(dataName, "B_Base", B_Base);
        RecordManager.SaveRecord(dataName, "B_Food", B_Food);
        RecordManager.SaveRecord(dataName, "B_Ewrapon", B_Ewrapon);
        RecordManager.SaveRecord(dataName, "B_Equip", B_Equip);
    }

    /// <summary>
    /// 清仓
    /// </summary>
    public void CleanRecord()
    {
        // The collections are emptied in memory before the stored record is wiped.
        if (BaseItems != null)
        {
            BaseItems.Clear();
        }
        if (FoodItems != null)
        {
            FoodItems.Clear();
        }
        if (EwraponlItems != null)
        {
            EwraponlItems.Clear();
        }
        if (EquiplItems != null)
        {
            EquiplItems.Clear();
        }
        RecordManager.CleanRecord(dataName);
    }

    /// <summary>
    /// 仓库容量扩增
    /// </summary>
    /// <param name="num"></param>
    public void AddGirdNum(int num)
    {
        // Raises capacity to num instead of adding it: with GirdNum 50, num 40 leaves 50 and num
        // 60 gives 60.
        if (num > GirdNum)
        {
            GirdNum = num;
        }
    }
    /// <summary>
    /// 仓库容量减少
    /// </summary>
    /// <param name="num"></param>
    public void SubGirdNum(int num)
    {
        // Subtracts with a floor of 0: 50 - 20 gives 30, while 50 - 50 and 50 - 60 both give 0.
        if (GirdNum > num)
        {
            GirdNum -= num;
        }
        else
        {
            GirdNum = 0;
        }
    }

    /// <summary>
    /// 设置已使用的仓库格子
    /// </summary>
    private void SetNum()
    {
        // Usage is the sum of all stack counts plus one slot per GoodItem. Base {A:3}, food {B:2}
        // and one weapon give 6. This is not checked against capacity.
        int baseNum = 0;
        foreach (var item in BaseItems.Values)
        {
            baseNum += item;
        }
        foreach (var item in FoodItems.Values)
        {
            baseNum += item;
        }
        baseNum += EwraponlItems.Count;
        baseNum += EquiplItems.Count;
        UseGirdNum = baseNum;
    }

    /// <summary>
    /// 返回仓库格子数量，设置已使用的格子
    /// </summary>
    /// <returns></returns>
    public bool GetUseGirdNum(string id, int type, int num)
    {
        //实时显示当前仓库数量
        int baseNum = 0;
        // Same count as SetNum. With a capacity of 10, a count of 10 fits and 11 does not.
        foreach (var item in BaseItems.Values)
        {
            baseNum += item;
        }
        foreach (var item in FoodItems.Values)
        {
            baseNum += item;
        }
        baseNum += EwraponlItems.Count;
        baseNum += EquiplItems.Count;
        if (baseNum <= GirdNum)
        {
            UseGirdNum = baseNum;
            if (GameManager.Instance.MainUiWindow)
            {
                GameManager.Instance.MainUiWindow.InitBuildItem();
            }
            return true;
        }
        else
        {
            // Over capacity, this removes id and num without going through the backpack and with
            // isSelf set, so UseGirdNum keeps its old value. GoodItems generated by AddItem have
            // their own keys, and AddItem rolls them back itself.
            RemoveItem(id, type, num, false, true);
            return false;
        }
    }

    /// <summary>
    /// 消耗仓库道具
    /// </summary>
    /// <param name="id"></param>
    /// <param name="num"></param>
    public void SubItem(string id, int num)
    {
        // Only stacks are touched. There is no floor at 0 and no entry is removed at 0, unlike
        // RemoveItem; SetNum then recounts usage.
        if (BaseItems.ContainsKey(id))
        {
            BaseItems[id] -= num;
            if (GameManager.Instance.MainUiWindow)
            {
                GameManager.Instance.MainUiWindow.InitBuildItem();
            }
        }
        else if (FoodItems.ContainsKey(id))
        {
            FoodItems[id] -= num;
            if (GameManager.Instance.MainUiWindow)
            {
                GameManager.Instance.MainUiWindow.InitBuildItem();
            }
        }
        SetNum();
    }

    public int GetItemNum(string id)
    {
        int num = 0;
        // Stack IDs are matched exactly, and a stack hit skips the GoodItem search. Otherwise each
        // GoodItem whose key before the first '_' equals id adds its goodsCount, so X_1 and X_2
        // with count 1 each give 2.
        if (BaseItems.ContainsKey(id))
        {
            num += BaseItems[id];
        }
        else if (FoodItems.ContainsKey(id))
        {
            num += FoodItems[id];
        }
        else
        {
            foreach (var item in EwraponlItems)
            {
                if (item.Key.Split('_')[0] == id)
                {
                    num += item.Value.goodsCount;
                }
            }
            foreach (var item in EquiplItems)
            {
                if (item.Key.Split('_')[0] == id)
                {
                    num += item.Value.goodsCount;
                }
            }
        }
        return num;
    }

    public bool IsHaveItem(string id)
    {
        bool isHave = false;
        // Stacks match the whole key; GoodItems match on the part before '_'. Each later check
        // runs only while nothing has been found.
        if (!isHave)
        {
            foreach (var item in BaseItems.Keys)
            {
                if (item == id)
                {
                    isHave = true;
                    break;
                }
            }
        }
        if (!isHave)
        {
            foreach (var item in FoodItems.Keys)
            {
                if (item == id)
                {
                    isHave = true;
                    break;
                }
            }
        }
        if (!isHave)
        {
            foreach (var item in EwraponlItems.Keys)
            {
                if (item.Split('_')[0] == id)
                {
                    isHave = true;
                    break;
                }
            }
        }
        if (!isHave)
        {
            foreach (var item in EquiplItems.Keys)
            {
                if (item.Split('_')[0] == id)
                {
                    isHave = true;
                    break;
                }
            }
        }
        return isHave;
    }

    /// <summary>
    /// 仓库添加道具
    /// </summary>
    /// <param name="id"></param>
    /// <param name="num"></param>
    public bool AddItem(string id, int type, int num, GoodItem item = null)
    {
        // The table row is looked up by the part before the first '_', so a bare ID and a
        // generated key resolve to the same row. m_Type picks the collection, while type is only
        // passed on to the fit check. Other m_Type values store nothing but still reach the fit
        // check.
        var itemData = DataGenerateManager<ItemTableGenerate>.GetData(id.Split('_')[0]);
        List<string> addedIds = new List<string>();
        switch (itemData.m_Type)
        {
            case 1:
                if (BaseItems.ContainsKey(id))
                {
                    BaseItems[id] += num;
                }
                else
                {
                    BaseItems.Add(id, num);
                }
                // The flag is set even if the capacity check below rolls this add back.
                B_Base = true;
                break;
            case 2:
                if (FoodItems.ContainsKey(id))
                {
                    FoodItems[id] += num;
                }
                else
                {
                    FoodItems.Add(id, num);
                }
                B_Food = true;
                break;
            case 3:
                // A passed-in GoodItem is stored once under its own goodsId and num is ignored.
                // Add throws if that goodsId is already present.
                if (item != null)
                {
                    EwraponlItems.Add(item.goodsId, item);
                    GameManager.Instance.manualData.UpdateValue(item.goodsId.Split('_')[0]);
                }
                else
                {
                    GameManager.Instance.manualData.UpdateValue(id);
                    // Otherwise num new GoodItems are created, each with count 1 and a fresh key,
                    // so num 3 gives three entries and uses three slots.
                    for (int i = 0; i < num; i++)
                    {
                        GoodItem newgoods = new GoodItem();
                        newgoods.goodsId = $"{id}_{IdGenerater.GenerateId()}";
                        newgoods.goodsType = itemData.m_Type;//类型
                        newgoods.goodsCount = 1;//数量
                        newgoods.itemType = itemData.m_ItemType;//分类
                        newgoods.useType = false;//是否装备
                        // Items with ItemType 304 skip the equip table. Every other item needs a
                        // row in it.
                        if (!IsCarrier(id.Split('_')[0]))
                        {
                            var equipTable = DataGenerateManager<EquipTableGenerate>.GetData(id.Split('_')[0]);
                            if (!string.IsNullOrEmpty(equipTable.m_DurDecay))
                            {
                                newgoods.persistence = equipTable.m_Durability;
                                // After quotes are stripped, m_DurDecay splits on ',': "\"60,2\""
                                // sets persistenceTime 60 and persistenceReduce 2.
                                newgoods.persistenceTime = int.Parse(equipTable.m_DurDecay.Replace("\"", "").Split(',')[0]);
                                newgoods.persistenceReduce = int.Parse(equipTable.m_DurDecay.Replace("\"", "").Split(',')[1]);
                            }
                            //病毒解药/病毒解药(快速)
                            if (id.Split('_')[0] == "Amg303010" || id.Split('_')[0] == "Amg303011" || id.Split('_')[0] == "Amg303012")
                            {
                                // For these IDs, m_UseNum must parse as an int.
                                newgoods.time = int.Parse(itemData.m_UseNum);
                            }
                            //2022.3.19新增使用次数字段
                            if (id.Split('_')[0] == "Amg303000" || id.Split('_')[0] == "Amg303007" || id.Split('_')[0] == "Amg303008" || id.Split('_')[0] == "Amg303009")
                            {
                                newgoods.time = int.Parse(itemData.m_UseNum);
                            }
                        }
                        EwraponlItems.Add(newgoods.goodsId, newgoods);
                        // Only newly generated keys are recorded, so a rollback never removes a
                        // passed-in item or stacks.
                        addedIds.Add(newgoods.goodsId);
                    }
                }
                B_Ewrapon = true;
                break;
            case 4:
                if (item != null)
                {
                    EquiplItems.Add(item.goodsId, item);
                    GameManager.Instance.manualData.UpdateValue(item.goodsId.Split('_')[0]);
                }
                else
                {
                    GameManager.Instance.manualData.UpdateValue(id);
                    // Same construction as the type 3 branch, filed into EquiplItems.
                    for (int i = 0; i < num; i++)
                    {
                        GoodItem newgoods = new GoodItem();
                        newgoods.goodsId = $"{id}_{IdGenerater.GenerateId()}";
                        newgoods.goodsType = itemData.m_Type;//类型
                        newgoods.goodsCount = 1;//数量
                        newgoods.itemType = itemData.m_ItemType;//分类
                        newgoods.useType = false;//是否装备
                        if (!IsCarrier(id.Split('_')[0]))
                        {
                            var equipTable = DataGenerateManager<EquipTableGenerate>.GetData(id.Split('_')[0]);
                            if (!string.IsNullOrEmpty(equipTable.m_DurDecay))
                            {
                                newgoods.persistence = equipTable.m_Durability;
                                newgoods.persistenceTime = int.Parse(equipTable.m_DurDecay.Replace("\"", "").Split(',')[0]);
                                newgoods.persistenceReduce = int.Parse(equipTable.m_DurDecay.Replace("\"", "").Split(',')[1]);
                            }
                            //病毒解药/病毒解药(快速)
                            if (id.Split('_')[0] == "Amg303010" || id.Split('_')[0] == "Amg303011" || id.Split('_')[0] == "Amg303012")
                            {
                                newgoods.time = int.Parse(itemData.m_UseNum);
                            }
                            //2022.3.19新增使用次数字段
                            if (id.Split('_')[0] == "Amg303000" || id.Split('_')[0] == "Amg303007" || id.Split('_')[0] == "Amg303008" || id.Split('_')[0] == "Amg303009")
                            {
                                newgoods.time = int.Parse(itemData.m_UseNum);
                            }
                        }
                        EquiplItems.Add(newgoods.goodsId, newgoods);
                        addedIds.Add(newgoods.goodsId);
                    }
                }
                B_Equip = true;
                break;
        }
        // Dispatched before the capacity check, so it fires even when the add is rolled back.
        GlobalEvent.DispatchEvent(UIEventType.BlinkWarehous);
        bool isFit = GetUseGirdNum(id, type, num);
        if (!isFit)
        {
            foreach (var addedId in addedIds)
            {
                // Each generated key is removed from both dictionaries; Remove on an absent key
                // just returns false.
                EwraponlItems.Remove(addedId);
                EquiplItems.Remove(addedId);
            }
        }
        return isFit;
    }

    public bool IsCarrier(string itemId)
    {
        var itemTable = DataGenerateManager<ItemTableGenerate>.GetData(itemId);
        // Returns true only for ItemType 304.
        if (itemTable.m_ItemType != 304)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 移除仓库道具
    /// </summary>
    /// <param name="id"></param>
    /// <param name="num"></param>
    /// <param name="isToBackpack">为true时把道具添加到背包</param>
    public bool RemoveItem(string id, int type, int num, bool isToBackpack = true, bool isSelf = false)
    {
        bool isAddItemToBag = false;
        if (isToBackpack)
        {
            // A key containing '_' is a GoodItem key. The matching object is handed to the
            // backpack, and EwraponlItems wins if both collections hold it; a bare ID passes null.
            if (System.Text.RegularExpressions.Regex.Split(id, "_").Length > 1)
            {
                GoodItem item = null;
                if (EquiplItems.ContainsKey(id))
                {
                    item = EquiplItems[id];
                }
                if (EwraponlItems.ContainsKey(id))
                {
                    item = EwraponlItems[id];
                }
                isAddItemToBag = GameManager.Instance.BackpackData.AddItem(id, num, true, item);
            }
            else
            {
                isAddItemToBag = GameManager.Instance.BackpackData.AddItem(id, num, true, null);
            }
        }
        else
        {
            // Without the backpack step, removal always goes ahead.
            isAddItemToBag = true;
        }
        if (isAddItemToBag)
        {
            // type picks the collection, so it must match where id is stored. Otherwise nothing is
            // removed here, yet the method still returns true.
            switch (type)
            {
                case 1:
                    if (BaseItems.ContainsKey(id))
                    {
                        // With a stack of 5, removing 2 leaves 3, while removing 5 or 7 deletes
                        // the entry.
                        int basenum = BaseItems[id] - num;
                        if (basenum <= 0)
                        {
                            BaseItems.Remove(id);
                        }
                        else
                        {
                            BaseItems[id] = basenum;
                        }
                    }
                    break;
                case 2:
                    if (FoodItems.ContainsKey(id))
                    {
                        int foodnum = FoodItems[id] - num;
                        if (foodnum <= 0)
                        {
                            FoodItems.Remove(id);
                        }
                        else
                        {
                            FoodItems[id] = foodnum;
                        }
                    }
                    break;
                case 3:
                    if (EwraponlItems.ContainsKey(id))
                    {
                        EwraponlItems.Remove(id);
                    }
                    break;
                case 4:
                    if (EquiplItems.ContainsKey(id))
                    {
                        EquiplItems.Remove(id);
                    }
                    break;
            }
            // isSelf skips the recount, the view refresh and the main UI update.
            if (!isSelf)
            {
                SetNum();
                GlobalEvent.DispatchEvent(UIEventType.RefreshItemView);
                if (GameManager.Instance.MainUiWindow)
                {
                    GameManager.Instance.MainUiWindow.InitBuildItem();
                }
            }
        }
        // False means the backpack refused the item and the warehouse is unchanged.
        return isAddItemToBag;
    }
}
