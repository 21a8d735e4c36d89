/*
 * Acts as the scene's single hub for the local player's session. It holds one instance of every
 * save-data object, plus a separate Other* set for another player. It also holds the parent
 * GameObjects and object pools that spawned content hangs under, and shared UI and camera
 * references. The usual order is: StartGame builds the parents and pools; LoadInitData creates
 * fresh data and starts the BuildWorking and SelfMotioCooking coroutines; the Create* methods fill
 * the scene; StartClear stops the coroutines and destroys what was made. Building and till
 * placement runs through CreateBuildFromShop and CreateTillPrefab with the material, grid and flag
 * helpers, while both coroutines move resources through SpecialResourceData, WarehouseData and
 * BackpackData, scaled by NPC buffs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.U2D;
using Spine.Unity;
using Spine;
using PathologicalGames;
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Backing field for Instance; once it holds a value, the getter no longer searches the scene.
    /// </summary>
    static GameManager instance;
    public static GameManager Instance
    {
        get
        {
            // Lazy lookup. The first read with nothing cached searches the loaded scene for a
            // GameManager. If none exists the result stays null, and the search repeats on every
            // later read until one is found.
            if (instance == null)
            {
                instance = FindObjectOfType<GameManager>();
            }
            return instance;
        }
        set
        {
            // Lets another script install or clear the cached instance directly; assigning null
            // makes the next read search the scene again.
            instance = value;
        }
    }

    void Start()
    {
        // shopData is created only here. LoadInitData, CleanRecord and SaveData never touch it, so
        // it lives on across archive loads and record clears.
        shopData = new ShopData();
    }

    /// <summary>
    /// 语言列表
    /// </summary>
    public enum LANGUAGE_LIST
    {
        /// <summary>
        /// These values are compared with the PlayerPrefs key LanguageType. PlayerPrefs.GetInt
        /// returns 0 for a missing key, so an unset preference reads as Simplified.
        /// </summary>
        Simplified,
        Traditional,
        English,
    }

    /// <summary>
    /// Gate for both coroutines. StartGame sets it true, and BuildWorking and SelfMotioCooking skip
    /// their production and cooking passes while it is false.
    /// </summary>
    [HideInInspector]
    public bool Begin { get; set; }

    /// <summary>
    /// When true, SendSaveData returns without posting anything.
    /// </summary>
    [HideInInspector]
    public bool isVisitorsLogIn = false;

    [HideInInspector]
    /// <summary>
    /// 玩家id
    /// </summary>
    public string userId;

    /// <summary>
    /// Sent as the playerId field with every SendSaveData request.
    /// </summary>
    [HideInInspector]
    public int playerId = 0;

    #region 数据相关

    /// <summary>
    /// 玩家数据
    /// </summary>
    [HideInInspector]
    public PlayerData PlayerData { get; set; }

    /// <summary>
    /// 怪物数据
    /// </summary>
    [HideInInspector]
    public MonsterData MonsterData { get; set; }

    /// <summary>
    /// 地图数据
    /// </summary>
    [HideInInspector]
    public MapData MapData { get; set; }

    /// <summary>
    /// 建筑数据
    /// </summary>
    [HideInInspector]
    public BuildData BuildData { get; set; }

    /// <summary>
    /// 飞船数据
    /// </summary>
    [HideInInspector]
    public AirShipData AirShipData { get; set; }

    /// <summary>
    /// 仓库数据
    /// </summary>
    [HideInInspector]
    public WarehouseData WarehouseData { get; set; }

    /// <summary>
    /// 背包数据数据
    /// </summary>
    [HideInInspector]
    public BackpackData BackpackData { get; set; }

    /// <summary>
    /// 农场数据
    /// </summary>
    [HideInInspector]
    public TillData TillData { get; set; }

    /// <summary>
    /// 食物数据
    /// </summary>
    [HideInInspector]
    public CookData CookData { get; set; }

    /// <summary>
    /// 采集数据
    /// </summary>
    [HideInInspector]
    public CollectionData CollectionData { get; set; }

    /// <summary>
    /// 科技数据
    /// </summary>
    [HideInInspector]
    public ScienceData ScienceData { get; set; }

    /// <summary>
    /// 建造列表数据
    /// </summary>
    [HideInInspector]
    public BuildListData BuildListData { get; set; }

    /// <summary>
    /// 战斗
    /// </summary>
    [HideInInspector]
    public FightData FightData { get; set; }

    /// <summary>
    /// 物品数据
    /// </summary>
    [HideInInspector]
    public GoodsData GoodsData { get; set; }

    /// <summary>
    /// 特殊数据
    /// </summary>
    [HideInInspector]
    public SpecialResourceData SpecialResourceData { get; set; }

    /// <summary>
    /// 死亡数据
    /// </summary>
    [HideInInspector]
    public DeathRecordData DeathRecordData { get; set; }

    /// <summary>
    ///名字数据
    /// </summary>
    [HideInInspector]
    public ArchiveNameData ArchiveNameData { get; set; }

    /// <summary>
    ///引导数据  
    /// </summary>
    [HideInInspector]
    public GuideData GuideData { get; set; }

    /// <summary>
    ///人员数据  
    /// </summary>
    [HideInInspector]
    public ManData ManData { get; set; }

    /// <summary>
    ///增益数据  
    /// </summary>
    [HideInInspector]
    public GameBuffData BuffData { get; set; }


    /// <summary>
    ///关底生存时间数据  
    /// </summary>
    [HideInInspector]
    public TimeBackData timebackData { get; set; }

    /// <summary>
    ///水数据  
    /// </summary>
    [HideInInspector]
    public WaterData waterData { get; set; }

    /// <summary>
    ///商店数据  
    /// </summary>
    [HideInInspector]
    public ShopData shopData { get; set; }

    /// <summary>
    ///宝箱数据  
    /// </summary>
    [HideInInspector]
    public BoxData boxData { get; set; }

    /// <summary>
    ///小知识数据  
    /// </summary>
    [HideInInspector]
    public ManualData manualData { get; set; }

    /// <summary>
    ///运输器数据  
    /// </summary>
    [HideInInspector]
    public CarrierData carrierData { get; set; }

    /// <summary>
    ///邮件数据  
    /// </summary>
    [HideInInspector]
    public EmailData emailData { get; set; }

    /// <summary>
    ///好友数据  
    /// </summary>
    [HideInInspector]
    public FriendData friendData { get; set; }

	#region 换肤

	/// <summary>
	///换肤数据  
	/// </summary>
	[HideInInspector]
	public SkinData skinData { get; set; }


	#endregion


	#region OtherData
	/// <summary>
	/// The Other* properties mirror the local data set above. LoadOtherInitData is the only method
	/// in this class that fills them, and SaveData and CleanRecord never touch them.
	/// </summary>
	[HideInInspector]
	public PlayerData  OtherPlayerData { get; set; }

    [HideInInspector]
    public MonsterData OtherMonsterData { get; set; }

    [HideInInspector]
    public MapData OtherMapData { get; set; }

    [HideInInspector]
    public BuildData OtherBuildData { get; set; }

	[HideInInspector]
	public AirShipData OtherAirShipData { get; set; }

    [HideInInspector]
    public WarehouseData OtherWarehouseData { get; set; }

    [HideInInspector]
    public BackpackData OtherBackpackData { get; set; }

    [HideInInspector]
    public CookData OtherCookData { get; set; }

    [HideInInspector]
    public CollectionData OtherCollectionData { get; set; }

    [HideInInspector]
    public ScienceData OtherScienceData { get; set; }

    [HideInInspector]
    public BuildListData OtherBuildListData { get; set; }

    [HideInInspector]
    public FightData OtherFightData { get; set; }

    [HideInInspector]
    public GoodsData OtherGoodsData { get; set; }

    [HideInInspector]
    public SpecialResourceData OtherSpecialResourceData { get; set; }

    [HideInInspector]
    public DeathRecordData OtherDeathRecordData { get; set; }

    [HideInInspector]
    public ArchiveNameData OtherArchiveNameData { get; set; }

    [HideInInspector]
    public GuideData OtherGuideData { get; set; }

    [HideInInspector]
    public ManData OtherManData { get; set; }

    [HideInInspector]
    public GameBuffData OtherBuffData { get; set; }

    [HideInInspector]
    public TimeBackData OthertimebackData { get; set; }

    [HideInInspector]
    public WaterData OtherWaterData { get; set; }

    [HideInInspector]
    public ShopData OtherShopData { get; set; }

    [HideInInspector]
    public BoxData OtherBoxData { get; set; }

    [HideInInspector]
    public ManualData OtherManualData { get; set; }

    [HideInInspector]
    public CarrierData OtherCarrierData { get; set; }

	/// <summary>
	///换肤数据  
	/// </summary>
	[HideInInspector]
	public SkinData OtherSkinData { get; set; }

	#endregion

	[HideInInspector]
    public bool IsMGRecharge = false;

    /// <summary>
    ///建造中的建筑  
    /// </summary>
    [HideInInspector]
    public GameObject CurrBuild { get; set; }

	/// <summary>
	///是否进入移动建筑  
	/// </summary>
	[HideInInspector]
    public bool IsBuildMove { get; set; }

	/// <summary>
	///是否进入移动农场模式  
	/// </summary>
	[HideInInspector]
    public bool IsTillMove { get; set; }

    /// <summary>
    ///当前充值项目  
    /// </summary>
    public RechargeItem CurRechargeItem { get; set; }

    /// <summary>
    /// 是否有新的站内消息
    /// </summary>
    [HideInInspector]
    public bool isHaveNew = false;

    [HideInInspector]
    public int seeCount = 0;

    #endregion

	#region 界面和相机

	/// <summary>
	///是否是PC  
	/// </summary>
	public static bool IsPC = false;

    /// <summary>
    /// 是否门神龟引导
    /// </summary>
    public static bool IsMG = false;

	/// <summary>
	///是否引导MainUI  
	/// </summary>
	[HideInInspector]
    public bool GuideMotion = false;

    /// <summary>
    /// 是否门神龟好评
    /// </summary>
    [HideInInspector]
    public bool IsMGPraise = false;

    [HideInInspector]
    public string name;

    [HideInInspector]
    public int triggerCount;

    [HideInInspector]
    public int changeNameCount = 0;

    [HideInInspector]
    public bool isMainOpenDeath = false;

    /// <summary>
    /// StartGame sets this from config entry Con0066; it is true only when that note parses to
    /// exactly 1.
    /// </summary>
    public bool isStartTillFunction = false;

    [HideInInspector]
    public ADVideoMode ADVideoMode;//广告类型

    [HideInInspector]
    public VivoSDK VivoSDK;//Vivo接入类型包

    [HideInInspector]
    public int VivoProb = 0;//E上报id

    [HideInInspector]
    public int VideoTime;

    /// <summary>
    /// 是否正在播放视频
    /// </summary>
    [HideInInspector]
    public bool IsPlayVideo = false;

    [HideInInspector]
    public bool isConnect = false;//是否在线联机

    public ReviveType reviveType;//复活类型

    public GoogleVideoType GoogleVideoType;

    /// <summary>
    /// 第一次进游戏
    /// </summary>
    [HideInInspector]
    public bool IsFirst = false;

    public Light[] DirectionalLight;

    public GameObject RainyParticle;

	/// <summary>
	///是否拉开存档界面  
	/// </summary>
	[HideInInspector]
    public bool IsOpenArchiveWindow;

    /// <summary>
    /// 玩家当前存档名
    /// </summary>
    [HideInInspector]
    public string ArchiveName;

	/// <summary>
	///游戏模式  单机或联机  
	/// </summary>
	[HideInInspector]
    public string GameModeName;

	/// <summary>
	///玩家当前存档游戏模式  
	/// </summary>
	[HideInInspector]
    public string GameMode;


	/// <summary>
	///选中当前建造提供范围
	/// </summary>
	[HideInInspector]
    public GameObject curChooseTill;

	/// <summary>
	///移动建造前原有位置
	/// </summary>
	[HideInInspector]
    public Vector3 BuildOldPos;

	/// <summary>
	///是否放置建造
	/// </summary>
	[HideInInspector]
    public bool IsPlace;

	/// <summary>
	///建造的建筑信息
	/// </summary>
	[HideInInspector]
    public BuildInfo Buildinfo;

    #region 农田建造

    /// <summary>
    /// 移动建造的农田
    /// </summary>
    [HideInInspector]
    public TillItem TillItem;

	/// <summary>
	///移动农田前原有位置
	/// </summary>
	[HideInInspector]
    public Vector3 TillOldPos;

	#endregion

	/// <summary>
	///所在的父物体
	/// </summary>
	[HideInInspector]
    public GameObject BuildTipsParent;

    /// <summary>
    /// 当前界面是拆St0000还是2变3 St000033雇佣
    /// </summary>
    [HideInInspector]
    public WindowType WindowType;

    #region O2Build

    /// <summary>
    /// 氧生成器
    /// </summary>
    [HideInInspector]
    public List<GameObject> O2Builds;

    #endregion

    #region Player

    /// <summary>
    /// 玩家
    /// </summary>
    [HideInInspector]
    public Player player;

    /// <summary>
    /// 玩家
    /// </summary>
    [HideInInspector]
    public OtherPlayer otherPlayer;

    /// <summary>
    /// 走错土地
    /// </summary>
    [HideInInspector]
    public FightLand fightLand;

    #endregion

    #region UI相关
    /// <summary>
    /// 摇杆
    /// </summary>
    [HideInInspector]
    public ETCJoystick Joystick;

    /// <summary>
    /// 摇杆
    /// </summary>
    [HideInInspector]
    public Transform JoystickObj;

    /// <summary>
    /// MainUI界面
    /// </summary>
    [HideInInspector]
    public MainUiWindow MainUiWindow;

    /// <summary>
    /// 摄像机
    /// </summary>
    [HideInInspector]
    public GameObject MainCameraParent;

    /// <summary>
    /// ui摄像机
    /// </summary>
    [HideInInspector]
    public Camera UICamera;

    #endregion

    #endregion

    #region Imp

    /// <summary>
    /// 格子的父物体
    /// </summary>
    GameObject gridParent;
    /// <summary>
    /// 建造的父物体
    /// </summary>
    [HideInInspector]
    public GameObject buildParent;
    /// <summary>
    /// 水的父物体
    /// </summary>
    [HideInInspector]
    public GameObject waterParent;
    /// <summary>
    /// 道具的父物体
    /// </summary>
    [HideInInspector]
    GameObject itemParent;
    /// <summary>
    /// 特殊资源的父物体
    /// </summary>
    [HideInInspector]
    GameObject specialParent;
    /// <summary>
    /// 采集品的父物体
    /// </summary>
    [HideInInspector]
    public GameObject collectionParent;
    /// <summary>
    /// 怪物的父物体名
    /// </summary>
    [HideInInspector]
    public GameObject mantisParent;
    /// <summary>
    /// 土著的父物体名
    /// </summary>
    [HideInInspector]
    public GameObject aboriginalNativesParent;
    /// <summary>
    /// 农田的父物体
    /// </summary>
    [HideInInspector]
    public GameObject tillParent;
    /// <summary>
    /// 广埋区
    /// </summary>
    [HideInInspector]
    public bool IsResidentStation = false;

    /// <summary>
    /// 采集品的对象池
    /// </summary>
    [HideInInspector]
    public SpawnPool pool_Collection;

    /// <summary>
    /// 怪物的对象池
    /// </summary>
    [HideInInspector]
    public SpawnPool pool_Monster;

    #endregion

    #region ChangePic
    /// <summary>
    /// StartGame sets isChristmas from config entry Con0044, true only when the note parses to 1.
    /// </summary>
    [HideInInspector]
    public bool isHalloween = false;

    [HideInInspector]
    public bool isChristmas = false;
    #endregion

    public Texture2D NoneTexture2D;

    public Texture2D GatherTexture2D;

    public Texture2D AttackTexture2D;

    [HideInInspector]
    public bool isMaxLv = false;

    #region 生存时间

    /// <summary>
    /// 选择关底生存时间
    /// </summary>
    [HideInInspector]
    public int deathTime;

    #endregion

    #region 大死和小死

    /// <summary>
    /// When true, CreatePlayer spawns the player at PlayerData.DiePos instead of PlayerData.MapPos.
    /// </summary>
    [HideInInspector]
    public bool isReviveMode = false; 

    #endregion

    #region 飞船落地和回收

    /// <summary>
    /// These three are filled inside CreateFeiChuan's asynchronous pool callback, so they stay null
    /// until that callback runs. ChangeSkin reads m_AirShipObjSkin.
    /// </summary>
    [HideInInspector]
    public GameObject m_AirShipObj;

    [HideInInspector]
    public GameObject m_AirShipObjLight;

    [HideInInspector]
    public ChangeSkin m_AirShipObjSkin;

	/// <summary>
	///降落位置  
	/// </summary>
    public Vector3 mLandingPos;

    #endregion

    /// <summary>
    /// 是否按下虚拟按键艾菲上
    /// </summary>
    [HideInInspector]
    public bool isUpBtn;

    /// <summary>
    /// 是否按下虚拟按键艾菲下
    /// </summary>
    [HideInInspector]
    public bool isDownBtn;

    /// <summary>
    /// 是否按下虚拟按键艾菲左
    /// </summary>
    [HideInInspector]
    public bool isLeftBtn;

    /// <summary>
    /// 是否按下虚拟按键艾菲右
    /// </summary>
    [HideInInspector]
    public bool isRightBtn;

    /// <summary>
    /// 游戏当前版本号
    /// </summary>
    [HideInInspector]
    public string versionName;

    /// <summary>
    /// 当前钻石数量
    /// </summary>
    float diamond;
    /// <summary>
    /// The setter clamps negatives to zero, so assigning -5 stores 0. It dispatches RefreshDiamond
    /// on every assignment, even when the value is unchanged.
    /// </summary>
    public float Diamond
    {
        get
        {
            return diamond;
        }
        set
        {
            if (value < 0)
                value = 0;
            diamond = value;
            GlobalEvent.DispatchEvent(UIEventType.RefreshDiamond);
        }
    }

    /// <summary>
    /// 墓碑状态
    /// </summary>
    public GameObject rubbishObj;
    /// <summary>
    /// Holds the collection object spawned with UUID "1" in CreateCollectionItem. StartClear
    /// deactivates it and drops the reference.
    /// </summary>
    private GameObject renwu3Obj;

	/// <summary>
	///降落飞船对象  
	/// </summary>
	[HideInInspector]
	public Carrier carrierObj;

	/// <summary>
	///采集物图集  
	/// </summary>
	public SpriteAtlas ResCollectionAtlas;

    /// <summary>
    /// 建筑图集
    /// </summary>
    public SpriteAtlas ResBuildAtlas;

    /// <summary>
    /// 正常材质
    /// </summary>
    public Material ZhengChangMaterial;

    /// <summary>
    /// 虚化材质
    /// </summary>
    public Material XuHuaMaterial;

	/// <summary>
	///高亮材质  
	/// </summary>
	public Material GaoLiangMaterial;

	/// <summary>
	///是否有未读电子邮件  
	/// </summary>
	[HideInInspector]
	public bool isHaveEmail = false;

	/// <summary>
	///电子邮件对象  
	/// </summary>
	GameObject m_EmailObj;

	/// <summary>
	///土著氧耗间隔时间  
	/// </summary>
	int aboriginalsOxygenConstTime = 0;

	/// <summary>
	///土著氧耗数量  
	/// </summary>
	int aboriginalsOxygenConstAmount = 0;

	/// <summary>
	///土著水耗间隔时间  
	/// </summary>
	int aboriginalsWaterConstTime = 0;

	/// <summary>
	///土著水耗数量  
	/// </summary>
	int aboriginalsWaterConstAmount = 0;

    [HideInInspector]
    public bool isSelfStar = true;
    [HideInInspector]
    public float refreshLandTime = 1.5f;
    /// <summary>
    /// StartClear only empties these lists; it does not destroy the entries.
    /// </summary>
    [HideInInspector]
    public List<GameObject> PlayerPaoPaos = new List<GameObject>();

    [HideInInspector]
    public List<AudioSource> SpecialAudioSource = new List<AudioSource>();

    /// <summary>
    /// Free list of pre-made Feng objects. StartGame adds three inactive ones when the list is
    /// empty, CreateFeng takes index 0 and removes it, and StartClear empties it. The objects sit
    /// under specialParent and are destroyed along with it.
    /// </summary>
    [HideInInspector]
    public List<GameObject> SpecialPool = new List<GameObject>();
    /// <summary>
    /// Every parent and player object that StartGame, CreatePlayer and CreateOtherPlayer create is
    /// recorded here, so StartClear can destroy them all in one pass.
    /// </summary>
    List<GameObject> Objs = new List<GameObject>();

    /// <summary>
    /// Cached yields shared by the coroutines. delay paces SelfMotioCooking at one pass per second
    /// and WaitFor paces BuildWorking at one pass per eight seconds, and reusing them avoids a new
    /// WaitForSeconds each loop.
    /// </summary>
    public WaitForSeconds delay = new WaitForSeconds(1);

    public WaitForSeconds WaitFor = new WaitForSeconds(8);

    /// <summary>
    /// StartClear destroys the GameObjects behind these BuildList and TillList values and then
    /// empties both dictionaries.
    /// </summary>
    [HideInInspector]
    /// <summary>
    /// 建筑建造列表
    /// </summary>
    public Dictionary<string, BuildIconDrag> BuildList = new Dictionary<string, BuildIconDrag>();

    /// <summary>
    /// 建造农田列表
    /// </summary>
    [HideInInspector]
    public Dictionary<string, BuildIconDrag> TillList = new Dictionary<string, BuildIconDrag>();

    /// <summary>
    /// 安吉列表
    /// </summary>
    [HideInInspector]
    public Dictionary<string, Engonus> EngonusDic = new Dictionary<string, Engonus>();

    /// <summary>
    /// 开始游戏
    /// </summary>
    public void StartGame()
    {
        // Begin lets BuildWorking and SelfMotioCooking do their per-pass work from their next tick
        // on.
        Begin = true;
        //创建父物体
        pool_Collection = PoolManager.Pools["Collection"];
        // Both pools are looked up by name in PoolManager. Collection feeds CreateCollectionItem
        // and CleanCollection; Monster feeds CreateMonster and CleanMonster.
        pool_Monster = PoolManager.Pools["Monster"];
        // Each parent created here is added to Objs, so StartClear can destroy it together with
        // everything parented beneath it.
        gridParent = new GameObject("GridParent");
        Objs.Add(gridParent);
        buildParent = new GameObject("BuildParent");
        // The building and till parents get Build and Till components. BuildSetXuHuaMaterial and
        // the Zhengchang counterpart walk the children of these two parents.
        buildParent.AddComponent<Build>();
        Objs.Add(buildParent);
        waterParent = new GameObject("WaterParent");
        Objs.Add(waterParent);
        itemParent = new GameObject("ItemParent");
        Objs.Add(itemParent);
        aboriginalNativesParent = new GameObject("AboriginalNativesParent");
        Objs.Add(aboriginalNativesParent);
        tillParent = new GameObject("TillParent");
        tillParent.AddComponent<Till>();
        Objs.Add(tillParent);
        specialParent = new GameObject("SpecialParent");
        Objs.Add(specialParent);

        IsBuildMove = false;
        IsTillMove = false;
        // These scene objects are found by name. If one is absent, GameObject.Find returns null
        // and the GetComponent call on it throws.
        UICamera = GameObject.Find("UICamera").GetComponent<Camera>();
        MainCameraParent = GameObject.Find("MainCameraParent");
        fightLand = GameObject.Find("FightLand").GetComponent<FightLand>();
        // SpecialPool is pre-filled with three inactive Feng objects only when it is empty, so
        // calling StartGame again without StartClear adds no more.
        if (SpecialPool.Count == 0)
        {
            for (int i = 0; i < 3; i++)
            {
                GameObject feng = GameObjectManager.CreateGameObject("Feng", specialParent);
                feng.SetActive(false);
                SpecialPool.Add(feng);
            }
        }

        // Config flags are stored as text. Each flag is true only when its note parses to 1, and
        // int.Parse throws FormatException on a non-numeric note.
        isChristmas = int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0044").m_Note) == 1;
        isStartTillFunction = (int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0066").m_Note) == 1);
    }

    /// <summary>
    /// 回收关卡的Obj
    /// </summary>
    public void StartClear()
    {
        // Stops the coroutines by the same string names LoadInitData used to start them. In Unity,
        // StopCoroutine with a string only stops coroutines that were started with that string.
        StopCoroutine("BuildWorking");
        StopCoroutine("SelfMotioCooking");
        // These lists are only emptied here. The Feng objects in SpecialPool are destroyed below
        // as children of specialParent.
        PlayerPaoPaos.Clear();
        SpecialAudioSource.Clear();
        SpecialPool.Clear();
        // Destroy is deferred to the end of the frame, so each dictionary can be cleared right
        // after its loop.
        foreach (var item in BuildList)
        {
            if (item.Value)
                Destroy(item.Value.gameObject);
        }
        BuildList.Clear();
        foreach (var item in TillList)
        {
            if (item.Value.gameObject)
                Destroy(item.Value.gameObject);
        }
        TillList.Clear();
        // Destroys every parent and player recorded in Objs, and with them all their children,
        // then forgets them.
        foreach (var item in Objs)
        {
            if (item)
            {
                Destroy(item);
            }
        }
        Objs.Clear();
        // Dropping the player makes later checks such as CreateFeng's if (player) see no player.
        player = null;

        if (renwu3Obj)
        {
            renwu3Obj.SetActive(false);
            renwu3Obj = null;
        }
        //DeathRecordData是存所有存档，要保存，其他存档相关的数据清除，后续根据需要添加
        if (DeathRecordData != null)
            DeathRecordData.LoadData();
        else
            DeathRecordData = new DeathRecordData();

        if (ArchiveNameData != null)
            ArchiveNameData.LoadData();
        else
            ArchiveNameData = new ArchiveNameData();
    }

    /// <summary>
    /// 复活初始化数据
    /// </summary>
    public void ReviveInit()
    {
        //存入数据初始化
        PlayerData = new PlayerData();
        // A revive resets only the player and backpack data; every other data object keeps its
        // state.
        BackpackData = new BackpackData();
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    public void LoadInitData()
    {
        //存入数据初始化
        PlayerData = new PlayerData();
        // Every data object is replaced with a new instance, so any reference taken before this
        // call now points at the discarded object.
        TillData = new TillData();
        BackpackData = new BackpackData();
        GuideData = new GuideData();
        GoodsData = new GoodsData();
        BuffData = new GameBuffData();

        //生存时间数据初始化
        timebackData = new TimeBackData();

        AirShipData = new AirShipData();
        SpecialResourceData = new SpecialResourceData();
        BuildListData = new BuildListData();
        FightData = new FightData();
        WarehouseData = new WarehouseData();
        MapData = new MapData();
        CookData = new CookData();
        CollectionData = new CollectionData();
        ScienceData = new ScienceData();
        MonsterData = new MonsterData();
        BuildData = new BuildData();
        ManData = new ManData();
        //新环境系统初始化
        waterData = new WaterData();
        boxData = new BoxData();
        manualData = new ManualData();
        carrierData = new CarrierData();
        emailData = new EmailData();
        friendData = new FriendData();
        ArchiveNameData = new ArchiveNameData();
        DeathRecordData = new DeathRecordData();
        skinData = new SkinData();
        // Land data is loaded only after every data object above has been replaced.
        MapManager1.Instance.LoadLandData();
        //土著氧气水消耗奖励加成
        aboriginalsOxygenConstTime = int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0019").m_Note.Replace("\"", "").Split(',')[0]);
        aboriginalsOxygenConstAmount = int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0019").m_Note.Replace("\"", "").Split(',')[1]);
        aboriginalsWaterConstTime = int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0020").m_Note.Replace("\"", "").Split(',')[0]);
        aboriginalsWaterConstAmount = int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0020").m_Note.Replace("\"", "").Split(',')[1]);

        // Started by name so StartClear can stop them by name. Calling LoadInitData again without
        // StartClear starts a second running copy of each.
        StartCoroutine("BuildWorking");
        StartCoroutine("SelfMotioCooking");
    }

    /// <summary>
    /// 初始化其他玩家数据
    /// </summary>
    public void LoadOtherInitData()
    {
        // Builds the separate Other* set. Unlike LoadInitData, it also creates OtherShopData, but
        // it creates no email or friend data, loads no land data and starts no coroutines.
        OtherPlayerData = new PlayerData();
        OtherMapData = new MapData();
        OtherBackpackData = new BackpackData();
        OtherGuideData = new GuideData();
        OtherGoodsData = new GoodsData();
        OtherBuffData = new GameBuffData();
        OthertimebackData = new TimeBackData();
        OtherAirShipData = new AirShipData();
        OtherSpecialResourceData = new SpecialResourceData();
        OtherBuildListData = new BuildListData();
        OtherFightData = new FightData();
        OtherWarehouseData = new WarehouseData();
        OtherCookData = new CookData();
        OtherCollectionData = new CollectionData();
        OtherScienceData = new ScienceData();
        OtherMonsterData = new MonsterData();
        OtherBuildData = new BuildData();
        OtherManData = new ManData();
        //新环境系统初始化
        OtherWaterData = new WaterData();
        OtherShopData = new ShopData();
        OtherBoxData = new BoxData();
        OtherManualData = new ManualData();
        OtherCarrierData = new CarrierData();
        OtherArchiveNameData = new ArchiveNameData();
        OtherDeathRecordData = new DeathRecordData();
        OtherSkinData = new SkinData();
    }

    /// <summary>
    /// 保存数据
    /// </summary>
    public void SaveData()
    {
        // Each data object writes its own state, while ArchiveNameData uses SaveRecord instead.
        // TillData, FightData, DeathRecordData, shopData, emailData and friendData are not part of
        // this sequence. Every object called here must be non-null, so LoadInitData has to have
        // run first.
        GoodsData.SaveData();
        ManData.SaveData();
        BuffData.SaveData();
        SpecialResourceData.SaveData();
        PlayerData.SaveData();
        timebackData.SaveData();
        MapData.SaveData();
        BuildListData.SaveData();
        BuildData.SaveData();
        AirShipData.SaveData();
        WarehouseData.SaveData();
        BackpackData.SaveData();
        CookData.SaveData();
        CollectionData.SaveData();
        ScienceData.SaveData();
        MonsterData.SaveData();
        GuideData.SaveData();
        ArchiveNameData.SaveRecord();
        waterData.SaveData();
        boxData.SaveData();
        skinData.SaveData();
        carrierData.SaveData();
        manualData.SaveData();
    }

    /// <summary>
    /// 发送数据存储接口
    /// </summary>
    /// <param name="isAll"></param>
    public void SendSaveData(bool isAll)
    {
        // A visitor login sends nothing at all.
        if (isVisitorsLogIn == false)
        {
            // With isAll true, the whole record from RecordManager.GetRecordData goes to the
            // SaveData endpoint. With false, only RecordManager.GetCollectionData goes to the
            // SaveCollection endpoint. Both requests carry playerId.
            if (isAll)
            {
                Dictionary<string, object> parms = new Dictionary<string, object>() {
                {"playerId", playerId },
                {"data",RecordManager.GetRecordData()}
            };
                Utils.HttpPost("http://203.0.113.10:8083/PellaNoServerOnline/SaveData", parms);
            }
            else
            {
                Dictionary<string, object> parms = new Dictionary<string, object>() {
                {"playerId", playerId },
                {"collectionData",RecordManager.GetCollectionData() }
            };
                Utils.HttpPost("http://203.0.113.10:8083/PellaNoServerOnline/SaveCollection", parms);
            }
        }
    }

    /// <summary>
    /// 清除记录
    /// </summary>
    public void CleanRecord(bool isClean = false)
    {
        // In both modes, the current archive name is removed from the archive list before anything
        // else.
        ArchiveNameData.RemoveItem(ArchiveName);
        // With isClean true, every data object is rebuilt through its constructor taking true, and
        // the archive, death and map-manager records are wiped too. With false, each existing
        // object clears its own record and keeps its identity.
        if (isClean)
        {
            GuideData = new GuideData(true);
            PlayerData = new PlayerData(true);
            GoodsData = new GoodsData(true);//物品数据初始化
            BuffData = new GameBuffData(true);//增益数据初始化
            //生存时间数据初始化
            timebackData = new TimeBackData(true);
           

            AirShipData = new AirShipData(true);
            SpecialResourceData = new SpecialResourceData(true);
            BuildListData = new BuildListData(true);
            WarehouseData = new WarehouseData(true);
            MapData = new MapData(true);
            BackpackData = new BackpackData(true);
            CookData = new CookData(true);
            CollectionData = new CollectionData(true);
            ScienceData = new ScienceData(true);
            MonsterData = new MonsterData(true);
            BuildData = new BuildData(true);
            ManData = new ManData(true);

            //新环境系统初始化
            waterData = new WaterData(true);
            carrierData = new CarrierData(true);
            boxData = new BoxData(true);
            manualData = new ManualData(true);
            skinData = new SkinData(true);
            ArchiveNameData.CleanRecord();
            DeathRecordData.CleanRecord();
            MapManager1.Instance.CleanRecord();
        }
        else
        {
            GuideData.CleanRecord();
            ArchiveNameData.SaveRecord();
            MapData.CleanRecord();
            waterData.CleanRecord();
            GoodsData.CleanRecord();//物品数据初始化
            timebackData.CleanRecord();
            ManData.CleanRecord();
            BuffData.CleanRecord();
            BuildData.CleanRecord();
            PlayerData.CleanRecord();
            BackpackData.CleanRecord();
            WarehouseData.CleanRecord();
            CookData.CleanRecord();
            AirShipData.CleanRecord();
            CollectionData.CleanRecord();
            ScienceData.CleanRecord();
            BuildListData.CleanRecord();
            SpecialResourceData.CleanRecord();
            MonsterData.CleanRecord();
            boxData.CleanRecord();
            manualData.CleanRecord();
            carrierData.CleanRecord();
            skinData.CleanRecord();
        }
        // Last, the archive list is written. The PlayerPrefs slot named by GameModeName is set to
        // "None", and the slot named by ArchiveName is set to -1.
        ArchiveNameData.SaveRecord();
        PlayerPrefs.SetString(GameModeName, "None");
        PlayerPrefs.SetInt(ArchiveName, -1);
    }

    /// <summary>
    /// True while any of the four virtual direction buttons is held.
    /// </summary>
    public bool GetIsJoyPress()
    {
        return isUpBtn || isDownBtn || isLeftBtn || isRightBtn;
    }

    /// <summary>
    /// 生成角色
    /// </summary>
    public void CreatePlayer()
    {
        // In revive mode the player spawns at the death position, otherwise at the saved map
        // position. PlayerData must already be loaded.
        Vector3 testPos = Vector3.zero;
        if (Instance.isReviveMode)
        {
            testPos = Instance.PlayerData.DiePos;
        }
        else
        {
            testPos = PlayerData.MapPos;
        }
        GameObject PlayerObj = GameObjectManager.CreateGameObject("Player", null);
        PlayerObj.tag = "Player";
        Player play = PlayerObj.GetComponent<Player>();
        // The prefab's Player component is enabled and stored in player, which ShowGrid,
        // CreateFeng and the carrier position methods read.
        play.enabled = true;
        player = play;
        PlayerObj.transform.position = testPos;
        // The camera starts following the new player. MainCameraParent is looked up in StartGame,
        // so StartGame must run before this.
        MainCameraParent.GetComponent<CameraFollow>().Init(PlayerObj.transform);
        // Registered in Objs so that StartClear destroys the player along with the parents.
        Objs.Add(PlayerObj);
    }

    /// <summary>
    /// 生成角色
    /// </summary>
    public void CreateOtherPlayer()
    {
        // The other player always starts at (0, 0, -2) and is registered in Objs for StartClear.
        Vector3 testPos = new Vector3(0, 0, -2f);
        GameObject OtherPlayerObj = GameObjectManager.CreateGameObject("OtherPlayer", null);
        OtherPlayerObj.tag = "OtherPlayer";
        otherPlayer = OtherPlayerObj.GetComponent<OtherPlayer>();
        OtherPlayerObj.transform.position = testPos;
        Objs.Add(OtherPlayerObj);
    }

    /// <summary>
    /// 创建安吉
    /// </summary>
    public void CreateEngonus(ListGuildGenerate ListGuide, FGuideData fGuide)
    {
        // Clearing first lets the two fixed keys below be added again on a repeated call without
        // Add throwing.
        EngonusDic.Clear();
        // Each Engonus starts at x = -20 and gets its own end position and the shared guide data.
        // Lai() is called only after all of those fields are set.
        GameObject CollPrefab = GameObjectManager.CreateGameObject("Engonus", null);
        CollPrefab.transform.position = new Vector3(-20f, 0f, 5f);
        Engonus coll = CollPrefab.GetComponent<Engonus>();
        coll.StartPos = CollPrefab.transform.position;
        coll.EndPos = new Vector3(-2f, 0f, -2f);
        coll.ListGuide = ListGuide;
        coll.fGuide = fGuide;
        coll.Lai();
        EngonusDic.Add("土著A", coll);

        GameObject CollPrefab1 = GameObjectManager.CreateGameObject("Engonus", null);
        CollPrefab1.transform.position = new Vector3(-20f, 0f, -1f);
        Engonus coll1 = CollPrefab1.GetComponent<Engonus>();
        coll1.StartPos = CollPrefab1.transform.position;
        coll1.EndPos = new Vector3(-3f, 0f, -3f);
        coll1.ListGuide = ListGuide;
        coll1.fGuide = fGuide;
        coll1.Lai();
        EngonusDic.Add("土著B", coll1);
    }

    /// <summary>
    /// 创建怪物
    /// </summary>
    public void CreateMonster(string MonsterId, Vector3 testPos, ref Dictionary <string, Dictionary<string, Monster>> MonsterDic, string UUID = null, MonsterState monsterState = MonsterState.Patrol, string landId = "Land10000", string preLandID = "Land10000")
    {
        // Does nothing while mantisParent is unset.
        if (!mantisParent)
        {
            return;
        }
        MonsterTableGenerate monsterTable = DataGenerateManager<MonsterTableGenerate>.GetData(MonsterId);
        // Monsters come from the Monster pool by prefab name, so a previously despawned object can
        // be handed back and reinitialised.
        Transform monsterTrans = pool_Monster.Spawn(monsterTable.m_PrefabName);
        monsterTrans.position = testPos;
        monsterTrans.name = monsterTable.m_PrefabName;
        // UUID "1" marks a special monster. It hangs under itemParent instead of mantisParent and
        // keeps its existing UUID. Any other value is converted to a long, and the default null
        // converts to 0.
        if (UUID == "1")
        {
            monsterTrans.parent = itemParent.transform;
        }
        else
        {
            monsterTrans.parent = mantisParent.transform;
        }
        Monster monsterCs = monsterTrans.gameObject.GetComponent<Monster>();
        monsterCs.enabled = true;
        if (UUID != "1")
            monsterCs.UUID = Convert.ToInt64(UUID);
        monsterCs.m_nMonsterID = MonsterId;
        // State and land ID are set after Init, so they override whatever Init leaves in them.
        monsterCs.Init();
        monsterCs.currentState = monsterState;
        monsterCs.m_LandID = preLandID;
        // The monster is registered under landId by its UUID string, so MonsterDic must already
        // contain landId, and a repeated UUID makes Add throw. m_LandID is set from preLandID
        // instead, which can differ from landId.
        if (MonsterDic != null && MonsterDic[landId] != null)
        {
            MonsterDic[landId].Add(monsterCs.UUID.ToString(), monsterCs);
        }
    }

    /// <summary>
    /// 创建怪物
    /// </summary>
    public void CreateMonster(string MonsterId, Vector3 testPos,string UUID = null)
    {
        // Same spawn path as the overload above, but the monster always starts in Chase and is not
        // recorded in any dictionary.
        if (!mantisParent)
        {
            return;
        }
        MonsterTableGenerate monsterTable = DataGenerateManager<MonsterTableGenerate>.GetData(MonsterId);
        Transform monsterTrans = pool_Monster.Spawn(monsterTable.m_PrefabName);
        monsterTrans.position = testPos;
        monsterTrans.name = monsterTable.m_PrefabName;
        if (UUID == "1")
        {
            monsterTrans.parent = itemParent.transform;
        }
        else
        {
            monsterTrans.parent = mantisParent.transform;
        }
        Monster monsterCs = monsterTrans.gameObject.GetComponent<Monster>();
        monsterCs.enabled = true;

        if (UUID != "1")
            monsterCs.UUID = Convert.ToInt64(UUID);

        monsterCs.m_nMonsterID = MonsterId;
        monsterCs.Init();
        monsterCs.currentState = MonsterState.Chase;
    }

    /// <summary>
    /// 创建土著
    /// </summary>
    public void CreateAboriginal(string key, Vector3 testPos, int WanderType)
    {
        // Does nothing while aboriginalNativesParent is unset.
        if (!aboriginalNativesParent)
        {
            return;
        }
        NPCTableGenerate NPCTable = DataGenerateManager<NPCTableGenerate>.GetData(key);
        // Creation is asynchronous. The callback places the pooled object at testPos and adds a
        // new AboriginalNatives component carrying the key, so nothing can be read back from this
        // call itself.
        GameObjectManager.CreateGameObjectByPoolAsync(NPCTable.m_Preform, (obj) =>
        {
            obj.transform.position = testPos;
            AboriginalNatives Natives = obj.AddComponent<AboriginalNatives>();
            Natives.key = key;
        }, aboriginalNativesParent);
    }

    /// <summary>
    /// 创建土著
    /// </summary>
    public void CreateAboriginal(Vector3 testPos)
    {
        if (!aboriginalNativesParent)
        {
            return;
        }

        string Preform;
        if (PlayerData.native == "ANP100030")
        {
            Preform = "Camp-natives";
        }
        else
        {
            Preform = "Camp-natives1";
        }

        // The prefab is chosen from PlayerData.native. Null picks one of the two camp prefabs at
        // random, since Random.Range(0, 2) yields 0 or 1. ANP100030 gives Camp-natives, and any
        // other value gives Camp-natives1.
        if (PlayerData.native == null)
        {
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                Preform = "Camp-natives";
            }
            else
            {
                Preform = "Camp-natives1";
            };
        }
        else
        {
            if (PlayerData.native == "ANP100030")
            {
                Preform = "Camp-natives";
            }
            else
            {
                Preform = "Camp-natives1";
            }
        }
        // This AboriginalNatives gets no key, unlike the keyed overload above.
        GameObjectManager.CreateGameObjectByPoolAsync(Preform, (obj) =>
        {
            obj.transform.position = testPos;
            AboriginalNatives Natives = obj.AddComponent<AboriginalNatives>();
        }, aboriginalNativesParent);
    }

    /// <summary>
    /// 生成采集品
    /// </summary>
    public void CreateCollectionItem(CollectionInfo info, string landID, Dictionary<string, Dictionary<string, CollectionItem>> collections = null)
    {
        // Does nothing while collectionParent is unset.
        if (!collectionParent)
        {
            return;
        }
        CollectionTableGenerate collTable = DataGenerateManager<CollectionTableGenerate>.GetData(info.ItemId);
        // The pooled prefab is selected by the table's m_SourcesCol field.
        Transform transColl = pool_Collection.Spawn(collTable.m_SourcesCol);
        // UUID "1" is special. A HintCollectionWindow opens asynchronously and receives the
        // object's Tips child, the object is kept in renwu3Obj for StartClear, and it is parented
        // under itemParent instead of collectionParent.
        if (info.UUID == "1")
        {
            UIManager.OpenUIWindow("HintCollectionWindow", (UI, objs) =>
            {
                HintCollectionWindow Window = UI as HintCollectionWindow;
                if (Window)
                {
                    Window.TipsObj = transColl.Find("Tips").gameObject;
                    Window.OnOpen();
                }
            });
            renwu3Obj = transColl.gameObject;
            transColl.parent = itemParent.transform;
        }

        CollectionItem item = transColl.GetComponent<CollectionItem>();
        // Item info and position are applied after the pool spawn; the position is taken straight
        // from info.Pos.
        item.InitItemInfo(info, landID, ResCollectionAtlas);
        transColl.transform.position = info.Pos;

        // Collection type 2 is tilted 90 degrees on X, and every other type 45 degrees.
        if (collTable.m_Type != 2)
        {
            //土坡
            transColl.localEulerAngles = new Vector3(45, 0, 0);
        }
        else
        {
            //岩石
            transColl.localEulerAngles = new Vector3(90, 0, 0);
        }

        if (info.UUID != "1")
        {
            transColl.transform.parent = collectionParent.transform;
        }
        // collections is optional. When it is given it must already contain landID, and a UUID
        // that is already present is left as it is, so spawning the same item twice does not
        // throw.
        if (collections != null)
        {
            if (!collections[landID].ContainsKey(info.UUID))
            {
                collections[landID].Add(info.UUID, item);
            }
        }
    }

    /// <summary>
    /// 生成道具
    /// </summary>
    public void CreateItem(string itemId, Vector3 testPos, int count = 1)
    {
        // Does nothing while itemParent is unset.
        if (!itemParent)
        {
            return;
        }
        GameObjectManager.CreateGameObjectByPoolAsync("TestItem", (obj) =>
        {
            // Each dropped item gets a fresh id from IdGenerater, used both as its UUID and as its
            // object name.
            long itemUUID = IdGenerater.GenerateId();
            ItemInfo item = obj.GetComponent<ItemInfo>();
            item.UUID = itemUUID;
            obj.name = itemUUID.ToString();
            item.InitItemInfo(itemId, count);
            if (itemId == "Amg401000")
            {
                // Only item Amg401000 has its scale reset to one; every other item keeps the
                // pooled object's scale.
                obj.transform.localScale = Vector3.one;
            }
            obj.transform.position = testPos;
        }, itemParent);

    }

    /// <summary>
    /// 生成建筑（无预存）
    /// </summary>
    public void CreateBuildFromShop(string buildId, bool IsInit = false, FBuildData buildData = null)
    {
        // Works in two modes. IsInit false starts interactive placement of a new building. IsInit
        // true rebuilds a saved building from buildData, which must then be non-null.
        if (!buildParent || buildId == null)
        {
            return;
        }
        BuildTableGenerate buildTable = DataGenerateManager<BuildTableGenerate>.GetData(buildId);
        if (IsInit == false)
        {
            // Every existing building and till is faded first, so only the new one keeps its
            // normal look during placement.
            BuildSetXuHuaMaterial();
            GameObject BuildObj = GameObjectManager.CreateGameObject(buildTable.m_ModelName, buildParent);
            BuildObj.tag = "Build";
            BuildObj.GetComponent<SpriteRenderer>().sprite = ResBuildAtlas.GetSprite(buildTable.m_ModelName);
            BuildInfo buildinfo = BuildObj.GetComponent<BuildInfo>();
            buildinfo.BuildID = buildId;
            // A new building gets range checking, a fresh UUID, zero stationed workers and IsNew.
            // Type-3 buildings also start with RangeCode.IsLayDown false.
            buildinfo.RangeCode.IsChecked = true;
            buildinfo.BuildTable = buildTable;
            buildinfo.UUID = IdGenerater.GenerateId();
            buildinfo.Station = 0;
            buildinfo.ObstacleObj.SetActive(false);
            buildinfo.IsNew = true;
            buildinfo.PitchOn(true);
            if (buildTable.m_Type == 3)
            {
                buildinfo.RangeCode.IsLayDown = false;
            }
            // A kinematic rigidbody without gravity is added, so physics never moves the building
            // while it is being placed.
            Rigidbody RgBody = BuildObj.AddComponent<Rigidbody>();
            RgBody.useGravity = false;
            RgBody.isKinematic = true;
            // These fields make this object the current placement target. The build list is
            // hidden, PlaceWindow opens, and the grid is drawn around the player.
            IsBuildMove = true;
            CurrBuild = BuildObj;
            Buildinfo = buildinfo;
            GlobalEvent.DispatchEvent(UIEventType.HideBuildScrollView);
            UIManager.OpenUIWindow<PlaceWindow>();
            ShowGrid();
            BuildObj.name = buildinfo.UUID.ToString();

        }
        else
        {
            // Restore mode is asynchronous. Data, UUID, old O2 link, station count and position
            // all come from buildData.
            GameObjectManager.CreateGameObjectByPoolAsync(buildTable.m_ModelName, (obj) =>
            {
                obj.tag = "Build";
                // Building Arc100012 uses sprite ARC1000121; every other building uses its model
                // name as the sprite name.
                if (buildTable.m_key == "Arc100012")
                {
                    obj.GetComponent<SpriteRenderer>().sprite = ResBuildAtlas.GetSprite("ARC1000121");
                }
                else
                {
                    obj.GetComponent<SpriteRenderer>().sprite = ResBuildAtlas.GetSprite(buildTable.m_ModelName);
                }

                BuildInfo buildinfo1 = obj.GetComponent<BuildInfo>();
                buildinfo1.BuildID = buildId;
                buildinfo1.RangeCode.IsChecked = true;
                buildinfo1.BuildTable = buildTable;
                // A building with an O2Obj has that object's BoxCollider switched on when it is
                // restored.
                if (buildinfo1.O2Obj)
                {
                    buildinfo1.O2Obj.GetComponent<BoxCollider>().enabled = true;
                }
                buildinfo1.BuildData = buildData;
                buildinfo1.UUID = buildData.UUID;
                buildinfo1.OldO2UUID = buildData.OldO2UUID;
                buildinfo1.Station = buildData.Station;
                buildinfo1.IsNew = false;
                obj.transform.position = buildData.Pos;
                buildinfo1.PitchOn(false);
                // The restored building is recorded in BuildData under its UUID string through
                // AndBuildInfo, and also becomes Buildinfo.
                this.BuildData.AndBuildInfo(buildData.UUID.ToString(), buildinfo1);
                obj.name = buildinfo1.UUID.ToString();
                Buildinfo = buildinfo1;
            }, buildParent);
        }
    }

    /// <summary>
    /// 生成水
    /// </summary>
    public GameObject CreateBuildFromShop(WaterItem waterItem = null,int index = 0)
    {
        // Returns null while waterParent is unset. waterItem must be non-null, because its UUID
        // becomes the object name.
        if (!waterParent)
        {
            return null;
        }
        GameObject WaterObj = GameObjectManager.CreateGameObject("WaterAir", waterParent);
        WaterObj.GetComponent<WaterAir>().Init(waterItem);
        WaterObj.name = waterItem.UUID.ToString();
        return WaterObj;
    }

    /// <summary>
    /// 所有建筑高亮虚化并设为不可操作状态
    /// </summary>
    public void BuildSetXuHuaMaterial()
    {
        // Works on direct children of buildParent and tillParent, which StartGame must have
        // created. Each child gets the faded material, its range check turned off, and a kinematic
        // gravity-free rigidbody.
        foreach (Transform build in buildParent.transform)
        {
            var spriteRenderer = build.GetComponent<SpriteRenderer>();
            //建筑
            if (spriteRenderer)
            {
                spriteRenderer.material = XuHuaMaterial;
            }
            // Buildings with a Spine Animation child have their skeleton alpha lowered to
            // 0.372549; BuildSetZhengChangMaterial sets it back to 1.
            var animationTran = build.Find("Animation");
            if (animationTran)
            {
                var ani = animationTran.GetComponent<SkeletonAnimation>();
                ani.skeleton.A = 0.372549f;
            }
            BuildInfo buildinfo = build.GetComponent<BuildInfo>();
            if (buildinfo)
            {
                buildinfo.RangeCode.IsChecked = false;
            }
            // A rigidbody is added only when none exists, so repeated calls do not stack
            // components.
            Rigidbody rigidbody = build.GetComponent<Rigidbody>();
            if (!rigidbody)
            {
                rigidbody = build.gameObject.AddComponent<Rigidbody>();
            }
            rigidbody.useGravity = false;
            rigidbody.isKinematic = true;
        }
        // Tills get the same treatment, but tills have no Spine child.
        foreach (Transform tillTran in tillParent.transform)//农田
        {
            var spriteRenderer = tillTran.GetComponent<SpriteRenderer>();
            //农田
            if (spriteRenderer)
            {
                spriteRenderer.material = XuHuaMaterial;
            }
            TillItem tillItem = tillTran.GetComponent<TillItem>();
            if (tillItem)
            {
                tillItem.RangeCode.IsChecked = false;
            }
            Rigidbody rigidbody = tillTran.GetComponent<Rigidbody>();
            if (!rigidbody)
            {
                rigidbody = tillTran.gameObject.AddComponent<Rigidbody>();
            }
            rigidbody.useGravity = false;
            rigidbody.isKinematic = true;
        }

    }

    /// <summary>
    /// 所有建筑变为正常状态
    /// </summary>
    public void BuildSetZhengChangMaterial()
    {
        // Counterpart of BuildSetXuHuaMaterial. It sets the normal material, Spine alpha 1 and
        // range checks off, and removes the rigidbodies from every building and till.
        foreach (Transform build in buildParent.transform)
        {
            var spriteRenderer = build.GetComponent<SpriteRenderer>();
            if (spriteRenderer)
            {
                spriteRenderer.material = ZhengChangMaterial;
            }

            var animationTran = build.Find("Animation");
            if (animationTran)
            {
                var ani = animationTran.GetComponent<SkeletonAnimation>();
                ani.skeleton.A = 1;
            }
            BuildInfo buildinfo = build.GetComponent<BuildInfo>();
            if (buildinfo)
            {
                buildinfo.RangeCode.IsChecked = false;
            }
            // Destroy is deferred, so the rigidbody still exists until the end of the frame.
            Rigidbody rigidbody = build.GetComponent<Rigidbody>();
            if (rigidbody != null)
            {
                Destroy(rigidbody);
            }
        }
        foreach (Transform TillTran in tillParent.transform)//农田
        {
            var spriteRenderer = TillTran.GetComponent<SpriteRenderer>();
            if (spriteRenderer)
            {
                spriteRenderer.material = ZhengChangMaterial;
            }
            TillItem tillItem = TillTran.GetComponent<TillItem>();
            if (tillItem)
            {
                tillItem.RangeCode.IsChecked = false;
            }
            Rigidbody rigidbody = TillTran.GetComponent<Rigidbody>();
            if (rigidbody != null)
            {
                Destroy(rigidbody);
            }
        }
        
    }

    /// <summary>
    /// 高亮对象的键值
    /// </summary>
    /// <param name="obj"></param>
    public void BuildHighlighted(Transform obj)
    {
        // Ignored while IsPlace is true. Otherwise it swaps in the highlight material and raises
        // the Spine tint to full white.
        if (Instance.IsPlace)
            return;
        SpriteRenderer spriteRenderer = obj.GetComponent<SpriteRenderer>();
        if (spriteRenderer)
        {
            spriteRenderer.material = GaoLiangMaterial;
        }
        Transform animationTran = obj.Find("Animation");
        if (animationTran)
        {
            SkeletonAnimation ani = animationTran.GetComponent<SkeletonAnimation>();
            Skeleton skeleton = ani.skeleton;
            skeleton.R = 1f;
            skeleton.G = 1f;
            skeleton.B = 1f;
        }
    }

    /// <summary>
    /// 还原键值
    /// </summary>
    public void BuildZhengChang(Transform obj)
    {
        // Also ignored while IsPlace is true. It restores the normal material and sets each Spine
        // colour channel to 0.85; alpha is left unchanged.
        if (Instance.IsPlace)
            return;
        var spriteRenderer = obj.GetComponent<SpriteRenderer>();
        if (spriteRenderer)
        {
            spriteRenderer.material = ZhengChangMaterial;
        }
        Transform animationTran = obj.Find("Animation");
        if (animationTran)
        {
            SkeletonAnimation ani = animationTran.GetComponent<SkeletonAnimation>();
            Skeleton skeleton = ani.skeleton;
            skeleton.R = 0.85f;
            skeleton.G = 0.85f;
            skeleton.B = 0.85f;
        }
    }

    /// <summary>
    /// 创建飞船
    /// </summary>
    public void CreateFeiChuan(Vector3 pos)
    {
        if (!buildParent)
        {
            return;
        }

        // The landing position is fixed whatever pos is. pos places the ship, and also the email
        // object once its x and z are replaced by -5 and -2.
        mLandingPos = new Vector3(-18.19f, -0.12f, 11.61f);
        GameObjectManager.CreateGameObjectByPoolAsync("FeiChuan", (obj) => {
            // These run in the pool callback, so m_AirShipObj, its Point Light child and its
            // ChangeSkin stay null until the callback fires.
            m_AirShipObj = obj;
            m_AirShipObjLight = m_AirShipObj.transform.Find("Point Light").gameObject;
            m_AirShipObjSkin = m_AirShipObj.GetComponent<ChangeSkin>();
            m_AirShipObj.transform.position = pos;
        }, buildParent);

        GameObjectManager.CreateGameObjectByPoolAsync("Email", (obj) =>
        {
            m_EmailObj = obj;
            pos.x = -5f;
            pos.z = -2f;
            m_EmailObj.transform.position = pos;
            // Applies the current isHaveEmail state as soon as the email object exists.
            SetEmailState();
        }, buildParent);

        // Unlike the two objects above, the landing platform is created synchronously and placed
        // at mLandingPos.
        GameObjectManager.CreateGameObjectByPool("LandingPlatform", buildParent, true).transform.position = mLandingPos;
    }

    /// <summary>
    /// 创建墓碑
    /// </summary>
    public void CreateGuideRubbish()
    {
        if (!buildParent)
        {
            return;
        }

        // The tombstone uses mLandingPos as its own position, overwriting the airship landing
        // value. This version has a fixed name, while CreateRubbish uses a fresh id and places the
        // tombstone at (100, 0, 100).
        mLandingPos = new Vector3(-5f, 0f, 1.5f);
        rubbishObj = GameObjectManager.CreateGameObject("Tombstone", buildParent);
        rubbishObj.name = 11111111.ToString();
        rubbishObj.transform.position = mLandingPos;
    }

    /// <summary>
    /// 创建墓碑
    /// </summary>
    public void CreateRubbish()
    {
        if (!buildParent)
        {
            return;
        }

        mLandingPos = new Vector3(100, 0f, 100f);
        rubbishObj = GameObjectManager.CreateGameObject("Tombstone", buildParent);
        // The name comes from IdGenerater, so each call produces a distinct name.
        rubbishObj.name = IdGenerater.GenerateId().ToString();
        rubbishObj.transform.position = mLandingPos;
    }

    /// <summary>
    /// 创建农田
    /// </summary>
    public void CreateTillPrefab(TillTableGenerate tillTable, bool isCreate = true, TillInfo tillInfo = null)
    {
        // Has the same two-mode shape as CreateBuildFromShop. isCreate true starts placing a new
        // till, and false restores one from tillInfo, which must then be non-null.
        if (!tillParent)
        {
            return;
        }

        if (isCreate == true)
        {
            // All existing buildings and tills are faded and have their range checks turned off;
            // the new till below switches its own check back on.
            BuildSetXuHuaMaterial();
            GameObject TillPrefab = GameObjectManager.CreateGameObject("TillItem", tillParent);
            TillItem tillItem = TillPrefab.GetComponent<TillItem>();
            tillItem.RangeCode.IsChecked = true;
            tillItem.tillTable = tillTable;
            tillItem.InitTillItem(tillTable, true);
            tillItem.ObstacleObj.SetActive(false);
            tillItem.IsNew = true;
            Debug.Log(1111);
            tillItem.PitchOn(true);
            Rigidbody RgBody = TillPrefab.AddComponent<Rigidbody>();
            RgBody.useGravity = false;
            RgBody.isKinematic = true;
            // Marks till placement. IsTillMove, curChooseTill and TillItem all point at the new
            // till, and Buildinfo is cleared so no building is the current target.
            IsTillMove = true;
            curChooseTill = TillPrefab;
            this.TillItem = tillItem;
            Buildinfo = null;
            GlobalEvent.DispatchEvent(UIEventType.HideBuildScrollView);
            UIManager.OpenUIWindow<PlaceWindow>();
            ShowGrid();

        }
        else
        {
            // Restore mode is asynchronous; TillItem and Buildinfo are updated only when the
            // callback runs.
            GameObjectManager.CreateGameObjectByPoolAsync("TillItem" , (TillObj) =>
            {
                TillItem tillItem = TillObj.GetComponent<TillItem>();
                tillItem.RangeCode.IsChecked = true;
                tillItem.tillTable = tillTable;
                tillItem.InitTillItem(tillTable, true);
                tillItem.ObstacleObj.SetActive(false);
                tillItem.UUID = tillInfo.UUID;
                tillItem.tillInfo = tillInfo;
                tillItem.OldO2UUID = tillInfo.OldO2UUID;
                tillItem.IsNew = false;
                // A restored till is placed in tillParent's local space at (xPos, 0, zPos), and
                // its info is written back through TillData.UpdateTillData.
                TillObj.transform.localPosition = new Vector3(tillInfo.xPos, 0f, tillInfo.zPos);
                tillItem.PitchOn(false);
                TillData.UpdateTillData(tillItem.tillInfo);
                TillObj.name = tillItem.UUID.ToString();
                this.TillItem = tillItem;
                Buildinfo = null;

            }, tillParent);


        }
    }

    #region 格子

    /// <summary>
    /// 展示格子
    /// </summary>
    /// <param name="pos"></param>
    void DrawGrid(Vector2 pos)
    {
        // Creates one grid cell named after its coordinates, at height 0.1 and sorting order 1.
        GameObject grid = GameObjectManager.CreateGameObject("Grid", gridParent);
        grid.name = pos.ToString();
        grid.transform.position = new Vector3(pos.x, 0.1f, pos.y);
        grid.GetComponent<SpriteRenderer>().sortingOrder = 1;
    }

    /// <summary>
    /// 显示格子
    /// </summary>
    public void ShowGrid()
    {
        // Converts the player position to a tile and back to world space, so the cells line up
        // with the tilemap.
        Vector3 posInWorld = MapManager.TilemapPosToWorldPos(MapManager.WorldPosToTilemapPos(player.transform.position));
        Vector2 pos = Vector2.zero;
        pos.x = posInWorld.x;
        pos.y = posInWorld.z;
        DrawGrid(pos);

        // Worked count: x runs 1 to 33 and y runs 1 to 25. That gives 1 centre, 132 cells along
        // the two axes (each reaching ±33) and 3300 in the four quadrants, so each call creates
        // 3433 cells. Calling it again before HideGrid adds a second full set.
        for (int x = 1; x < 34; x++)
        {
            DrawGrid(new Vector2(pos.x + x, pos.y));
            DrawGrid(new Vector2(pos.x - x, pos.y));
            DrawGrid(new Vector2(pos.x, pos.y + x));
            DrawGrid(new Vector2(pos.x, pos.y - x));
            for (int y = 1; y < 26; y++)
            {
                DrawGrid(new Vector2(pos.x + x, pos.y + y));
                DrawGrid(new Vector2(pos.x - x, pos.y - y));
                DrawGrid(new Vector2(pos.x + x, pos.y - y));
                DrawGrid(new Vector2(pos.x - x, pos.y + y));
            }
        }
    }

    /// <summary>
    /// 隐藏格子
    /// </summary>
    public void HideGrid()
    {
        // Does nothing while gridParent is unset. Destroy is deferred, so the cells disappear at
        // the end of the frame.
        if (gridParent)
        {
            foreach (Transform tran in gridParent.transform)
            {
                Destroy(tran.gameObject);
            }
        }
    }
    #endregion

    #region O2

    //展示氧气范围
    public void ShowO2range()
    {
        // Null or destroyed O2Builds entries are skipped. Every remaining entry has its
        // SpriteRenderer enabled, and HideO2range disables it again.
        foreach (var build in O2Builds)
        {
            if (build)
            {
                SpriteRenderer spriteRenderer = build.GetComponent<SpriteRenderer>();
                spriteRenderer.enabled = true;
            }
        }
    }

    //隐藏氧气范围
    public void HideO2range()
    {
        foreach (var build in O2Builds)
        {
            if (build)
            {
                SpriteRenderer spriteRenderer = build.GetComponent<SpriteRenderer>();
                spriteRenderer.enabled = false;
            }
        }
    }

    #endregion

    #region 土著
    /// <summary>
    /// 土著出没
    /// </summary>
    public void CreateNatives(string key)
    {
        // Needs loaded PlayerData, and spawns nothing once Population exceeds MaxPopulation.
        if (PlayerData == null)
            return;

        if (PlayerData.Population <= PlayerData.MaxPopulation)
        {
            NPCTableGenerate NPCTable = DataGenerateManager<NPCTableGenerate>.GetData(key);
            NPCType type = (NPCType)NPCTable.m_NpcType;
            switch (type)
            {
                case NPCType.Aboriginal://特色土著
                    // Random.Range with int arguments excludes the maximum, so these natives
                    // appear at whole x and z values from -20 to 19.
                    PlayerData.isHaveNatives = true;
                    CreateAboriginal(key, new Vector3(UnityEngine.Random.Range(-20, 20), 0, UnityEngine.Random.Range(-20, 20)), NPCTable.m_NpcType);
                    break;
                case NPCType.ToBuy://魔法师土著
                case NPCType.Siege://骑士土著
                    // ToBuy and Siege natives spawn at the same fixed spot.
                    CreateAboriginal(key, new Vector3(-18.17f, 0.8835f, 13), NPCTable.m_NpcType);

                    // Only the first such native, arriving while PlayerData.NPCID is empty,
                    // records its key, wander time and buff. Later arrivals leave the stored
                    // values alone.
                    if (string.IsNullOrEmpty(PlayerData.NPCID))
                    {
                        PlayerData.NPCID = NPCTable.m_key;
                        PlayerData.NPCTime = NPCTable.m_WanderTime;
                        if ( NPCTable.m_BuffID != "0")
                        {
                            PlayerData.NPCBuffID = NPCTable.m_BuffID;
                            BuffTableGenerate BuffTable = DataGenerateManager<BuffTableGenerate>.GetData(PlayerData.NPCBuffID);
                            // Effect 108 is a chance roll. Random.Range(0, 10000) < param[0], so
                            // 2500 gives a 25% chance. The amount is value(Amg101001) × param[1] /
                            // 10000, truncated; for example, 40 × 5000 / 10000 = 20.
                            if (BuffTable.m_EffectType[0] == 108)//判断是否有初始人员增益
                            {
                                if (UnityEngine.Random.Range(0, 10000) < BuffTable.m_effectParam1[0])
                                {
                                    int x = (int)(SpecialResourceData.GetValue("Amg101001") * BuffTable.m_effectParam1[1] / 10000f);
                                    if (BuffTable.m_IsNative == 0)
                                    {
                                        SpecialResourceData.AddSpecialResource("Amg101001", x);
                                        PlayerData.Population += x;
                                        PlayerData.IdlerNumber += x;
                                    }
                                    else
                                    {
                                        // A native-flagged buff removes the amount only when
                                        // IdlerNumber can cover it, so the idle count never goes
                                        // negative here.
                                        if (PlayerData.IdlerNumber >= x)
                                        {
                                            SpecialResourceData.AddSpecialResource("Amg101001", -x);
                                            PlayerData.Population -= x;
                                            PlayerData.IdlerNumber -= x;
                                        }
                                    }
                                }

                            }
                        }
                    }
                    break;
            }
        }
    }
    #endregion

    #region 风
    /// <summary>
    /// 创建特效
    /// </summary>
    public void CreateFeng()
    {
        // Needs a live player. The spawn point lies a whole-number distance of 50 to 54 from the
        // player, because the int Random.Range excludes 55, in a random direction. The scale is a
        // float from 0.5 to 1.0.
        if (player)
        {
            float RanDiv = UnityEngine.Random.Range(50, 55);

            float RanR = UnityEngine.Random.Range(0, 360);

            float randomScale = UnityEngine.Random.Range(0.5f, 1.0f);

            float x1 = Mathf.Cos(RanR) * RanDiv;
            float y1 = Mathf.Sin(RanR) * RanDiv;

            Vector3 pos = player.transform.position + new Vector3(x1, 0, y1);
            // When SpecialPool is empty, a new Feng is created under specialParent.
            if (SpecialPool.Count == 0)
            {
                GameObject feng = GameObjectManager.CreateGameObject("Feng", specialParent);
                feng.transform.localScale = Vector3.one * randomScale;
                feng.GetComponent<Feng>().SetCenterPos(pos, player.transform.position);
            }
            else
            {
                // Otherwise the first pooled Feng is reused and removed from SpecialPool. Either
                // way, SetCenterPos receives the start point and the player position.
                GameObject feng = SpecialPool[0];
                feng.transform.localScale = Vector3.one * randomScale;
                feng.GetComponent<Feng>().SetCenterPos(pos, player.transform.position);
                if (SpecialPool.Contains(feng))
                {
                    SpecialPool.Remove(feng);
                }
            }
            
        }
    }

    #endregion

    #region 加载
    public void Expectation()
    {
        // Opens WarningWindow asynchronously and fills its text from translation key
        // Warning_10005.
        UIManager.OpenUIWindow("WarningWindow", (UI, objs) =>
        {
            WarningWindow Window = UI as WarningWindow;
            if (Window)
            {
                Window.Content.text = Instance.GetLanguageByString("Warning_10005");
            }
        });
    }

    #endregion

    #region 语言
    //根据性质获取语言
    public string GetLanguageByString(string key)
    {
        // A row whose m_key is null counts as missing, and the not-found text is returned with the
        // key appended.
        TranslateTableGenerate TranslateTmp = DataGenerateManager<TranslateTableGenerate>.GetData(key);
        if (TranslateTmp.m_key != null)
        {
            // The language comes from PlayerPrefs LanguageType, defaulting to 0 (Simplified).
            // Double quotes are stripped from the chosen column.
            if (UnityEngine.PlayerPrefs.GetInt("LanguageType") == (int)LANGUAGE_LIST.Simplified)//简体
            {
                return TranslateTmp.m_Chinese.Replace("\"", "");
            }
            else if (UnityEngine.PlayerPrefs.GetInt("LanguageType") == (int)LANGUAGE_LIST.Traditional)//繁体
            {
                return TranslateTmp.m_ComplexFont.Replace("\"", "");
            }
            else if (UnityEngine.PlayerPrefs.GetInt("LanguageType") == (int)LANGUAGE_LIST.English)//英文
            {
                return TranslateTmp.m_English.Replace("\"", "");
            }

            // A LanguageType outside the three enum values returns the no-such-language text
            // instead of any translation.
            return "没有这类语种";

        }
        return "没有翻译Key:" + key;
    }

    //替换文本本地语言换行
    public string GetLanguageByEnter(string key)
    {
        // Same lookup as GetLanguageByString, but every | also becomes a newline, so a|b renders
        // on two lines.
        TranslateTableGenerate TranslateTmp = DataGenerateManager<TranslateTableGenerate>.GetData(key);
        if (TranslateTmp.m_key != null)
        {
            if (UnityEngine.PlayerPrefs.GetInt("LanguageType") == (int)LANGUAGE_LIST.Simplified)//简体
            {
                return TranslateTmp.m_Chinese.Replace("\"", "").Replace("|", "\n");
            }
            else if (UnityEngine.PlayerPrefs.GetInt("LanguageType") == (int)LANGUAGE_LIST.Traditional)//繁体
            {
                return TranslateTmp.m_ComplexFont.Replace("\"", "").Replace("|", "\n");
            }
            else if (UnityEngine.PlayerPrefs.GetInt("LanguageType") == (int)LANGUAGE_LIST.English)//英文
            {
                return TranslateTmp.m_English.Replace("\"", "").Replace("|", "\n");
            }

            return "没有这类语种";

        }
        return "没有翻译Key:" + key;
    }
    #endregion

    /// <summary>
    /// 遇到土著后回调
    /// </summary>
    public void OnCallShowBative() { }


    /// <summary>
    /// 判断设备是否是iPhone
    /// </summary>
    /// <returns></returns>
    public bool IsDeviceModel()
    {
        // Checks whether SystemInfo.deviceModel contains any entry in the list. The first hit
        // returns true, and no hit returns false.
        bool isRightModel = false;//判断标签位
        List<string> modelNo = new List<string> { "iPhone10,3" , "iPhone10,6",
                                                    "iPhone11,2" , "iPhone11,4" , "iPhone11,6","iPhone11,8",
                                                    "iPhone12,1","iPhone12,3","iPhone12,5"};//这是要判断的设备列表，比较设备信息的前缀

        foreach (var child in modelNo)//判断当前设备与设备列表中的设备进行对比
        {
            if (SystemInfo.deviceModel.Contains(child))
            {
                isRightModel = true;//如果符合就把标签改为true
                break;
            }
        }
        return isRightModel;
    }

    /// <summary>
    /// 按钮音效
    /// </summary>
    public void ClickButtonSFX()
    {
        // Plays the sound resource from table entry Sou20201; CloseWindowSFX does the same with
        // Sou20202.
        AudioPlayManager.PlaySFX2D(DataGenerateManager<SoundTableGenerate>.GetData("Sou20201").m_Resource);
    }

    /// <summary>
    /// 界面关闭音效
    /// </summary>
    public void CloseWindowSFX()
    {
        AudioPlayManager.PlaySFX2D(DataGenerateManager<SoundTableGenerate>.GetData("Sou20202").m_Resource);
    }

    /// <summary>
    /// 水户制造机内容物转化到仓库
    /// </summary>
    /// <param name="BuildUUid"></param>
    /// <param name="buildId"></param>
    public void WaterRebirth(string BuildUUid, string buildId)
    {
        // The local BuildData holds the table row and hides the BuildData property, which is why
        // the saved data is reached through this.BuildData or Instance.BuildData.
        BuildTableGenerate BuildData = DataGenerateManager<BuildTableGenerate>.GetData(buildId);
        if (this.BuildData.BuildInfos.ContainsKey(BuildUUid))
        {
            BuildInfo build = this.BuildData.BuildInfos[BuildUUid];
            // Workers stationed in the building go back to the idle count.
            if (build.BuildData.Station > 0)
            {
                Instance.PlayerData.IdlerNumber += build.BuildData.Station;
            }
            // Each O2 range object's parent is an oxygen-producing building. This building's UUID
            // is dropped from that producer's HaveBuilds list, which must exist under the
            // producer's UUID.
            foreach (var item in build.O2RangeObjs)
            {
                BuildInfo oxyProduceInfo = item.transform.parent.GetComponent<BuildInfo>();
                List<string> oxyProduceTills = Instance.BuildData.HaveBuilds[oxyProduceInfo.UUID.ToString()];
                if (oxyProduceTills.Contains(BuildUUid))
                {
                    oxyProduceTills.Remove(BuildUUid);
                    Instance.BuildData.HaveBuilds[oxyProduceInfo.UUID.ToString()] = oxyProduceTills;
                }
            }

            // The object is destroyed and its UUID is removed from both BuildData records.
            if (build.gameObject)
                Destroy(build.gameObject);
            this.BuildData.RemoveKey(BuildUUid);
            this.BuildData.BuildInfos.Remove(BuildUUid);
            // The build count for the table's m_MainID drops by one and is written back through
            // SetValue.
            FBuildListData fBuild = this.BuildListData.BuildList[BuildData.m_MainID];
            fBuild.CurNumber--;
            this.BuildListData.SetValue(fBuild);
        }

        // A collection item stored under the same UUID is made visible again and forgotten.
        if (this.BuildData.CollectionItems.ContainsKey(BuildUUid))
        {
            CollectionItem collection = this.BuildData.CollectionItems[BuildUUid];
            if (collection.gameObject)
                collection.gameObject.SetActive(true);
            this.BuildData.CollectionItems.Remove(BuildUUid);
        }
    }

    /// <summary>
    /// 周期性建造建筑
    /// </summary>
    IEnumerator BuildWorking()
    {
        // Loops until StopCoroutine ends it, with one pass every WaitFor.
        while (true)
        {
            // While Begin is false, the production pass is skipped but the warning check below
            // still runs.
            if (Begin)
            {
                for (int i = 0; i < BuildData.BuidDatas.Count; i++)
                {
                    var fBuildData = BuildData.BuidDatas.ElementAt(i).Value;
                    bool MaterialIsSatisfy = true;
                    if (fBuildData.BuildID != null)
                    {
                        BuildTableGenerate data = DataGenerateManager<BuildTableGenerate>.GetData(fBuildData.BuildID);
                        // Consume entries look like Amg101003,5, with optional quotes, and "0"
                        // means no entry. The first unmet entry ends the check.
                        foreach (var item in data.m_Consume)
                        {
                            if (item != "0")
                            {
                                string[] itemArr = item.Replace("\"", "").Split(',');
                                MaterialIsSatisfy = IsConsume(itemArr[0], int.Parse(itemArr[1]));
                                if (!MaterialIsSatisfy)
                                {
                                    break;
                                }
                            }
                        }
                        if (MaterialIsSatisfy)
                        {
                            // With every input available, a building produces only if its table
                            // m_Type2 is 1 or it has stationed workers. Otherwise nothing is
                            // consumed or produced.
                            if (data.m_Type2 == 1 || fBuildData.Station > 0)
                            {
                                foreach (var item in data.m_Consume)
                                {
                                    if (item != "0")
                                    {
                                        string[] itemArr = item.Replace("\"", "").Split(',');
                                        Consume(itemArr[0], int.Parse(itemArr[1]));
                                    }
                                }

                                // Every output amount is multiplied by 8, so an entry X,3 yields
                                // 24. Entry Amg101004 is produced only by type-3 buildings and
                                // passes through BuildData.CollectWater first; any other key goes
                                // straight to Output.
                                foreach (var item in data.m_Output)
                                {
                                    if (item != "0")
                                    {
                                        string[] itemArr = item.Replace("\"", "").Split(',');
                                        if (itemArr[0] == "Amg101004")
                                        {
                                            if (data.m_Type == 3)
                                            {
                                                Output(itemArr[0], BuildData.CollectWater(data.m_key, int.Parse(itemArr[1]) * 8));
                                            }
                                        }
                                        else
                                        {
                                            Output(itemArr[0], int.Parse(itemArr[1]) * 8);
                                        }

                                    }
                                }
                            }
                        }
                    }
                }
            }


            // The HP warning is hidden only when Amg101002, Amg101003 and Amg101004 are all above
            // zero, and shown otherwise.
            if (SpecialResourceData.GetValue("Amg101002") > 0 && SpecialResourceData.GetValue("Amg101003") > 0 && SpecialResourceData.GetValue("Amg101004") > 0 )//氧气，电，水 大于0
            {
                GlobalEvent.DispatchEvent(UIEventType.HideHPWarning);
            }
            else
            {
                GlobalEvent.DispatchEvent(UIEventType.ShowHPWarning);
            }

            // Waits on the shared eight-second WaitFor before the next pass.
            yield return WaitFor;
        }
    }

    /// <summary>
    /// 系统给的配额是否满足需求
    /// </summary>
    /// <param name="key"></param>
    /// <param name="num"></param>
    /// <returns></returns>
    bool IsConsume(string key, int num)
    {
        // The five special keys are checked through SpecialResourceData.IsSatisfy. Any other key
        // needs at least num in WarehouseData.BaseItems.
        bool MaterialIsSatisfy = true;
        if (key == "Amg101001" || key == "Amg101002" || key == "Amg101003" || key == "Amg101004" || key == "Amg101010")
        {
            MaterialIsSatisfy = SpecialResourceData.IsSatisfy(key, num);
        }
        else
        {
            if (WarehouseData.BaseItems[key] < num)
            {
                MaterialIsSatisfy = false;
            }
        }
        return MaterialIsSatisfy;
    }

    void Consume(string key, int num)
    {
        // Routes a cost. Three keys go through the buff-aware add helpers with the output flag
        // false, Amg101010 is subtracted directly, and any other key is taken from the warehouse.
        switch (key)
        {
            case "Amg101002":
                O2Add(key, num, false);
                break;
            case "Amg101003":
                ElectricAdd(key, num, false);
                break;
            case "Amg101004":
                WaterAdd(key, num, false);
                break;
            case "Amg101010":
                SpecialResourceData.AddSpecialResource(key, -num);
                break;
            default:
                WarehouseData.SubItem(key, num);
                break;
        }
    }

    void Output(string key, int num)
    {
        // Key Arc100042 is ignored; every other gain mirrors Consume.
        if (key == "Arc100042")
            return;
        switch (key)
        {
            case "Amg101002":
                O2Add(key, num, true);
                break;
            case "Amg101003":
                ElectricAdd(key, num, true);
                break;
            case "Amg101004":
                WaterAdd(key, num, true);
                break;
            case "Amg101010":
                SpecialResourceData.AddSpecialResource(key, num);
                break;
            default:
                // Warehouse gains are stored under the item's type from ItemTable.
                ItemTableGenerate item = DataGenerateManager<ItemTableGenerate>.GetData(key);
                WarehouseData.AddItem(key, item.m_Type, num);
                break;
        }
    }

    /// <summary>
    /// 添加氧气
    /// </summary>
    bool O2Add(string key, int num, bool isOutput)
    {
        // Only Buff20002 and Buff20011 scale oxygen. The change is num × param / 10000, truncated.
        // With num 40 and param 2500, 10 is added when m_IsNative is 0 and taken away otherwise,
        // giving 50 or 30.
        if (!string.IsNullOrEmpty(Instance.PlayerData.NPCBuffID))
        {
            BuffTableGenerate BuffTable = DataGenerateManager<BuffTableGenerate>.GetData(PlayerData.NPCBuffID);
            if (PlayerData.NPCBuffID == "Buff20002" || PlayerData.NPCBuffID == "Buff20011")
            {
                if (BuffTable.m_IsNative == 0)
                {
                    num += (int)(num * (BuffTable.m_effectParam1[0] / 10000f));
                }
                else
                {
                    num -= (int)(num * (BuffTable.m_effectParam1[0] / 10000f));
                }
            }
        }
        // The scaled amount is added on output or subtracted on consumption, so a buff changes
        // both gains and costs.
        if (isOutput)
        {
            SpecialResourceData.AddSpecialResource(key, num);
        }
        else
        {
            SpecialResourceData.AddSpecialResource(key, -num);
        }
        return true;
    }

    /// <summary>
    /// 添加水
    /// </summary>
    bool WaterAdd(string key, int num, bool isOutPut)
    {
        // Same scaling as O2Add, but for Buff20011 and Buff20007.
        if (!string.IsNullOrEmpty(Instance.PlayerData.NPCBuffID))
        {
            BuffTableGenerate BuffTable = DataGenerateManager<BuffTableGenerate>.GetData(Instance.PlayerData.NPCBuffID);
            if (PlayerData.NPCBuffID == "Buff20011" || PlayerData.NPCBuffID == "Buff20007")
            {
                if (BuffTable.m_IsNative == 0)
                {
                    num += (int)(num * (BuffTable.m_effectParam1[0] / 10000f));
                }
                else
                {
                    num -= (int)(num * (BuffTable.m_effectParam1[0] / 10000f));
                }
            }
        }
        if (isOutPut)
        {
            SpecialResourceData.AddSpecialResource(key, num);
        }
        else
        {
            SpecialResourceData.AddSpecialResource(key, -num);
        }

        return true;
    }

    /// <summary>
    /// 添加Dian
    /// </summary>
    public bool ElectricAdd(string key, int num, bool isOutPut)
    {
        // Same scaling as O2Add, for Buff20003 and Buff20011; the result is always true.
        if (!string.IsNullOrEmpty(Instance.PlayerData.NPCBuffID))
        {
            BuffTableGenerate BuffTable = DataGenerateManager<BuffTableGenerate>.GetData(Instance.PlayerData.NPCBuffID);
            if (PlayerData.NPCBuffID == "Buff20003" || PlayerData.NPCBuffID == "Buff20011")
            {
                if (BuffTable.m_IsNative == 0)
                {
                    num += (int)(num * (BuffTable.m_effectParam1[0] / 10000f));
                }
                else
                {
                    num -= (int)(num * (BuffTable.m_effectParam1[0] / 10000f));
                }

            }
        }
        if (isOutPut)
        {
            SpecialResourceData.AddSpecialResource(key, num);
        }
        else
        {
            SpecialResourceData.AddSpecialResource(key, -num);
        }

        return true;
    }

    /// <summary>
    /// Keeps its own tick counters, one pass per delay. They drive the periodic consumption at the
    /// end of each pass.
    /// </summary>
    IEnumerator SelfMotioCooking()
    {
        int norOxygenConstTime = 0;
        int norWaterConstTime = 0;
        while (true)
        {
            // Cooking runs only while Begin is set and CookData exists; the consumption counters
            // below advance regardless.
            if (Begin && CookData != null)
            {
                for (int i = 0; i < CookData.Cooks.Count; i++)
                {
                    var fCookData = CookData.Cooks.ElementAt(i);
                    var fCook = fCookData.Value;
                    // Only self-motion cooks whose scheduled Times has arrived are processed.
                    // OutputNum is incremented before the ingredient check.
                    if (fCook.IsSelfMotion)
                    {
                        if (PlayerData.GameTime >= fCook.Times)
                        {
                            fCook.OutputNum++;
                            CookTableGenerate Cook = DataGenerateManager<CookTableGenerate>.GetData(fCook.CookID);
                            bool isOutPut = true;
                            // For availability, special resources are read from
                            // SpecialResourceData, except Amg101001, which is measured by
                            // PlayerData.IdlerNumber. Other items add backpack and warehouse
                            // counts.
                            foreach (var item in Cook.m_FoodMaterial)
                            {
                                if (item != "0")
                                {
                                    string[] itemArr = item.Replace("\"", "").Split(',');
                                    ItemTableGenerate itemTableGenerate = DataGenerateManager<ItemTableGenerate>.GetData(itemArr[0]);
                                    int hasNum = 0;
                                    if (itemTableGenerate.m_Type == (int)ItemType.SpecialResources)
                                    {
                                        if (itemArr[0] != "Amg101001")
                                        {
                                            hasNum = Instance.SpecialResourceData.GetValue(itemArr[0]);
                                        }
                                        else
                                        {
                                            hasNum =  Instance.PlayerData.IdlerNumber;
                                        }
                                    }
                                    else
                                    {
                                        if (Instance.BackpackData.GetItem(itemArr[0]) != null)
                                        {
                                            hasNum += Instance.BackpackData.GetItem(itemArr[0]).goodsCount;
                                        }
                                        hasNum += Instance.WarehouseData.GetItemNum(itemArr[0]);
                                    }
                                    // One short ingredient is enough to cancel the whole batch.
                                    if (hasNum < int.Parse(itemArr[1]))
                                    {
                                        isOutPut = false;
                                        break;
                                    }
                                }
                            }

                            if (isOutPut)
                            {
                                // Deduction runs only after every ingredient passed. Amg101001 is
                                // checked but never removed, and the other special resources are
                                // removed.
                                foreach (var item in Cook.m_FoodMaterial)
                                {
                                    if (item != "0")
                                    {

                                        string[] itemArr = item.Replace("\"", "").Split(',');
                                        int needNum = int.Parse(itemArr[1]);
                                        ItemTableGenerate itemTableGenerate = DataGenerateManager<ItemTableGenerate>.GetData(itemArr[0]);
                                        if (itemTableGenerate.m_Type == (int)ItemType.SpecialResources)
                                        {
                                            if (itemArr[0] != "Amg101001")
                                            {
                                                Instance.SpecialResourceData.RemoveSpecialResource(itemArr[0], needNum);
                                            }

                                        }
                                        else
                                        {
                                            // Items come from the backpack first and the rest from
                                            // the warehouse. Needing 5 with 3 in the backpack uses
                                            // those 3 and takes 2 from the warehouse.
                                            var curBagItem = Instance.BackpackData.GetItem(itemArr[0]);
                                            if (curBagItem != null)
                                            {
                                                int hasNum = curBagItem.goodsCount;
                                                if (hasNum >= needNum)
                                                {
                                                    Instance.BackpackData.UseItem(itemArr[0], needNum);
                                                    needNum = 0;
                                                }
                                                else
                                                {
                                                    needNum -= hasNum;
                                                    Instance.BackpackData.UseItem(itemArr[0], hasNum);
                                                }
                                            }
                                            if (needNum != 0)
                                            {
                                                Instance.WarehouseData.SubItem(itemArr[0], needNum);
                                            }

                                        }
                                        
                                    }
                                }

                                // Buff type 14 shortens the next cycle when its index is neither
                                // -1 nor 0. With CookTime 100 and effect 20, the cook is
                                // rescheduled 80 later; otherwise it is rescheduled one full
                                // CookTime later.
                                if (Utils.GetCurBuffIndexByType(14) != -1 && Utils.GetCurBuffIndexByType(14) != 0)
                                {
                                    fCook.Times += (int)Math.Round(fCook.CookTime * (1 - player.curBuff.effectParam[Utils.GetCurBuffIndexByType(14)] / 100f));

                                }
                                else
                                {
                                    fCook.Times += fCook.CookTime;
                                }
                            }
                            else
                            {
                                // Missing ingredients switch the cook out of self-motion and reset
                                // its time to 0.
                                fCook.IsSelfMotion = false;
                                fCook.Times = 0;
                            }
                        }
                    }

                }
            }

            // An interval of 0 or less never matches, because the counter is at least 1 when
            // compared. On a match, oxygen drops by value(Amg101001) × amount.
            norOxygenConstTime++;
            if (norOxygenConstTime == aboriginalsOxygenConstTime)
            {
                norOxygenConstTime = 0;
                // With Buff20004 active, the drop is the product × param / 10000, so 10 × 2 × 5000
                // / 10000 = 10.
                if(instance.PlayerData.NPCBuffID == "Buff20004" )
                {
                    BuffTableGenerate BuffTable = DataGenerateManager<BuffTableGenerate>.GetData("Buff20004");
                    SpecialResourceData.AddSpecialResource("Amg101002", -((SpecialResourceData.GetValue("Amg101001") * aboriginalsOxygenConstAmount)* BuffTable.m_effectParam1[0]/10000));
                }
                else
                    SpecialResourceData.AddSpecialResource("Amg101002", -(SpecialResourceData.GetValue("Amg101001") * aboriginalsOxygenConstAmount));
            }

            // Water follows the same rule, using the Con0020 interval and amount.
            norWaterConstTime++;
            if (norWaterConstTime == aboriginalsWaterConstTime)
            {
                norWaterConstTime = 0;
                if (instance.PlayerData.NPCBuffID == "Buff20004")
                {
                    BuffTableGenerate BuffTable = DataGenerateManager<BuffTableGenerate>.GetData("Buff20004");
                    SpecialResourceData.AddSpecialResource("Amg101004", -((SpecialResourceData.GetValue("Amg101001") * aboriginalsWaterConstAmount)* BuffTable.m_effectParam1[0] / 10000));
                }
                else
                    SpecialResourceData.AddSpecialResource("Amg101004", -(SpecialResourceData.GetValue("Amg101001") * aboriginalsWaterConstAmount));
            }

            // Uses the shared one-second delay.
            yield return Instance.delay;
        }
    }

    #region 判断当前语言

    /// <summary>
    /// 判断是否使用中文
    /// </summary>
    /// <returns></returns>
    public bool IsChinese()
    {
        // True for Simplified or Traditional, including the unset default of 0.
        bool IsChinese = false;
        if (PlayerPrefs.GetInt("LanguageType") == (int)LANGUAGE_LIST.Simplified || PlayerPrefs.GetInt("LanguageType") == (int)LANGUAGE_LIST.Traditional)
        {
            IsChinese = true;
        }
        else
        {
            IsChinese = false;
        }
        return IsChinese;
    }

    #endregion

    #region 降落运输器相关
    /// <summary>
    /// 创建飞船
    /// </summary>
    public void CreateCarrier(string carrierRes)
    {
        // Does nothing while buildParent is unset or carrierRes is null. Any existing carrier is
        // destroyed first, so only one is kept.
        if (!buildParent || carrierRes == null)
        {
            return;
        }
        if (carrierObj != null)
        {
            HideCarrier();
        }
        GameObject carrierGo = GameObjectManager.CreateGameObject(carrierRes, buildParent);
        carrierGo.transform.position = GetCarrierPos();
        carrierGo.transform.localEulerAngles = new Vector3(45, 0, 0);
        this.carrierObj = carrierGo.GetComponent<Carrier>();

    }

    /// <summary>
    /// 运输器降落位置
    /// </summary>
    /// <returns></returns>
    public Vector3 GetCarrierPos()
    {
        // The object initializer leaves y at 0. The carrier appears 5 units lower in x and 1 lower
        // in z than the player.
        return new Vector3 { x = player.transform.position.x - 5, z = player.transform.position.z - 1 };
    }

    /// <summary>
    /// 降落
    /// </summary>
    public void GetDownCarrier()
    {
        // Reparents the carrier under buildParent and tilts it 45 degrees on X.
        carrierObj.transform.parent = buildParent.transform;
        carrierObj.transform.position = GetDownPos();
        carrierObj.transform.localEulerAngles = new Vector3(45, 0, 0);
    }
      
    /// <summary>
    /// 计算降落位置
    /// </summary>
    /// <returns></returns>
    Vector3 GetDownPos()
    {
        // Lands at the player's x and z plus 2, with y at 0.
        return new Vector3 { x = player.transform.position.x , z = player.transform.position.z+2 };
    }

    /// <summary>
    /// 隐藏飞船
    /// </summary>
    public void HideCarrier()
    {
        // Destroys the carrier's whole GameObject.
        Destroy(carrierObj.gameObject);
    }
    #endregion

    #region 清除
    /// <summary>
    /// 清空所有建筑
    /// </summary>
    public void CleanBuild()
    {
        // Destroy is deferred to the end of the frame, so childCount stays constant while this
        // loop walks by index.
        for (int i = 0; i < buildParent.transform.childCount; i++)
        {
            Destroy(buildParent.transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// 清空所有道具
    /// </summary>
    public void CleanItem()
    {
        for (int i = 0; i < itemParent.transform.childCount; i++)
        {
            Destroy(itemParent.transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// 清空所有怪兽
    /// </summary>
    public void CleanMonster()
    {
        // Only active monsters are despawned back to the pool; inactive children are left in
        // place.
        for (int i = 0; i < mantisParent.transform.childCount; i++)
        {
            if(mantisParent.transform.GetChild(i).gameObject.activeSelf)
                pool_Monster.Despawn(mantisParent.transform.GetChild(i));
        }
    }

    /// <summary>
    /// 清空所有采集品
    /// </summary>
    public void CleanCollection()
    {
        // Same rule for collections: only active children go back to the Collection pool.
        for (int i = 0; i < collectionParent.transform.childCount; i++)
        {
            if(collectionParent.transform.GetChild(i).gameObject.activeSelf)
                pool_Collection.Despawn(collectionParent.transform.GetChild(i));
        }
    }

    /// <summary>
    /// 清空所有水
    /// </summary>
    public void CleanWater()
    {
        // The parent must exist, so StartGame has to have run.
        for (int i = 0; i < waterParent.transform.childCount; i++)
        {
            Destroy(waterParent.transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// 清空所有土著
    /// </summary>
    public void CleanAbor()
    {
        for (int i = 0; i < aboriginalNativesParent.transform.childCount; i++)
        {
            Destroy(aboriginalNativesParent.transform.GetChild(i).gameObject);
        }
    }

    #endregion

    /// <summary>
    /// 设置邮件状态
    /// </summary>
    public void SetEmailState()
    {
        // With unread mail, the animator runs. Without it, the animator stops and the Sprite/Email
        // image from Resources is shown. Nothing happens until CreateFeiChuan's callback sets
        // m_EmailObj.
        if (isHaveEmail)
        {
            if (m_EmailObj != null)
            {
                m_EmailObj.GetComponent<Animator>().enabled = true;
            }
        }
        else
        {
            if (m_EmailObj != null)
            {
                m_EmailObj.GetComponent<Animator>().enabled = false;
                m_EmailObj.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprite/Email");
            }
        }
    }

    /// <summary>
    /// 对应换肤类型处理
    /// </summary>
    /// <param name="skinTable"> 下皮配置表</param>
    public void ChangeSkin(SkinTableGenerate skinTable)
    {
        // Only airship skins have an effect. Entries with m_IsShow 0 are ignored, and head and
        // player types do nothing here.
        switch (skinTable.m_Type)
        {
            case (int)SkinType.Airship:
                if (skinTable.m_IsShow == 0)
                {
                    return;
                }
                // The skin is refreshed only when AirShipData reports a started ship;
                // m_AirShipObjSkin must be set by then.
                if (instance.AirShipData.GetIsStart())
                {
                    m_AirShipObjSkin.RefreshSkin(skinTable.m_Resource);
                }
                break;
            case (int)SkinType.Head:

                break;
            case (int)SkinType.Player:

                break;
            default:
                break;
        }
    }
}
