/*
 * Stores monsters per land ID as lists and persists the whole dictionary under one Monster key for
 * the current archive. AddMonster creates a land's list on demand and skips a UUID already present
 * in it; SetUseType removes one monster by UUID. DayInfoList is a separate in-memory window of the
 * last three days, and SaveData does not write it.
 */
using System.Collections.Generic;
using UnityEngine;

public class MonsterData
{
    private readonly string dataName;
    /// <summary>
    /// Assigned by LoadData, or set to an empty dictionary after a clean start.
    /// </summary>
    private Dictionary<string, List<MonsterInfo>> MonsterDic { get; set; }
    /// <summary>
    /// 获取所有生物
    /// </summary>
    /// <returns></returns>
    public Dictionary<string, List<MonsterInfo>> GetMonsters()
    {
        return MonsterDic;
    }
    public MonsterData(bool isClean = false)
    {
        dataName = GameManager.Instance.ArchiveName + GetType();
        if (isClean)
        {
            CleanRecord();
            MonsterDic = new Dictionary<string, List<MonsterInfo>>();
        }
        else
            LoadData();
    }
    public List<DayInfo> DayInfoList = new List<DayInfo>();

    /// <summary>
    /// 数据加载
    /// </summary>
    public void LoadData()
    {
        MonsterDic = RecordManager.GetTRecord(dataName, "Monster", new Dictionary<string, List<MonsterInfo>>());
    }
    /// <summary>
    /// 保存数据
    /// </summary>
    public void SaveData()
    {
        RecordManager.SaveRecord(dataName, "Monster", MonsterDic);
    }

    /// <summary>
    /// 清除数据
    /// </summary>
    public void CleanRecord()
    {
        RecordManager.CleanRecord(dataName);
    }

    public void AddMonster(string LandID,MonsterInfo info)
    {
        if (MonsterDic != null)
        {
            if (!MonsterDic.ContainsKey(LandID))
                MonsterDic.Add(LandID, new List<MonsterInfo>());
            // A monster whose UUID is null is always added, so several null-UUID entries can share
            // a land. A non-null UUID already in that land's list is skipped.
            if (!IsHaveMonster(LandID, info.UUID) || info.UUID == null)
                MonsterDic[LandID].Add(info);
        }
    }

    /// <summary>
    /// Scans the land's list linearly. landID must already be a key, otherwise the indexer throws
    /// KeyNotFoundException.
    /// </summary>
    private bool IsHaveMonster(string LandID, string UUID)
    {
        bool b = false;
        var item = MonsterDic[LandID];
        for (int i = 0; i < item.Count; i++)
        {
            if (UUID == item[i].UUID)
            {
                b = true;
                break;
            }
        }
        return b;
    }
    
    /// <summary>
    /// 从地块中移除指定生物
    /// </summary>
    /// <param name="landID"></param>
    /// <param name="UUID"></param>
    public void SetUseType(string landID, string UUID, int GHP, int DHP, bool isCanRemove = true)
    {
        // Precondition: landID must be a key in MonsterDic. Only the first monster with a matching
        // UUID is removed.
        if (IsHaveMonster(landID, UUID))
        {
            var temp = GetCollectionInfo(landID, UUID);
            if (temp != null )
            {
                MonsterDic[landID].Remove(temp);
                return;
            }
            Debug.Log("无此项！！");
        }
    }

    /// <summary>
    /// Returns the first monster with the given UUID, or null when none matches.
    /// </summary>
    private MonsterInfo GetCollectionInfo(string landID, string UUID)
    {
        MonsterInfo ss = null;
        var item = MonsterDic[landID];
        for (int i = 0; i < item.Count; i++)
        {
            if (UUID == item[i].UUID)
            {
                ss = item[i];
                break;
            }
        }
        return ss;
    }

    public void AddItem(int day, bool isCanfight)
    {
        // Appends the day and drops the oldest once more than three are held: days 1, 2 and 3 plus
        // day 4 leaves 2, 3 and 4.
        DayInfo info = new DayInfo();
        info.dayKey = day;
        info.isFight = isCanfight;
        DayInfoList.Add(info);
        if (DayInfoList.Count > 3)
            DayInfoList.Remove(DayInfoList[0]);


    }

}
/// <summary>
/// Position, cover flag and lifetime of one monster on a land.
/// </summary>
public class MonsterInfo
{
    public string UUID;
    public string MonsterId;
    public Vector3 Pos;
    public bool IsBeCover;
    public int LifeTimeType;//非战斗中使用的生命时间，0：永久存在，大于0：剩余天数 小于0：剩余小时数

}
/// <summary>
/// One day's number and whether fighting was possible on that day.
/// </summary>
public class DayInfo
{

    public int dayKey;
    public bool isFight;
     
}
