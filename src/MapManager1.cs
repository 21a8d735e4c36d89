/*
 * Streams a GRID_ROW by GRID_COL grid of land tiles around the player. The land type of each cell
 * is chosen at random once per save, stored under "row/col" keys and persisted through
 * RecordManager; LoadLandData must run before the player moves, since upMap indexes the arrays it
 * builds. When the player's position changes, Update runs upMap, which gives each cell within
 * ShowLandLength a pooled tile, registers it with LandRefreshObj and has monsters and collectables
 * prepared, while farther tiles are unregistered, hidden and queued for reuse. Tiles whose
 * PreLandID is "Land10000" are only registered, without monsters or collectables.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapManager1 : MonoBehaviour
{
    string dataName;

    public GameObject LanDPrefab;

    public GameObject Tracked;
    /// <summary>
    /// Shown tile per cell, or null; LandData holds each cell's land type id.
    /// </summary>
    public Land1[,] LandArray;
    string[,] LandData;

    /// <summary>
    /// Released tiles, inactive, waiting for reuse.
    /// </summary>
    Queue<Land1> PoolLandList = new Queue<Land1>();

   
    public Dictionary<string, string> LandDataD { get; private set; }

    private static MapManager1 instance;
    /// <summary>
    /// Looks the component up in the scene on first access if none was assigned.
    /// </summary>
    public static MapManager1 Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<MapManager1>();
            }
            return instance;
        }
        set
        {
            instance = value;
        }
    }

    /// <summary>
    /// Last position handled; the far-off start value makes the first Update differ and run upMap.
    /// </summary>
    private Vector3 PlayerV3 = new Vector3(-1000, -1000, -1000);
    private Vector3 PlayerPositionV3 = new Vector3(0, 0, 0);

    public int GRID_ROW = 12;  //行数
    public int GRID_COL = 12;  //列数
    /// <summary>
    /// Scratch local position of the cell being checked, written by UpPlayerRowCol.
    /// </summary>
    Vector3 LandIndex = new Vector3(0, 0, 0);
    string[] MapType = { "Land10001", "Land10002", "Land10003", "Land10004", "Land10005" };

    /// <summary>
    /// 显示区块的长度
    /// </summary>
    public int ShowLandLength = 50;

    void Start()
    {
    }

    /// <summary>
    /// 调整地图的位置
    /// </summary>
    void initMapPoS()
    {
        // Offsets the map by half the grid at 100 by 75 units per cell, with integer halving: 12
        // columns and 12 rows give (-600, 0, -450); Tracked gets the opposite local offset.
        transform.position = new Vector3(GRID_COL / 2 * -100, 0, GRID_ROW / 2 * -75);
        Tracked.transform.localPosition = new Vector3(GRID_COL / 2 * 100, 0, GRID_ROW / 2 * 75);
    }

    //读取数据
    public void LoadLandData()
    {
        // Records are kept per save under the archive name plus this type's name.
        dataName = GameManager.Instance.ArchiveName + GetType().ToString();
        // Resets the sentinel so the next Update rebuilds the shown tiles.
        PlayerV3 = new Vector3(-1000, -1000, -1000);
        LandDataD = RecordManager.GetTRecord<Dictionary<string, string>>(dataName, "LandData1111", new Dictionary<string, string>());
        LandData = new string[GRID_ROW, GRID_COL];

        LandArray = new Land1[GRID_ROW, GRID_COL];

        //==========初始化数据======================
        if (LandDataD.Count == 0)
        {
            for (int i = 0; i < GRID_ROW; i++)
            {
                for (int j = 0; j < GRID_COL; j++)
                {
                    LandData[i, j] = MapType[Random.Range(0, 5)];
                    LandDataD[i + "/" + j] = LandData[i, j];
                }
            }
            SavaLandData();
        }
        else
        {
            for (int i = 0; i < GRID_ROW; i++)
            {
                for (int j = 0; j < GRID_COL; j++)
                {
                    // Throws KeyNotFoundException if the grid is larger than the saved layout.
                    LandData[i, j] = LandDataD[i + "/" + j];
                }
            }
        }
        //=============初始化END====================
        initMapPoS();
    }

    void SavaLandData()
    {
        RecordManager.SaveRecord(dataName, "LandData1111", LandDataD);
    }
    /// <summary>
    /// 清理
    /// </summary>
    public void CleanRecord()
    {
        if(null!= LandDataD)
        {
            LandDataD.Clear();
        }
        // Releases each shown tile the way upMap releases far tiles, then deletes the saved
        // layout; LandData keeps its values.
        for (int i = 0; i < GRID_ROW; i++)
        {
            for (int j = 0; j < GRID_COL; j++)
            {
                if (LandArray[i, j])
                {
                    if (LandArray[i, j].PreLandID != "Land10000")
                    {
                        LandRefreshObj.Instance.ClearMonster(LandArray[i, j].UUID.ToString());
                        LandRefreshObj.Instance.RemoveActiveLand(LandArray[i, j].UUID.ToString());
                        LandRefreshObj.Instance.HiddleCollection(LandArray[i, j].UUID.ToString());
                    }
                    else if (LandRefreshObj.Instance != null)
                    {
                        LandRefreshObj.Instance.RemoveActiveLand(LandArray[i, j].UUID.ToString());
                    }
                    LandArray[i, j].gameObject.SetActive(false);
                    PoolLandList.Enqueue(LandArray[i, j]);
                    LandArray[i, j] = null;
                }
            }
        }
        RecordManager.CleanRecordKey(dataName, "LandData1111");
    }

    void upMap()
    {
        PlayerPositionV3.x = GameManager.Instance.player.transform.position.x;
        PlayerPositionV3.y = GameManager.Instance.player.transform.position.y;
        PlayerPositionV3.z = GameManager.Instance.player.transform.position.z;
        // Player position moves into map space so it compares directly with the cell origins.
        PlayerPositionV3 = transform.InverseTransformPoint(PlayerPositionV3);
        for (int i = 0; i < GRID_ROW; i++)
        {
            for (int j = 0; j < GRID_COL; j++)
            {
                UpPlayerRowCol(i, j);
                // Cell (i, j) sits at local (i*100, 0, j*75); the player's y is part of the
                // distance. Player at (220, 0, 90) and cell (2, 1) at (200, 0, 75) give 25, within
                // the default 50.
                float number = Vector3.Distance(PlayerPositionV3, LandIndex);
                if (LandArray[i, j] == null)
                {
                    // Below the limit shows and above it releases, so at exactly ShowLandLength a
                    // cell stays as it is.
                    if (number < ShowLandLength)
                    {
                        Land1 land = GetPoolLand();
                        LandArray[i, j] = land;
                        // Registration and the Land10000 check read the tile after upLandState has
                        // set it up for this cell.
                        land.upLandState(i, j, LandData[i, j]);
                        if (LandRefreshObj.Instance != null)
                        {
                            LandRefreshObj.Instance.AddActiveLand(land.UUID.ToString(), land);
                        }
                        //临时屏蔽由于家区采集物过多再次刷新的卡顿。
                        if (land.PreLandID != "Land10000")
                        {
                            // Both calls need the land registered first, since placing new records
                            // reads its bounds.
                            LandRefreshObj.Instance.InitCollection(land.UUID.ToString(), land.PreLandID);
                            LandRefreshObj.Instance.InitMonster(land.UUID.ToString(), land.PreLandID);
                        }
                    }
                }
                else
                {
                    if (number > ShowLandLength)
                    {
                        if (LandArray[i, j].PreLandID != "Land10000")
                        {
                            LandRefreshObj.Instance.ClearMonster(LandArray[i, j].UUID.ToString());
                            LandRefreshObj.Instance.RemoveActiveLand(LandArray[i, j].UUID.ToString());
                            LandRefreshObj.Instance.HiddleCollection(LandArray[i, j].UUID.ToString());
                        }
                        else if (LandRefreshObj.Instance != null)
                        {
                            LandRefreshObj.Instance.RemoveActiveLand(LandArray[i, j].UUID.ToString());
                        }
                        // Unregistered and cleared first, then deactivated, queued and removed
                        // from the grid.
                        LandArray[i, j].gameObject.SetActive(false);
                        PoolLandList.Enqueue(LandArray[i, j]);
                        LandArray[i, j] = null;
                    }
                }
            }
        }
    }

    void UpPlayerRowCol(int x, int z)
    {
        // The products are already whole numbers, so Floor changes nothing.
        LandIndex.x = Mathf.Floor(x * 100);
        LandIndex.z = Mathf.Floor(z * 75);
    }

    /// <summary>
    /// Reuses a queued tile if any, otherwise instantiates a new one parented under the map.
    /// </summary>
    Land1 GetPoolLand()
    {
        Land1 _land = null;
        if (PoolLandList.Count <= 0)
        {
            GameObject poolLand = Instantiate(LanDPrefab);
            poolLand.transform.parent = transform;
            _land = poolLand.GetComponent<Land1>();
        }
        else
        {
            _land = PoolLandList.Dequeue();
        }
        return _land;
    }

    /// <summary>
    /// Same steps as the release in upMap, without unregistering from LandRefreshObj.
    /// </summary>
    void pushPoolLand(Land1 _land)
    {
        _land.gameObject.SetActive(false);
        PoolLandList.Enqueue(_land);
    }

    void Update()
    {
        if (null != GameManager.Instance.player)
        { 
            // Scans only when the player moved since the last scan, then stores the position.
            if (PlayerV3 != GameManager.Instance.player.transform.position)
            {
                upMap();
                PlayerV3 = new Vector3(GameManager.Instance.player.transform.position.x, 
                    GameManager.Instance.player.transform.position.y, GameManager.Instance.player.transform.position.z);
            }
        }

    }
}  
