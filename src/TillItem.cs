/*
 * Holds one till's table data and growth counters, and Till calls into it as the till is picked up
 * and moved. InitTillItem copies the growth time from the table, and SetStageTime picks one of
 * three sprites from the TillIcon atlas according to elapsed growth. PitchOn gathers every
 * O2range-tagged object and can show them, and Hide turns them off again. Monitor, called each
 * time a dragged till snaps to a new cell, sets RangeCode.IsO2 from the squares around
 * O2RangeObjs. Consume deducts the resources listed in the table.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class TillItem : MonoBehaviour
{
    /// <summary>
    /// 农田图片
    /// </summary>
    public SpriteRenderer tillSprite;
    /// <summary>
    /// 农田图集
    /// </summary>
    private UnityEngine.U2D.SpriteAtlas tillAtlas;
    /// <summary>
    /// ui显示的位置
    /// </summary>
    public GameObject tipsPosObj;
    /// <summary>
    /// 建造范围
    /// </summary>
    public BuildTrigger RangeCode;
    /// <summary>
    /// 长按条
    /// </summary>
    public Transform LongPressTF;
    /// <summary>
    /// 成长时间
    /// </summary>
    public int timer;
    /// <summary>
    /// 已成长时间
    /// </summary>
    public int growTime;
    /// <summary>
    /// 几个阶段之间的时间间隔
    /// </summary>
    public int stageTime;
    /// <summary>
    /// 障碍物
    /// </summary>
    public GameObject ObstacleObj;
    /// <summary>
    /// 是否是新建
    /// </summary>
    [HideInInspector]
    public bool IsNew;
    /// <summary>
    /// 表
    /// </summary>
    public TillTableGenerate tillTable;
    public TillInfo tillInfo;

    /// <summary>
    /// Filled only by PitchOn, so Hide relies on PitchOn having run first.
    /// </summary>
    List<GameObject> O2Builds;

    public List<GameObject> O2RangeObjs = new List<GameObject>();
    /// <summary>
    /// 记录旧供氧站的uuid
    /// </summary>
    [HideInInspector]
    public string OldO2UUID;
    /// <summary>
    /// Till compares this value with a hit GameObject's name to recognise the chosen till.
    /// </summary>
    [HideInInspector]
    public string UUID;

    private void Awake()
    {
        // Loaded in Awake so the atlas exists before SetStageTime looks up sprites.
        tillAtlas = ResourceManager.Load<UnityEngine.U2D.SpriteAtlas>("TillIcon");
    }

    void Start()
    {
    }

    /// <summary>
    /// 初始化农田
    /// </summary>
    /// <param name="tillTable">农田表格</param>
    /// <param name="isCreate">是否是第一次建造</param>
    public void InitTillItem(TillTableGenerate tillTable, bool isCreate = false)
    {
        timer = tillTable.m_Timer;
        // Only a newly created till restarts growth; otherwise the current growTime is kept.
        if (isCreate)
        {
            growTime = 0;
        }
        // SetStageTime reads the tillTable field rather than this parameter, so the field must
        // already be set.
        SetStageTime();
    }


    /// <summary>
    /// 换农田图片
    /// </summary>
    public void SetStageTime()
    {
        // Integer division splits growth into three stages. timer must be at least 3, otherwise
        // stageTime is 0 and the next division throws. With timer 90, growTime 45 gives stage 1,
        // and growTime 90 gives 3, which leaves the sprite unchanged.
        stageTime = timer / 3;
        int stageIndex = growTime / stageTime;
        if (stageIndex<3)
        {
            tillSprite.sprite = tillAtlas.GetSprite(tillTable.m_ModelName[stageIndex]);
        }
    }

    /// <summary>
    /// 消耗
    /// </summary>
    public void Consume()
    {
        for (int i = 0; i < tillTable.m_ConsumeID.Length; i++)
        {
            // Each entry has its quotes stripped and is split on commas: part 0 is the key looked
            // up in the item table, and part 1 is the amount parsed with int.Parse, which throws
            // on non-numeric text.
            ItemTableGenerate table = DataGenerateManager<ItemTableGenerate>.GetData(tillTable.m_ConsumeID[i].Replace("\"", "").Split(',')[0]);
            int num = int.Parse(tillTable.m_ConsumeID[i].Replace("\"", "").Split(',')[1]);
            GameManager.Instance.SpecialResourceData.RemoveSpecialResource(table.m_key, num);
        }
    }
    public void Hide()
    {
        foreach (var obj in O2Builds)
        {
            if (obj)
            {
                obj.GetComponent<SpriteRenderer>().enabled = false;
            }
        }
    }
    public void PitchOn(bool isShow)
    {
        // The list is rebuilt on every call and shared with GameManager.O2Builds.
        GameManager.Instance.O2Builds = O2Builds = GameObject.FindGameObjectsWithTag("O2range").ToList();
        if (isShow)
        {
            foreach (var obj in O2Builds)
            {
                obj.GetComponent<SpriteRenderer>().enabled = true;
            }
        }
        // IsO2 is set to true here, and Monitor recalculates it after each move.
        RangeCode.IsO2 = true;
    }
    public void Monitor()
    {
        RangeCode.IsO2 = false;
        bool isup = false;
        bool isright = false;
        bool isDown = false;
        bool isleft= false;
        float o2_Left;
        float o2_Right;

        float o2_Up;

        float o2_Down;
        float Up, Right, Down, Left;
        foreach (var s in O2RangeObjs)
        {
            if (s)
            {
                // Each range object covers a square extending 5 × scale.x on either side along x
                // and z, and the till's footprint extends 0.5 on either side of its position.
                o2_Left = s.transform.position.x - 5 * s.transform.localScale.x;
                o2_Right = s.transform.position.x + 5 * s.transform.localScale.x;

                o2_Up = s.transform.position.z - 5 * s.transform.localScale.x;

                o2_Down = s.transform.position.z + 5 * s.transform.localScale.x;
                Up = transform.position.x + 1 - 0.5f;
                Right = transform.position.z + 1- 0.5f;
                Down = transform.position.x - 1 + 0.5f;
                Left = transform.position.z - 1 + 0.5f;
                // Each flag is set by two one-sided comparisons between a till edge and a square
                // edge, and any range object can set it. For a range at x = z = 0 with scale.x 1
                // and a till at x = 4.5, z = 0, all four flags are set. At x = 5 the till edge 5.5
                // exceeds 5, so isright and isDown stay false.
                if (Down >= o2_Left && Right <= o2_Down)
                {
                    isup = true;
                }

                if (Up <= o2_Right && Right <= o2_Down)
                {
                    isright = true;
                }

                if (Up <= o2_Right && Left >= o2_Up)
                {
                    isDown = true;
                }

                if (Down >= o2_Left && Left >= o2_Up)
                {
                    isleft = true;
                }

            }
        }
        // IsO2 becomes true only when all four flags were set, possibly by different range
        // objects; with an empty list it stays false.
        if (isup && isright && isDown && isleft)
        {
            RangeCode.IsO2 = true;
        }
    }
}
