/*
 * Tracks the crops planted in the current session. TillDic maps each crop UUID to its TillInfo,
 * and TillListDic holds per-till-type counts along with limits from the till table. InitTillData
 * rebuilds both from a list of dictionaries and asks GameManager to create each crop's prefab as
 * it goes. Unlike the archive-backed data classes, this class has no load or save.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TillData
{
    public Dictionary<string, TillInfo> TillDic;//实例化农作物字典

    public Dictionary<string, TillItem> TillItemDic;//实例化农作物预制件字典

    public TillData()
    {
        TillDic = new Dictionary<string, TillInfo>();
        // TillListDic is a property declared further down. It must exist before InitTillData or
        // SetTillListDic runs.
        TillListDic = new Dictionary<string, FBuildListData>();
        TillItemDic = new Dictionary<string, TillItem>();
    }

    /// <summary>
    /// 初始化农作物信息
    /// </summary>
    /// <param name="list"></param>
    public void InitTillData(IList list)
    {
        // Before a reload, the crops are cleared and every existing count is set to 0, so repeated
        // calls do not double-count. The entries themselves are kept, so MaxNumber and Sort
        // survive.
        TillDic.Clear();
        foreach (var entry in TillListDic.Values)
        {
            entry.CurNumber = 0;
        }
        for (int i = 0; i < list.Count; i++)
        {
            // Each element is a Dictionary<string, object> with the keys read below. A repeated
            // tillUid makes TillDic.Add throw.
            Dictionary<string, object> data = (Dictionary<string, object>)list[i];
            TillInfo info = new TillInfo();
            info.UUID = Convert.ToString(data["tillUid"]);
            info.tableKey = Convert.ToString(data["tillType"]);
            info.xPos = Convert.ToSingle(data["posX"]);//获取x位置
            info.zPos = Convert.ToSingle(data["posY"]);//获取y位置
            info.startTime = Convert.ToInt64(data["growTime"]);
            info.aboriginal = Convert.ToInt32(data["aboriginals"]);
            info.OldO2UUID = data["OldO2UUID"].ToString();
            TillDic.Add(info.UUID, info);
            TillTableGenerate tillTable = DataGenerateManager<TillTableGenerate>.GetData(info.tableKey);
            GameManager.Instance.CreateTillPrefab(tillTable, false, info);
            // Each planted crop adds 1 to its own till type's count.
            SetTillListDic(info.tableKey, 1);
        }
        // Called once, after every crop prefab has been created.
        GameManager.Instance.HideO2range();
    }

    /// <summary>
    /// 更新农作物信息
    /// </summary>
    /// <param name="tillInfo"></param>
    public void UpdateTillData(TillInfo tillInfo)
    {
        // Insert or replace by UUID.
        if (TillDic.ContainsKey(tillInfo.UUID))
        {
            TillDic[tillInfo.UUID] = tillInfo;
        }
        else
        {
            TillDic.Add(tillInfo.UUID, tillInfo);
        }
    }

    /// <summary>
    /// 建筑列表数据
    /// </summary>
    public Dictionary<string, FBuildListData> TillListDic { get; private set; }

    /// <summary>
    /// 更新建筑列表
    /// </summary>
    /// <param name="buildListData"></param>
    public void SetValue(FBuildListData buildListData)
    {
        // Replaces the whole entry for that BuildID, including its CurNumber.
        if (TillListDic.ContainsKey(buildListData.BuildID))
        {
            TillListDic[buildListData.BuildID] = buildListData;
        }
        else
        {
            TillListDic.Add(buildListData.BuildID, buildListData);
        }
    }

    public void SetTillListDic(string key,int count)
    {
        // The loop walks the entire till table, so every till type ends up with an entry. With key
        // "T2", count 1 and table rows T1 and T2, T1 gets +0 and T2 gets +1. A key not in the
        // table changes no count; a negative count subtracts.
        foreach (var item in DataGenerateManager<TillTableGenerate>.GetAllData())
        {
            int add = item.Key == key ? count : 0;
            if (TillListDic.ContainsKey(item.Key))
            {
                TillListDic[item.Key].CurNumber += add;
            }
            else
            {
                // Missing entries are created with CurNumber set to count for the given key, else 0.
                TillListDic.Add(item.Key, new FBuildListData()
                {
                    BuildID = item.Value.m_key,
                    Sort = item.Value.m_Sort,
                    CurNumber = add,
                    MaxNumber = item.Value.m_MaxNumber,
                    BuildSort = item.Value.m_Sort
                });
            }
        }
    }
}

/// <summary>
/// Per-crop record that InitTillData fills from one list element, with zPos taken from "posY".
/// </summary>
public class TillInfo
{
    public string UUID;//实例化农作物UUID
    public string tableKey;//实例化农作物表格KEY
    public float xPos;//X位置
    public float zPos;//Z位置,xy对应表格开始的x,z
    public long startTime;//种下开始的时间
    public int aboriginal;//是否生成npc
    public string OldO2UUID;//旧otherO2UUID, otherO2UUID之前拥有O2的建筑, 如果O2转移, 则将绑定关系存储这个位置
}
