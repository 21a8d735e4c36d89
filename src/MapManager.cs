/*
 * Keeps one persistent "MapManager" GameObject and its Grid, and converts between grid cells and
 * world positions on the XZ plane. Init must run before the conversions or CleanMap, since Grid
 * and the object are only set there. Clear destroys the object but leaves Grid as it was.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapManager : MonoBehaviour
{
    public enum Direction
    {
        U,
        D,
        L,
        R,
        UL,
        UR,
        DL,
        DR,
        Origin
    }

    static GameObject s_GridMapManager;
    static List<string> s_Maps = new List<string>();
    static Dictionary<string, List<GameObject>> ObjectPool = new Dictionary<string, List<GameObject>>();
    static int allMapCount = 0;
    static int activeMapCount = 0;

    static Grid Grid;

    public static int AllMapCount { get => allMapCount; set => allMapCount = value; }
    public static int ActiveMapCount { get => activeMapCount; set => activeMapCount = value; }

    /// <summary>
    /// Adds count, which may be negative, to ActiveMapCount.
    /// </summary>
    public static void SetValue(int count)
    {
        ActiveMapCount += count;
    }

    public static void Init()
    {
        // Reuses an object named "MapManager" from the scene before creating one.
        if (!s_GridMapManager)
        {
            s_GridMapManager = GameObject.Find("MapManager");
            if (!s_GridMapManager)
            {
                s_GridMapManager = GameObjectManager.CreateGameObject("MapManager", null);
            }
        }
        if (s_GridMapManager)
        {
            Grid = s_GridMapManager.GetComponent<Grid>();
        }
        // Kept across scene loads only in play mode.
        if (Application.isPlaying)
            DontDestroyOnLoad(s_GridMapManager);
    }

    public static void Clear()
    {
        if (s_GridMapManager)
            Destroy(s_GridMapManager);
        s_GridMapManager = null;
    }

    /// <summary>
    /// Shifts values outside -9..-1 by 9 toward zero and returns the rest unchanged: 12 gives 3, 0
    /// gives -9, -15 gives -6, -5 stays -5.
    /// </summary>
    static int GetLandOrder(int order)
    {
        int num = 0;
        if (order >= 0)
        {
            num = order - 9;
        }
        else if (order <= -10)
        {
            num = order + 9;
        }
        else
        {
            num = order;
        }
        return num;
    }

    public static void InitLand(FLandData fLand)
    {
    }

    /// <summary>
    /// Returns the cell's center, with grid y mapped to world z: cell size (2,2) and cell (3,-1)
    /// give (7, 0, -1).
    /// </summary>
    public static Vector3 TilemapPosToWorldPos(Vector3Int position)
    {
        Vector3 pos = Vector3.zero;
        pos.x = Grid.cellSize.x / 2 + position.x * Grid.cellSize.x;
        pos.y = 0;
        pos.z = Grid.cellSize.y / 2 + position.y * Grid.cellSize.y;
        return pos;
    }

    public static Vector3Int WorldPosToTilemapPos(Vector3 position)
    {
        Vector3Int pos = Vector3Int.zero;
        // The int cast truncates toward zero; the checks below turn that into floor for negatives:
        // x = -1 with cell size 2 gives 0, then -1.
        pos.x = (int)(position.x / Grid.cellSize.x);
        pos.y = (int)(position.z / Grid.cellSize.y);
        if(position.x % Grid.cellSize.x < 0)
        {
            pos.x--;
        }
        if(position.z % Grid.cellSize.y < 0)
        {
            pos.y--;
        }
        return pos;
    }

    /// <summary>
    /// Deactivates every child, then reactivates the child named "Map"; throws if that child is
    /// missing.
    /// </summary>
    public static void CleanMap()
    {
        for (int i = 0; i < s_GridMapManager.transform.childCount; i++)
        {
            if (s_GridMapManager.transform.GetChild(i).gameObject.activeSelf)
                s_GridMapManager.transform.GetChild(i).gameObject.SetActive(false);
        }
        s_GridMapManager.transform.Find("Map").gameObject.SetActive(true);
    }
}
