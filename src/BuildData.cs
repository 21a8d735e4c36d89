/*
 * Holds the placed buildings of the current archive. Saved FBuildData records are keyed by UUID
 * string and stored one record per key, alongside a key list and HaveBuilds. LoadData passes each
 * record to GameManager.CreateBuildFromShop and caches positions for certain building IDs. Live
 * BuildInfo and CollectionItem objects are registered separately and are never saved. CollectWater
 * draws water from matching buildings and starts their refill timers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
public class BuildData
{
    /// <summary>
    /// Keyed by UUID string; these values are the ones SaveData persists.
    /// </summary>
    public Dictionary<string, FBuildData> BuidDatas { get; private set;}

    public Dictionary<string, List<string>> HaveBuilds { get; set; }

    public Dictionary<string, BuildInfo> BuildInfos;
    public Dictionary<string, CollectionItem> CollectionItems;
    private List<string> BuildKeys;

    private FBuildData tempBuildInfo;

    private List<Vector3> O2BuildPos;
    public Vector3 toolPos;

    private readonly string dataName;

    /// <summary>
    /// With isClean, LoadData is not run, so BuidDatas, BuildInfos, CollectionItems and O2BuildPos
    /// stay null until LoadData is called.
    /// </summary>
    public BuildData(bool isClean = false)
    {
        dataName = GameManager.Instance.ArchiveName + this.GetType().ToString();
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
    /// 加载保存数据
    /// </summary>
    public void LoadData()
    {
        BuildInfos = new Dictionary<string, BuildInfo>();
        CollectionItems = new Dictionary<string, CollectionItem>();
        BuidDatas = new Dictionary<string, FBuildData>();
        O2BuildPos = new List<Vector3>();
        // BuildKeys names the per-building records; each key is also the record key of one
        // FBuildData.
        BuildKeys = RecordManager.GetTRecord(dataName, "BuildKeys", new List<string>());

        HaveBuilds = RecordManager.GetTRecord(dataName, "HaveBuilds", new Dictionary<string, List<string>>());

        foreach (string dataKey in BuildKeys)
        {
            tempBuildInfo = RecordManager.GetTRecord(dataName, dataKey, new FBuildData());
            GameManager.Instance.CreateBuildFromShop(tempBuildInfo.BuildID, true, tempBuildInfo);
            BuidDatas.Add(dataKey, tempBuildInfo);
            // Positions of these three IDs are collected for GetO2BuildPos, which returns the
            // first one or Vector3.zero.
            if (tempBuildInfo.BuildID == "Arc100001"
                || tempBuildInfo.BuildID == "Arc100002"
                || tempBuildInfo.BuildID == "Arc100003")
            {
                O2BuildPos.Add(tempBuildInfo.Pos);
            }
            // If several such buildings exist, the last one loaded sets toolPos.
            if (tempBuildInfo.BuildID == "Arc100028")
            {
                toolPos = tempBuildInfo.Pos;
            }

        }
    }
    /// <summary>
    /// 获取氧气机位置
    /// </summary>
    public Vector3 GetO2BuildPos()
    {
        Vector3 pos = Vector3.zero;
        if (O2BuildPos.Count > 0)
        {
            pos = O2BuildPos[0];
        }
        return pos;
    }
    /// <summary>
    /// 保存记录数据
    /// </summary>
    public void SaveData()
    {
        // The key list is rebuilt from the dictionary on each save, so it matches the records
        // written below.
        BuildKeys = BuidDatas.Keys.ToList<string>();
        RecordManager.SaveRecord<List<string>>(dataName, "BuildKeys", BuildKeys);

        RecordManager.SaveRecord<Dictionary<string, List<string>>>(dataName, "HaveBuilds", HaveBuilds);

        foreach (string dataKey in BuidDatas.Keys)
        {
            RecordManager.SaveRecord<FBuildData>(dataName, dataKey, BuidDatas[dataKey]);
        }

    }
    /// <summary>
    /// 清除记录数据
    /// </summary>
    public void CleanRecord()
    {
        RecordManager.CleanRecord(dataName);
    }
    /// <summary>
    /// 更新数据
    /// </summary>
    public void UpDataValue(FBuildData value)
    {
        // Inserts or replaces by UUID string, then refreshes toolPos if the record has that
        // building ID.
        if (BuidDatas.ContainsKey(value.UUID.ToString()))
        {
            BuidDatas[value.UUID.ToString()] = value;
        }
        else
        {
            BuidDatas.Add(value.UUID.ToString(), value);
        }
        if (BuidDatas[value.UUID.ToString()].BuildID == "Arc100028")
        {
            toolPos = BuidDatas[value.UUID.ToString()].Pos;
        }
    }
    /// <summary>
    /// 移除记录数据
    /// </summary>
    public void RemoveKey(string key)
    {
        if (BuidDatas.ContainsKey(key))
        {
            BuidDatas.Remove(key);
            // The per-key record is deleted at once, while the saved key list changes only on the
            // next SaveData.
            RecordManager.CleanRecordKey(dataName, key);
        }
    }
    /// <summary>
    /// 判断是否存在对应数据
    /// </summary>
    public bool IsHaveBuild(string buildId)
    {
        bool ishave = false;
        foreach(FBuildData data in BuidDatas.Values)
        {
            if (data.BuildID == buildId)
            {
                ishave = true;
                break;
            }
        }
        return ishave;
    }
    /// <summary>
    /// 获取对应建筑数据
    /// </summary>
    public FBuildData GetBuildInfo(string BuildUUID)
    {
        // Despite the parameter name, entries are matched on BuildID; the first match in
        // enumeration order is returned, or null.
        FBuildData info = null;
        foreach(KeyValuePair<string,FBuildData> kv in BuidDatas)
        {
            if (kv.Value.BuildID == BuildUUID)
            {
                info = kv.Value;
                break;
            }
        }
        return info;
    }
    public bool IsHaveTypeBuild(int type)
    {
        bool ishave = false;
        foreach(KeyValuePair<string, FBuildData> kv in BuidDatas)
        {
            // Looks up the building table row for each placed building and compares its m_Type.
            TableData data = DataGenerateManager<BuildTableGenerate>.GetData(kv.Value.BuildID);
            BuildTableGenerate build = data as BuildTableGenerate;
            if (build.m_Type== type)
            {
                ishave = true;
                break;
            }
        }
        return ishave;
    }
    /// <summary>
    /// 收集水
    /// </summary>
    public int CollectWater(string buildID, int num)
    {
        // Gathers up to num water from buildings with this BuildID. A building whose WaterCurTime
        // is 0 is ready: it gives what is still needed, and if that empties it, WaterCurTime
        // becomes game time plus WaterTime. A waiting building triggers WaterRebirth once game
        // time reaches WaterCurTime, but gives nothing in this call. Example: with num 5, where
        // the first building holds 3 and the second holds 4, the first gives 3 and starts its
        // timer, and the second gives 2 and keeps 2.
        int temp = 0;
        List<string> keys = new List<string>();
        foreach (KeyValuePair<string, FBuildData> kv in BuidDatas)
        {
            if (buildID == kv.Value.BuildID)
            {
                keys.Add(kv.Key);
            }
        }
        foreach(string key in keys)
        {
            if (BuidDatas.ContainsKey(key))
            {
                // FBuildData is a class, so changes made through build update the stored record.
                FBuildData build = BuidDatas[key];
                // A building with WaterTime 0 ends the whole collection, returning what was
                // gathered so far without checking later buildings.
                if (build.WaterTime == 0)
                {
                    return temp;
                }
                if (build.WaterCurTime == 0)
                {
                    // Only the part of num not yet gathered is taken from each matching building,
                    // so the total returned is at most num.
                    if (build.WaterCurNumber > num - temp)
                    {
                        int need = num - temp;
                        temp = temp + need;
                        build.WaterCurNumber = build.WaterCurNumber - need;
                    }
                    else
                    {
                        temp = temp + build.WaterCurNumber;
                        build.WaterCurNumber = 0;
                        build.WaterCurTime = GameManager.Instance.PlayerData.GameTime + build.WaterTime;
                    }
                }
                else
                {
                    if (GameManager.Instance.PlayerData.GameTime >= build.WaterCurTime)
                    {
                        GameManager.Instance.WaterRebirth(key, buildID);
                    }
                }
            }
        }
        return temp;
    }

    /// <summary>
    /// 存储建筑信息
    /// </summary>
    public void AndBuildInfo(string buildUUID, BuildInfo buildInfo)
    {
        // Live scene objects keyed by UUID; unlike BuidDatas, these are not written by SaveData.
        if (BuildInfos.ContainsKey(buildUUID))
        {
            BuildInfos[buildUUID] = buildInfo;
        }
        else
        {
            BuildInfos.Add(buildUUID, buildInfo);
        }
        if(buildInfo.BuildID == "Arc100028")
        {
            // Here the position comes from the live transform rather than a saved record.
            toolPos = buildInfo.transform.position;
        }
    }

    public void AndWaterInfo(string buildUUID, CollectionItem collectionInfo)
    {
        if (CollectionItems.ContainsKey(buildUUID))
        {
            CollectionItems[buildUUID] = collectionInfo;
        }
        else
        {
            CollectionItems.Add(buildUUID, collectionInfo);
        }
    }
    /// <summary>
    /// 获取随机建筑位置
    /// </summary>
    public FBuildData GetBuildPos()
    {
        FBuildData fBuild = null;
        // Random.Range with int bounds excludes the upper bound, so num runs from 0 to Count. A
        // value of 1 to Count picks that entry in enumeration order, and 0 returns null. Example:
        // with 3 buildings, num 2 gives the second.
        int num = UnityEngine.Random.Range(0, BuidDatas.Count + 1);
        int i = 0;
        foreach(KeyValuePair<string, FBuildData> kv in BuidDatas)
        {
            i++;
            if (num == i)
            {
                fBuild = kv.Value;
                break;
            }
        }
        return fBuild;
    }
    /// <summary>
    /// 获取建筑位置
    /// </summary>
    public Vector3 GetBuildPos(string UUID)
    {
        Vector3 pos = Vector3.zero;
        // There is no early exit; the result is Vector3.zero when the UUID is not present.
        foreach (KeyValuePair<string, FBuildData> kv in BuidDatas)
        {
            if (UUID == kv.Key)
            {
                pos = kv.Value.Pos;
            }
        }
        return pos;
    }
    /// <summary>
    /// 获取父物体
    /// </summary>
    public BuildInfo GetParent(string uuid)
    {
        BuildInfo info = null;
        // Returns null for a UUID never registered through AndBuildInfo.
        if (BuildInfos.ContainsKey(uuid))
        {
            info = BuildInfos[uuid];
        }
        return info;
    }

}

/// <summary>
/// 存档记录
/// </summary>
public class FBuildData
{
    /// <summary>
    /// The UUID, as a string, is this record's key in BuidDatas and in the record store.
    /// WaterCurTime 0 means ready to collect; otherwise it holds the game time at which
    /// WaterRebirth becomes due. WaterTime is the delay added when a building is emptied.
    /// </summary>
    public long UUID;
    public string OldO2UUID;
    public Vector3 Pos;
    public string BuildID;
    public int LV;
    public int Station;
    public int WaterCurNumber;
    public int WaterCurTime;
    public int WaterTime;
    public int workStation;
}
