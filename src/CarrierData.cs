/*
 * Manages the items carried on the current vehicle of the archive. goodItems is the saved store,
 * and itemList and CurSelfChequerCount are rebuilt from it by InitBackpackData after every change.
 * Capacity comes from the current vehicle's table row. AddGoodItem checks capacity and the BoxData
 * limit before storing. RemoveItem first hands items to the backpack or warehouse, or deletes
 * them, and only then takes them out of the store.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CarrierData
{
    /// <summary>
    /// A derived view: goodItems entries split into stacks of at most the item's stack size and
    /// then sorted. It is rebuilt by InitBackpackData and never saved.
    /// </summary>
    public List<GoodItem> itemList = new List<GoodItem>();

    public string CurCarrier;
    /// <summary>
    /// Read from the vehicle table's m_DepotAdd; it stays 0 while no vehicle is set.
    /// </summary>
    public int CurCarrierBackpackCount;
    /// <summary>
    /// The total count of carried items, summed by InitBackpackData.
    /// </summary>
    public int CurSelfChequerCount;
    public bool isRide;
    public bool isInitialCarrier;
    /// <summary>
    /// Keys are the ids given to AddGoodItem, or those ids plus a generated '_' suffix for items
    /// stored one per entry.
    /// </summary>
    Dictionary<string, GoodItem> goodItems { get; set; }
    private readonly string dataName;
    public CarrierData(bool isClean = false)
    {
        dataName = GameManager.Instance.ArchiveName + this.GetType().ToString();
        goodItems = new Dictionary<string, GoodItem>();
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
    /// 获取数据
    /// </summary>
    public void LoadData()
    {
        goodItems = RecordManager.GetTRecord(dataName, "goodItems", new Dictionary<string, GoodItem>());
        CurCarrier = RecordManager.GetStringRecord(dataName, "CurCarrier", "");
        isRide = RecordManager.GetBoolRecord(dataName, "isRide", false);
        // When no record exists, isInitialCarrier falls back to true while isRide falls back to
        // false.
        isInitialCarrier = RecordManager.GetBoolRecord(dataName, "isInitialCarrier", true);
        InitBackpackData();
        // Capacity is refreshed only when a vehicle is set; otherwise CurCarrierBackpackCount
        // keeps its earlier value.
        if (!string.IsNullOrEmpty(CurCarrier))
        {
            TableData data= DataGenerateManager<VehicleTableGenerate>.GetData(CurCarrier);
            VehicleTableGenerate velhicle = data as VehicleTableGenerate;
            CurCarrierBackpackCount = velhicle.m_DepotAdd;
        }
    }
    /// <summary>
    /// 保存数据
    /// </summary>
    public void SaveData()
    {
        RecordManager.SaveRecord(dataName, "goodItems", goodItems);
        RecordManager.SaveRecord(dataName, "CurCarrier", CurCarrier);
        RecordManager.SaveRecord(dataName, "isRide", isRide);
        RecordManager.SaveRecord(dataName, "isInitialCarrier", isInitialCarrier);
    }
    /// <summary>
    /// 获取交通工具记录
    /// </summary>
    public Dictionary<string, bool> GetDic()
    {
        Dictionary<string, bool> temp = new Dictionary<string, bool>();
        // Every vehicle in the table gets an entry, which is true when that vehicle is held in the
        // warehouse or the backpack.
        foreach (KeyValuePair<string, VehicleTableGenerate> kv in DataGenerateManager<VehicleTableGenerate>.GetAllData())
        {
            if (GameManager.Instance.WarehouseData.GetItemNum(kv.Key) > 0 || GameManager.Instance.BackpackData.GetItemCount(kv.Key) > 0)
                temp.Add(kv.Key, true);
            else
                temp.Add(kv.Key, false);
        }
        return temp;
    }
    /// <summary>
    /// 清除数据
    /// </summary>
    public void CleanRecord()
    {
        // Clears the in-memory store as well as the record; itemList is left as it is until
        // InitBackpackData runs.
        if (goodItems != null)
        {
            goodItems.Clear();
        }
        RecordManager.CleanRecord(dataName);
    }
    /// <summary>
    /// 添加物品
    /// </summary>
    public bool AddGoodItem(string id, int num)
    {
        bool b = false;
        // Table lookups use only the part of id before the first '_'.
        string goodId = id.Split('_')[0];
        TableData GoodTableData = DataGenerateManager<ItemTableGenerate>.GetData(goodId);
        ItemTableGenerate good = GoodTableData as ItemTableGenerate;
        // Items of the gemstone type go to SpecialResourceData and skip the capacity check.
        if (good.m_Type == (int)GoodsType.gemstone)
        {
            b = true;
            GameManager.Instance.SpecialResourceData.AddSpecialResource(id, num, good.m_ItemType);
        }
        else
        {
            // Capacity counts items, not stacks: for example, 8 carried plus 3 new against a
            // capacity of 10 is refused. On refusal the player is set idle and pickup is stopped,
            // and the message window opens only if it is not already showing.
            if (CurSelfChequerCount + num > CurCarrierBackpackCount)
            {
                GameManager.Instance.player.PlayerIdle();
                GameManager.Instance.player.IsPickup = false;
                if (MessageBoxWindow.Instance == null || !MessageBoxWindow.Instance.gameObject.activeSelf)
                {
                    UIManager.OpenUIWindow("MessageBoxWindow", delegate (UIWindowBase UI, object[] objs)
                    {
                        MessageBoxWindow.ShowMessagePage(GameManager.Instance.GetLanguageByString("BuildTips_10015"), delegate (object[] a)
                        {
                        }, "", null, "", false, false, true, null, null);
                    });
                }
                return false;
            }
            // A plain id only matches entries stored without a suffix, so boxes, tools and
            // firearms get new entries on each call.
            if (goodItems.ContainsKey(id))
            {
                goodItems[id].goodsCount = goodItems[id].goodsCount + num;
                b = true;
            }
            else
            {
                if (!goodItems.ContainsKey(id))
                {
                    switch ((GoodsType)good.m_Type)
                    {
                        case GoodsType.textBook:
                        case GoodsType.resource:
                            {
                                GoodItem item = new GoodItem();
                                item.goodsCount = num;
                                item.goodsType = good.m_Type;
                                item.useType = false;
                                item.itemType = good.m_ItemType;
                                // Item types 98, 99 and 100 count as boxes, and once BoxData holds
                                // 9 entries further boxes are refused.
                                if (GameManager.Instance.boxData.isBox(item))
                                {
                                    if (GameManager.Instance.boxData.isYeatMax())
                                    {
                                        GameManager.Instance.player.PlayerIdle();
                                        GameManager.Instance.player.IsPickup = false;
                                        if (MessageBoxWindow.Instance == null || !MessageBoxWindow.Instance.gameObject.activeSelf)
                                        {
                                            UIManager.OpenUIWindow("MessageBoxWindow", delegate (UIWindowBase UI, object[] objs)
                                            {
                                                MessageBoxWindow.ShowMessagePage(GameManager.Instance.GetLanguageByString("MessageBox_10007"), null, "", null, "", false, false, false, null, null);
                                            });
                                        }

                                        return false;

                                    }
                                    else
                                    {
                                        // Each box gets a unique suffixed key and its time from
                                        // the table's m_StackMax. It is also registered in
                                        // BoxData.BoxItems, which RemoveItem later searches by
                                        // this key.
                                        item.goodsId = id + "_" + IdGenerater.GenerateId();
                                        item.time = good.m_StackMax;
                                        GameManager.Instance.boxData.BoxItems.Add(item);
                                        b = true;
                                    }
                                }
                                else
                                {
                                    item.goodsId = id;
                                    b = true;
                                }
                                goodItems.Add(item.goodsId, item);
                                break;
                            }
                        case GoodsType.tool:
                        case GoodsType.firearms:
                            {
                                // Tools and firearms are stored one per entry with count 1, so num
                                // entries are created, each with its own generated suffix.
                                GameManager.Instance.manualData.UpdateValue(id);
                                for (int i = 0; i < num; i++)
                                {
                                    GoodItem data = new GoodItem();
                                    data.goodsId = id + "_" + IdGenerater.GenerateId();
                                    data.goodsType = good.m_Type;
                                    data.goodsCount = 1;
                                    data.itemType = good.m_ItemType;
                                    data.useType = false;
                                    EquipTableGenerate equip = DataGenerateManager<EquipTableGenerate>.GetData(id.Split('_')[0]);
                                    if (!string.IsNullOrEmpty(equip.m_DurDecay))
                                    {
                                        data.persistence = equip.m_Durability;
                                        // After quotes are removed, m_DurDecay is read as
                                        // "time,reduce" into persistenceTime and
                                        // persistenceReduce, and persistence starts at
                                        // m_Durability.
                                        string[] dur = equip.m_DurDecay.Replace("\"", "").Split(',');
                                        data.persistenceTime = int.Parse(dur[0]);
                                        data.persistenceReduce = int.Parse(dur[1]);
                                    }
                                    goodItems.Add(data.goodsId, data);
                                }
                                b = true;
                                break;
                            }

                    }

                }
            }
        }
        // This runs even when nothing was stored, such as for types the switch does not handle; in
        // that case the result stays false.
        InitBackpackData();
        return b;
    }
    /// <summary>
    /// 移除物品
    /// </summary>
    public bool RemoveItem(string key, int count, CarrierType carriertype)
    {
        // An empty key counts as removed and changes nothing, while a null key returns false.
        if (key == "")
        {
            return true;
        }
        bool hasRemoved = false;
        if (string.IsNullOrEmpty(key))
        {
            return false;
        }
        string goodId = key.Split('_')[0];
        TableData itemTable = DataGenerateManager<ItemTableGenerate>.GetData(goodId);
        ItemTableGenerate items = itemTable as ItemTableGenerate;
        int goodsType = items.m_Type;
        // The item is first handed to its destination, and only if that succeeds is it taken from
        // the carrier below; Delete always succeeds.
        switch (carriertype)
        {
            case CarrierType.MoveToBackpack:
                if (GameManager.Instance.BackpackData.SelfChequerCount + count > GameManager.Instance.BackpackData.AllChequerCount)
                {
                    if (MessageBoxWindow.Instance == null || !MessageBoxWindow.Instance.gameObject.activeSelf)
                    {
                        UIManager.OpenUIWindow("MessageBoxWindow", delegate (UIWindowBase UI, object[] objs)
                        {
                            MessageBoxWindow.ShowMessagePage(GameManager.Instance.GetLanguageByString("MessageBox_10003"), delegate (object[] a)
                            {
                            }, "", null, "", false, false, true, null, null);
                        });
                    }
                    return false;
                }
                hasRemoved = GameManager.Instance.BackpackData.AddItem(key, count);
                break;
            case CarrierType.MoveToWarehouse:
                // When PlayerData.InO2Range is 0 or less, moving to the warehouse is refused if
                // the player is more than 10 units from the world origin.
                if (GameManager.Instance.PlayerData.InO2Range <= 0)
                {
                    if (GameManager.Instance.player.transform.position.magnitude > 10)
                    {
                        UIManager.OpenUIWindow("WarningWindow", delegate (UIWindowBase UI, object[] objs)
                        {
                            WarningWindow ui = UI as WarningWindow;
                            if (ui)
                            {
                                ui.Content.text = GameManager.Instance.GetLanguageByString("Warning_10007");
                            }
                        });
                        return false;
                    }
                }
                // Warehouse space is checked as UseGirdNum plus count against GirdNum; on shortage
                // a notice is shown instead.
                if (GameManager.Instance.WarehouseData.UseGirdNum + count <= GameManager.Instance.WarehouseData.GirdNum)
                {
                    hasRemoved = GameManager.Instance.WarehouseData.AddItem(key, goodsType, count, goodItems[key]);
                }
                else
                {
                    hasRemoved = false;
                    GUIData.AddNotifyData_Attr(GameManager.Instance.GetLanguageByString("Notice_10011"), 3, false);
                }
                break;
            case CarrierType.Delete:
                hasRemoved = true;
                break;
        }
        // Nothing changes in the carrier unless the key is held and the destination accepted the
        // item.
        if (goodItems.ContainsKey(key) & hasRemoved)
        {
            switch ((GoodsType)goodsType)
            {
                case GoodsType.textBook:
                case GoodsType.resource:
                    // A box is also dropped from BoxData, located by its index in BoxItems.
                    if (GameManager.Instance.boxData.isBox(goodItems[key]) && isContainkey(key) != -1)
                    {
                        GameManager.Instance.boxData.BoxItems.RemoveAt(isContainkey(key));
                    }
                    // The entry is removed only when the count reaches exactly 0.
                    if ((goodItems[key].goodsCount -= count) == 0)
                    {
                        goodItems.Remove(key);
                    }
                    break;
                case GoodsType.tool:
                case GoodsType.firearms:
                    // Tools and firearms are one per key, so the whole entry goes regardless of
                    // count.
                    if (goodItems.ContainsKey(key))
                    {
                        goodItems.Remove(key);
                    }
                    break;
            }
            InitBackpackData();
            // After a removal the item view is told to refresh, and the main window rebuilds its
            // build items.
            GlobalEvent.DispatchEvent(UIEventType.RefreshItemView);
            if (GameManager.Instance.MainUiWindow)
            {
                GameManager.Instance.MainUiWindow.InitBuildItem();
            }
        }
        return hasRemoved;
    }
    /// <summary>
    /// 是否存在对应盒子
    /// </summary>
    private int isContainkey(string key)
    {
        // Returns the index of the last BoxItems entry with this goodsId, or -1 if there is none.
        int isContainkey = -1;
        for (int i = 0; i < GameManager.Instance.boxData.BoxItems.Count; i++)
        {
            if (key == GameManager.Instance.boxData.BoxItems[i].goodsId)
            {
                isContainkey = i;
            }
        }
        return isContainkey;
    }
    /// <summary>
    /// 初始当前背包数据
    /// </summary>
    public void InitBackpackData()
    {
        itemList.Clear();
        CurSelfChequerCount = 0;
        foreach (KeyValuePair<string, GoodItem> item in goodItems)
        {
            // Example: a count of 25 with a stack size of 10 gives stacks of 10, 10 and 5, and
            // each stack copies the entry's fields and goodsId.
            int StackMax = DataGenerateManager<ItemTableGenerate>.GetData(item.Key.Split('_')[0]).m_StackMax;
            int total = item.Value.goodsCount;
            for (int i = 0; i < total / StackMax; i++)
            {
                GoodItem temp = new GoodItem();
                temp.goodsId = item.Value.goodsId;
                temp.goodsType = item.Value.goodsType;
                temp.goodsCount = StackMax;
                temp.useType = item.Value.useType;
                temp.itemType = item.Value.itemType;
                temp.persistence = item.Value.persistence;
                temp.persistenceTime = item.Value.persistenceTime;
                temp.persistenceReduce = item.Value.persistenceReduce;
                temp.time = item.Value.time;
                itemList.Add(temp);
            }
            if (total % StackMax != 0)
            {
                GoodItem temp = new GoodItem();
                temp.goodsType = item.Value.goodsType;
                temp.goodsId = item.Value.goodsId;
                temp.goodsCount = total % StackMax;
                temp.useType = item.Value.useType;
                temp.itemType = item.Value.itemType;
                temp.persistence = item.Value.persistence;
                temp.persistenceTime = item.Value.persistenceTime;
                temp.persistenceReduce = item.Value.persistenceReduce;
                temp.time = item.Value.time;
                itemList.Add(temp);
            }
            // The carried count adds item totals, not stack counts.
            CurSelfChequerCount += total;
        }
        string[] sortKeys = { "goodsType", "itemType" };
        bool[] sortDescendings = { true, true };  // goodsType 和 itemType 都按降序排序

        itemList = Utils.MultySortByFields(itemList, sortKeys, sortDescendings);
    }
    /// <summary>
    /// 根据物品类型返回物品列表
    /// </summary>
    public List<GoodItem> GetItemListByType(int type)
    {
        List<GoodItem> items = new List<GoodItem>();
        for (int i = 0; i < itemList.Count; i++)
        {
            // Returns stack pieces from itemList, so one held entry may appear several times.
            if (itemList[i].goodsType == type)
            {
                items.Add(itemList[i]);
            }
        }
        return items;
    }

    public GoodItem GetItem(string id)
    {
        GoodItem item = null;
        foreach (KeyValuePair<string, GoodItem> kv in goodItems)
        {
            // Matches on the id part before '_' and returns the first entry in enumeration order,
            // or null.
            if (kv.Value.goodsId.Split('_')[0] == id)
            {
                item = kv.Value;
                break;
            }
        }
        return item;
    }
}
