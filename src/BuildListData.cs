/*
 * Keeps one FBuildListData per building ID, stored as a key list plus one record per key. SetValue
 * stores an entry and then decides whether it is available. That decision uses the entry's Unlock
 * string, the counts of other entries, studied science IDs and the entry's own count limit. After
 * each change the whole map is re-sorted, and its enumeration order is the display order:
 * available entries first, each group in ascending Sort.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class BuildListData
{
    public Dictionary<string,FBuildListData> BuildList { get; private set; }
    private List<string> BuildListKey { get; set; }

    private readonly string dataName;
    public BuildListData(bool isClean=false)
    {
        dataName = GameManager.Instance.ArchiveName + this.GetType().ToString();
        BuildList = new Dictionary<string,FBuildListData>();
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
    /// 加载记录
    /// </summary>
    public void LoadData()
    {
        // Loading clears and refills the map and then sorts it, so saved order does not matter.
        BuildList.Clear();
        BuildListKey = RecordManager.GetTRecord(dataName, "BuildListKey", new List<string>());

        foreach (string dataKey in BuildListKey)
        {
            BuildList.Add(dataKey, RecordManager.GetTRecord(dataName, dataKey, new FBuildListData()));
        }
        BuildListSort();
    }

    /// <summary>
    /// 保存记录
    /// </summary>
    public void SaveData()
    {
        BuildListKey = BuildList.Keys.ToList<string>();
        RecordManager.SaveRecord<List<string>>(dataName, "BuildListKey", BuildListKey);

        foreach (string dataKey in BuildList.Keys)
        {
            RecordManager.SaveRecord<FBuildListData>(dataName, dataKey, BuildList[dataKey]);
        }
    }
    /// <summary>
    /// 清除记录
    /// </summary>
    public void CleanRecord()
    {
        RecordManager.CleanRecord(dataName);
    }
    /// <summary>
    /// 设置数据并重新排序
    /// </summary>
    public void SetValue(FBuildListData other)
    {
        if (BuildList.ContainsKey(other.BuildID))
        {
            BuildList[other.BuildID] = other;
        }
        else
        {
            BuildList.Add(other.BuildID, other);
        }

        TableData data = DataGenerateManager<BuildTableGenerate>.GetData(other.BuildID);
        BuildTableGenerate tableData = data as BuildTableGenerate;
        if (tableData.m_IsOpen == 0)
        {
            other.BuildSort = 0;
        }
        else
        {
            other.BuildSort = 1;
        }

        int BuildSort = 0;
        // After quotes are removed, Unlock is split on '|', and each part is "buildingID,count".
        // When there are several parts, all must be met: each ID must be in BuildList with
        // CurNumber at least count. Example: "A,2|B,1" with A at 3 and B absent gives 0.
        string[] sts = other.Unlock.Replace("\"", "").Split('|');
        if (sts.Length > 1)
        {
            BuildSort = 1;
            foreach (string str in sts)
            {
                string[] items = str.Split(',');
                if (BuildList.ContainsKey(items[0]))
                {
                    if (BuildList[items[0]].CurNumber < int.Parse(items[1]))
                    {
                        BuildSort = 0;
                        break;
                    }

                }
                else
                {
                    BuildSort = 0;
                    break;
                }

            }
        }
        else
        {
            // A single part with a count is checked the same way.
            string[] items = sts[0].Split(',');
            if (items.Length > 1)
            {
                if (BuildList.ContainsKey(items[0]))
                {
                    if (BuildList[items[0]].CurNumber >= int.Parse(items[1]))
                    {
                        BuildSort = 1;
                    }
                    else
                    {
                        BuildSort = 0;
                    }
                }
                else
                {
                    BuildSort = 0;
                }

            }
            else
            {

                // A single part without a comma is either "0", meaning always unlocked, or a
                // science ID that must appear in StudyScienceIDs.
                if (items[0] == "0")
                {
                    BuildSort = 1;
                }
                else
                {
                    if (GameManager.Instance.ScienceData.StudyScienceIDs.Contains(items[0]))
                    {
                        BuildSort = 1;
                    }
                    else
                    {
                        BuildSort = 0;
                    }
                }
            }
        }
        // Even when unlocked, an entry whose CurNumber has reached MaxNumber sorts as unavailable.
        if (BuildSort == 1)
        {
            if (other.CurNumber < other.MaxNumber)
            {
                BuildSort = 1;
            }
            else
            {
                BuildSort = 0;
            }
        }
        other.BuildSort = BuildSort;
        // other was already stored above, so this replaces the same key with the same object.
        if (BuildList.ContainsKey(other.BuildID))
        {
            BuildList[other.BuildID] = other;
        }
        else
        {
            BuildList.Add(other.BuildID, other);
        }

        BuildListSort();


    }
    /// <summary>
    /// 排序
    /// </summary>
    private void BuildListSort()
    {
        // OrderByDescending is a stable sort. After the second pass, entries with BuildSort 1 come
        // first and each group keeps the ascending Sort order from the first pass. This order
        // exists only as the enumeration order of the rebuilt dictionary.
        BuildList = BuildList.OrderBy(u => u.Value.Sort).ToDictionary(u => u.Key, u => u.Value);
        BuildList = BuildList.OrderByDescending(u => u.Value.BuildSort).ToDictionary(u => u.Key, u => u.Value);
    }

}
/// <summary>
/// SetValue parses Unlock and recomputes BuildSort there as 1 for available and 0 otherwise.
/// </summary>
public class FBuildListData
{
    public string BuildID;
    public int IsUpgrade;
    public int Sort;
    public int BuildSort;
    public int CurNumber;   //数量
    public int MaxNumber;
    public int Population = 0;//疏散人口
    public int InPeople = 0;//入住人口
    public string Unlock;//解锁条件
}
