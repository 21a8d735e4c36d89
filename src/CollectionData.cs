/*
 * Keeps, per land ID, a list of CollectionInfo records with GHP and DHP values, saved as one
 * record under the archive-specific name. AddCollection adds a record unless its UUID is already
 * on that land. SetUseType updates both values and drops the record once both reach 0.
 * GetCollections returns the live dictionary itself.
 */
using System.Collections.Generic;
using UnityEngine;
public class CollectionData
{
    private Dictionary<string, List<CollectionInfo>> CollectionDic { get; set; }

    private readonly string dataName;

    public Dictionary<string, List<CollectionInfo>> GetCollections()
    {
        return CollectionDic;
    } 
    public CollectionData(bool isClean = false)
    {
        dataName = GameManager.Instance.ArchiveName + this.GetType().ToString();
        
        // With isClean the record is wiped and an empty map is created; otherwise LoadData reads
        // the map, falling back to an empty one.
        if (isClean)
        {
            CleanRecord();
            CollectionDic = new Dictionary<string, List<CollectionInfo>>();
        }
        else
        {
            LoadData();
        }
    }
    /// <summary>
    /// 读取缓存记录
    /// </summary>
    public void LoadData()
    {
        CollectionDic = RecordManager.GetTRecord(dataName, "Collection", new Dictionary<string, List<CollectionInfo>>());
    }
    /// <summary>
    /// 保存缓存记录！
    /// </summary>
    public void SaveData()
    {
         RecordManager.SaveRecord(dataName, "Collection", CollectionDic);
    }
    /// <summary>
    /// 清除缓存记录！
    /// </summary>
    public void CleanRecord()
    {
        RecordManager.CleanRecord(dataName);
    }
    /// <summary>
    /// 增加物品
    /// </summary>
    public void AddCollection(string LandID,CollectionInfo info)
    {
        if (CollectionDic != null)
        {
            if (!CollectionDic.ContainsKey(LandID))
            {
                CollectionDic.Add(LandID, new List<CollectionInfo>());
            }
            // A null UUID is always added, so several null-UUID records can share one land.
            if (!IsHaveCollection(LandID, info.UUID)|| info.UUID==null)
            {
                CollectionDic[LandID].Add(info);
            }
        }
    }
    /// <summary>
    /// 物品是否已经存在
    /// </summary>
    private bool IsHaveCollection(string LandID,string UUID)
    {
        bool ishave = false;
        // Returns false for an unknown land ID or when the map is null.
        if (CollectionDic != null && CollectionDic.ContainsKey(LandID))
        {
            List<CollectionInfo> collectionInfos = CollectionDic[LandID];
            for (int i = 0; i < collectionInfos.Count; i++)
            {
                if (UUID == collectionInfos[i].UUID)
                {
                    ishave = true;
                    break;
                }
            }
        }
        return ishave;
    }
    /// <summary>
    /// 设置物品可使用量
    /// </summary>
    public void SetUseType(string landID, string UUID, int GHP, int DHP,bool isCanRemove=true)
    {
        if (IsHaveCollection(landID, UUID))
        {
            CollectionInfo info = GetCollectionInfo(landID, UUID);
            if (info != null)
            {
                info.GHP = GHP;
                info.DHP = DHP;
                // Removal needs both values at 0 and isCanRemove set; with isCanRemove false, a
                // zeroed record stays.
                if (info.GHP == 0 & isCanRemove&& info.DHP==0)
                {
                    CollectionDic[landID].Remove(info);
                }
            }
            else
            {
                Debug.Log("无此项！！");
            }
           
        }
    }
    /// <summary>
    /// 获取对应物品记录
    /// </summary>
    private CollectionInfo GetCollectionInfo(string landID,string UUID)
    {
        CollectionInfo info = null;
        // The land ID must already be present; SetUseType calls this only after IsHaveCollection
        // has found it.
        List<CollectionInfo> collectionInfos = CollectionDic[landID];
        for (int i = 0; i < collectionInfos.Count; i++)
        {
            if (UUID == collectionInfos[i].UUID)
            {
                info = collectionInfos[i];
                break;
            }
        }
        return info;
    }
}
