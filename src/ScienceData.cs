/*
 * Keeps one archive's science progress: a list of studied IDs, plus four dictionaries of FScience
 * keyed by ID, one for each category. The constructor either wipes the stored record or loads it,
 * and all five collections are read from and written to RecordManager under the same dataName.
 * SetFScienceValue first recomputes a science's State from its prerequisites and survival time,
 * then files it into the dictionary chosen by its Classify value. Changes are persisted only when
 * SaveData is called.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 科技
/// </summary>
public class ScienceData
{
    readonly string dataName;
    public List<string> StudyScienceIDs { get; set; }
    public Dictionary<int, FScience> Survivals { get; private set; }
    public Dictionary<int, FScience> Manages { get; private set; }
    public Dictionary<int, FScience> Livelihoods { get; private set; }
    public Dictionary<int, FScience> Technologys { get; private set; }

    public ScienceData(bool isClean = false)
    {
        // GetType() is concatenated through its ToString, giving the class name, so the record key
        // is the archive name followed by "ScienceData".
        dataName = GameManager.Instance.ArchiveName + GetType();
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
    /// 读取数据
    /// </summary>
    public void LoadData()
    {
        // Each read passes a new empty collection as the default to use when nothing was saved
        // under that key.
        StudyScienceIDs = RecordManager.GetTRecord<List<string>>(dataName, "StudyScienceIDs", new List<string>());
        Survivals = RecordManager.GetTRecord<Dictionary<int, FScience>>(dataName, "Survivals", new Dictionary<int, FScience>());
        Manages = RecordManager.GetTRecord<Dictionary<int, FScience>>(dataName, "Manages", new Dictionary<int, FScience>());
        Livelihoods = RecordManager.GetTRecord<Dictionary<int, FScience>>(dataName, "Livelihoods", new Dictionary<int, FScience>());
        Technologys = RecordManager.GetTRecord<Dictionary<int, FScience>>(dataName, "Technologys", new Dictionary<int, FScience>());
    }

    /// <summary>
    /// 保存数据
    /// </summary>
    public void SaveData()
    {
        RecordManager.SaveRecord(dataName, "StudyScienceIDs", StudyScienceIDs);
        RecordManager.SaveRecord(dataName, "Survivals", Survivals);
        RecordManager.SaveRecord(dataName, "Manages", Manages);
        RecordManager.SaveRecord(dataName, "Livelihoods", Livelihoods);
        RecordManager.SaveRecord(dataName, "Technologys", Technologys);
    }

    /// <summary>
    /// 清理数据
    /// </summary>
    public void CleanRecord()
    {
        RecordManager.CleanRecord(dataName);
    }

    /// <summary>
    /// 更新科技研究
    /// </summary>
    /// <param name="id"></param>
    public void SetStudyScienceValue(string id)
    {
        // The Contains check keeps IDs unique, so adding the same ID twice leaves one entry.
        if (!StudyScienceIDs.Contains(id))
        {
            StudyScienceIDs.Add(id);
        }
    }

    /// <summary>
    /// 存储科技数据
    /// </summary>
    /// <param name="other"></param>
    public void SetFScienceValue(FScience other)
    {
        // A science already at State 2 keeps it and skips every check. Any other state is
        // overwritten with 1 when all checks pass, otherwise with 0.
        if (other.State != 2)
        {
            int maxNum = 1;
            // After quotes are stripped, PreId is split on '|'; for example "\"A|B\"" gives
            // ["A","B"]. Entries "0" and "" are skipped, so a PreId of "0" leaves maxNum at 1.
            string[] preIds = other.PreId.Replace("\"", "").Split('|');
            for (int i = 0; i < preIds.Length; i++)
            {
                if (preIds[i] != "0" && preIds[i] != "")
                {
                    //科技研究
                    if (other.PreType == 1)
                    {
                        // For PreType 1, every listed ID must already be studied. The first
                        // missing one sets 0 and ends the loop.
                        if (!StudyScienceIDs.Contains(preIds[i]))
                        {
                            maxNum = 0;
                            break;
                        }
                    }
                    //建筑建设/升级
                    else if (other.PreType == 2)
                    {
                        // For PreType 2, each entry is "buildID,count". "B1,3" fails while
                        // BuildList["B1"].CurNumber is below 3, and the build ID must be a key of
                        // BuildList or the indexer throws.
                        string[] buildInfo = preIds[i].Replace("\"", "").Split(',');
                        if (GameManager.Instance.BuildListData.BuildList[buildInfo[0]].CurNumber < int.Parse(buildInfo[1]))
                        {
                            maxNum = 0;
                            break;
                        }
                    }
                    else if (other.PreType == 3)
                    {
                        string[] preValue = preIds[i].Replace("\"", "").Split(',');
                        // For PreType 3, each entry is "key,value" and only key Amg101001 is
                        // checked, against Population. "Amg101001,20" fails at a population of 19;
                        // any other key never blocks.
                        if (preValue[0] == "Amg101001" && GameManager.Instance.PlayerData.Population < int.Parse(preValue[1]))
                        {
                            maxNum = 0;
                            break;
                        }
                    }
                }
            }
            //生存时间判断
            if (other.Lifetime > PlayerPrefs.GetInt(GameManager.Instance.ArchiveName))
            {
                // This check runs after the loop, so it can zero the state even when every
                // prerequisite passed. It compares against the PlayerPrefs int stored under the
                // archive name, which is 0 when unset.
                maxNum = 0;
            }
            // The state is written into the passed object itself, so the caller's reference sees
            // the new value.
            other.State = maxNum;
        }

        // Only Classify values 1 to 4 are stored. Any other value stores nothing, although State
        // may already have been changed above.
        switch (other.Classify)
        {
            //生存
            case 1:
                SetSurvivalSciences(other);
                break;
            //管理
            case 2:
                SetManageSciences(other);
                break;
            //民生
            case 3:
                SetLivelihoodSciences(other);
                break;
            //技术
            case 4:
                SetTechnologySciences(other);
                break;
        }
    }
    /// <summary>
    /// 存储生存科技
    /// </summary>
    /// <param name="other"></param>
    void SetSurvivalSciences(FScience other)
    {
        // Insert or replace by ID, so the latest object for an ID wins. The other three category
        // setters follow the same pattern.
        if (Survivals.ContainsKey(other.ID))
        {
            Survivals[other.ID] = other;
        }
        else
        {
            Survivals.Add(other.ID, other);
        }
    }
    /// <summary>
    /// 存储管理科技
    /// </summary>
    /// <param name="other"></param>
    void SetManageSciences(FScience other)
    {
        if (Manages.ContainsKey(other.ID))
        {
            Manages[other.ID] = other;
        }
        else
        {
            Manages.Add(other.ID, other);
        }
    }
    /// <summary>
    /// 存储民生科技
    /// </summary>
    /// <param name="other"></param>
    void SetLivelihoodSciences(FScience other)
    {
        if (Livelihoods.ContainsKey(other.ID))
        {
            Livelihoods[other.ID] = other;
        }
        else
        {
            Livelihoods.Add(other.ID, other);
        }
    }
    /// <summary>
    /// 存储技术科技
    /// </summary>
    /// <param name="other"></param>
    void SetTechnologySciences(FScience other)
    {
        if (Technologys.ContainsKey(other.ID))
        {
            Technologys[other.ID] = other;
        }
        else
        {
            Technologys.Add(other.ID, other);
        }
    }

}
