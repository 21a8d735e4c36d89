/*
 * Tracks monster and collectable records per land key and shows or hides scene objects for them as
 * the player moves. A land must be registered with AddActiveLand before InitMonster or
 * InitCollection, because placing new records reads that land's bounds from activeLandList. The
 * init methods either cache records already held in GameManager data for the land, or generate new
 * ones from table rows whose area matches the land's preLandId and add them to GameManager data
 * too. Update walks the active lands and, for each cached record, has GameManager create an object
 * when it is within viewLength and fits the current day state or season, and hides and forgets
 * objects that fall out of range or out of time. ClearMonster and HiddleCollection hide a land's
 * live objects but keep its cached records, so they can be shown again later.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LandRefreshObj : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; MapManager1 reaches this component through it.
    /// </summary>
    public static LandRefreshObj Instance;

    /// <summary>
    /// Land key to (monster UUID to record); records stay cached after the land is removed from
    /// activeLandList.
    /// </summary>
    private Dictionary<string, Dictionary<string, MonsterInfo>> monsterInfoDic = new Dictionary<string, Dictionary<string, MonsterInfo>>();

    private Dictionary<string, Dictionary<string, CollectionInfo>> collectionInfoDic = new Dictionary<string, Dictionary<string, CollectionInfo>>();

    /// <summary>
    /// Land key to the Monster objects currently shown, by UUID; Update only checks it for a UUID
    /// and does not add entries itself, so entries depend on CreateMonster, which receives this
    /// dictionary by ref.
    /// </summary>
    private Dictionary<string, Dictionary<string, Monster>> monsterDic = new Dictionary<string, Dictionary<string, Monster>>();

    private Dictionary<string, Dictionary<string, CollectionItem>> collectionDic = new Dictionary<string, Dictionary<string, CollectionItem>>();

    /// <summary>
    /// Lands Update scans, and the source of the bounds used to place new records.
    /// </summary>
    private Dictionary<string, Land1> activeLandList = new Dictionary<string, Land1>();

    /// <summary>
    /// Records closer to the player than this get an object; farther ones lose it.
    /// </summary>
    public float viewLength;

    /// <summary>
    /// Changed only by Update: raised on create and lowered on hide; ClearMonster and
    /// HiddleCollection do not lower these counts.
    /// </summary>
    [HideInInspector]
    public int collectionCount = 0;

    [HideInInspector]
    public int monsterCount = 0;

    void Awake()
    {
        Instance = this;
    }

    #region monster=============================================
    #region monster生成
    /// <summary>
    /// Fills monsterInfoDic for one land key; with no monster data for the key and no matching
    /// table rows, no entry is created and Update skips the land.
    /// </summary>
    public void InitMonster(string key,string preLandId)
    {
        // Saved records exist for this land: cache them once and return without generating more.
        if (GameManager.Instance.MonsterData != null &&
            GameManager.Instance.MonsterData.GetMonsters() != null &&
            GameManager.Instance.MonsterData.GetMonsters().ContainsKey(key.ToString()))
        {
            if (!monsterInfoDic.ContainsKey(key))
            {
                // ToDictionary throws if two saved records share a UUID.
                Dictionary<string, MonsterInfo> infos = GameManager.Instance.MonsterData.GetMonsters()[key.ToString()]
                .ToDictionary(u => u.UUID, value => value);
                monsterInfoDic.Add(key, infos);
                monsterDic.Add(key, new Dictionary<string, Monster>());
            }
            return;
        }
        // No saved records: each table row whose area matches preLandId yields a random number of
        // new monsters.
        foreach (var item in DataGenerateManager<MonsterTableGenerate>.GetAllData())
        {
            int monsterNum = MonsterAtLandNum(item.Value, preLandId);
            if (monsterNum > 0)
            {
                for (int i = 0; i < monsterNum; i++)
                {
                    MonsterInfo monsterInfo = new MonsterInfo();
                    monsterInfo.UUID = IdGenerater.GenerateId().ToString();
                    monsterInfo.MonsterId = item.Value.m_key;
                    // Throws KeyNotFoundException unless the land was added with AddActiveLand
                    // first.
                    monsterInfo.Pos = GetMonsterPos(key);
                    monsterInfo.LifeTimeType = item.Value.m_LifeTimeType;
                    GameManager.Instance.MonsterData.AddMonster(key.ToString(), monsterInfo);

                    // Dictionaries are created lazily, only once a first monster is generated for
                    // the land.
                    if (!monsterInfoDic.ContainsKey(key))
                    {
                        monsterInfoDic.Add(key, new Dictionary<string, MonsterInfo>());
                        monsterDic.Add(key, new Dictionary<string, Monster>());
                    }
                    monsterInfoDic[key].Add(monsterInfo.UUID, monsterInfo);
                }
            }
        }
    }


    /// <summary>
    /// m_AreaNum is read as "min_max" with both ends inclusive, since int Random.Range excludes its
    /// upper bound: "2_4" gives 2, 3 or 4; a value without '_' or with non-numbers throws.
    /// </summary>
    private int MonsterAtLandNum(MonsterTableGenerate MonsterTable, string preLandID)
    {
        int num = 0;
        string str = MonsterTable.m_Area;//刷新区域
        if (preLandID == str)
        {
            num = Random.Range(int.Parse(MonsterTable.m_AreaNum.Split('_')[0]), int.Parse(MonsterTable.m_AreaNum.Split('_')[1]) + 1);      //随机生成数量                           
        }
        return num;
    }


    /// <summary>
    /// Samples random points inside the land's bounds, with the land's y range mapped to world z,
    /// until one passes the overlap test; there is no retry limit.
    /// </summary>
    private Vector3 GetMonsterPos(string LandUUID)//获取刷新之前长生成之前的随机位置
    {
        Vector3 pos = Vector3.zero;
        float xMin = activeLandList[LandUUID].xMin;
        float xMax = activeLandList[LandUUID].xMax;
        float yMin = activeLandList[LandUUID].yMin;
        float yMax = activeLandList[LandUUID].yMax;
        // Vector3.zero marks "not found yet", so a sample at exactly the origin is never accepted.
        while (pos == Vector3.zero)
        {
            Vector3 tmppos = new Vector3(Random.Range(xMin, xMax), 0f, Random.Range(yMin, yMax));
            // posOk starts false, so a sample with no colliders within 5 units is rejected as
            // well.
            Collider[] colliders = Physics.OverlapSphere(tmppos, 5f);
            bool posOk = false;
            for (int i = 0; i < colliders.Length; i++)
            {
                // One Build or Enemy collider rejects the sample; it passes only with at least one
                // collider and none of those tags.
                if ((colliders[i].gameObject.CompareTag("Build")||colliders[i].gameObject.CompareTag("Enemy")))
                {
                    posOk = false;
                    break;
                }
                else
                {
                    posOk = true;
                }
            }
            if (posOk)
            {
                pos = tmppos;
            }
        }
        return pos;
    }

    /// <summary>
    /// Hides every shown monster of the land and empties its object map; monsterInfoDic keeps the
    /// records, so Update shows them again once the land is active and in range.
    /// </summary>
    public void ClearMonster(string landId)
    {
        if (monsterDic.ContainsKey(landId))
        {
            foreach (var item in monsterDic[landId])
            {
                item.Value.HiddleObj();
            }
            monsterDic[landId].Clear();
            monsterDic[landId] = new Dictionary<string, Monster>();
        }
    }

    /// <summary>
    /// Update gives these ids the Stay state, except AMM100105, which patrols, and spawns them
    /// whether or not isChristmas is set.
    /// </summary>
    public bool IsSpecialMonster(string monsterID)
    {
        return (monsterID == "AMM100105" || monsterID == "AMM100084" || monsterID == "AMM100059"
         || monsterID == "AMM100048" || monsterID == "AMM100047");
    }

    #endregion
    #endregion
    #region collection------------------------------------------
    /// <summary>
    /// Same flow as InitMonster, for collectables.
    /// </summary>
    public void InitCollection(string key, string preLandId)
    {
        if (GameManager.Instance.CollectionData != null &&
            GameManager.Instance.CollectionData.GetCollections() != null &&
            GameManager.Instance.CollectionData.GetCollections().ContainsKey(key.ToString()))
        {
            if (!collectionInfoDic.ContainsKey(key))
            {
                Dictionary<string, CollectionInfo> infos = GameManager.Instance.CollectionData.GetCollections()[key.ToString()]
                .ToDictionary(u => u.UUID, value => value);
                collectionInfoDic.Add(key, infos);
                collectionDic.Add(key, new Dictionary<string, CollectionItem>());
            }
            return;
        }
        foreach (var item in DataGenerateManager<CollectionTableGenerate>.GetAllData())
        {
            int collectionNum = ColltctionAtLandNum(item.Value, preLandId);
            if (collectionNum > 0)
            {
                for (int i = 0; i < collectionNum; i++)
                {
                    CollectionInfo collectionInfo = new CollectionInfo();
                    collectionInfo.ItemId = item.Value.m_key;
                    collectionInfo.UUID = IdGenerater.GenerateId().ToString();
                    collectionInfo.GHP = item.Value.m_GHP;
                    collectionInfo.DHP = item.Value.m_DHP;
                    collectionInfo.Pos = GetCollectionPos(key);
                    // Only the first listed season is kept; Update treats 0 as every season.
                    collectionInfo.seasonType = item.Value.m_SeasonType[0];
                    GameManager.Instance.CollectionData.AddCollection(key, collectionInfo);

                    if (!collectionInfoDic.ContainsKey(key))
                    {
                        collectionInfoDic.Add(key, new Dictionary<string, CollectionInfo>());
                        collectionDic.Add(key, new Dictionary<string, CollectionItem>());
                    }
                    collectionInfoDic[key].Add(collectionInfo.UUID, collectionInfo);
                }
            }
        }
    }


    /// <summary>
    /// m_Area and m_AreaNum are parallel arrays and the first matching area gives a fixed count:
    /// areas {"Land10002","Land10003"} with counts {"3","5"} and preLandID "Land10003" give 5.
    /// </summary>
    private int ColltctionAtLandNum(CollectionTableGenerate collection, string preLandID)
    {
        int num = 0;
        string[] strArea = collection.m_Area;//刷新区域
        string[] strAreaNum = collection.m_AreaNum;//刷新数量
        for (int i = 0; i < strArea.Length; i++)
        {
            if (preLandID == strArea[i])
            {
                num = int.Parse(strAreaNum[i]);
                break;
            }
        }
        return num;
    }


    /// <summary>
    /// Same sampling as GetMonsterPos with a 3-unit radius that also rejects Collection-tagged
    /// colliders; only objects already in the scene count, so records generated earlier in the same
    /// InitCollection loop do not block each other.
    /// </summary>
    private Vector3 GetCollectionPos(string LandUUID)//获取刷新之前长生成之前的随机位置
    {
        Vector3 pos = Vector3.zero;
        float xMin = activeLandList[LandUUID].xMin;
        float xMax = activeLandList[LandUUID].xMax;
        float yMin = activeLandList[LandUUID].yMin;
        float yMax = activeLandList[LandUUID].yMax;
        while (pos == Vector3.zero)
        {
            Vector3 tmppos = new Vector3(Random.Range(xMin, xMax), 0f, Random.Range(yMin, yMax));
            Collider[] colliders = Physics.OverlapSphere(tmppos, 3f);
            bool posOk = false;
            for (int i = 0; i < colliders.Length; i++)
            {
                if (colliders[i].gameObject.CompareTag("Build") ||
                      colliders[i].gameObject.CompareTag("Enemy"))
                {
                    posOk = false;
                    break;
                }
                else if(colliders[i].gameObject.CompareTag("Collection"))
                {
                    posOk = false;
                    break;
                }
                else
                {
                    posOk = true;
                }
            }
            if (posOk)
            {
                pos = tmppos;
            }
        }
        return pos;

       
    }


    /// <summary>
    /// Collection counterpart of ClearMonster; records stay cached for later display.
    /// </summary>
    public void HiddleCollection(string landId)
    {
        if (collectionDic.ContainsKey(landId))
        {
            foreach (var item in collectionDic[landId])
            {
                item.Value.HiddleObj();
            }
            collectionDic[landId].Clear();
            collectionDic[landId] = new Dictionary<string, CollectionItem>();
        }
    }
    #endregion


    #region activeLand-------------------------------------
    /// <summary>
    /// A second registration under the same key is ignored and the first land kept.
    /// </summary>
    public void AddActiveLand(string landId, Land1 land)
    {
        if (!activeLandList.ContainsKey(landId))
        {
            activeLandList.Add(landId, land);
        }
    }

    /// <summary>
    /// Only unregisters; shown objects and cached records are untouched.
    /// </summary>
    public void RemoveActiveLand(string landId)
    {
        if (activeLandList.ContainsKey(landId))
        {
            activeLandList.Remove(landId);
        }
    }
    #endregion

    void Update()
    {
        // Integer division makes this true only while frameCount is below 40, so the scan is
        // skipped for the first 40 frames and runs every frame after that.
        if (Time.frameCount / 40 == 0)
        {
            return;
        }
        foreach (var item in activeLandList)
        {
            if (monsterInfoDic.ContainsKey(item.Key))
            {
                foreach (var item1 in monsterInfoDic[item.Key])
                {
                    // In range: create the object if missing and its lifetime fits, or hide it if
                    // it exists and its lifetime no longer fits.
                    if (Vector3.Distance(GameManager.Instance.player.transform.position, item1.Value.Pos) < this.viewLength)
                    {
                        if (monsterDic.ContainsKey(item.Key) && !monsterDic[item.Key].ContainsKey(item1.Value.UUID))
                        {
                            // LifeTimeType must equal the current day state or be Forever.
                            if (item1.Value.LifeTimeType == (int)GameManager.Instance.PlayerData.CurrGameDayState || item1.Value.LifeTimeType == (int)LifeTimeType.Forever)
                            {
                                MonsterInfo info = monsterInfoDic[item.Key][item1.Value.UUID];
                                // Christmas spawns every monster on patrol; otherwise every id but
                                // AMM100107 spawns, so AMM100107 appears only at Christmas.
                                if (IsSpecialMonster(info.MonsterId))
                                {
                                    if (info.MonsterId == "AMM100105")
                                    {
                                        GameManager.Instance.CreateMonster(info.MonsterId, info.Pos, ref monsterDic, info.UUID, MonsterState.Patrol, item.Key, item.Value.PreLandID);
                                    }
                                    else
                                    {
                                        GameManager.Instance.CreateMonster(info.MonsterId, info.Pos, ref monsterDic, info.UUID, MonsterState.Stay, item.Key, item.Value.PreLandID);
                                    }
                                    monsterCount++;
                                }
                                else if(GameManager.Instance.isChristmas)
                                {
                                    GameManager.Instance.CreateMonster(info.MonsterId, info.Pos, ref monsterDic, info.UUID, MonsterState.Patrol, item.Key, item.Value.PreLandID);
                                    monsterCount++;
                                }
                                else if (info.MonsterId != "AMM100107")
                                {
                                    GameManager.Instance.CreateMonster(info.MonsterId, info.Pos, ref monsterDic, info.UUID, MonsterState.Patrol, item.Key, item.Value.PreLandID);
                                    monsterCount++;
                                }
                            }
                        }
                        //隐藏逻辑
                        else if (monsterDic.ContainsKey(item.Key) && monsterDic[item.Key].ContainsKey(item1.Value.UUID))
                        {
                            // Object exists and is in range but its lifetime no longer matches the
                            // day state: hide and forget it.
                            if (item1.Value.LifeTimeType != (int)GameManager.Instance.PlayerData.CurrGameDayState && item1.Value.LifeTimeType != (int)LifeTimeType.Forever)
                            {
                                monsterDic[item.Key][item1.Value.UUID].HiddleObj();

                                //删除局部层monster数据
                                monsterDic[item.Key].Remove(item1.Value.UUID);
                                monsterCount--;
                            }
                        }
                    }
                    else if (monsterDic.ContainsKey(item.Key) && monsterDic[item.Key].ContainsKey(item1.Value.UUID))
                    {
                        // Out of range: hide and forget, whatever its lifetime.
                        monsterDic[item.Key][item1.Value.UUID].HiddleObj();
                        //删除局部层monster数据
                        monsterDic[item.Key].Remove(item1.Value.UUID);
                        monsterCount--;
                    }
                }
            }
            if (collectionInfoDic.ContainsKey(item.Key))
            {
                foreach (var item1 in collectionInfoDic[item.Key])
                {
                    if (Vector3.Distance(GameManager.Instance.player.transform.position, item1.Value.Pos) < this.viewLength)
                    {
                        if (collectionDic.ContainsKey(item.Key) && !collectionDic[item.Key].ContainsKey(item1.Value.UUID))
                        {
                            // A season of 0 shows in every season; otherwise it must equal the
                            // current season.
                            if ((int)GameManager.Instance.PlayerData.CurrSeason == item1.Value.seasonType || item1.Value.seasonType == 0)
                            {
                                CollectionInfo info = collectionInfoDic[item.Key][item1.Value.UUID];
                                // Outside Christmas, Veg110360 and Veg119360 are never shown.
                                if(GameManager.Instance.isChristmas)
                                {
                                    GameManager.Instance.CreateCollectionItem(info, item.Key, collectionDic);
                                    collectionCount++;
                                }
                                else if (info.ItemId != "Veg110360" && info.ItemId != "Veg119360")
                                {
                                    GameManager.Instance.CreateCollectionItem(info, item.Key, collectionDic);
                                    collectionCount++;
                                }                            
                            }
                        }//隐藏逻辑
                        else if (collectionDic.ContainsKey(item.Key) && collectionDic[item.Key].ContainsKey(item1.Value.UUID))
                        {
                            // Shown collectable whose season no longer fits is hidden and
                            // forgotten.
                            if ((int)GameManager.Instance.PlayerData.CurrSeason != item1.Value.seasonType && item1.Value.seasonType != 0)
                            {
                                collectionDic[item.Key][item1.Value.UUID].HiddleObj();
                                //删除局部层monster数据
                                collectionDic[item.Key].Remove(item1.Value.UUID);
                                collectionCount--;

                            }
                        }
                    }
                    else if (collectionDic.ContainsKey(item.Key) && collectionDic[item.Key].ContainsKey(item1.Value.UUID))
                    {
                        // Out of range: hide and forget.
                        collectionDic[item.Key][item1.Value.UUID].HiddleObj();
                        //删除局部层monster数据
                        collectionDic[item.Key].Remove(item1.Value.UUID);
                        collectionCount--;
                    }
                }
            }
        }
    }

   

}
