/*
 * Holds the data for one map tile. SetPos places the tile by its centre and flags Dir edges when
 * the tile lies beyond fixed x and z limits. InitLand records the tile's world-space bounds and
 * marks the tile at the origin with the starting land id. Destroying the tile asks LandRefreshObj
 * to drop the collections and monsters registered under its UUID as a string.
 */
using System.Collections.Generic;
using UnityEngine;

public class Land : MonoBehaviour
{
    public GameObject LandObj;
    public Vector2 Size;

    [HideInInspector]
    public long UUID;

    [HideInInspector]
    public string PreLandID;

    [HideInInspector]
    public bool IsCurrentArea;

    [HideInInspector]
    public bool IsExplore;

    public SpriteRenderer SpriteRenderer;

    public Direction Dir;
    public int order;


    public int MaxMonsterPos = 0;
    public int CurMonsterPos = 0;
    int curIndex = 0;





    public float xMin;
    public float xMax;

    public float yMin;
    public float yMax;

    /// <summary>
    /// These are limits on either side of the world origin, checked against the tile centre in
    /// SetPos.
    /// </summary>
    readonly float xRange = 400f;
    readonly float zRange = 265f;
    float refreshTime = 0.1f;

    List<GameObject> items = new List<GameObject>();

    void Start()
    {

    }

    //传入中心点 
    public void SetPos(Vector3 vector3)
    {
        transform.position = vector3;

        // SetPos only ever sets flags to true and never clears one. A tile moved again keeps the
        // flags from earlier positions. Corner flags are shared, so a tile past both -xRange and
        // zRange gets Left, Up and all three UpLeft/DownLeft/UpRight flags.
        if (transform.position.x < -xRange)
        {
            Dir.Left = true;
            Dir.UpLeft = true;
            Dir.DownLeft = true;
        }
        if (transform.position.x > xRange)
        {

            Dir.Right = true;
            Dir.UpRight = true;
            Dir.DownRight = true;

        }
        if (transform.position.z < -zRange)
        {

            Dir.Down = true;
            Dir.DownLeft = true;
            Dir.DownRight = true;
        }
        if (transform.position.z > zRange)
        {

            Dir.Up = true;
            Dir.UpLeft = true;
            Dir.UpRight = true;
        }

    }


    public void InitTilemap()
    {
       
    }
    void Update()
    {

    }


    public void UpdateExplore()
    {

    }


    public void SetValue(bool isActive)
    {

    }

    public void CreateCollection()
    {
        if (transform.position == Vector3.zero)
        {

            return;
        }

    }

    public void HiddleCollection()
    {
    }

    /// <summary>
    /// 初始化地块
    /// </summary>
    public void InitLand()
    {
        // Unlike the fight area, these bounds have no inset. Example: a centre at (200, 0, 150)
        // with Size (100, 75) gives xMin 150, xMax 250, yMin 112.5 and yMax 187.5.
        xMin = transform.position.x - Size.x / 2;
        xMax = transform.position.x + Size.x / 2;
        yMin = transform.position.z - Size.y / 2;
        yMax = transform.position.z + Size.y / 2;

        if (transform.position == Vector3.zero)
        {
          
            PreLandID = "Land10000";//初始地块
        }

    }

    public void AAAAA()
    {
        foreach (GameObject e in items)
        {
            // The Unity object test skips entries already destroyed elsewhere. The list is then
            // cleared, so no stale references remain.
            if (e)
            {
                Destroy(e);
            }
        }
        items.Clear();
       
    }

    private void OnDestroy()
    {
        //销毁采集物信息
        LandRefreshObj.Instance.HiddleCollection(UUID.ToString());
        // The same UUID string is the key for both clean-up calls.
        LandRefreshObj.Instance.ClearMonster(UUID.ToString());


    }
}
