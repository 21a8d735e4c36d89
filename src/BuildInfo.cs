/*
 * Holds the state and actions of one placed building: lights that follow season and time of day,
 * the oxygen range display and coverage test, the population bonus of homes, damage and removal,
 * and water slots for distillers. Start loads the BuildTable row for BuildID and its HP, places
 * water items, sets the light and subscribes to BuildLight events, so BuildID must be set before
 * Start runs. Build calls PitchOn at pick-up and Monitor while dragging, and both write
 * RangeCode.IsO2.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;
using Transform = UnityEngine.Transform;

public class BuildInfo : MonoBehaviour     //建筑物信息
{
    public BuildTrigger RangeCode;          //检测模块主体
    public UnityEngine.Transform LongPressTF;          //长按UI位置

    public GameObject ObstacleObj;         //障碍物
    public GameObject O2Obj;               //氧气核心
    public GameObject TipsPosObj;             //提示UI位置
    public GameObject Light;                 //灯光

    [HideInInspector]
    public BuildTableGenerate BuildTable;                   //建筑信息
    [HideInInspector]
    public FBuildData BuildData;
    [HideInInspector]
    public long UUID;                   //建筑UUID
    [HideInInspector]
    public string OldO2UUID;	//附加氧气核心的UUID 记录上一次是谁
    [HideInInspector]
    public long O2UUID;                 //氧气核心UUID
    [HideInInspector]
    public string BuildID;             //建筑ID
    [HideInInspector]
    public int Station;                 //所在地格子
    [HideInInspector]
    public bool IsNew = false;                  //是否是新建的
    /// <summary>
    /// Range objects Monitor tests against. Each covers a square of half-width 5 times its x scale
    /// around its position.
    /// </summary>
    public List<GameObject> O2RangeObjs = new List<GameObject>();  //氧气核心附近的建筑
    public CollectionItem CollectionItem;

    /// <summary>
    /// Filled by PitchOn from all objects tagged O2range. Hide uses it, so PitchOn has to run
    /// first.
    /// </summary>
    private List<GameObject> O2Builds;
    private int BuildHp;
    /// <summary>
    /// Makes the removal in TakeDamage happen only once, even if more damage arrives before Destroy
    /// takes effect.
    /// </summary>
    private bool isRemoved = false;

    //水球
    private Spine.Unity.SkeletonAnimation SkeletonAnimation;
    public List<GameObject> waterList = new List<GameObject>();

    void Start()
    {
        BuildTable = DataGenerateManager<BuildTableGenerate>.GetData(BuildID);
        BuildHp = BuildTable.m_BuildHP;
        ResetWater();
        if (Light)
        {
            // PolarNight always turns the light on and PolarDay always turns it off; other seasons
            // follow the day state. Only buildings with a Light subscribe to the BuildLight ON and
            // OFF events.
            if (GameManager.Instance.PlayerData.CurrSeason == Season.PolarNight)
            {
                LightOn();
            }else if( GameManager.Instance.PlayerData.CurrSeason == Season.PolarDay)
            {
                LightOff();
            }
            else
            {
                if (GameManager.Instance.PlayerData.CurrGameDayState == GameDayState.Day)
                {
                    LightOff();
                }else
                {
                    LightOn();
                }
            }
            GlobalEvent.AddEvent(BuildLight.ON,LightOn);
            GlobalEvent.AddEvent(BuildLight.OFF,LightOff);
        }

    }

    private void LightOn(params object[] args)
    {
        if (Light)
        {
            Light.SetActive(true);
        }
    }

    private void LightOff(params object[] args)
    {
        if (Light)
        {
            Light.SetActive(false);
        }

    }

    /// <summary>
    /// 按下选中
    /// </summary>
    public void PitchOn(bool isShow)
    {

        // Rebuilds the O2range list from the scene and also stores it in GameManager.O2Builds.
        // With isShow each range sprite is enabled. IsO2 is set true whatever isShow is, before
        // any Monitor check.
        GameManager.Instance.O2Builds= O2Builds = GameObject.FindGameObjectsWithTag("O2range").ToList();
        if (isShow)
        {
            foreach (var p in O2Builds)
            {
                var O2Sp = p.GetComponent<SpriteRenderer>();
                O2Sp.enabled = true;
            }
        }
        RangeCode.IsO2 = true;
    }
    /// <summary>
    /// Local water slot positions for distiller levels 1 to 4; level n has n slots, and ResetWater
    /// picks one array into poses.
    /// </summary>
    private Vector3[] pos1 = new Vector3[] {
        new Vector3(1.54f, 0.19f, 2f)};
    private Vector3[] pos2 = new Vector3[] {
        new Vector3(-0.8f, 0.2f, 2f),
        new Vector3(1.58f, 0.2f,2f)};
    private Vector3[] pos3 = new Vector3[] {
        new Vector3(-0.16f, 0.55f, 2f),
        new Vector3(-1.88f, -0.38f, 2f),
        new Vector3(1.5f, 0.43f, 2f)};
    private Vector3[] pos4 = new Vector3[] {
        new Vector3(-1.17f, 0.68f, 2f),
        new Vector3(0.72f, 0.68f, 2f),
        new Vector3(-2.43f, -0.25f, 2f),
        new Vector3(2.33f, -0.22f, 2f)};
    public Vector3[] poses;
    /// <summary>
    /// 监听范围内是否含有氧气核心
    /// </summary>
    public void Monitor()
    {
        // Buildings with their own oxygen core skip the test and keep IsO2 as it is.
        if (O2Obj)
            return;
        RangeCode.IsO2 = false;
        bool IsFirst = false;
        bool IsSecond = false;
        bool IsThird = false;
        bool IsFourth = false;
        foreach (var p in O2RangeObjs)
        {
            if (p)
            {
                // Range square of one object. For example, a range at x = 10 with scale 1 spans 5
                // to 15 on both x and z.
                float minx = p.transform.position.x - 5 * p.transform.localScale.x;
                float maxx = p.transform.position.x + 5 * p.transform.localScale.x;
                float minz = p.transform.position.z - 5 * p.transform.localScale.x;
                float maxz = p.transform.position.z + 5 * p.transform.localScale.x;
                // Building footprint from m_TitleX by m_TitleY, shrunk by 0.25 on each side. A 2
                // by 2 building at x = 10 spans 9.25 to 10.75.
                float maxx1 = transform.position.x + BuildTable.m_TitleX / 2 - 0.5f / 2;
                float maxz1 = transform.position.z + BuildTable.m_TitleY / 2 - 0.5f / 2;
                float minx1 = transform.position.x - BuildTable.m_TitleX / 2 + 0.5f / 2;
                float minz1 = transform.position.z - BuildTable.m_TitleY / 2 + 0.5f / 2;

                //维度
                if (minx1 >= minx && maxz1 <= maxz)
                {
                    IsFirst = true;
                }

                if (maxx1 <= maxx && maxz1 <= maxz)
                {
                    IsSecond = true;
                }

                if (maxx1 <= maxx && minz1 >= minz)
                {
                    IsThird = true;
                }
                if (minx1 >= minx && minz1 >= minz)
                {
                    IsFourth = true;
                }
            }            
        }
        if (IsFirst && IsSecond && IsThird && IsFourth)
        {
            RangeCode.IsO2 = true;
        }
    }

    /// <summary>
    /// 隐藏氧气核心范围
    /// </summary>
    public void Hide()
    {
        // Uses the list from the last PitchOn and skips entries whose objects were destroyed.
        foreach (var p in O2Builds)
        {
            if (p)
            {
                var O2Sp = p.GetComponent<SpriteRenderer>();
                O2Sp.enabled = false;
            }
        }
    }

    /// <summary>
    /// 增加建筑物附加的属性
    /// </summary>
    public void AddBuildBuff()
    {
        // Homes raise MaxPopulation by the Population of the BuildListData entry for
        // BuildData.BuildID.
        if (BuildTable.m_Type == (int)BUILD_TYPE.Home)
        {
            GameManager.Instance.PlayerData.MaxPopulation += GameManager.Instance.BuildListData.BuildList[BuildData.BuildID].Population;
        } 
    }

    /// <summary>
    /// 清除建筑物附带的属性
    /// </summary>
    public void DeleteBuildBuff()
    {
        // Homes subtract the table's m_Population, clamped at 0. The light handlers added in Start
        // are removed here as well.
        if (BuildTable.m_Type == (int)BUILD_TYPE.Home)
        {
             GameManager.Instance.PlayerData.MaxPopulation -= BuildTable.m_Population;
            if(GameManager.Instance.PlayerData.MaxPopulation < 0)
            {
                GameManager.Instance.PlayerData.MaxPopulation = 0;
            }
        }
        GlobalEvent.RemoveEvent(BuildLight.ON, LightOn);
        GlobalEvent.RemoveEvent(BuildLight.OFF, LightOff);
    }

    /// <summary>
    /// 建筑物受损
    /// </summary>
    /// <param name="attack">建筑物受到的伤害</param>
    public void TakeDamage(int attack)
    {
        // Damage applies only while HP is positive. At 0 or below, the building is removed from
        // BuildData by UUID, its bonus and events are cleared, and the object is destroyed.
        // Example: HP 10 hit by 4 three times goes 6, 2, then -2 and removal.
        if (BuildHp > 0)
        {
            BuildHp -= attack;
        }
        if (BuildHp <= 0 && !isRemoved)
        {
            isRemoved = true;
            GameManager.Instance.BuildData.RemoveKey(Convert.ToString(UUID));
            DeleteBuildBuff();
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// 炮塔突然消失修改怪物状态
    /// </summary>
    public void ChangeMonsteState()
    {
        // Enemies within 0.5 units that are outside a safe area, while IsResidentStation is false,
        // switch to Retreat. Each also sets LightDis to ten times its own x scale.
        Collider[] enemies = Physics.OverlapSphere(transform.position, 0.5f);
        for (int i = 0; i < enemies.Length; i++)
        {
            if (enemies[i].transform.CompareTag("Enemy"))
            {
                Monster monster = enemies[i].gameObject.GetComponent<Monster>();
                if (monster.m_IsSafeArea == false && GameManager.Instance.IsResidentStation == false)
                {
                    monster.currentState = MonsterState.Retreat;
                    monster.is_Normal = false;
                    GameManager.Instance.PlayerData.LightDis = enemies[i].gameObject.GetComponent<Transform>().localScale.x * 10f;
                }
            }
        }
    }
    /// <summary>
    /// 删除水球的父节点
    /// </summary>
    public void ChangeParent()
    {

        // Water items are moved under GameManager's waterParent before this building is destroyed
        // 0.5 seconds later, so they are not destroyed with it.
        for (int i = 0; i < waterList.Count; i++)
        {
            waterList[i].transform.parent = GameManager.Instance.waterParent.transform;
        }
        Destroy(gameObject, 0.5f);
    }

    public void ResetWater()
    {
        // Only distiller buildings with BuildData have water. Levels 1 to 4 pick the matching slot
        // array; any other level leaves poses unchanged.
        if (BuildTable.m_Type != (int)BUILD_TYPE.Destilled)
        {
            return;
        }
        if (BuildData != null)
        {
            if(BuildData.LV == 1)
            {
                poses = pos1;
            }else if(BuildData.LV == 2)
            {
                poses = pos2;
            }else if(BuildData.LV == 3)
            {
                poses = pos3;
            }else if(BuildData.LV == 4)
            {
                poses = pos4;
            }
            // This building's water items in State 0 or 1 are parented to it and placed in the
            // slot numbered by their name from index 15 on, so number 2 takes poses[1].
            var list = GameManager.Instance.waterData.GetWaterlist(UUID.ToString());
            if(list.Count>0)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    WaterAir wa = list[i].GetComponent<WaterAir>();
                    if(wa.waterItem.State == 1||wa.waterItem.State == 0)
                    {
                        GameObject go = GameManager.Instance.waterData.GetGameobj(list[i].name);
                        go.transform.parent = transform;
                        go.transform.localPosition = poses[int.Parse(go.name.Substring(15))-1];
                        go.transform.localScale = Vector3.one;
                    }
                }
            }
            // When the item count differs from the level, one new item is created in the slot for
            // the level, poses[LV - 1]. Its UUID ends with the level, its SurplusTime comes from
            // constant Con0036, and it is added to waterAirList.
            if(list.Count != BuildData.LV)
            {
                WaterItem temp = new WaterItem();
                temp.UUID = string.Format("{0}{1}", IdGenerater.GenerateId(), BuildData.LV);
                temp.BelongUUID = UUID.ToString();
                temp.State = 0;
                temp.SurplusTime = int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0036").m_Note);
                temp.pos = poses[(BuildData.LV - 1)];
                temp.target = Vector3.zero;
                GameObject go = GameManager.Instance.CreateBuildFromShop(temp);
                GameManager.Instance.waterData.waterAirList.Add(go);
            }
        }
    }
}
