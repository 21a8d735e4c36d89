/*
 * Holds placed land tiles keyed by their UUID as a string and persists them per archive. SaveData
 * writes the key list under LandKeys, then each tile under its own key. LoadData reads that list
 * back, fetches each tile, hands it to MapManager.InitLand and only then stores it, so tiles are
 * set up as they load. UpDataValue inserts or replaces a tile in memory.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FLandData
{
    public long UUID;
    public Vector3 Pos;
    public string LandID;
    public int Order;

}
public class MapData
{
    private readonly string dataName;
    /// <summary>
    /// Scratch slot reused for each tile during loading.
    /// </summary>
    private FLandData tempLandInfo;
    public Dictionary<string, FLandData> LandDatas { get; private set; }
    private List<string> LandKeys;

    public MapData(bool isClean=false)
    {
        dataName = GameManager.Instance.ArchiveName + GetType();
        LandDatas = new Dictionary<string, FLandData>();
        LandKeys = new List<string>();
        if (isClean)
            CleanRecord();
        else
            LoadData();
    }

    /// <summary>
    /// 数据加载
    /// </summary>
    public void LoadData()
    {
        LandDatas.Clear();
        LandKeys.Clear();
        LandDatas = new Dictionary<string, FLandData>();
        LandKeys = RecordManager.GetTRecord(dataName, "LandKeys", new List<string>());
        foreach (var item in LandKeys)
        {
            // A key with no stored tile yields a new, empty FLandData.
            tempLandInfo = RecordManager.GetTRecord(dataName, item, new FLandData());
            MapManager.InitLand(tempLandInfo);
            // Add throws if the saved key list holds a duplicate.
            LandDatas.Add(item, tempLandInfo);
        }
    }


    /// <summary>
    /// 保存数据
    /// </summary>
    public void SaveData()
    {
        // The key list is rebuilt from the dictionary, so a tile removed from LandDatas is no
        // longer listed and is not loaded next time.
        LandKeys = LandDatas.Keys.ToList();
        RecordManager.SaveRecord(dataName, "LandKeys", LandKeys);
        foreach (var item in LandDatas.Keys)
        {
            RecordManager.SaveRecord(dataName, item, LandDatas[item]);
        }
    }

    /// <summary>
    /// 清除数据
    /// </summary>
    public void CleanRecord()
    {
        if(LandDatas!=null)
            LandDatas.Clear();
        if (LandKeys != null)
            LandKeys.Clear();
        RecordManager.CleanRecord(dataName);
    }
    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="value"></param>
    public void UpDataValue(FLandData value)
    {
        // The key is UUID.ToString(), so 42 becomes "42", matching the form of the keys SaveData
        // lists.
        if (LandDatas.ContainsKey(value.UUID.ToString()))
            LandDatas[value.UUID.ToString()] = value;
        else
            LandDatas.Add(value.UUID.ToString(), value);
    }
}
