/*
 * Keeps one archive's special-resource counts keyed by item ID, loaded from and saved to
 * RecordManager under a single key. AddSpecialResource adds to these counts and caps three IDs at
 * PlayerData maximums; for other Itemtype values it sends the amount to PlayerData currencies or
 * to a WebworkManager message instead. The remaining methods read or change the same dictionary
 * directly, with no caps.
 */
using System.Collections.Generic;

/// <summary>
/// 特殊资源
/// </summary>
public class SpecialResourceData
{
    readonly string dataName;
    Dictionary<string, int> items { get; set; }

    public SpecialResourceData(bool isClean = false)
    {
        dataName = GameManager.Instance.ArchiveName + GetType();
        if (isClean)
        {
            CleanRecord();
            // The clean path never calls LoadData, so the empty dictionary has to be created here.
            items = new Dictionary<string, int>();
        }
        else
        {
            LoadData();
        }
    }
    /// <summary>
    /// 读档
    /// </summary>
    public void LoadData()
    {
        items = RecordManager.GetTRecord<Dictionary<string, int>>(dataName, "SpecialResource", new Dictionary<string, int>());
    }
    /// <summary>
    /// 存档
    /// </summary>
    public void SaveData()
    {
        RecordManager.SaveRecord(dataName, "SpecialResource", items);
    }

    /// <summary>
    /// 清档
    /// </summary>
    public void CleanRecord()
    {
        RecordManager.CleanRecord(dataName);
    }

    /// <summary>
    /// 获得特殊资源
    /// </summary>
    /// <param name="itemID"></param>
    /// <param name="count"></param>
    public void AddSpecialResource(string itemID, int count, int Itemtype = 101)
    {
        //特殊资源
        if (Itemtype == 101)
        {
            // A first-time ID is stored with count exactly as given, with no cap and no floor. An
            // ID that is already present but is not one of the three below is left unchanged.
            if (!items.ContainsKey(itemID))
            {
                items.Add(itemID, count);
            }
            else
            {
                //氧气
                if (itemID == "Amg101002")
                {
                    // A total at or above the maximum is set to the maximum, so 90 + 20 with a max
                    // of 100 gives 100. A negative count subtracts, and a result below 0 becomes
                    // 0, so 10 + (-15) gives 0. The two branches below work the same way.
                    if ((items[itemID] + count) >= GameManager.Instance.PlayerData.MaxOxygen)
                    {
                        items[itemID] = GameManager.Instance.PlayerData.MaxOxygen;
                    }
                    else
                    {
                        items[itemID] += count;
                        if (items[itemID] < 0)
                        {
                            items[itemID] = 0;
                        }
                    }
                }
                //电池
                else if (itemID == "Amg101003")
                {
                    if ((items[itemID] + count) >= GameManager.Instance.PlayerData.MaxElectricity)
                    {
                        items[itemID] = GameManager.Instance.PlayerData.MaxElectricity;
                    }
                    else
                    {
                        items[itemID] += count;
                        if (items[itemID] < 0)
                        {
                            items[itemID] = 0;
                        }
                    }
                }
                //水
                else if (itemID == "Amg101004")
                {
                    if ((items[itemID] + count) >= GameManager.Instance.PlayerData.MaxWater)
                    {
                        items[itemID] = GameManager.Instance.PlayerData.MaxWater;
                    }
                    else
                    {
                        items[itemID] += count;
                        if (items[itemID] < 0)
                        {
                            items[itemID] = 0;
                        }
                    }
                }
            }
        }
        //金币奖励
        else
        {
            // Any Itemtype other than 101 never touches items. Only these three IDs have an
            // effect; any other ID is dropped.
            if (itemID == "Amg101012")
            {
                GameManager.Instance.PlayerData.Gold += count;
            }
            else if (itemID == "Amg101013")
            {
                // The amount is sent as a request through WebworkManager, and nothing is stored
                // locally.
                Dictionary<string, object> requests = new Dictionary<string, object>()
                {
                    ["actionId"] = "10013",
                    ["type"] = 2,
                    ["num"] = count,
                    ["cause"] = "邮箱",
                };
                WebworkManager.GetInstance().SendMsg(requests);
            }
            else if (itemID == "Amg101014")
            {
                GameManager.Instance.PlayerData.SpecialMoney += count;
            }
        }
    }
    /// <summary>
    /// 消耗特殊资源
    /// </summary>
    /// <param name="itemID"></param>
    /// <param name="count"></param>
    public void RemoveSpecialResource(string itemID, int count)
    {
        // The indexer throws if the ID is absent. The entry is removed only when it reaches
        // exactly 0, so a negative result stays.
        items[itemID] -= count;
        if (items[itemID] == 0)
        {
            items.Remove(itemID);
        }
    }
    public bool IsSatisfy(string itemID, int count)
    {
        bool iss = false;
        // This is a linear scan. A missing ID returns false even when count is 0 or negative.
        foreach (var item in items)
        {
            if (itemID == item.Key)
            {
                // Holding exactly count is enough.
                iss = (item.Value >= count);
                break;
            }
        }
        return iss;
    }

    /// <summary>
    /// Despite its name, this adds count to the existing value, with no cap.
    /// </summary>
    public void SetValue(string itemID, int count)
    {
        if (!items.ContainsKey(itemID))
        {
            items.Add(itemID, count);
        }
        else
        {
            items[itemID] += count;
        }
    }

    public int GetValue(string itemID)
    {
        int value = 0;
        // An absent ID reads as 0.
        if (items.ContainsKey(itemID))
        {
            value = items[itemID];
        }
        return value;
    }
}
