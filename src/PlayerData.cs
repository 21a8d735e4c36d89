/*
 * Holds the player's whole state for one archive, from time, season and currencies to health,
 * oxygen, light, population and guide progress. Most setters clamp negatives to 0, some also cap
 * at a maximum, and many raise a GlobalEvent so the UI can refresh. LoadData reads each saved
 * value with a default, mostly taken from player table row "1". It then rebuilds combat stats from
 * the table and re-applies bonuses from the saved equipment and weapon. SaveData writes the values
 * back under the same keys, and CleanRecord only wipes the stored record.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Wraps one dictionary of buff entries.
/// </summary>
public class BuffData
{
    /// <summary>
    /// 类型 开始时间戳，小时数
    /// </summary>
    public Dictionary<string, int> buffDict;
}
public class PlayerData
{
    /// <summary>
    /// The record name is the archive name plus the type name, so each archive keeps its own player
    /// record.
    /// </summary>
    private readonly string dataName;
    public GameMode GameMode { get; set; }
    /// <summary>
    /// True by default here, and also when no saved value exists.
    /// </summary>
    public bool isFirstComeInGame = true;
    private int gameTime;
    public int GameTime
    {
        get
        {
            return gameTime;
        }
        set
        {
            if (value < 0)
                value = 0;
            gameTime = value;
            // Fires on every assignment that lands on a multiple of 30, even an unchanged one: 29
            // to 30 fires, 30 to 30 fires again, and 0 counts too. LoadData writes gameTime
            // directly, so loading raises no RefreshDay.
            if (gameTime % 30 == 0)
            {
                GlobalEvent.DispatchEvent(UIEventType.RefreshDay);
            }
        }
    }
    /// <summary>
    /// MonsterCounterattackTime, MonsterCounterattackIntervalTime and isCounterattack are not
    /// written by SaveData or read by LoadData, so they start from defaults on each new instance.
    /// </summary>
    public int MonsterCounterattackTime;
    public DiedCause DiedCause;
    public int MonsterCounterattackIntervalTime;
    #region 时间部分

    public bool isCounterattack;
    public bool isActiveTimeBack;
    public int maxDayNormalLandPosCount;
    public int maxNightNormalLandPosCount;
    #endregion 
    #region 属性部分
    private GameDayState currGameDayState;
    public GameDayState CurrGameDayState
    {
        get
        {
            return currGameDayState;
        }
        set
        {
            // Acts only on a change, and the event is sent only when
            // GameManager.Instance.isSelfStar is true. A loaded state equal to the current one
            // sends nothing.
            if (currGameDayState != value)
            {
                currGameDayState = value;
                if (GameManager.Instance.isSelfStar)
                    GlobalEvent.DispatchEvent(UIEventType.RefreshDayState);
            }
        }
    }
    private Season currSeason;
    public Season CurrSeason
    {
        get
        {
            return currSeason;
        }
        set
        {
            // Also change-only, but unlike CurrGameDayState it always logs and dispatches
            // RefreshDayState with an extra argument 1, without checking isSelfStar.
            if (currSeason != value)
            {
                currSeason = value;
                Debug.Log(CurrSeason);
                GlobalEvent.DispatchEvent(UIEventType.RefreshDayState, 1);
            }
        }
    }
    private float gold;
    public float Gold
   {
        get
        {
            return gold;
        }
        set
        {
            // Clamps below 0 and raises RefreshGold on every assignment, even with the same
            // amount.
            if (value < 0)
                value = 0;
            gold = value;
            GlobalEvent.DispatchEvent(UIEventType.RefreshGold);
        }
    }
    public int SpecialMoney
    {
        get
        {
            return specialMoney;
        }
        set
        {
            // Same pattern as Gold, with RefreshSpecialMoney. The backing field is declared
            // further down the class.
            if (value < 0)
                value = 0;
            specialMoney = value;
            GlobalEvent.DispatchEvent(UIEventType.RefreshSpecialMoney);
        }
    }
    /// <summary>
    /// Loaded and saved, but LoadData always reads player table row "1" rather than this ID.
    /// </summary>
    public string TableID { get; set; }
    public int MaxHP { get; set; }
    private float hp;
    public float HP
    {
        get
        {
            return hp;
        }
        set
        {
            // Capped at MaxHP first, then floored at 0: with MaxHP 100, 130 becomes 100 and -5
            // becomes 0. MaxHP must therefore be set before HP. No event fires here; AddPerproty
            // sends RefreshHP itself.
            if (value > MaxHP)
                value = MaxHP;
            if (value < 0 )
                value = 0;
            hp = value;
        }
    }
    /// <summary>
    /// 基础防御力
    /// </summary>
    public int BaseDef;
    /// <summary>
    /// Unlike BaseDef, which keeps the table value, def receives equipment bonuses. It is floored
    /// at 0, with no upper bound and no event.
    /// </summary>
    private float def;
    public float DEF
    {
        get
        {
            return def;
        }
        set
        {
            if (value < 0)
                value = 0;
            def = value;
        }
    }
    /// <summary>
    /// Copy of the table ATK; equipment bonuses go to ATK instead.
    /// </summary>
    public int BaseAtk;

    private float atk;
    public float ATK
    {
        get
        {
            return atk;
        }
        set
        {
            if (value < 0)
                value = 0;
            atk = value;
        }
    }
    public int MaxImmunity { get; set; }
    private float immunity;
    public float Immunity
    {
        get
        {
            return immunity;
        }
        set
        {
            // Clamped to [0, MaxImmunity], and RefreshImmunity fires on every assignment.
            if (value > MaxImmunity)
                value = MaxImmunity;
            if (value < 0)
                value = 0;
            immunity = value;
            GlobalEvent.DispatchEvent(UIEventType.RefreshImmunity);
        }
    }
    public int MaxHungerValue { get; set; }
    private float hungerValue;
    public float HungerValue
    {
        get
        {
            return hungerValue;
        }
        set
        {
            // Same clamp-and-notify pattern as Immunity, bounded by MaxHungerValue.
            if (value > MaxHungerValue)
                value = MaxHungerValue;
            if (value < 0)
                value = 0;
            hungerValue = value;
            GlobalEvent.DispatchEvent(UIEventType.RefreshHungerValue);
        }
    }
    private string collectionTipsText;
    /// <summary>
    /// Every assignment raises RefreshCollectionTips, even with unchanged text. There is no clamp
    /// or check.
    /// </summary>
    public string CollectionTipsText
    {
        get { return collectionTipsText; }
        set { collectionTipsText = value; GlobalEvent.DispatchEvent(UIEventType.RefreshCollectionTips); }
    }

   

    public int MaxCommandValue { get; set; }
    private int commandValue;
    public int CommandValue
    {
        get
        {
            return commandValue;
        }
        set
        {
            // Integer clamp to [0, MaxCommandValue], then RefreshCommandValue.
            if (value > MaxCommandValue)
                value = MaxCommandValue;
            if (value < 0)
                value = 0;
            commandValue = value;
            GlobalEvent.DispatchEvent(UIEventType.RefreshCommandValue);
            
        }
    }
    /// <summary>
    /// Taken from the player table on each load and not saved, unlike MaxHavO2.
    /// </summary>
    public float MaxO2 { get; set; }
    private int maxHavO2;
    public int MaxHavO2
    {
        get
        {
            return maxHavO2;
        }
        set
        {
            // Floored at 0 without an event, as is CurO2 below.
            if (value < 0)
                value = 0;
            maxHavO2 = value;
        }
    }
    private int curO2;
    public int CurO2
    {
        get
        {
            return curO2;
        }
        set
        {
            if (value < 0)
                value = 0;
            curO2 = value;
        }
    }
    private int o2;
    public int O2
    {
        get
        {
            return o2;
        }
        set
        {
            // Floored at 0. Unlike MaxHavO2 and CurO2, O2 raises RefreshO2, which also happens
            // while loading.
            if (value < 0)
                value = 0;
            o2 = value;
            GlobalEvent.DispatchEvent(UIEventType.RefreshO2);
        }
    }
    public string CurO2UUID;
    public string CurLightUUID;
    /// <summary>
    /// Both items are saved whole. On load, their stat bonuses are applied again through
    /// RefPerproty.
    /// </summary>
    public GoodItem CurEquipItem;
    public GoodItem CurWeaponItem;
    public int MaxPopulation { get; set; }
    private int population;
    public int Population
    {
        get
        {
            return population;
        }
        set
        {
            if (value < 0)
                value = 0;
            population = value;
            // Rebuilds the main window's build items when that window exists, so loading
            // Population also triggers it.
            if (GameManager.Instance.MainUiWindow)
            {
                GameManager.Instance.MainUiWindow.InitBuildItem();
            }
        }
    }
    private int receiveGuest;
    public int ReceiveGuest
    {
        get
        {
            return receiveGuest;
        }
        set
        {
            if (value < 0)
                value = 0;
            receiveGuest = value;
        }
    }

    private int idlerNumber;
    /// <summary>
    /// 当前小人空闲数量
    /// </summary>
    public int IdlerNumber
    {
        get
        {
            return idlerNumber;
        }
        set
        {
            if (value < 0)
                value = 0;
            // The clamped count is passed as the RefreshPeople argument.
            idlerNumber = value;
            GlobalEvent.DispatchEvent(UIEventType.RefreshPeople, idlerNumber);

        }
    }
    public string man1Key;
    public string man2Key;

    public string NPCBuffID;
    public string NPCID;
    private int npcTime;

    public int NPCTime
    {
        get
        {
            return npcTime;
        }
        set
        {
            // The change test runs before clamping. With npcTime 0, setting -5 counts as a change,
            // clamps to 0 and still raises RefreshNPCTime.
            if (npcTime != value)
            {
                if (value < 0)
                    value = 0;
                npcTime = value;
                GlobalEvent.DispatchEvent(UIEventType.RefreshNPCTime);
            }
        }
    }
    /// <summary>
    /// Both refresh days start at 1 here and load with a default of 1.
    /// </summary>
    public int NpcRefreshDay = 1;
    public int NativesRefreshDay = 1;
    public float MoveSpeed { get; set; }
    public float ATKSpeed { get; set; }
    public int AttackDis { get; set; }
    public int AttackAddition { get; set; }
    public int DefenseAddition { get; set; }

    private int inO2Range;
    private bool isOpenLight;
    private int lightTime;
    /// <summary>
    /// 吸氧，就健康在区域
    /// </summary>
    /// <returns></returns>
    public bool IsAtArea()
    {
        // Both inputs are floored at 0, so this is true when either is positive; InO2Range 0 with
        // LightTime 3 gives true.
        bool isareatype = false;
        if (InO2Range > 0 || LightTime > 0)
            isareatype = true;
        return isareatype;
    }
    public int InO2Range
    {
        get
        {
            return inO2Range;

        }
        set
        {
            // Uses the same pre-clamp change test as NPCTime, so -1 from 0 still raises
            // RefreshPlayerPerproty.
            if (inO2Range != value)
            {
                if (value < 0)
                    value = 0;
                inO2Range = value;
                GlobalEvent.DispatchEvent(UIEventType.RefreshPlayerPerproty);
            }
        }
    }
    /// <summary>
    /// Loaded from the key curInO2Range, which SaveData fills from InO2Range. InO2Range itself is
    /// not read back, so it starts at 0 after loading.
    /// </summary>
    public int curInO2Range;//离开氧气区域时要记录上次氧气区域值
    public int BroadcastMan;
    public Vector3 DiePos;
    public Vector3 MapPos;
    public bool IsOpenLight {
        get
        {
            return isOpenLight;
        }
        set
        {
            // Change-only; RefreshPlayerLight fires only when the flag flips.
            if (isOpenLight != value)
            {
                isOpenLight = value;
                GlobalEvent.DispatchEvent(UIEventType.RefreshPlayerLight);
            }
        }
    }

    /// <summary>
    /// 进入照明区域的时间（小时#）
    /// </summary>
    public int LightTime
    {
        get
        {
            return lightTime;
        }
        set
        {
            // Change-only, with a floor of 0 and no event.
            if (lightTime != value)
            {
                if (value < 0)
                    value = 0;
                lightTime = value;
            }
        }
    }
    /// <summary>
    /// LoadData uses this field's current value as its default, which is 0 on a fresh instance.
    /// </summary>
    public int curReviveEnergy;
    /// <summary>
    /// 剩余时间#小时
    /// </summary>
    public int curLightTime;
    private float energyValue;
    public float EnergyValue
    {
        get
        {
            return energyValue;
        }
        set
        {
            // Change-only, with a floor of 0; RefreshFightValue fires only when the value differs.
            if (energyValue != value)
            {
                if (value < 0)
                    value = 0;
                energyValue = value;
                GlobalEvent.DispatchEvent(UIEventType.RefreshFightValue);
            }
        }
    }
    public int TillGuideStep
    {
        get
        {
            return tillGuideStep;
        }
        set
        {
            // Change-only, with no clamp. LoadData sets it through this property, so a saved step
            // other than 0 raises RefreshTillGuideStep during loading.
            if (tillGuideStep != value)
            {
                tillGuideStep = value;
                GlobalEvent.DispatchEvent(UIEventType.RefreshTillGuideStep);
            }
        }
    }

    public bool isStartTillGuide;
    /// <summary>
    /// Persisted under the key isStartPlantFunction in both LoadData and SaveData.
    /// </summary>
    public bool isCompleteTillGuide;
    public string native;
    public bool isHaveNatives;

    public int MaxOxygen;
    public int MaxWater;
    private int tillGuideStep;

    public int MaxElectricity;

    /// <summary>
    /// CurCollectRubbishCount is saved. CollectRubbishCount is reloaded from constant Con0067 on
    /// each load and is never saved.
    /// </summary>
    public int CurCollectRubbishCount;
    public int CollectRubbishCount;
    #endregion

    /// <summary>
    /// Neither saved nor loaded; always starts at 5.
    /// </summary>
    public float LightDis=5;
    private int specialMoney;

    public PlayerData(bool isClean = false)
    {
        dataName = GameManager.Instance.ArchiveName + GetType();
        // With isClean, the record is wiped and LoadData is skipped. Fields keep their
        // initializers, and table values such as MaxHP and ATK stay 0.
        if (isClean)
            CleanRecord();
        else
            LoadData();
    }

    /// <summary>
    /// 数据加载
    /// </summary>
    public void LoadData()
    {
        // All table-driven defaults and combat stats come from player row "1".
        var plData = DataGenerateManager<PlayerTableGenerate>.GetData("1");
        gameTime = RecordManager.GetIntRecord(dataName, "GameTime", 0);
        TableID = RecordManager.GetStringRecord(dataName, "TableID", "1");
        man1Key = RecordManager.GetStringRecord(dataName, "man1Key", "");
        man2Key = RecordManager.GetStringRecord(dataName, "man2Key", "");
        MaxHP = RecordManager.GetIntRecord(dataName, "MaxHP", plData.m_HP);
        // Written to the field, so a saved HP above MaxHP is not clamped. The same holds for
        // immunity, hungerValue, commandValue, gold and specialMoney.
        hp = RecordManager.GetFloatRecord(dataName, "HP", plData.m_HP);
        TillGuideStep = RecordManager.GetIntRecord(dataName, "TillGuideStep", 0);
        MaxImmunity = RecordManager.GetIntRecord(dataName, "MaxImmunity",  plData.m_MaxImmunity);
        curInO2Range = RecordManager.GetIntRecord(dataName, "curInO2Range", 0);
        immunity = RecordManager.GetFloatRecord(dataName, "Immunity", plData.m_MaxImmunity);
        MaxHungerValue = RecordManager.GetIntRecord(dataName, "MaxHungerValue", plData.m_feedDegree);
        // int.Parse throws FormatException if the constant's note is not an integer.
        hungerValue = RecordManager.GetFloatRecord(dataName, "HungerValue", int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0030").m_Note));
        MaxCommandValue = RecordManager.GetIntRecord(dataName, "MaxCommandValue", plData.m_MaxCommandValue);
        commandValue = RecordManager.GetIntRecord(dataName, "CommandValue", 0);
        // Values from here on mostly pass through setters, so their clamps apply and their events
        // fire during loading.
        MaxHavO2 = RecordManager.GetIntRecord(dataName, "MaxHavO2", 0);
        O2 = RecordManager.GetIntRecord(dataName, "O2", 0);
        CurO2 = RecordManager.GetIntRecord(dataName, "CurO2", 0);
        MaxPopulation = RecordManager.GetIntRecord(dataName, "MaxPopulation", 0);
        Population = RecordManager.GetIntRecord(dataName, "Population", 0);
        IdlerNumber = RecordManager.GetIntRecord(dataName, "IdlerNumber", 0);
        NpcRefreshDay = RecordManager.GetIntRecord(dataName, "NpcRefreshDay", 1);
        NativesRefreshDay = RecordManager.GetIntRecord(dataName, "NativesRefreshDay", 1); 
        BroadcastMan = RecordManager.GetIntRecord(dataName, "BroadcastMan", 0);
        CurrGameDayState = RecordManager.GetTRecord<GameDayState>(dataName, "GameDayState", GameDayState.Day);
        DiedCause =RecordManager.GetTRecord<DiedCause>(dataName, "DiedCause", DiedCause.Normal);
        CurrSeason = RecordManager.GetTRecord<Season>(dataName, "Season", Season.Monsoon);
        // The defaults for curReviveEnergy, IsOpenLight and CurO2UUID are their own current
        // values: 0, false and null on a fresh instance.
        curReviveEnergy = RecordManager.GetIntRecord(dataName, "curReviveEnergy", curReviveEnergy);
        LightTime = RecordManager.GetTRecord<int>(dataName, "LightTime", 0);
        curLightTime = RecordManager.GetTRecord<int>(dataName, "curLightTime", 0);
        CurLightUUID = RecordManager.GetStringRecord(dataName, "CurLightUUID", "");
        IsOpenLight = RecordManager.GetBoolRecord(dataName, "IsOpenLight", IsOpenLight);
        // Read back as the float it is saved as, fractions included.
        EnergyValue = RecordManager.GetTRecord<float>(dataName, "EnergyValue", 0);
        CurEquipItem = RecordManager.GetTRecord<GoodItem>(dataName, "CurEquipItem", new GoodItem());
        CurWeaponItem = RecordManager.GetTRecord<GoodItem>(dataName, "CurWeaponItem", new GoodItem());
        MapPos = RecordManager.GetVector3Record(dataName, "MapPos", new Vector3(0f,0f,-2f));
        DiePos = RecordManager.GetVector3Record(dataName, "DiePos", Vector3.zero);
        CurO2UUID =RecordManager.GetStringRecord(dataName, "CurO2UUID", CurO2UUID);
        ReceiveGuest = RecordManager.GetIntRecord(dataName, "ReceiveGuest", 0);
        NPCID = RecordManager.GetStringRecord(dataName, "NPCID", "");
        NPCBuffID = RecordManager.GetStringRecord(dataName, "NPCBuffID", "");
        NPCTime = RecordManager.GetIntRecord(dataName, "NPCTime", 0);
        gold = RecordManager.GetIntRecord(dataName, "Gold", 0);
        specialMoney = RecordManager.GetIntRecord(dataName, "SpecialMoney", 0);
        isFirstComeInGame = RecordManager.GetBoolRecord(dataName, "isFirstComeInGame", true);
        isActiveTimeBack = RecordManager.GetBoolRecord(dataName, "isActiveTimeBack",false);
        isHaveNatives = RecordManager.GetBoolRecord(dataName, "isHaveNatives", false);
        maxDayNormalLandPosCount= RecordManager.GetIntRecord(dataName, "maxDayNormalLandPosCount", 0);
        maxNightNormalLandPosCount = RecordManager.GetIntRecord(dataName, "maxNightNormalLandPosCount", 0);
        isCompleteTillGuide = RecordManager.GetBoolRecord(dataName, "isStartPlantFunction", false);
        isStartTillGuide = RecordManager.GetBoolRecord(dataName, "isStartTillGuide", false);
        CurCollectRubbishCount = RecordManager.GetIntRecord(dataName, "CurCollectRubbishCount", 0);

        // Combat stats are not saved. Each load resets them from the table before the equipment
        // bonuses below are layered on, so loading again does not stack bonuses.
        ATK = plData.m_ATK;
        DEF = plData.m_DEF;
        MoveSpeed = plData.m_moveSpeed;
        ATKSpeed = plData.m_ATKSpeed;
        AttackDis = plData.m_AttackDis;
        BaseAtk = plData.m_ATK;
        BaseDef = plData.m_DEF;
        MaxO2 = plData.m_MaxO2;

        MaxOxygen = plData.m_MaxOxygen;
        MaxWater = plData.m_MaxWater;
        MaxElectricity = plData.m_MaxElectricity;
        CollectRubbishCount = int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0067").m_Note);
        // Any mode name other than "Story" is treated as Survival.
        if (GameManager.Instance.GameMode == "Story")
            GameMode = GameMode.Story;
        else
            GameMode = GameMode.Survival;

        // Only items with persistence above 0 and a goodsId apply bonuses. The text before the
        // first underscore names the equipment row, so "1001_3" gives "1001".
        if (CurEquipItem.persistence > 0 && CurEquipItem.goodsId != null)
            RefPerproty(CurEquipItem.goodsId.Split('_')[0]);
        if (CurWeaponItem.persistence > 0 && CurWeaponItem.goodsId != null)
            RefPerproty(CurWeaponItem.goodsId.Split('_')[0]);
        // Integer division: GameTime 1000 gives 2. The result is stored in PlayerPrefs under the
        // archive name only when isSelfStar is true.
        var k=GameTime / 480;
        if (GameManager.Instance.isSelfStar == true)
            PlayerPrefs.SetInt(GameManager.Instance.ArchiveName, k);
    }
    
    /// <summary>
    /// 刷新武器数据
    /// </summary>
    private void RefPerproty(string id)
    {
        // Pairs are applied in table order, and order matters. On ATK 100, +10 flat then type 5
        // with value 1000 gives 110 × 1.1 = 121, while the reverse order gives 110 + 10 = 120.
        var perStr = DataGenerateManager<EquipTableGenerate>.GetData(id);
        for (int i = 0; i < perStr.m_BaseType.Length; i++)
        {
            // The base type and base number arrays are read pairwise; m_BaseNum must be at least
            // as long and hold integers.
            // Hunger, immunity and HP are restored from the archive and already include the bonus.
            if (perStr.m_BaseType[i] == "1" || perStr.m_BaseType[i] == "2" || perStr.m_BaseType[i] == "7")
                continue;
            // int.Parse throws if a base number is not an integer.
            AddPerproty(perStr.m_BaseType[i], int.Parse(perStr.m_BaseNum[i]));
        }
    }

    /// <summary>
    /// 数值变化
    /// </summary>
    /// <param name="type"></param>
    /// <param name="value"></param>
    public void AddPerproty(string type, int value)
    {
        Debug.Log(type + "  " + value);
        // Types 1, 2 and 7 go through clamping setters. Types 3 and 4 add flat amounts, floored at
        // 0, and types 5 and 6 scale in ten-thousandths.
        switch (type)
        {
            case "1":
                HungerValue += value;
                break;
            case "2":
                Immunity += value;
                break;
            case "3":
                ATK += value;
                break;
            case "4":
                DEF += value;
                break;
            case "5":
                // Positive values multiply and negative ones divide by the same factor, so they
                // cancel. ATK 100 with 2000 becomes 120, then -2000 gives 120 / 1.2 = 100. A value
                // of 0 changes nothing.
                if (value > 0)
                    ATK = ATK * (1 + value / 10000f);
                else if (value < 0)
                    ATK = ATK / (1 + System.Math.Abs(value) / 10000f);
                break;
            case "6":
                if (value > 0)
                    DEF = DEF * (1 + value / 10000f);
                else if (value < 0)
                    DEF = DEF / (1 + System.Math.Abs(value) / 10000f);
                break;
            case "7":
                // HP clamps to [0, MaxHP], then RefreshHP is sent with DiedCause.Trap as its
                // argument.
                HP = HP + value;
                GlobalEvent.DispatchEvent(UIEventType.RefreshHP, DiedCause.Trap);
                break;
            default:
                // Unknown type codes are only logged.
                Debug.Log("还没写");
                break;
        }
    }

    /// <summary>
    /// 保存数据
    /// </summary>
    public void SaveData()
    {
        // Only reads values, so no setter events fire. ATK, DEF, MoveSpeed, ATKSpeed, AttackDis
        // and MaxO2 are not written, because LoadData rebuilds them from the table.
        RecordManager.SaveRecord(dataName, "GameTime", gameTime);
        RecordManager.SaveRecord(dataName, "TableID", TableID);
        RecordManager.SaveRecord(dataName, "MaxHP", MaxHP);
        RecordManager.SaveRecord(dataName, "HP", hp);
        RecordManager.SaveRecord(dataName, "TillGuideStep", TillGuideStep);
        RecordManager.SaveRecord(dataName, "MaxImmunity", MaxImmunity);
        RecordManager.SaveRecord(dataName, "Immunity", immunity);
        RecordManager.SaveRecord(dataName, "MaxHungerValue", MaxHungerValue);
        RecordManager.SaveRecord(dataName, "HungerValue", hungerValue);
        RecordManager.SaveRecord(dataName, "MaxCommandValue", MaxCommandValue);
        RecordManager.SaveRecord(dataName, "CommandValue", commandValue);
        RecordManager.SaveRecord(dataName, "curReviveEnergy", curReviveEnergy);
        RecordManager.SaveRecord(dataName, "MaxHavO2", MaxHavO2);
        RecordManager.SaveRecord(dataName, "O2", O2);
        RecordManager.SaveRecord(dataName, "CurO2", CurO2);
        RecordManager.SaveRecord(dataName, "MaxPopulation", MaxPopulation);
        RecordManager.SaveRecord(dataName, "Population", population);
        RecordManager.SaveRecord(dataName, "IdlerNumber", IdlerNumber);
        RecordManager.SaveRecord(dataName, "GameDayState", currGameDayState);
        RecordManager.SaveRecord(dataName, "Season", currSeason);
        RecordManager.SaveRecord(dataName, "LightTime", LightTime);
        RecordManager.SaveRecord(dataName, "curLightTime", curLightTime);
        RecordManager.SaveRecord(dataName, "IsOpenLight", isOpenLight);
        RecordManager.SaveRecord(dataName, "EnergyValue", EnergyValue);
        RecordManager.SaveRecord(dataName, "MapPos", MapPos);
        RecordManager.SaveRecord(dataName, "DiePos", DiePos);
        RecordManager.SaveRecord(dataName, "CurO2UUID", CurO2UUID);
        RecordManager.SaveRecord(dataName, "CurLightUUID", CurLightUUID);
        RecordManager.SaveRecord(dataName, "NpcRefreshDay", NpcRefreshDay);
        RecordManager.SaveRecord(dataName, "NativesRefreshDay", NativesRefreshDay);
        RecordManager.SaveRecord(dataName, "BroadcastMan", BroadcastMan);
        RecordManager.SaveRecord(dataName, "CurEquipItem", CurEquipItem);
        RecordManager.SaveRecord(dataName, "CurWeaponItem", CurWeaponItem);
        RecordManager.SaveRecord(dataName, "ReceiveGuest", ReceiveGuest);
        RecordManager.SaveRecord(dataName, "DiedCause", DiedCause);
        RecordManager.SaveRecord(dataName, "man1Key", man1Key);
        RecordManager.SaveRecord(dataName, "man2Key", man2Key);
        RecordManager.SaveRecord(dataName, "curInO2Range", InO2Range);
        RecordManager.SaveRecord(dataName, "NPCID", NPCID);
        RecordManager.SaveRecord(dataName, "NPCBuffID", NPCBuffID);
        RecordManager.SaveRecord(dataName, "NPCTime", NPCTime);
        RecordManager.SaveRecord(dataName, "Gold", Gold);
        RecordManager.SaveRecord(dataName, "SpecialMoney", SpecialMoney);
        RecordManager.SaveRecord(dataName, "isFirstComeInGame", isFirstComeInGame);
        RecordManager.SaveRecord(dataName, "isActiveTimeBack", isActiveTimeBack);
        RecordManager.SaveRecord(dataName, "isHaveNatives", isHaveNatives);
        RecordManager.SaveRecord(dataName, "maxDayNormalLandPosCount", maxDayNormalLandPosCount);
        RecordManager.SaveRecord(dataName, "maxNightNormalLandPosCount", maxNightNormalLandPosCount);
        RecordManager.SaveRecord(dataName, "isStartPlantFunction", isCompleteTillGuide);
        RecordManager.SaveRecord(dataName, "isStartTillGuide", isStartTillGuide);
        RecordManager.SaveRecord(dataName, "CurCollectRubbishCount", CurCollectRubbishCount);
    }

    /// <summary>
    /// 清除数据
    /// </summary>
    public void CleanRecord()
    {
        // Wipes only the stored record; values in memory are unchanged until the next load.
        RecordManager.CleanRecord(dataName);
    }
    /// <summary>
    /// Starts true and is neither saved nor loaded.
    /// </summary>
    public bool IsAlive = true;
}
