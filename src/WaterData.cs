/*
 * Keeps the saved set of water objects for the current archive as a key list plus a map from UUID
 * to WaterItem, stored through RecordManager. Loading reads the key list, reads each item, spawns
 * its object through CreateBuildFromShop and adds that object to waterAirList. UpDataValue and
 * DeleteValue change only the in-memory data, and SaveData writes it to the record store.
 * GetWaterlist and GetGameobj find spawned objects by owning scene UUID or by object name.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaterData
{
    private readonly string dataName;  //数据名称
    public Dictionary<string, WaterItem> WaterDatas { get; private set; }  //水数据
    private List<string> WaterKeys;  //水键值存储
    private WaterItem waterItem;  //水数据

    //水gameobject列表
    public List<GameObject> waterAirList = new List<GameObject>();  

    public WaterData(bool isClean = false)
    {
        // Joining the archive name with the type name gives each archive its own record namespace.
        dataName = GameManager.Instance.ArchiveName + GetType().ToString();
        // After a clean construction LoadData has not run, so WaterKeys and WaterDatas start
        // empty.
        if (isClean)  //调用清理函数
        {
            // A clean construction wipes the stored records and spawns nothing.
            CleanRecord();
            WaterKeys = new List<string>();
            WaterDatas = new Dictionary<string, WaterItem>();
        }
        else //读取运行
            LoadData();
    }

    public void LoadData() //读取数据
    {
        // If no key list is stored, an empty list comes back and nothing is spawned.
        WaterKeys = RecordManager.GetTRecord<List<string>>(dataName, "WaterKeys", new List<string>());
        WaterDatas = new Dictionary<string, WaterItem>();
        foreach (var key in WaterKeys)
        {
            waterItem = RecordManager.GetTRecord<WaterItem>(dataName, key, new WaterItem());
            var waterObj = GameManager.Instance.CreateBuildFromShop(waterItem, 0);
            // Dictionary.Add throws if the stored key list holds a duplicate key, after that key's
            // object has already been spawned.
            WaterDatas.Add(key, waterItem);
            waterAirList.Add(waterObj);
        }
    }
    /// <summary>
    /// 通过uuid区分场景
    /// </summary>
    /// <param name="uuid"></param>
    public List<GameObject> GetWaterlist(string uuid)  
    {
        //区别场景内移除list
        List<GameObject> list = new List<GameObject>();
        for (int i = 0; i < waterAirList.Count; i++)
        {
            // Unity's null check also catches entries whose object has been destroyed.
            var waterlementAir = waterAirList[i] != null ? waterAirList[i].GetComponent<WaterAir>() : null;
            // Only objects whose WaterAir item belongs to the given uuid are returned, and entries
            // with no WaterAir component are skipped.
            if (waterAirList[i] != null && waterlementAir != null && waterlementAir.waterItem != null && waterlementAir.waterItem.BelongUUID == uuid)
            {
                list.Add(waterAirList[i]);
            }
        }
        return list;
    }
    /// <summary>
    /// 数据保存
    /// </summary>
    public void SaveData()
    {
        // LoadData reads only the items whose keys are in WaterKeys, so an item that is saved but
        // whose key was removed stays in the store but is not respawned.
        RecordManager.SaveRecord(dataName, "WaterKeys", WaterKeys);
        foreach (var key in WaterDatas.Keys)
        {
            var tempWaterItem = WaterDatas[key];
            RecordManager.SaveRecord(dataName, key, tempWaterItem);
        }
    }

    /// <summary>
    /// 数据清理
    /// </summary>
    public void CleanRecord()
    {
        RecordManager.CleanRecord(dataName);//清理存档系统缓存
    }

    /// <summary>
    /// 数据更新
    /// </summary>
    /// <param name="value"></param>
    public void UpDataValue(WaterItem value)  //数据的更新
    {
        // The key is added to the list only once, so repeated updates of the same item leave a
        // single list entry while the dictionary value is replaced.
        if (!WaterKeys.Contains(value.UUID))
        {
            WaterKeys.Add(value.UUID);
        }
        if (WaterDatas.ContainsKey(value.UUID.ToString()))
        {
            WaterDatas[value.UUID.ToString()] = value;
        }
        else
        {
            WaterDatas.Add(value.UUID.ToString(), value);
        }
    }
    /// <summary>
    /// 数据删除
    /// </summary>
    /// <param name="ID"></param>
    public void DeleteValue(string ID)  //数据的删除
    {
        // Only the key list changes; the item stays in WaterDatas and is still saved by SaveData.
        if (WaterKeys.Contains(ID))
        {
            WaterKeys.Remove(ID);
        }
    }

    #region Logic Function

    public GameObject GetGameobj(string uuid)  //获取go
    {
        GameObject returngo= null;
        for (int i = 0; i < waterAirList.Count; i++)
        {
            // Matches on the GameObject's name, not on its WaterItem, and returns the first match
            // or null.
            if (uuid == waterAirList[i].name)
            {
                returngo = waterAirList[i];
                break;
            }
        }
        return returngo;
     }

    
    #endregion
}
