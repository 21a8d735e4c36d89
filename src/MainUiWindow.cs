/*
 * The main game HUD, driven almost entirely through GameManager.Instance state. OnOpen loads the
 * sprite atlases and reads day, daytime and season lengths from the const table. It then builds
 * the building and planting icon lists, starts the Timekeeping coroutine and calls InitEvent,
 * which wires button clicks and GlobalEvent handlers and pushes current values into every status
 * bar. Timekeeping advances game time once per wait and runs the rubbish notices, crop growth,
 * audio cues, hunger and immunity decay, buffs and box timers. RefreshDay turns that time into
 * day, season and day/night, and RefreshDayState turns them into lighting and weather. The
 * beginner and planting guides are advanced from here by guide ids, and GameManager.Instance.Begin
 * pauses most timers while a guide step waits; RemoveEvent, from OnDisable and ExitAnim,
 * unsubscribes the handlers and stops Timekeeping.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.U2D;
using UnityEngine.UI;

/// <summary>
/// 主界面
/// </summary>
public class MainUiWindow : UIWindowBase
{
    /// <summary>
    /// Pool of requirement rows for the upgrade popup. InitUpGrade creates rows only when the pool
    /// is shorter than the requirement index needs and otherwise refills the existing row at that
    /// index, so rows are never destroyed here.
    /// </summary>
    private List<UpGradeInfo> upGradeInfos = new List<UpGradeInfo>();
    /// <summary>
    /// Selected build tab. Values 1 and 2 are matched against each entry's IsUpgrade in
    /// InitBuildItem to decide which building icons are shown, and 3 makes OnBuildClick rebuild the
    /// planting list through InitTillItem instead.
    /// </summary>
    private int BuildType = 1;
    /// <summary>
    /// Pool of carrier rows filled by InitCarrierItem, one row per carrier entry by position; the
    /// pool only grows, and HideCarrierItem deactivates all of it.
    /// </summary>
    public List<CarrierItem> carriers = new List<CarrierItem>();
    /// <summary>
    /// While false, OnZiYuanClick and OnGongNengClick return at once, so guide steps can lock the
    /// tab choice; guide handlers clear it and the completion of HideBuildScrollView sets it back
    /// to true.
    /// </summary>
    private bool isBuildTypeClick = true;

    /// <summary>
    /// 建造当前区域集合图集
    /// </summary>
    private SpriteAtlas BuildAtlas;

    /// <summary>
    /// buff图集
    /// </summary>
    private SpriteAtlas BuffAtlas;

    /// <summary>
    /// Material handed to each icon through InitIconInfo; loaded on the first OnOpen and kept
    /// afterwards because the load is skipped when already set.
    /// </summary>
    private Material GrayMat;

    /// <summary>
    /// 当前升级对象
    /// </summary>
    private UpGradeInfo info;

    //主界面白天晚上比例
    private int DaySecond = 8 * 60;

    private int SaveSecond = 2 * 60;

    /// <summary>
    /// Length of the daytime part of a day in game-time units. RefreshDay treats a time of day up
    /// to this value as Day and anything later as Night; OnOpen replaces the default 240 with the
    /// Con0022 value times 60.
    /// </summary>
    private int DaytimeSecond = 4 * 60;
    /// <summary>
    /// Days per season. RefreshDay divides the day number by it to get the season index, and
    /// RefreshRubbish uses it to find when the current season started; OnOpen replaces the default
    /// with Con0024.
    /// </summary>
    private int SeasonDay = 5;

    /// <summary>
    /// Working colour for the light tweens. SetColorR, SetColorG and SetColorB each change one
    /// channel here and then copy the whole colour to both directional lights, so the three
    /// parallel tweens combine into one colour.
    /// </summary>
    private Color CurColor = Color.white;

    /// <summary>
    /// 建筑面板动画时间
    /// </summary>
    private float BuildViewAnimTime = 0.35f;

    /// <summary>
    /// 灯光背包建筑时间
    /// </summary>
    private float LDBtnAnimTime = 0.25f;

    /// <summary>
    /// 防止双击
    /// </summary>
    private bool fDblclick = true;

    /// <summary>
    /// Seeded in OnOpen from LightTime &gt; 0, but OnLightClick recomputes it from
    /// PlayerData.IsOpenLight before flipping it, so the stored value only matters between those
    /// points.
    /// </summary>
    private bool isLightOpen;

    #region 灯光仓库技术建筑按钮缩放

    /// <summary>
    /// Click blocker shown during guide step Task00405 while the player must pick a specific
    /// building, and scaled back to zero by RestoreGuideState, GuideMainUi and InitUpGrade.
    /// </summary>
    public Transform UnClick;

    #endregion

    public string NoBuildId = "";

    //闪烁控制
    private bool IsBlink = true;

    #region 各种人数建造数量

    /// <summary>
    /// 全部建筑消息点
    /// </summary>
    public int buildNum;

    /// <summary>
    /// 资源建筑消息点
    /// </summary>
    public int buildZiYuanNum;

    /// <summary>
    /// 功能建筑消息点
    /// </summary>
    public int buildGongNengNum;

    /// <summary>
    /// Count shown on the planting tab's red dot by ShowBuildDian; InitTillItem resets it to zero
    /// before the list is rebuilt.
    /// </summary>
    public int buildTillNum;

    #endregion

    /// <summary>
    /// Countdowns for the season, hunger and weakness sound cues. Timekeeping lowers each by one
    /// per tick while Begin is set; at zero the cue plays only if its condition holds, and only
    /// then is the counter reloaded from the sound table's m_cd.
    /// </summary>
    private int seasonAudioIntervalTime;
    private int hungerAudioIntervalTime;
    private int weakAudioIntervalTime;
    private NPCTableGenerate npcTable;
    /// <summary>
    /// Ticks that the land banner stays visible. Timekeeping lowers it after each wait and hides
    /// LandImage at zero or below; RefreshLand sets 2 and a season change in RefreshDayState sets
    /// 5.
    /// </summary>
    public int landShowTime;
    /// <summary>
    /// Colon-separated year, month and day read from Con0034 in OnEnable; Timekeeping splits it
    /// into three integers and compares them with the device date when isStartTest is on.
    /// </summary>
    private string timer;

    /// <summary>
    /// 建造原物体
    /// </summary>
    private GameObject BuildOriginal;

    private float backpackTime = 0;

    //动画时间 曲线
    private float AnimTime = 0.15f;
    /// <summary>
    /// Scale that the stat groups shrink to while pressed; each On...Begin handler tweens to
    /// Vector3.one * Scale over AnimTime and the matching On...End tweens back to one.
    /// </summary>
    private float Scale = 0.8f;
    /// <summary>
    /// First child of UpGradeScroll, looked up on the first InitUpGrade call and cached; its height
    /// is resized to fit the requirement rows.
    /// </summary>
    private RectTransform UpGradeScrollRect;
    /// <summary>
    /// Tick counters for hunger and immunity decay; Timekeeping raises each by one per tick while
    /// Begin is set and acts, then resets it, on the eighth tick.
    /// </summary>
    private int hungertime;
    private int Immunitytime;
    /// <summary>
    /// Hold time for the season tip and HP outline flash, used by ShowTopTips.
    /// </summary>
    WaitForSeconds delay = new WaitForSeconds(1.8f);
    /// <summary>
    /// Looping rain sound created once when the rainy season is first shown; RefreshDayState stops
    /// it in other seasons and OnDestroy stops it when the window goes away.
    /// </summary>
    [HideInInspector] public AudioSource rainAudioSource;
    private BuffTableGenerate buffTable;
    /// <summary>
    /// Carrier panel toggle flipped by OnCarrierClick; ShowBuildScrollView clears it and hides the
    /// panel once the build list has slid in, so both panels are not left open together.
    /// </summary>
    private bool isOpenCarrier;
    /// <summary>
    /// Day from Con0061 on which planting opens. OnPlantClick compares it with the saved maximum
    /// day, and RefreshDay starts the planting guide at the start of that day.
    /// </summary>
    private int plantingOpenTime;
    /// <summary>
    /// Ticks left before the current rubbish object is removed. Set from Con0062 on a season
    /// change, or to the remaining part of that window by RefreshRubbish, and counted down by
    /// Timekeeping only while a rubbish object exists.
    /// </summary>
    private int rubbishRetainTime;
    /// <summary>
    /// Offset from Con0063 subtracted from the end of the current season to get
    /// curSeasonRefreshRubbishBeforeTime, the game time at which the advance rubbish notice plays.
    /// </summary>
    private int refreshRubbishBeforeTime;
    /// <summary>
    /// Ticks between repeats of a rubbish notice. PlayTitles reloads it from Con0064 after each
    /// playback, and Timekeeping counts it down to start the next one.
    /// </summary>
    private int textPlaybackIntervalTime;
    /// <summary>
    /// Remaining repeats of the removal notice. Loaded from Con0065 and lowered by one at once,
    /// because the removal notice that starts at that moment counts as the first play.
    /// </summary>
    private int textStoppedPlayNum;
    /// <summary>
    /// Game time at which the advance rubbish notice plays; recomputed by RefreshDay for the
    /// current season and compared for equality with GameTime in Timekeeping.
    /// </summary>
    private int curSeasonRefreshRubbishBeforeTime;
    /// <summary>
    /// Guard so RefreshPlayerPerproty starts only one ReducePerproty coroutine; it is cleared when
    /// the coroutine ends, when it is stopped on returning to oxygen range, and in OnDisable.
    /// </summary>
    private bool isReducePerproty;

    /// <summary>
    /// 建造原物体
    /// </summary>
    private GameObject tillOriginal;

    /// <summary>
    /// True while death handling has not yet run. PlayerDie sets it false so later RefreshHp calls
    /// return before repeating the death steps, and AdRevive and OnOpen set it true again.
    /// </summary>
    public bool playerdie;
    private int CreateFeng;
    /// <summary>
    /// Spawn guards: isCreateNatives keeps RefreshDay from spawning natives again once it has, and
    /// isCreateNPC keeps RefreshNPCTime and RefreshNpc from respawning the visiting NPC. OnEnable
    /// and the RefreshIsCreateNPC and RefreshIsCreateNative events clear them.
    /// </summary>
    private bool isCreateNatives;
    private bool isCreateNPC;
    private int day;
    private bool isStartTest;
    /// <summary>
    /// Number of camp NPC objects RefreshPeople has created, used to work out how many to add or
    /// destroy when the idle count changes; reset to zero whenever the map is cleared.
    /// </summary>
    private int CampPeopleCount;
    /// <summary>
    /// Whether the build list is shown or sliding in. ShowBuildScrollView sets it and
    /// HideBuildScrollView clears it before its slide starts, so the hide completion can tell when
    /// the list was reopened in the meantime.
    /// </summary>
    [HideInInspector] public bool IsBuildOpen;
    /// <summary>
    /// Toggle for the PlayerInfo panel; OnHPBegin flips it, while ShowProperty and the close button
    /// clear it so the next HP press opens the panel again.
    /// </summary>
    private bool isCanOpen;
    public Text TipsText;
    public Text PaoPaoText;
    public GameObject BuildGuideBG;
    public GameObject BuildGuide;
    public GameObject LightGuide;
    public GameObject BackpackGuide;
    public Transform BuildIconGuideBG;
    /// <summary>
    /// Current guide row and guide progress record. GuideMainUi takes them from event arguments,
    /// the click handlers reload fGuide from GuideData.Task, and NextGuide moves them to the next
    /// step.
    /// </summary>
    private ListGuildGenerate ListGuide;
    private FGuideData fGuide;
    public GameObject GuideContent;

    /// <summary>
    /// Reads the planting-open day and the rubbish notice offset before OnOpen, because OnOpen and
    /// the handlers it triggers read them; int.Parse throws if either const entry is not an
    /// integer.
    /// </summary>
    private void Awake()
    {
        plantingOpenTime = int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0061").m_Note);
        refreshRubbishBeforeTime = int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0063").m_Note);
    }

    /// <summary>
    /// Opens the continue-guide window after 0.75 seconds. Invoke calls by method name, so the
    /// string must match OpenContinueGuideWindow exactly.
    /// </summary>
    public void OpenContinueGuide()
    {
        Invoke("OpenContinueGuideWindow", 0.75f);
    }

    /// <summary>
    /// Skips opening the window when this HUD was deactivated during the delay.
    /// </summary>
    private void OpenContinueGuideWindow()
    {
        //判断当前窗口是否是激活状态
        if (this.gameObject.activeSelf)
        {
            UIManager.OpenUIWindow<ContinueGuideWindow>();
        }
    }

    /// <summary>
    /// Setup for each opening of the HUD. The order matters: the atlases are loaded before
    /// RestoreGuideState and the list builders read sprites from them, the const lengths are read
    /// before any day calculation, and InitEvent runs last among the setup calls so its refresh
    /// pass sees loaded data.
    /// </summary>
    public override void OnOpen()
    {
        // Marks death handling as not yet done, so a zero HP seen by RefreshHp can trigger
        // PlayerDie.
        playerdie = true;
        GameManager.Instance.MainUiWindow = this;
        GameManager.Instance.Begin = true;
        //加载图集
        if (!BuildAtlas)
        {
            BuildAtlas = ResourceManager.Load<SpriteAtlas>("BuildIcon");
        }

        // Loaded on every open, unlike the build atlas and gray material, which are loaded only
        // when not already set.
        BuffAtlas = ResourceManager.Load<SpriteAtlas>("BuffIcon");
        if (!GrayMat)
        {
            GrayMat = ResourceManager.Load<Material>("Gray");
        }

        // Const values are in minutes and are turned into game-time units here; for example a
        // Con0021 value of 8 gives DaySecond 480, and RefreshDay then treats 480 units of GameTime
        // as one day.
        DaySecond = int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0021").m_Note) * 60;
        DaytimeSecond = int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0022").m_Note) * 60;
        SeasonDay = int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0024").m_Note);

        // Hides every guide overlay, closes the build list and resets the tab to 1 so the HUD
        // starts from a neutral state before the lists are built.
        RestoreGuideState();

        //InitBuildList
        InitBuildItem();

        // Both list builders put their icons under the same Content object, and this one runs
        // second, so until the player opens the build list the planting icons are the active
        // children; OnBuildClick rebuilds the list for the selected tab before showing it.
        InitTillItem();

        // Started by name so that StopCoroutine("Timekeeping") in RemoveEvent, ExitAnim and the
        // test-date check can stop it; a reference-based start could not be stopped by name.
        StartCoroutine("Timekeeping");

        isLightOpen = GameManager.Instance.PlayerData.LightTime > 0;

        GameManager.Instance.BackpackData.AddItem(); //加载初始道具

        //初始化音效
        seasonAudioIntervalTime = (DataGenerateManager<SoundTableGenerate>.GetData("Sou20101")).m_cd;
        hungerAudioIntervalTime = (DataGenerateManager<SoundTableGenerate>.GetData("Sou20405")).m_cd;
        weakAudioIntervalTime = (DataGenerateManager<SoundTableGenerate>.GetData("Sou20406")).m_cd;

        // InitEvent both subscribes the handlers and calls each refresh once, so all bars and
        // counters show current values before any event arrives.
        InitEvent();
        Translate();

        // The ad-video award button stays at zero scale until the novice guide value is set for
        // this save.
        if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
        {
            GetRectTransform("AdVideoAwardBtn").localScale = Vector3.zero;
        }
        else
        {
            GetRectTransform("AdVideoAwardBtn").localScale = Vector3.one;
        }

        // The guide task panel is shrunk rather than deactivated when the guide is closed;
        // RefreshGuideScrollView shows it again by restoring its scale.
        if (!GameManager.Instance.GuideData.IsOpen)
        {
            GuideContent.transform.parent.parent.localScale = Vector3.zero;
        }

        // The ad-light button is shown only when the ad flag is nonzero and no light time is left;
        // RefreshPlayerLight and RefreshLight hide or show it again as light time changes.
        if (GameManager.Instance.VivoProb != 0 && GameManager.Instance.PlayerData.LightTime <= 0)
        {
            GetRectTransform("ADLightBtn").localScale = Vector3.one;
        }

        if (ApplicationManager.Instance.m_AppMode == ApplicationData.AppMode.Debug)
        {
            GetGameObject("GM").SetActive(true);
        }

        if (GameManager.Instance.isChristmas)
        {
            GetGameObject("SpecialText").SetActive(true);
            GetGameObject("ChristmasBtn").SetActive(true);
        }
        else
        {
            GetGameObject("SpecialText").SetActive(false);
            GetGameObject("ChristmasBtn").SetActive(false);
        }

        GetGameObject("GetHomeBtn").SetActive(false);

        RefreshName();

        // With neither guide flag set for this save, the collection and mantis parent objects are
        // hidden.
        if (!GameManager.Instance.ArchiveNameData.GetGuideValue(GameManager.Instance.ArchiveName) &&
            !GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
        {
            GameManager.Instance.collectionParent.SetActive(false);
            GameManager.Instance.mantisParent.SetActive(false);
        }

        RefreshFriendDot();
        RefreshSkin();

        // A nonzero deathTime at open means the player is still in a death state, so the death
        // window is reopened and RefreshHP is dispatched to redraw the HP bar; PlayerDie returns
        // early in this state.
        if (GameManager.Instance.deathTime != 0)
        {
            GameManager.Instance.isMainOpenDeath = true;
            GameManager.Instance.PlayerData.IsAlive = true;
            UIManager.OpenUIWindow<DeathWindow>();
            GlobalEvent.DispatchEvent(UIEventType.RefreshHP);
        }

        GameManager.Instance.SetEmailState();
    }

    public void RefreshFriendDot()
    {
        GetGameObject("FriendDian").SetActive(GameManager.Instance.isHaveNew);
    }

    /// <summary>
    /// Builds the multi-line tip text by splitting the language string on '|' and appending a
    /// newline after each part; for example "a|b" becomes "a\nb\n", ending with a newline.
    /// </summary>
    private void Translate()
    {
        string text = GameManager.Instance.GetLanguageByString("MainUi_10033");
        string result = "";
        string[] strs = text.Split('|');
        for (int i = 0; i < strs.Length; i++)
        {
            result += strs[i] + "\n";
        }

        GetRectTransform("Top").Find("TopTips/PropertyBG/propertyLab").GetComponent<Text>().text = result;
        GetText("WarehouseText").text = GameManager.Instance.GetLanguageByString("BuildN_100043");
        GetText("ChangeNameText").text = GameManager.Instance.GetLanguageByString("Name_10001");
    }

    /// <summary>
    /// Resets the guide UI to its idle state: all pointers, bubbles and tips hidden, scrolling
    /// enabled, build list and backpack button closed, tab 1 selected with its sprites, HP outline
    /// black and not animating, and CreateFeng cleared.
    /// </summary>
    private void RestoreGuideState()
    {
        GetScrollRect("ScrollView").horizontal = true;
        BuildIconGuideBG.localScale = Vector3.zero;
        PaoPaoText.transform.parent.localScale = Vector3.zero;
        TipsText.transform.localScale = Vector3.zero;
        BackpackGuide.SetActive(false);
        LightGuide.SetActive(false);
        BuildGuide.SetActive(false);
        BuildGuideBG.SetActive(false);
        UnClick.localScale = Vector3.zero;
        GetRectTransform("Warehouse").Find("Guide").gameObject.SetActive(false);
        GetRectTransform("Top").Find("Guide").gameObject.SetActive(false);
        GetRectTransform("FullDegreesOutline").parent.Find("Guide").gameObject.SetActive(false);
        //关闭打开的界面
        HideBuildScrollView(Array.Empty<object>());
        CloseBackpackBtn(Array.Empty<object>());
        fDblclick = true;
        BuildType = 1;
        GetImage("ZiYuan").sprite = BuildAtlas.GetSprite("BQzy2");
        GetImage("GongNeng").sprite = BuildAtlas.GetSprite("BQan2");
        GetImage("HPOutline").color = Color.black;
        GetGameObject("HPOutline").GetComponent<Animator>().enabled = false;
        CreateFeng = 0;
    }

    /// <summary>
    /// Unsubscribes when the HUD is deactivated. OnEnable does not subscribe again; the handlers
    /// come back only when OnOpen calls InitEvent.
    /// </summary>
    private void OnDisable()
    {
        isReducePerproty = false;
        RemoveEvent();
    }

    private void OnDestroy()
    {
        if (rainAudioSource != null)
        {
            rainAudioSource.Stop();
        }
    }

    /// <summary>
    /// Resets the NPC and native spawn guards and the camp count on each activation, and reloads
    /// the test date and its switch from the const table.
    /// </summary>
    private void OnEnable()
    {
        isCreateNPC = false;
        isCreateNatives = false;
        CampPeopleCount = 0;
        timer = DataGenerateManager<ConstTableGenerate>.GetData("Con0034").m_Note;
        // Con0035 is parsed as an integer and converted to bool, so any nonzero value turns the
        // date check in Timekeeping on.
        isStartTest = Convert.ToBoolean(int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0035").m_Note));
    }

    /// <summary>
    /// 初始化读取底板集合
    /// </summary>
    public void InitBuildItem()
    {
        // Counters and red dots are cleared here; ShowBuildDian shows the dots again once other
        // code has raised the counters.
        buildNum = 0;
        buildZiYuanNum = 0;
        buildGongNengNum = 0;
        GetGameObject("BuildDian").SetActive(false);
        GetGameObject("ZiYuanRedDot").SetActive(false);
        GetGameObject("GongNengRedDot").SetActive(false);
        // Every child of Content is hidden first, including the planting icons that share this
        // parent, so only the icons of the selected tab are active afterwards.
        foreach (Transform tran in GetRectTransform("Content"))
        {
            //隐藏在制造器内创建的对象
            tran.gameObject.SetActive(false);
        }

        // First-run seeding: every build table row whose m_Type is not 16 and whose m_MainID is
        // not already a key is stored through SetValue with its table limits and a current count
        // of zero.
        if (GameManager.Instance.BuildListData.BuildList.Count ==
            0) //读取已经解锁的集合 如果解锁集合为0则初始化  只执行一次
        {
            foreach (var x in DataGenerateManager<BuildTableGenerate>.GetAllData())
            {
                if (x.Value.m_Type != 16 && !GameManager.Instance.BuildListData.BuildList.ContainsKey(x.Value.m_MainID))
                {
                    GameManager.Instance.BuildListData.SetValue(new FBuildListData()
                    {
                        BuildID = x.Value.m_key,
                        IsUpgrade = x.Value.m_Type2,
                        Sort = x.Value.m_Sort,
                        CurNumber = 0,
                        MaxNumber = x.Value.m_MaxNumber,
                        Population = x.Value.m_Population,
                        InPeople = x.Value.m_InPeople,
                        Unlock = x.Value.m_Unlock
                    });
                }
            }

            // Each stored entry is passed back through SetValue, in the seeding branch and in the
            // normal branch alike, so both paths end with the same re-store of all entries.
            for (int i = 0; i < GameManager.Instance.BuildListData.BuildList.Count; i++)
            {
                GameManager.Instance.BuildListData.SetValue(GameManager.Instance.BuildListData.BuildList
                    .ElementAt(i).Value);
            }
        }
        else
        {
            for (int i = 0; i < GameManager.Instance.BuildListData.BuildList.Count; i++)
            {
                GameManager.Instance.BuildListData.SetValue(GameManager.Instance.BuildListData.BuildList
                    .ElementAt(i).Value);
            }
        }

        // Icon objects are created once and kept in GameManager.Instance.BuildList, keyed by build
        // id. The first comes from the BuildIconInfo prefab and each next one is cloned from the
        // previous, named after its id and left inactive until the loop below.
        if (GameManager.Instance.BuildList.Count == 0)
        {
            BuildOriginal = null;
            foreach (string buildid in GameManager.Instance.BuildListData.BuildList.Keys)
            {
                if (!BuildOriginal)
                {
                    BuildOriginal = GameObjectManager.CreateGameObject("BuildIconInfo", GetGameObject("Content"));
                }
                else
                {
                    BuildOriginal = GameObject.Instantiate(BuildOriginal, GetRectTransform("Content"));
                }

                BuildOriginal.name = buildid;
                BuildOriginal.GetComponent<RectTransform>().localScale = Vector3.one;
                BuildOriginal.SetActive(false);
                BuildIconDrag buildIconInfo = BuildOriginal.GetComponent<BuildIconDrag>();
                GameManager.Instance.BuildList.Add(buildid, buildIconInfo);
            }
        }

        // buildSort only grows for icons of the selected tab, so those icons end up first in
        // dictionary order. For entries A (selected), B (other), C (selected): A goes to index 0,
        // B to 1, then C also to 1, which pushes B to 2.
        int buildSort = 0;
        foreach (FBuildListData data in GameManager.Instance.BuildListData.BuildList.Values)
        {
            BuildTableGenerate buildTable = DataGenerateManager<BuildTableGenerate>.GetData(data.BuildID);
            // Icons of both tabs are initialised and given their current count so their state
            // stays current, but only the selected tab's icons are activated.
            if (data.IsUpgrade == BuildType)
            {
                GameManager.Instance.BuildList[data.BuildID].InitIconInfo(buildTable,
                    BuildAtlas.GetSprite(buildTable.m_IconImg), GetScrollRect("ScrollView"), GrayMat,
                    this);
                GameManager.Instance.BuildList[data.BuildID].SetCurBuildNumber(data.CurNumber);
                GameManager.Instance.BuildList[data.BuildID].transform.SetSiblingIndex(buildSort);
                GameManager.Instance.BuildList[data.BuildID].gameObject.SetActive(true);
                buildSort++;
            }
            else
            {
                GameManager.Instance.BuildList[data.BuildID].InitIconInfo(buildTable,
                    BuildAtlas.GetSprite(buildTable.m_IconImg), GetScrollRect("ScrollView"), GrayMat,
                    this);
                GameManager.Instance.BuildList[data.BuildID].SetCurBuildNumber(data.CurNumber);
                GameManager.Instance.BuildList[data.BuildID].transform.SetSiblingIndex(buildSort);
            }
        }
    }

    /// <summary>
    /// 装备窗口小红点显示
    /// </summary>
    /// <param name="args"></param>
    public void ShowBackpackDot(params object[] args)
    {
        // The backpack dot shows when any backpack page flag in backpackPageDic is true; the loop
        // stops at the first true flag.
        bool isShow = false;
        foreach (var dic in GameManager.Instance.BackpackData.backpackPageDic)
        {
            if (dic.Value)
            {
                isShow = true;
                break;
            }
        }

        if (isShow)
        {
            GetGameObject("BackpackDian").SetActive(true);
        }
        else
        {
            GetGameObject("BackpackDian").SetActive(false);
        }
    }

    /// <summary>
    /// Only turns dots on: each tab dot appears when its counter is above zero and shows that
    /// number, while the overall dot always shows buildNum. InitBuildItem is what hides the build
    /// tab dots again.
    /// </summary>
    public void ShowBuildDian()
    {
        GetGameObject("BuildDian").SetActive(true);
        GetRectTransform("BuildDian").Find("Text").GetComponent<Text>().text = $"{buildNum}";
        if (buildZiYuanNum > 0)
        {
            GetGameObject("ZiYuanRedDot").SetActive(true);
            GetText("ZiYuanNumText").text = $"{buildZiYuanNum}";
        }

        if (buildGongNengNum > 0)
        {
            GetGameObject("GongNengRedDot").SetActive(true);
            GetText("GongNengNumText").text = $"{buildGongNengNum}";
        }

        if (buildTillNum > 0)
        {
            GetGameObject("PlantRedDot").SetActive(true);
            GetText("PlantNumText").text = $"{buildTillNum}";
        }
    }

    /// <summary>
    /// Opens the upgrade popup for a building at world position ver, sizes it to the number of
    /// requirements and fills one row per requirement. fDblclick is cleared so the build button is
    /// ignored until HideUpGrade sets it again.
    /// </summary>
    public void InitUpGrade(BuildTableGenerate buildTable, Vector3 ver)
    {
        if (!UpGradeScrollRect)
        {
            UpGradeScrollRect = GetRectTransform("UpGradeScroll").GetChild(0).GetComponent<RectTransform>();
        }

        fDblclick = false;
        // During guide step Task00405 opening this popup completes the step: the locks set for
        // that step are lifted, the highlight on the guided icon is removed and the guide moves
        // on.
        if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
        {
            fGuide = GameManager.Instance.GuideData.Task;
            if (fGuide != null && fGuide.CurGuideID == "Task00405")
            {
                isBuildTypeClick = true;
                GameManager.Instance.Begin = true;
                GetScrollRect("ScrollView").horizontal = true;
                UnClick.localScale = Vector3.zero;
                GameManager.Instance.BuildList["Arc100028"].ChangAnObj.SetActive(false);
                BuildIconGuideBG.localScale = Vector3.zero;
                NextGuide(fGuide);
            }
        }

        GetGameObject("UpGradeScroll").SetActive(true);
        GetRectTransform("UpGradeScroll").position = ver;
        string str = GameManager.Instance.GetLanguageByString(buildTable.m_TDID);
        GetText("BuildExplain").text = str;
        // Height grows by 60 per requirement plus 160 of fixed space; for 3 requirements the
        // content becomes 350 wide and 3*60+50+110 = 340 high.
        UpGradeScrollRect.sizeDelta = new Vector2(350, buildTable.m_Requirement.Length * 60 + 50 + 110);
        // All pooled rows are hidden first so rows left over from a building with more
        // requirements do not stay visible.
        for (int i = 0; i < upGradeInfos.Count; i++) //初始化升级内容物体
        {
            upGradeInfos[i].gameobject.SetActive(false);
        }

        for (int i = 0; i < buildTable.m_Requirement.Length; i++) //根据当前建造需求生成对应的物体
        {
            // Entries equal to "0" are skipped, so no row is filled for them.
            if (buildTable.m_Requirement[i] != "0")
            {
                // A requirement such as "\"X,5\"" loses its quotes and splits on the comma into
                // the id X and the amount 5; int.Parse throws if the amount part is not an
                // integer.
                string[] temp = buildTable.m_Requirement[i].Replace("\"", "").Split(',');
                // The pool grows only when it is too short for index i; otherwise the row already
                // at index i is refilled.
                if (i + 1 > upGradeInfos.Count)
                {
                    GameObject createItem =
                        GameObjectManager.CreateGameObject(GetGameObject("UpGradeItem"), GetGameObject("UpGradeContent"));
                    createItem.GetComponent<RectTransform>().localScale = Vector3.one;
                    info = new UpGradeInfo(createItem);
                    info.InitData(temp[0], int.Parse(temp[1]));
                    upGradeInfos.Add(info);
                }
                else
                {
                    upGradeInfos[i].InitData(temp[0], int.Parse(temp[1]));
                }
            }
        }
    }

    /// <summary>
    /// 升级界面隐藏
    /// </summary>
    public void HideUpGrade()
    {
        fDblclick = true;
        GetGameObject("UpGradeScroll").SetActive(false);
    }

    /// <summary>
    /// Shows the food buff icon for player.curBuff with its table sprite and remaining time.
    /// Because the icon is activated first, the following check finds it active and moves the NPC
    /// buff icon to x 448, beside it.
    /// </summary>
    private void ShowFoodBuffIcon()
    {
        if (!GetGameObject("FoodBuffIcon").activeSelf)
        {
            GetGameObject("FoodBuffIcon").SetActive(true);
        }

        buffTable = DataGenerateManager<BuffTableGenerate>.GetData(GameManager.Instance.player.curBuff.buffId);
        GetImage("FoodBuffIcon").sprite = BuffAtlas.GetSprite(buffTable.m_Icon);
        if (GetGameObject("FoodBuffIcon").activeSelf)
        {
            GetRectTransform("NPCBuffIcon").anchoredPosition3D = new Vector3(448, -236, 0);
        }
        else
        {
            GetRectTransform("NPCBuffIcon").anchoredPosition3D = new Vector3(268, -236, 0);
        }

        //显示时间
        GetText("FoodBuffTime").text = Utils.ChageSecondsbyMinutes(GameManager.Instance.player.curBuff.buffTime);
    }

    /// <summary>
    /// Also hides NPCBuffTips because the NPC and food buff icons share that tips panel.
    /// </summary>
    private void HideFoodBuffIcon()
    {
        GetGameObject("FoodBuffIcon").SetActive(false);
        GetGameObject("NPCBuffTips").SetActive(false);
    }

    /// <summary>
    /// 计时
    /// </summary>
    /// <returns></returns>
    private IEnumerator Timekeeping()
    {
        while (true)
        {
            // GameTime advances only while Begin is set, the guide value is set or the guide is at
            // Task00609, and the player is on their own star rather than visiting.
            if (GameManager.Instance.Begin) //普通场景
            {
                if (GameManager.Instance.ArchiveNameData.GetGuideValue(GameManager.Instance.ArchiveName) ||
                    GameManager.Instance.GuideData.Task.CurGuideID == "Task00609")
                {
                    if (GameManager.Instance.isSelfStar)
                    {
                        GameManager.Instance.PlayerData.GameTime += 1; //计算生存天数

                        // The advance rubbish notice plays when GameTime equals this season's
                        // precomputed time exactly, and only when the planting function is on.
                        if (GameManager.Instance.PlayerData.GameTime == curSeasonRefreshRubbishBeforeTime)
                        {
                            if (GameManager.Instance.isStartTillFunction)
                            {
                                StartCoroutine(PlayTitles(GameManager.Instance.GetLanguageByString("Notice_10026")));
                            }
                        }
                    }
                }
            }

            //当地图存在垃圾物体时
            if (GameManager.Instance.rubbishObj != null)
            {
                // Repeat countdown for the advance notice. PlayTitles reloads
                // textPlaybackIntervalTime after each playback, so while rubbish remains the
                // notice repeats every Con0064 ticks plus the time the text takes to play.
                if (textPlaybackIntervalTime > 0)
                {
                    textPlaybackIntervalTime--;
                    if (textPlaybackIntervalTime == 0)
                    {
                        if (GameManager.Instance.isStartTillFunction)
                        {
                            StartCoroutine(PlayTitles(GameManager.Instance.GetLanguageByString("Notice_10026")));
                        }
                    }
                }

                // When the retain time runs out with the planting function on, the direction arrow
                // is hidden, the rubbish destroyed, and the removal notice started with
                // textStoppedPlayNum loaded from Con0065 minus the play starting now.
                if (rubbishRetainTime > 0)
                {
                    rubbishRetainTime--;
                    if (rubbishRetainTime == 0)
                    {
                        if (GameManager.Instance.isStartTillFunction)
                        {
                            if (JoystickWindow.Instance != null)
                            {
                                JoystickWindow.Instance.RubbishDir.gameObject.SetActive(false);
                            }

                            Destroy(GameManager.Instance.rubbishObj);
                            textStoppedPlayNum = int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0065").m_Note);
                            textStoppedPlayNum--;
                            StartCoroutine(PlayTitles(GameManager.Instance.GetLanguageByString("Notice_10027")));
                        }
                    }
                }
            }

            // Repeats the removal notice until textStoppedPlayNum reaches zero; with Con0065 at 3
            // there is the first play at removal and then two repeats, each after the interval set
            // by PlayTitles.
            if (textStoppedPlayNum > 0 && textPlaybackIntervalTime > 0)
            {
                textPlaybackIntervalTime--;
                if (textPlaybackIntervalTime == 0)
                {
                    if (GameManager.Instance.isStartTillFunction)
                    {
                        textStoppedPlayNum--;
                        StartCoroutine(PlayTitles(GameManager.Instance.GetLanguageByString("Notice_10027")));
                    }
                }
            }

            // Grows crops whose tillInfo.aboriginal is 1: each tick adds one to growTime until it
            // reaches timer, counts stageTime down and calls SetStageTime when it hits zero, and
            // calls Consume. This part does not check Begin.
            for (int i = 0; i < GameManager.Instance.TillData.TillItemDic.Count; i++)
            {
                var tillItem = GameManager.Instance.TillData.TillItemDic.ElementAt(i).Value;
                if (tillItem.tillInfo != null)
                {
                    if (tillItem.tillInfo.aboriginal == 1)
                    {
                        if (tillItem.growTime < tillItem.timer)
                        {
                            tillItem.growTime++;
                            tillItem.stageTime--;
                            if (tillItem.stageTime == 0)
                            {
                                tillItem.SetStageTime();
                            }

                            tillItem.Consume();
                        }
                    }
                }
            }

            // Test expiry check. The device date is compared field by field with the three parts
            // of timer, and only a strictly later date sets isReqExit; the same date does not.
            if (isStartTest)
            {
                //检测时间
                int year = DateTime.Now.Year;
                int month = DateTime.Now.Month;
                int day = DateTime.Now.Day;
                int setYear = int.Parse(timer.Split(':')[0]);
                int setMonth = int.Parse(timer.Split(':')[1]);
                int setDay = int.Parse(timer.Split(':')[2]);
                bool isReqExit = false;

                if (year > setYear)
                {
                    isReqExit = true;
                }
                else if (year == setYear)
                {
                    if (month > setMonth)
                    {
                        isReqExit = true;
                    }
                    else if (month == setMonth)
                    {
                        if (day > setDay)
                        {
                            isReqExit = true;
                        }
                    }
                }

                if (isReqExit)
                {
                    // A message box is opened only when none exists or the current one is
                    // inactive; both of its buttons quit the application, and the coroutine then
                    // stops itself.
                    if (MessageBoxWindow.Instance == null || !MessageBoxWindow.Instance.gameObject.activeSelf)
                    {
                        UIManager.OpenUIWindow("MessageBoxWindow", (UI, objs) =>
                        {
                            MessageBoxWindow.ShowMessagePage(GameManager.Instance.GetLanguageByString("Notice_10024"), delegate(object[] args)
                            {
                                Application.Quit();
                            }, "", delegate(object[] args)
                            {
                                Application.Quit();
                            }, "", false, false, false, null, null);
                        });
                    }

                    StopCoroutine("Timekeeping");
                }
            }

            // Work above runs at the start of a tick and work below at its end, after the shared
            // GameManager wait.
            yield return GameManager.Instance.delay;
            // The land banner counts down regardless of Begin, so it still hides while a guide
            // step has paused the game.
            landShowTime--;
            if (landShowTime <= 0)
            {
                GetGameObject("LandImage").SetActive(false);
            }

            if (GameManager.Instance.Begin)
            {
                // The season cue plays only during PolarNight; in other seasons the counter is not
                // reloaded at zero.
                seasonAudioIntervalTime--;
                if (seasonAudioIntervalTime == 0)
                {
                    if (GameManager.Instance.PlayerData.CurrSeason == Season.PolarNight)
                    {
                        SoundTableGenerate soundData = DataGenerateManager<SoundTableGenerate>.GetData("Sou20101");
                        seasonAudioIntervalTime = soundData.m_cd;
                        AudioPlayManager.PlaySFX2D(soundData.m_Resource, 1);
                    }
                }

                hungerAudioIntervalTime--;
                if (hungerAudioIntervalTime == 0)
                {
                    // The hunger cue needs the hunger ratio to be at most 0.35, and the weakness
                    // cue below needs the same ratio for immunity.
                    if (GameManager.Instance.PlayerData.HungerValue / GameManager.Instance.PlayerData.MaxHungerValue <=
                        0.35f)
                    {
                        SoundTableGenerate soundData = DataGenerateManager<SoundTableGenerate>.GetData("Sou20405");
                        hungerAudioIntervalTime = soundData.m_cd;
                        AudioPlayManager.PlaySFX2D(soundData.m_Resource, 1);
                    }
                }

                weakAudioIntervalTime--;
                if (weakAudioIntervalTime == 0)
                {
                    if (GameManager.Instance.PlayerData.Immunity / GameManager.Instance.PlayerData.MaxImmunity <=
                        0.35f)
                    {
                        SoundTableGenerate soundData = DataGenerateManager<SoundTableGenerate>.GetData("Sou20406");
                        weakAudioIntervalTime = soundData.m_cd;
                        AudioPlayManager.PlaySFX2D(soundData.m_Resource, 1);
                    }
                }

                // On every eighth tick: if hunger is above zero it drops by one while either guide
                // value is set; at zero, HP drops by one once the saved maximum day is above zero,
                // and RefreshHP is dispatched with DiedCause.Hunger so RefreshHp flashes the
                // outline and can record the cause.
                hungertime++;
                if (hungertime == 8)
                {
                    hungertime = 0;
                    if (GameManager.Instance.PlayerData.HungerValue > 0)
                    {
                        if (GameManager.Instance.Begin &&
                            (GameManager.Instance.ArchiveNameData.GetGuideValue(GameManager.Instance.ArchiveName) ||
                             GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(
                                 GameManager.Instance.ArchiveName)))
                        {
                            GameManager.Instance.PlayerData.HungerValue -= 1; //饥饿度减少
                        }
                    }
                    else
                    {
                        if (GameManager.Instance.Begin &&
                            PlayerPrefs.GetInt(GameManager.Instance.ArchiveName) > 0)
                        {
                            GameManager.Instance.PlayerData.HP -= 1;
                            GameManager.Instance.PlayerData.HungerValue = 0; //饥饿度为0对血量造成影响
                        }

                        GlobalEvent.DispatchEvent(UIEventType.RefreshHP, DiedCause.Hunger);
                    }
                }

                // Immunity works like hunger on its own eight-tick counter, but at zero the HP
                // loss and the RefreshHP dispatch with DiedCause.CaseFatality happen only while HP
                // is above zero.
                Immunitytime++;
                if (Immunitytime == 8)
                {
                    Immunitytime = 0;
                    if (GameManager.Instance.PlayerData.Immunity > 0)
                    {
                        if (GameManager.Instance.ArchiveNameData.GetGuideValue(GameManager.Instance.ArchiveName) || GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
                        {
                            GameManager.Instance.PlayerData.Immunity -= 1; //免疫力减少
                        }
                    }
                    else
                    {
                        if (GameManager.Instance.PlayerData.HP > 0)
                        {
                            if (GameManager.Instance.Begin &&
                                PlayerPrefs.GetInt(GameManager.Instance.ArchiveName) > 0)
                            {
                                GameManager.Instance.PlayerData.HP -= 1;
                            }

                            GlobalEvent.DispatchEvent(UIEventType.RefreshHP, DiedCause.CaseFatality);
                        }
                    }
                }

                //更新Buff状态
                if (GameManager.Instance.player.buffList != null && GameManager.Instance.player.buffList.Count > 0)
                {
                    for (int i = 0; i < GameManager.Instance.player.buffList.Count; i++)
                    {
                        buff buff = GameManager.Instance.player.buffList[i];
                        buff.buffTime -= 1;
                        buff.deltaTime -= 1;
                        if (buff.spaceTime != -1)
                        {
                            if (buff.deltaTime <= 0)
                            {
                                GameManager.Instance.BackpackData.AddPerproty(buff.perprotyType[0].ToString(),
                                    buff.isnegativeBuff ? -buff.effectParam[0] : buff.effectParam[0]);
                                buff.deltaTime = buff.spaceTime;
                            }
                        }

                        if (buff.buffTime <= 0)
                        {
                            GameManager.Instance.BackpackData.RemoveBuff(buff);
                        }
                    }
                }

                // The current food buff follows the same timing but also redraws its icon and
                // remaining time each tick; when it expires RefreshBuff is dispatched with 0 and
                // the icon is hidden.
                if (GameManager.Instance.player.curBuff != null)
                {
                    buff buff = GameManager.Instance.player.curBuff;
                    buff.buffTime -= 1;
                    buff.deltaTime -= 1;
                    ShowFoodBuffIcon();
                    if (buff.spaceTime != -1)
                    {
                        if (buff.deltaTime <= 0)
                        {
                            GameManager.Instance.BackpackData.AddPerproty(buff.perprotyType[0].ToString(),
                                buff.isnegativeBuff ? -buff.effectParam[0] : buff.effectParam[0]);
                            buff.deltaTime = buff.spaceTime;
                        }
                    }

                    if (buff.buffTime <= 0)
                    {
                        GlobalEvent.DispatchEvent(UIEventType.RefreshBuff, 0);
                        HideFoodBuffIcon();
                    }
                }

                // Box item timers count down by one per tick and stop at zero.
                if (GameManager.Instance.boxData != null)
                {
                    if (GameManager.Instance.boxData.BoxItems.Count > 0)
                    {
                        for (int i = 0; i < GameManager.Instance.boxData.BoxItems.Count; i++)
                        {
                            if (GameManager.Instance.boxData.BoxItems[i].time > 0)
                            {
                                GameManager.Instance.boxData.BoxItems[i].time -= 1;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 初始化事件
    /// </summary>
    private void InitEvent()
    {
        // Click handlers are registered by object name; the handler on the isChristmas button is
        // added only when that flag is set, and RemoveOnClick mirrors that condition.
        AddOnClickListener("GM", OnGMClick);
        AddOnClickListener("HelpBtn", OnHelpClick);
        AddOnClickListener("ZiYuan", OnZiYuanClick);
        AddOnClickListener("GongNeng", OnGongNengClick);
        AddOnClickListener("Plant", OnPlantClick);
        AddOnClickListener("MapBtn", OnMapClick);
        AddOnClickListener("ManualBtn", OnManualClick);
        AddOnClickListener("NPCBuffIcon", OnNPCBuffIconClick);
        AddOnClickListener("FoodBuffIcon", OnFoodBuffIconClick);
        AddOnClickListener("LightBtn", OnLightClick);
        AddOnClickListener("ADLightBtn", OnADLightBtnClick);
        AddOnClickListener("TechnologyBtn", OnTechnologyClick);
        AddOnClickListener("BackpackBtn", OnBackpackClick);
        AddOnClickListener("BuildBtn", OnBuildClick);
        AddOnClickListener("Warehouse", OnWarehouseClick);
        AddOnClickListener("FriendBtn", OnFriendBtnClick);
        AddOnClickListener("QuitBtn", OnQuitBtnClick);
        AddOnClickListener("Top", OnTopClick);
        AddOnClickListener("ShopBtn", OnShopClick);
        AddOnClickListener("CarrierBtn", OnCarrierClick);
        AddOnClickListener("CloseNPCBuffTips", OnClickCloseNPCBuffTips);
        AddOnClickListener("AdVideoAwardBtn", OnAdVideoAwardClick);
        AddOnClickListener("GetHomeBtn", OnGetHomeBtnClick);
        AddOnClickListener("ChangeNameBtn", OnChangeNameBtnClick);
        AddOnClickListener("ClosePlayerInfoBtn", OnClosePlayerInfoBtnClick);
        AddOnClickListener("ClosePropertyBtn", OnClosePropertyBtnClick);
        AddOnClickListener("Property", OnClosePropertyBtnClick);
        AddOnClickListener("DeathBtn", OnDeathBtnClick);
        if (GameManager.Instance.isChristmas)
        {
            AddOnClickListener("ChristmasBtn", OnChristmasClick);
        }

        // GlobalEvent subscriptions; RemoveEvent removes each of them again when the HUD is
        // disabled or closing.
        GlobalEvent.AddEvent(GuideWindowName.MainUiWindow, GuideMainUi);
        GlobalEvent.AddEvent(UIEventType.ShowHPWarning, ShowHPWarning);
        GlobalEvent.AddEvent(UIEventType.HideHPWarning, HideHPWarning);
        GlobalEvent.AddEvent(UIEventType.BlinkWarehous, BlinkWarehous);
        GlobalEvent.AddEvent(UIEventType.CloseMapBtn, CloseMapBtn);
        GlobalEvent.AddEvent(UIEventType.RefreshLand, RefreshLand);
        GlobalEvent.AddEvent(UIEventType.CloseTechnology, CloseTechnologyBtn);
        GlobalEvent.AddEvent(UIEventType.CloseBackpack, CloseBackpackBtn);
        GlobalEvent.AddEvent(UIEventType.HideBuildScrollView, HideBuildScrollView);
        GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI);
        GlobalEvent.AddEvent(UIEventType.RefreshHP, RefreshHp);
        GlobalEvent.AddEvent(UIEventType.RefreshATK, RefreshATK);
        GlobalEvent.AddEvent(UIEventType.RefreshDEF, RefreshDEF);
        GlobalEvent.AddEvent(UIEventType.RefreshImmunity, RefreshImmunity);
        GlobalEvent.AddEvent(UIEventType.RefreshHungerValue, RefreshHunger);
        GlobalEvent.AddEvent(UIEventType.RefreshCommandValue, RefreshCommand);
        GlobalEvent.AddEvent(UIEventType.RefreshDay, RefreshDay);
        GlobalEvent.AddEvent(UIEventType.RefreshDayState, RefreshDayState);
        GlobalEvent.AddEvent(UIEventType.RefreshO2, RefreshO2);
        GlobalEvent.AddEvent(UIEventType.RefreshCurO2, RefreshCurO2);
        GlobalEvent.AddEvent(UIEventType.RefreshPlayerPerproty, RefreshPlayerPerproty);
        GlobalEvent.AddEvent(UIEventType.RefreshPlayerLight, RefreshPlayerLight);

        GlobalEvent.AddEvent(UIEventType.RefreshBackpackDot, ShowBackpackDot);

        GlobalEvent.AddEvent(UIEventType.RefreshPeople, RefreshPeople);
        GlobalEvent.AddEvent(UIEventType.RefreshCampNPCCount, RefreshCampNPCCount);
        GlobalEvent.AddEvent(UIEventType.RefreshIsCreateNPC, RefreshIsCreateNPC);
        GlobalEvent.AddEvent(UIEventType.RefreshIsCreateNative, RefreshIsCreateNative);
        GlobalEvent.AddEvent(UIEventType.RefreshCollectionTips, RefreshCollectionTips);

        GlobalEvent.AddEvent(UIEventType.RefreshNPCTime, RefreshNPCTime);
        GlobalEvent.AddEvent(UIEventType.RefreshGuideScrollView, RefreshGuideScrollView);
        GlobalEvent.AddEvent(UIEventType.RefreshGold, RefreshGold);
        GlobalEvent.AddEvent(UIEventType.RefreshDiamond, RefreshDiamond);
        GlobalEvent.AddEvent(UIEventType.RefreshSpecialMoney, RefreshSpecialMoney);
        GlobalEvent.AddEvent(UIEventType.AdRevive, AdRevive);
        GlobalEvent.AddEvent(UIEventType.OpenCarrierBackpack, OpenCarrierBackpack);
        GlobalEvent.AddEvent(UIEventType.RefreshTillGuideStep, RefreshTillGuideStep);
        
        // One pass over the refresh handlers so the HUD shows current data. Handlers read
        // args.Length to tell a plain refresh from an event with data.
        RefreshHp();
        RefreshATK();
        RefreshDEF();
        RefreshImmunity();
        RefreshHunger();
        RefreshCommand();
        RefreshDay();
        // Passing false gives RefreshDayState one argument, so the lights are set at once instead
        // of tweened and the land banner shows; Convert.ToInt32(false) is 0, so no rubbish is
        // spawned.
        RefreshDayState(false);
        RefreshPlayerLight();
        RefreshO2();
        RefreshPlayerPerproty();
        RefreshCurO2();
        RefreshNPCTime();
        RefreshPeople();
        RefreshGold();
        RefreshDiamond();
        RefreshSpecialMoney();
        BlinkWarehous();
        ShowBackpackDot();
        RefreshTillGuideStep();
        // Runs after RefreshDay because it reads the day field that RefreshDay just computed.
        RefreshRubbish();
    }

    private void OnDeathBtnClick(InputUIOnClickEvent inputEvent)
    {
        UIManager.OpenUIWindow<DeathWindow>();
    }

    /// <summary>
    /// Closes this window and destroys it in the close callback, after the close has run.
    /// </summary>
    private void CloseGameUI(object[] args)
    {
        UIManager.CloseUIWindow<MainUiWindow>(true, delegate(UIWindowBase UI, object[] objs)
        {
            UIManager.DestroyUI(this);
        });
    }

    private void OnQuitBtnClick(InputUIOnClickEvent inputEvent)
    {
        UIManager.OpenUIWindow<QuitWindow>();
    }

    /// <summary>
    /// Also clears isCanOpen so the next HP press opens the panel instead of toggling it shut.
    /// </summary>
    private void OnClosePlayerInfoBtnClick(InputUIOnClickEvent inputEvent)
    {
        isCanOpen = false;
        GetGameObject("PlayerInfo").SetActive(false);
    }

    private void OnClickCloseNPCBuffTips(InputUIOnClickEvent inputEvent)
    {
        GetGameObject("NPCBuffTips").SetActive(false);
    }

    private void OnClosePropertyBtnClick(InputUIOnClickEvent inputEvent)
    {
        GetGameObject("Property").SetActive(false);
    }

    /// <summary>
    /// Clears the NPC spawn guard so the next RefreshNPCTime or RefreshNpc may spawn the NPC again.
    /// </summary>
    private void RefreshIsCreateNPC(params object[] args)
    {
        isCreateNPC = false;
    }

    /// <summary>
    /// Clears the native spawn guard so the next qualifying RefreshDay may spawn natives again.
    /// </summary>
    private void RefreshIsCreateNative(params object[] args)
    {
        isCreateNatives = false;
    }

    /// <summary>
    /// Undoes the GlobalEvent subscriptions made by InitEvent and stops Timekeeping. Called from
    /// OnDisable and ExitAnim, so no event reaches a hidden or closing HUD.
    /// </summary>
    public void RemoveEvent()
    {
        GlobalEvent.RemoveEvent(GuideWindowName.MainUiWindow, GuideMainUi);
        GlobalEvent.RemoveEvent(UIEventType.RefreshHP, RefreshHp);
        GlobalEvent.RemoveEvent(UIEventType.ShowHPWarning, ShowHPWarning);
        GlobalEvent.RemoveEvent(UIEventType.HideHPWarning, HideHPWarning);
        GlobalEvent.RemoveEvent(UIEventType.CloseMapBtn, CloseMapBtn);
        GlobalEvent.RemoveEvent(UIEventType.CloseTechnology, CloseTechnologyBtn);
        GlobalEvent.RemoveEvent(UIEventType.CloseBackpack, CloseBackpackBtn);
        GlobalEvent.RemoveEvent(UIEventType.HideBuildScrollView, HideBuildScrollView);
        GlobalEvent.RemoveEvent(UIEventType.BlinkWarehous, BlinkWarehous);
        GlobalEvent.RemoveEvent(UIEventType.RefreshNPCTime, RefreshNPCTime);
        GlobalEvent.RemoveEvent(UIEventType.RefreshLand, RefreshLand);
        GlobalEvent.RemoveEvent(UIEventType.RefreshATK, RefreshATK);
        GlobalEvent.RemoveEvent(UIEventType.RefreshDEF, RefreshDEF);
        GlobalEvent.RemoveEvent(UIEventType.RefreshImmunity, RefreshImmunity);
        GlobalEvent.RemoveEvent(UIEventType.RefreshHungerValue, RefreshHunger);
        GlobalEvent.RemoveEvent(UIEventType.RefreshCommandValue, RefreshCommand);
        GlobalEvent.RemoveEvent(UIEventType.RefreshDay, RefreshDay);
        GlobalEvent.RemoveEvent(UIEventType.RefreshPlayerLight, RefreshPlayerLight);
        GlobalEvent.RemoveEvent(UIEventType.RefreshDayState, RefreshDayState);
        GlobalEvent.RemoveEvent(UIEventType.RefreshPlayerPerproty, RefreshPlayerPerproty);
        GlobalEvent.RemoveEvent(UIEventType.RefreshO2, RefreshO2);
        GlobalEvent.RemoveEvent(UIEventType.RefreshBackpackDot, ShowBackpackDot);
        GlobalEvent.RemoveEvent(UIEventType.RefreshCurO2, RefreshCurO2);
        GlobalEvent.RemoveEvent(UIEventType.RefreshCollectionTips, RefreshCollectionTips);
        GlobalEvent.RemoveEvent(UIEventType.RefreshPeople, RefreshPeople);
        GlobalEvent.RemoveEvent(UIEventType.RefreshCampNPCCount, RefreshCampNPCCount);
        GlobalEvent.RemoveEvent(UIEventType.RefreshIsCreateNPC, RefreshIsCreateNPC);
        GlobalEvent.RemoveEvent(UIEventType.RefreshIsCreateNative, RefreshIsCreateNative);
        GlobalEvent.RemoveEvent(UIEventType.RefreshGold, RefreshGold);
        GlobalEvent.RemoveEvent(UIEventType.RefreshDiamond, RefreshDiamond);
        GlobalEvent.RemoveEvent(UIEventType.RefreshSpecialMoney, RefreshSpecialMoney);
        GlobalEvent.RemoveEvent(UIEventType.AdRevive, AdRevive);
        GlobalEvent.RemoveEvent(UIEventType.OpenCarrierBackpack, OpenCarrierBackpack);
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        GlobalEvent.RemoveEvent(UIEventType.RefreshGuideScrollView, RefreshGuideScrollView);
        GlobalEvent.RemoveEvent(UIEventType.RefreshTillGuideStep, RefreshTillGuideStep);
        StopCoroutine("Timekeeping");
    }

    /// <summary>
    /// Removes click listeners registered in InitEvent; the listener on the isChristmas button is
    /// removed only under the same flag that added it.
    /// </summary>
    public void RemoveOnClick()
    {
        RemoveOnClickListener("GM", OnGMClick);
        RemoveOnClickListener("HelpBtn", OnHelpClick);
        RemoveOnClickListener("ZiYuan", OnZiYuanClick);
        RemoveOnClickListener("GongNeng", OnGongNengClick);
        RemoveOnClickListener("MapBtn", OnMapClick);
        RemoveOnClickListener("ManualBtn", OnManualClick);
        RemoveOnClickListener("NPCBuffIcon", OnNPCBuffIconClick);
        RemoveOnClickListener("FoodBuffIcon", OnFoodBuffIconClick);
        RemoveOnClickListener("LightBtn", OnLightClick);
        RemoveOnClickListener("ADLightBtn", OnADLightBtnClick);
        RemoveOnClickListener("TechnologyBtn", OnTechnologyClick);
        RemoveOnClickListener("BackpackBtn", OnBackpackClick);
        RemoveOnClickListener("BuildBtn", OnBuildClick);
        RemoveOnClickListener("Warehouse", OnWarehouseClick);
        RemoveOnClickListener("Quit", OnFriendBtnClick);
        RemoveOnClickListener("Top", OnTopClick);
        RemoveOnClickListener("ShopBtn", OnShopClick);
        RemoveOnClickListener("AdVideoAwardBtn", OnAdVideoAwardClick);
        RemoveOnClickListener("CarrierBtn", OnCarrierClick);
        RemoveOnClickListener("GetHomeBtn", OnGetHomeBtnClick);
        RemoveOnClickListener("ChangeNameBtn", OnChangeNameBtnClick);
        RemoveOnClickListener("ClosePlayerInfoBtn", OnClosePlayerInfoBtnClick);
        if (GameManager.Instance.isChristmas)
        {
            RemoveOnClickListener("ChristmasBtn", OnChristmasClick);
        }
    }

    /// <summary>
    /// Like most buttons here, this does nothing while GameManager.Instance.CurrBuild is set, so no
    /// window opens in the middle of placing a building.
    /// </summary>
    private void OnGMClick(InputUIOnClickEvent inputEvent)
    {
        if (GameManager.Instance.CurrBuild)
        {
            return;
        }

        GameManager.Instance.ClickButtonSFX();
        UIManager.OpenUIWindow<GMWindow>();
    }

    private void OnHelpClick(InputUIOnClickEvent inputEvent)
    {
        if (GameManager.Instance.CurrBuild)
        {
            return;
        }

        GameManager.Instance.ClickButtonSFX();
        UIManager.OpenUIWindow<HelpWindow>();
    }

    private void OnShopClick(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.ClickButtonSFX();
        UIManager.OpenUIWindow<ShopWindow>();
    }

    private void OnChristmasClick(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.ClickButtonSFX();
        UIManager.OpenUIWindow<ChristmasWindow>();
    }

    /// <summary>
    /// Toggles the carrier panel, refreshes its rows and closes the build list so the two panels
    /// are not open together.
    /// </summary>
    private void OnCarrierClick(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.ClickButtonSFX();
        isOpenCarrier = !isOpenCarrier;
        GetGameObject("CarrierView").gameObject.SetActive(isOpenCarrier);
        InitCarrierItem();
        HideBuildScrollView();
    }

    /// <summary>
    /// Fills one pooled row per carrier entry in dictionary order, creating a row only when the
    /// pool has fewer than curIndex + 1 rows. Rows beyond the entry count are left as they are;
    /// HideCarrierItem deactivates the whole pool.
    /// </summary>
    private void InitCarrierItem()
    {
        int curIndex = 0;
        foreach (KeyValuePair<string, bool> keyValuePair in GameManager.Instance.carrierData.GetDic())
        {
            if (curIndex + 1 > carriers.Count)
            {
                GameObject createItem =
                    GameObjectManager.CreateGameObject(GetGameObject("CarrierItem"),
                        GetGameObject("CarrierContent"));
                createItem.GetComponent<RectTransform>().localScale = Vector3.one;
                CarrierItem temp = createItem.GetComponent<CarrierItem>();
                temp.InitData(keyValuePair.Key, keyValuePair.Value);
                carriers.Add(temp);
            }
            else
            {
                carriers[curIndex].gameObject.SetActive(true);
                carriers[curIndex].InitData(keyValuePair.Key, keyValuePair.Value);
            }

            curIndex++;
        }
    }

    private void HideCarrierItem()
    {
        for (int i = 0; i < carriers.Count; i++)
        {
            carriers[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows a notice instead when PlayerData.IsAlive is false. Otherwise the video window opens
    /// only when the death record has gold to recover, and a message box opens when it has none and
    /// no box is already shown.
    /// </summary>
    private void OnAdVideoAwardClick(InputUIOnClickEvent inputEvent)
    {
        if (!GameManager.Instance.PlayerData.IsAlive)
        {
            GUIData.AddNotifyData_Attr(GameManager.Instance.GetLanguageByString("Notice_10010"), 3);
            return;
        }

        if (GameManager.Instance.DeathRecordData.GoldNum > 0)
        {
            GameManager.Instance.ClickButtonSFX();
            UIManager.OpenUIWindow<VideoWindow>();
        }
        else
        {
            if (MessageBoxWindow.Instance == null || !MessageBoxWindow.Instance.gameObject.activeSelf)
            {
                UIManager.OpenUIWindow("MessageBoxWindow", (UI, objs) =>
                {
                    MessageBoxWindow.ShowMessagePage(GameManager.Instance.GetLanguageByString("MessageBox_10010"),
                        null, "", null, "");
                });
            }
        }
    }

    /// <summary>
    /// Switches to build tab 1. It does nothing while tab clicks are locked or the tab is already
    /// selected, so repeated taps do not rebuild the list. GuideMainUi calls it with null, which
    /// works because the event is not read.
    /// </summary>
    private void OnZiYuanClick(InputUIOnClickEvent inputEvent)
    {
        if (!isBuildTypeClick)
        {
            return;
        }

        if (BuildType == 1)
        {
            return;
        }

        BuildType = 1;
        GetImage("ZiYuan").sprite = BuildAtlas.GetSprite("BQzy2");
        GetImage("GongNeng").sprite = BuildAtlas.GetSprite("BQan2");
        ShowTillImage(false);
        InitBuildItem();
    }

    /// <summary>
    /// Planting tab. With the planting function on and the saved maximum day at least
    /// plantingOpenTime, guide steps 2 and 5 only advance the step, and any other state switches to
    /// tab 3 and rebuilds the list. Below that day a notice with the open day is shown, yet the
    /// list is still switched to tab 3.
    /// </summary>
    private void OnPlantClick(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.ClickButtonSFX();
        if (GameManager.Instance.isStartTillFunction)
        {
            if (PlayerPrefs.GetInt(GameManager.Instance.ArchiveName) >= plantingOpenTime)
            {
                GetGameObject("PlantGuide").SetActive(false);
                if (GameManager.Instance.PlayerData.isStartTillGuide &&
                    !GameManager.Instance.PlayerData.isCompleteTillGuide)
                {
                    if (GameManager.Instance.PlayerData.TillGuideStep == 2 ||
                        GameManager.Instance.PlayerData.TillGuideStep == 5)
                    {
                        GameManager.Instance.PlayerData.TillGuideStep++;
                    }
                    else
                    {
                        BuildType = 3;
                        InitTillItem();
                    }
                }
                else
                {
                    BuildType = 3;
                    InitTillItem();
                }
            }
            else
            {
                GUIData.AddNotifyData_Attr(
                    string.Format(GameManager.Instance.GetLanguageByString("Notice_10024"), plantingOpenTime), 3);
                BuildType = 3;
                InitTillItem();
            }

            // Runs for every branch above while the planting function is on, so the tab sprites
            // follow each press.
            ShowTillImage(true);
        }
    }
    
    /// <summary>
    /// Typewriter notice: appends one character every 0.2 seconds, holds for 1 second, clears the
    /// text and reloads textPlaybackIntervalTime from Con0064, which restarts the repeat countdown
    /// in Timekeeping. A 10-character notice takes about 3 seconds.
    /// </summary>
    private IEnumerator PlayTitles(string str)
    {
        for (int i = 0; i < str.Length; i++)
        {
            GetText("RubbishTips").text += str[i];
            yield return new WaitForSeconds(0.2f);
        }

        yield return new WaitForSeconds(1f);
        GetText("RubbishTips").text = "";
        textPlaybackIntervalTime = int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0064").m_Note);
        StopCoroutine(PlayTitles(null));
    }

    /// <summary>
    /// Shows the excavation bar and tweens its fill from 0 to 1 through SetAmount. The reward is
    /// handed out in the completion callback only if the panel is still active, so hiding it first
    /// cancels the reward.
    /// </summary>
    public void ShowExcavationProgress()
    {
        GetGameObject("ExcavationProgress").SetActive(true);
        GetText("Percent").text = GameManager.Instance.GetLanguageByString("Notice_10028");
        AnimSystem.CustomMethodToFloat(SetAmount, 0, 1, 2, 0, InterpType.Default, false, RepeatType.Once, -1,
            (obj) =>
            {
                if (GetGameObject("ExcavationProgress").activeSelf)
                {
                    GetGameObject("ExcavationProgress").SetActive(false);
                    // During the planting guide the guide rubbish is destroyed and a fixed item is
                    // dropped at its position; the transform can still be read after Destroy
                    // because Unity destroys objects at the end of the frame.
                    if (GameManager.Instance.PlayerData.isStartTillGuide &&
                        !GameManager.Instance.PlayerData.isCompleteTillGuide)
                    {
                        Destroy(GameManager.Instance.rubbishObj);
                        GameManager.Instance.CreateItem("Amg130001",
                            Utils.GetItemPos(GameManager.Instance.rubbishObj.transform.position));
                        UIManager.CloseUIWindow<HintBuildWindow>();
                    }
                    else
                    {
                        // Random.Range with integer bounds excludes the upper bound, so the id
                        // suffix is a digit from 1 to 6.
                        string goodsId = $"Dro31000{UnityEngine.Random.Range(1, 7)}";
                        GameManager.Instance.BackpackData.DropByID(goodsId);
                        GameManager.Instance.PlayerData.CurCollectRubbishCount++;
                        // Rubbish is removed after CollectRubbishCount digs; the counter resets
                        // and the removal notice starts with the same repeat setup Timekeeping
                        // uses when time runs out.
                        if (GameManager.Instance.PlayerData.CurCollectRubbishCount ==
                            GameManager.Instance.PlayerData.CollectRubbishCount)
                        {
                            Destroy(GameManager.Instance.rubbishObj);
                            GameManager.Instance.PlayerData.CurCollectRubbishCount = 0;
                            if (JoystickWindow.Instance != null)
                            {
                                JoystickWindow.Instance.RubbishDir.gameObject.SetActive(false);
                            }

                            textStoppedPlayNum = int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0065").m_Note);
                            textStoppedPlayNum--;
                            StartCoroutine(PlayTitles(GameManager.Instance.GetLanguageByString("Notice_10027")));
                        }
                    }
                }
            });
    }

    /// <summary>
    /// Tween callback that writes the current value into the progress image fill.
    /// </summary>
    public void SetAmount(float var)
    {
        GetImage("ProgressBar").fillAmount = var;
    }

    /// <summary>
    /// isClick chooses between the two Plant sprite pairs and, when true, also sets both build tabs
    /// to the BQzy1 and BQan2 sprites. Each pair has one sprite for a completed planting guide and
    /// one for an unfinished one.
    /// </summary>
    private void ShowTillImage(bool isClick)
    {
        if (isClick)
        {
            if (GameManager.Instance.PlayerData.isCompleteTillGuide)
            {
                GetImage("Plant").sprite = BuildAtlas.GetSprite("ground02");
            }
            else
            {
                GetImage("Plant").sprite = BuildAtlas.GetSprite("ground04");
            }

            GetImage("ZiYuan").sprite = BuildAtlas.GetSprite("BQzy1");
            GetImage("GongNeng").sprite = BuildAtlas.GetSprite("BQan2");
        }
        else
        {
            if (GameManager.Instance.PlayerData.isCompleteTillGuide)
            {
                GetImage("Plant").sprite = BuildAtlas.GetSprite("ground01");
            }
            else
            {
                GetImage("Plant").sprite = BuildAtlas.GetSprite("ground03");
            }
        }
    }

    /// <summary>
    /// Builds the planting list in the shared Content object. It works like InitBuildItem but
    /// activates every planting icon without a tab filter or sibling ordering and keeps its icons
    /// in GameManager.Instance.TillList.
    /// </summary>
    public void InitTillItem()
    {
        buildTillNum = 0;
        foreach (Transform tran in GetRectTransform("Content"))
        {
            //隐藏在制造器内创建的对象
            tran.gameObject.SetActive(false);
        }

        // First run seeds TillData from every till table row not already stored, with a current
        // count of zero and its Sort value used for both sort fields; later runs pass each stored
        // entry back through SetValue.
        if (GameManager.Instance.TillData.TillListDic.Count ==
            0) //读取已经解锁的集合 如果解锁集合为0则初始化  只执行一次
        {
            foreach (var x in DataGenerateManager<TillTableGenerate>.GetAllData())
            {
                if (!GameManager.Instance.TillData.TillListDic.ContainsKey(x.Value.m_key))
                {
                    GameManager.Instance.TillData.SetValue(new FBuildListData()
                    {
                        BuildID = x.Value.m_key,
                        Sort = x.Value.m_Sort,
                        CurNumber = 0,
                        MaxNumber = x.Value.m_MaxNumber,
                        BuildSort = x.Value.m_Sort
                    });
                }
            }
        }
        else
        {
            for (int i = 0; i < GameManager.Instance.TillData.TillListDic.Count; i++)
            {
                GameManager.Instance.TillData.SetValue(GameManager.Instance.TillData.TillListDic.ElementAt(i).Value);
            }
        }

        // Planting icons are created once, from the same BuildIconInfo prefab as building icons,
        // then each cloned from the previous one and named by id.
        if (GameManager.Instance.TillList.Count == 0)
        {
            tillOriginal = null;
            foreach (string buildid in GameManager.Instance.TillData.TillListDic.Keys)
            {
                if (!tillOriginal)
                {
                    tillOriginal = GameObjectManager.CreateGameObject("BuildIconInfo", GetGameObject("Content"));
                }
                else
                {
                    tillOriginal = GameObject.Instantiate(tillOriginal, GetRectTransform("Content"));
                }

                tillOriginal.name = buildid;
                tillOriginal.GetComponent<RectTransform>().localScale = Vector3.one;
                tillOriginal.SetActive(false);
                BuildIconDrag buildIconInfo = tillOriginal.GetComponent<BuildIconDrag>();
                GameManager.Instance.TillList.Add(buildid, buildIconInfo);
            }
        }

        foreach (FBuildListData data in GameManager.Instance.TillData.TillListDic.Values)
        {
            TillTableGenerate buildTable = DataGenerateManager<TillTableGenerate>.GetData(data.BuildID);
            GameManager.Instance.TillList[data.BuildID].InitIconInfo(buildTable,
                BuildAtlas.GetSprite(buildTable.m_IconImg), GetScrollRect("ScrollView"), GrayMat,
                this);
            GameManager.Instance.TillList[data.BuildID].SetCurBuildNumber(data.CurNumber);
            GameManager.Instance.TillList[data.BuildID].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Switches to build tab 2, the same way OnZiYuanClick switches to tab 1.
    /// </summary>
    private void OnGongNengClick(InputUIOnClickEvent inputEvent)
    {
        if (!isBuildTypeClick)
        {
            return;
        }

        if (BuildType == 2)
        {
            return;
        }

        BuildType = 2;
        GetImage("ZiYuan").sprite = BuildAtlas.GetSprite("BQzy1");
        GetImage("GongNeng").sprite = BuildAtlas.GetSprite("BQan1");
        ShowTillImage(false);
        InitBuildItem();
    }

    /// <summary>
    /// The warehouse opens only when PlayerData.InO2Range is above zero or the player is within 10
    /// units of the world origin; otherwise a warning window shows the MainUi_10001 text.
    /// </summary>
    private void OnWarehouseClick(InputUIOnClickEvent e)
    {
        if (GameManager.Instance.CurrBuild)
        {
            return;
        }

        GameManager.Instance.ClickButtonSFX();

        if (GameManager.Instance.PlayerData.InO2Range > 0 ||
            GameManager.Instance.player.transform.position.magnitude < 10)
        {
            UIManager.OpenUIWindow<WarehouseWindow>();
            // Completes guide step Task00611 by hiding its tip and pointer and advancing the
            // guide.
            if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
            {
                fGuide = GameManager.Instance.GuideData.Task;
                if (fGuide != null && fGuide.CurGuideID == "Task00611")
                {
                    TipsText.transform.localScale = Vector3.zero;
                    GetRectTransform("Warehouse").Find("Guide").gameObject.SetActive(false);
                    NextGuide(fGuide);
                }
            }
        }
        else
        {
            UIManager.OpenUIWindow("WarningWindow", ((UI, objs) =>
            {
                WarningWindow window = UI as WarningWindow;
                if (window)
                {
                    window.Content.text = GameManager.Instance.GetLanguageByString("MainUi_10001");
                }
            }));
        }
    }

    /// <summary>
    /// Shows the tip for the current season for the hold time in delay. Stopping ShowTopTips by
    /// name before restarting it means repeated taps restart the timer instead of letting an older
    /// run hide the new tip early.
    /// </summary>
    private void OnTopClick(InputUIOnClickEvent e)
    {
        if (GameManager.Instance.CurrBuild)
        {
            return;
        }

        if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
        {
            fGuide = GameManager.Instance.GuideData.Task;
            if (fGuide != null && fGuide.CurGuideID == "Task00511")
            {
                GetRectTransform("Top").Find("Guide").gameObject.SetActive(false);
                NextGuide(fGuide);
            }
        }

        string str = "";
        if (GameManager.Instance.PlayerData.CurrSeason == Season.PolarNight)
        {
            str = GameManager.Instance.GetLanguageByString("MainUi_10005"); //极夜
        }
        else if (GameManager.Instance.PlayerData.CurrSeason == Season.PolarDay)
        {
            str = GameManager.Instance.GetLanguageByString("MainUi_10004"); //极昼
        }
        else if (GameManager.Instance.PlayerData.CurrSeason == Season.RainySeason)
        {
            str = GameManager.Instance.GetLanguageByString("MainUi_10003"); //黑雨
        }
        else
        {
            str = GameManager.Instance.GetLanguageByString("MainUi_10002"); //平常
        }

        GetRectTransform("Top").Find("TopTips/PropertyBG/Text").GetComponent<Text>().text = str;
        GetRectTransform("Top").Find("TopTips").gameObject.SetActive(true);
        StopCoroutine("ShowTopTips");
        StartCoroutine("ShowTopTips");
    }

    /// <summary>
    /// Hides the season tip and also turns off the HP outline flash started by RefreshHp, since
    /// both share this timer.
    /// </summary>
    private IEnumerator ShowTopTips()
    {
        yield return delay;
        GetRectTransform("Top").Find("TopTips").gameObject.SetActive(false);
        GetImage("HPOutline").color = Color.black;
        GetGameObject("HPOutline").GetComponent<Animator>().enabled = false;
        StopCoroutine("ShowTopTips");
    }

    /// <summary>
    /// Sends a server message with actionId 10031 through WebworkManager.
    /// </summary>
    private void OnFriendBtnClick(InputUIOnClickEvent e)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic["actionId"] = "10031";
        WebworkManager.GetInstance().SendMsg(dic);
    }

    /// <summary>
    /// A notice is shown instead when PlayerData.IsAlive is false.
    /// </summary>
    private void OnChangeNameBtnClick(InputUIOnClickEvent inputEvent)
    {
        if (!GameManager.Instance.PlayerData.IsAlive)
        {
            GUIData.AddNotifyData_Attr(GameManager.Instance.GetLanguageByString("Notice_10010"), 3);
            return;
        }

        UIManager.OpenUIWindow<ChangeNameWindow>();
    }

    /// <summary>
    /// Tweens the shared light colour from CurColor to white over 10 with one tween per channel;
    /// SetColorR, SetColorG and SetColorB apply each step to both lights.
    /// </summary>
    private void SetDayState()
    {
        Color GoalColor = Color.white;
        //改变环境光
        AnimSystem.CustomMethodToFloat(SetColorR, CurColor.r, GoalColor.r, 10f, 0f, InterpType.Default, false,
            RepeatType.Once, -1,
            (obj) => { });
        AnimSystem.CustomMethodToFloat(SetColorG, CurColor.g, GoalColor.g, 10f, 0f, InterpType.Default, false);
        AnimSystem.CustomMethodToFloat(SetColorB, CurColor.b, GoalColor.b, 10f, 0f, InterpType.Default, false);
    }

    /// <summary>
    /// Switches to viewing another player's star: clears the current world objects and map, loads
    /// the other player's data, moves the camera rig to the origin, hides the HUD root and shows
    /// the return button, creates the ship at a fixed spot and fades the light to white.
    /// </summary>
    public void Visitor()
    {
        GameManager.Instance.CleanBuild();
        GameManager.Instance.CleanCollection();
        GameManager.Instance.CleanItem();
        GameManager.Instance.CleanMonster();
        GameManager.Instance.CleanWater();
        GameManager.Instance.CleanAbor();

        CampPeopleCount = 0;
        GlobalEvent.DispatchEvent(UIEventType.DestoryAllNativeToggle);
        MapManager.CleanMap();
        GameManager.Instance.CreateOtherPlayer();
        GameManager.Instance.LoadOtherInitData();
        GameManager.Instance.MainCameraParent.transform.position = Vector3.zero;
        GetGameObject("root").SetActive(false);
        GetGameObject("GetHomeBtn").SetActive(true);
        GameManager.Instance.CreateFeiChuan(new Vector3(3.5f, 0, 1.5f));
        SetDayState();

        UIManager.CloseUIWindow<BuildTipsWindow>();

        // The NavMeshAgent is switched off while the player is moved so the agent does not
        // override the new position, then switched on to attach to the navmesh there.
        GameManager.Instance.player.GetComponent<NavMeshAgent>().enabled = false;
        GameManager.Instance.player.transform.position = new Vector3(-18.17f, 1.476f, 13);
        GameManager.Instance.player.GetComponent<NavMeshAgent>().enabled = true;

        // With the NPC buff still running, clearing the guard lets RefreshNPCTime spawn the NPC
        // again after the map was cleared.
        if (GameManager.Instance.PlayerData.NPCTime > 0)
        {
            isCreateNPC = false;
        }
    }

    /// <summary>
    /// Returns from a visit: clears the visited world, marks the player as on their own star again,
    /// reloads their data, destroys the visiting avatar, restores the HUD, recreates an unridden
    /// carrier and the ship, and redraws the day, lighting, build list, NPC state and camp NPCs.
    /// </summary>
    private void OnGetHomeBtnClick(InputUIOnClickEvent inputEvent)
    {
        //切换回自己的地图
        GameManager.Instance.CleanBuild();
        GameManager.Instance.CleanCollection();
        GameManager.Instance.CleanItem();
        GameManager.Instance.CleanMonster();
        GameManager.Instance.CleanWater();
        GameManager.Instance.CleanAbor();

        GameManager.Instance.isSelfStar = true;
        GameManager.Instance.triggerCount = 0;
        // Zeroing the camp count makes RefreshPeople below create every camp NPC again for the
        // reloaded map.
        CampPeopleCount = 0;
        MapManager.CleanMap();
        GameManager.Instance.LoadInitData();
        GlobalEvent.DispatchEvent(UIEventType.DestoryAllNativeToggle);
        GlobalEvent.DispatchEvent(UIEventType.RefreshJoystick);
        GlobalEvent.DispatchEvent(UIEventType.RefreshHP);
        Destroy(GameManager.Instance.otherPlayer.gameObject);
        GameManager.Instance.player.RefreshWeapon(null);
        GetGameObject("root").SetActive(true);
        GetGameObject("GetHomeBtn").SetActive(false);

        if (!string.IsNullOrEmpty(GameManager.Instance.carrierData.CurCarrier))
        {
            if (GameManager.Instance.carrierData.isRide == false)
            {
                VehicleTableGenerate vehicleTable =
                    DataGenerateManager<VehicleTableGenerate>.GetData(GameManager.Instance.carrierData.CurCarrier);
                GameManager.Instance.CreateCarrier(vehicleTable.m_Res);
            }
        }

        GameManager.Instance.CreateFeiChuan(new Vector3(3.5f, 0, 1.5f));
        // Dispatched without arguments, which in RefreshDayState selects the tweened light change
        // instead of setting it at once.
        GlobalEvent.DispatchEvent(UIEventType.RefreshDay);
        GlobalEvent.DispatchEvent(UIEventType.RefreshDayState);
        InitBuildItem();
        RefreshNPCTime();
        RefreshPeople();
    }

    /// <summary>
    /// Applies each skin from the current skin dictionary through GameManager.ChangeSkin.
    /// </summary>
    public void RefreshSkin()
    {
        foreach (var dic in GameManager.Instance.skinData.CurSkinDic)
        {
            SkinTableGenerate skinTable = DataGenerateManager<SkinTableGenerate>.GetData(dic.Value);
            GameManager.Instance.ChangeSkin(skinTable);
        }
    }

    /// <summary>
    /// Sets the HP fill to HP / MaxHP and handles death when HP is zero or below on the player's
    /// own star. The first cause passed while DiedCause is still Normal is kept, and playerdie
    /// stops the death steps from running twice.
    /// </summary>
    private void RefreshHp(params object[] args)
    {
        float amount = GameManager.Instance.PlayerData.HP / GameManager.Instance.PlayerData.MaxHP;
        GetImage("HPAmount").fillAmount = amount;
        // It also restarts ShowTopTips, which turns the outline animation off again after the hold
        // time.
        if (args.Length == 1) //说明是受到伤害
        {
            GetGameObject("HPOutline").GetComponent<Animator>().enabled = true;
            StopCoroutine("ShowTopTips");
            StartCoroutine("ShowTopTips");
        }

        if (GameManager.Instance.PlayerData.HP <= 0)
        {
            if (GameManager.Instance.isSelfStar)
            {
                if (GameManager.Instance.PlayerData.DiedCause == DiedCause.Normal)
                {
                    // Only a call with a cause argument sets the cause; a hunger tick passes
                    // DiedCause.Hunger, which is stored if no other cause was recorded first.
                    if (args.Length != 0)
                    {
                        GameManager.Instance.PlayerData.DiedCause = (DiedCause)args[0];
                    }
                }

                if (!playerdie)
                {
                    return;
                }

                GlobalEvent.DispatchEvent(UIEventType.RefreshBuff, 0);
                HideFoodBuffIcon();
                PlayerDie();
            }
        }
    }

    /// <summary>
    /// Writes the player name into both name labels; the second uses the MainUi_10026 format
    /// string.
    /// </summary>
    public void RefreshName()
    {
        GetText("NameText").text = GameManager.Instance.name;
        GetText("PlayerNameText").text = string.Format(GameManager.Instance.GetLanguageByString("MainUi_10026"),
            GameManager.Instance.name);
    }

    //玩家界面死亡
    public void PlayerDie()
    {
        if (GameManager.Instance.deathTime != 0) return;
        playerdie = false;
        GetGameObject("BarBG").SetActive(false);
        if (GameManager.Instance.ArchiveNameData != null &&
            GameManager.Instance.ArchiveNameData.GetGuideValue(GameManager.Instance.ArchiveName))
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic["actionId"] = 10101;
            WebworkManager.GetInstance().SendMsg(dic);
        }
    }

    /// <summary>
    /// Revives after an ad: resets the revive energy, HP to MaxHP and the death cause, revives the
    /// player object, leaves placement mode, hides the oxygen range and grid and shows the
    /// joystick.
    /// </summary>
    public void AdRevive(params object[] args)
    {
        GameManager.Instance.PlayerData.IsAlive = false;
        GameManager.Instance.PlayerData.curReviveEnergy = 0;
        GameManager.Instance.PlayerData.HP = GameManager.Instance.PlayerData.MaxHP;
        GameManager.Instance.PlayerData.DiedCause = DiedCause.Normal;
        GameManager.Instance.player.PlayerRevive();
        GetGameObject("BarBG").SetActive(false);
        if (GameManager.Instance.IsPlace)
        {
            GameManager.Instance.IsPlace = false;
            UIManager.CloseUIWindow<PlaceWindow>();
        }

        GameManager.Instance.HideO2range();
        GameManager.Instance.HideGrid();

        GameManager.Instance.JoystickObj.localScale = Vector3.one;
        // RefreshHp runs while playerdie is still false, so this redraw cannot start death
        // handling; playerdie is set true only afterwards.
        RefreshHp();
        playerdie = true;
    }

    /// <summary>
    /// 收集物品气泡文字变更
    /// </summary>
    /// <param name="args"></param>
    private void RefreshCollectionTips(params object[] args)
    {
        GetImage("Bubble").gameObject.SetActive(true);
        GetText("BubbleText").text = GameManager.Instance.PlayerData.CollectionTipsText;
        StartCoroutine("RefreshCollection");
    }

    private IEnumerator RefreshCollection()
    {
        yield return new WaitForSeconds(3.5f);
        GetImage("Bubble").gameObject.SetActive(false);
        StopCoroutine("RefreshCollection");
    }

    //刷新大锤及武器攻击
    private void RefreshATK(params object[] args)
    {
        if (!string.IsNullOrEmpty(GameManager.Instance.PlayerData.CurWeaponItem.goodsId))
        {
            int durability =
                DataGenerateManager<EquipTableGenerate>.GetData(
                        GameManager.Instance.PlayerData.CurWeaponItem.goodsId.Split('_')[0])
                    .m_Durability;
            float amount = GameManager.Instance.PlayerData.CurWeaponItem.persistence / Convert.ToSingle(durability);
            GetImage("ATKAmount").fillAmount = amount;
        }
        else
        {
            GetImage("ATKAmount").fillAmount = 0;
        }
    }

    /// <summary>
    /// Armour bar, worked out the same way as the weapon bar from CurEquipItem.
    /// </summary>
    private void RefreshDEF(params object[] args)
    {
        if (!string.IsNullOrEmpty(GameManager.Instance.PlayerData.CurEquipItem.goodsId))
        {
            int durability =
                DataGenerateManager<EquipTableGenerate>.GetData(
                        GameManager.Instance.PlayerData.CurEquipItem.goodsId.Split('_')[0])
                    .m_Durability;
            float amount = GameManager.Instance.PlayerData.CurEquipItem.persistence / Convert.ToSingle(durability);
            GetImage("DEFAmount").fillAmount = amount;
        }
        else
        {
            GetImage("DEFAmount").fillAmount = 0;
        }
    }

    /// <summary>
    /// Sets the immunity fill; below a ratio of 0.35 the outline turns red and animates, otherwise
    /// it is black and still.
    /// </summary>
    private void RefreshImmunity(params object[] args)
    {
        float amount = GameManager.Instance.PlayerData.Immunity / GameManager.Instance.PlayerData.MaxImmunity;
        GetImage("ImmunityAmount").fillAmount = amount;
        if (amount < 0.35)
        {
            GetGameObject("ImmunityOutline").GetComponent<Animator>().enabled = true;
            GetImage("ImmunityOutline").color = Color.red;
        }
        else
        {
            GetGameObject("ImmunityOutline").GetComponent<Animator>().enabled = false;
            GetImage("ImmunityOutline").color = Color.black;
        }
    }

    /// <summary>
    /// Same threshold logic as immunity, for the hunger bar.
    /// </summary>
    private void RefreshHunger(params object[] args)
    {
        float amount = GameManager.Instance.PlayerData.HungerValue / GameManager.Instance.PlayerData.MaxHungerValue;
        GetImage("FullDegreesAmount").fillAmount = amount;
        if (amount < 0.35)
        {
            GetGameObject("FullDegreesOutline").GetComponent<Animator>().enabled = true;
            GetImage("FullDegreesOutline").color = Color.red;
        }
        else
        {
            GetGameObject("FullDegreesOutline").GetComponent<Animator>().enabled = false;
            GetImage("FullDegreesOutline").color = Color.black;
        }
    }

    private void RefreshCommand(params object[] args)
    {
        // The maximum is cast to float so the division gives a fraction rather than an integer
        // result.
        float amount = GameManager.Instance.PlayerData.CommandValue / (float)GameManager.Instance.PlayerData.MaxCommandValue;
        GetImage("CommandAmount").fillAmount = amount;
    }

    /// <summary>
    /// Inside oxygen range the oxygen outline is shown blue and still, whatever the oxygen level.
    /// </summary>
    private void GoHome()
    {
        GetGameObject("O2Outline").GetComponent<Animator>().enabled = false;
        GetImage("O2Outline").color = Color.blue;
    }

    private void GoOut()
    {
        RefreshO2();
    }

    /// <summary>
    /// Oxygen fill is O2 / MaxHavO2, or 0 when the maximum is zero so nothing is divided by zero.
    /// Below 0.35 the outline flashes red only outside oxygen range; inside range GoHome shows it
    /// blue.
    /// </summary>
    private void RefreshO2(params object[] args)
    {
        float amount;
        if (GameManager.Instance.PlayerData.MaxHavO2 == 0)
        {
            amount = 0;
        }
        else
        {
            amount = Convert.ToSingle(GameManager.Instance.PlayerData.O2) /
                     GameManager.Instance.PlayerData.MaxHavO2;
        }

        GetImage("O2Amount").fillAmount = amount;
        if (amount < 0.35)
        {
            if (GameManager.Instance.PlayerData.InO2Range == 0)
            {
                GetGameObject("O2Outline").GetComponent<Animator>().enabled = true;
                GetImage("O2Outline").color = Color.red;
            }
            else
            {
                GoHome();
            }
        }
        else
        {
            GetGameObject("O2Outline").GetComponent<Animator>().enabled = false;
            GetImage("O2Outline").color = Color.black;
        }
    }

    private void RefreshCurO2(params object[] args)
    {
    }

    /// <summary>
    /// Derives the day, time of day, dial angles, season and day/night state from
    /// PlayerData.GameTime, and runs the day-based spawns, the planting guide start, the
    /// refresh-day schedules and the new-day save steps.
    /// </summary>
    private void RefreshDay(params object[] args)
    {
        // With DaySecond 480 and GameTime 1000: day = 2 and time = 40, and the day dial angle is
        // 90 - 180*40/480 = 75 degrees.
        day = GameManager.Instance.PlayerData.GameTime / DaySecond;
        int time = GameManager.Instance.PlayerData.GameTime % DaySecond;
        float deg = 90 - ((float)(180 * time) / DaySecond);
        // The season dial spans four seasons; with SeasonDay 5 a full cycle is 480*5*4 = 9600, so
        // GameTime 1000 puts it at 90 - 180*1000/9600 = 71.25 degrees.
        float seasonTime = GameManager.Instance.PlayerData.GameTime % (DaySecond * SeasonDay * 4);
        float seasonDeg = 90 - ((float)(180 * seasonTime) / (DaySecond * SeasonDay * 4));
        GetRectTransform("Day").eulerAngles = new Vector3(0, 0, deg);
        GetRectTransform("Seaso").eulerAngles = new Vector3(0, 0, seasonDeg);
        // The shown day number is one-based, so day 0 is shown as day 1.
        GetText("DayText").text = string.Format(GameManager.Instance.GetLanguageByString("MainUi_10008"), day + 1);
        // Natives may spawn during the first two time units of a day, or at any time while
        // isHaveNatives is set, and only while the guard is clear. Day 1 spawns one weighted pick
        // from the type 3 list; other days go through RefreshNpc.
        if (time == 0 || time == 1 || GameManager.Instance.PlayerData.isHaveNatives)
        {
            //生成随机招募领主
            if (!isCreateNatives)
            {
                if (day == 1)
                {
                    for (int i = 0; i < 1; i++)
                    {
                        GameManager.Instance.CreateNatives(
                            GetNPC(day, 3)[Utils.RandomByWeight(GetNPC(day, 3))].key);
                        isCreateNatives = true;
                    }
                }
                else
                {
                    RefreshNpc(day);
                }
            }
        }

        // At the start of the planting-open day, with the planting function on, the planting guide
        // starts at step 1.
        if (time == 0)
        {
            //当天的种植功能开启
            if (day == plantingOpenTime && GameManager.Instance.isStartTillFunction)
            {
                GameManager.Instance.PlayerData.isStartTillGuide = true;
                GameManager.Instance.PlayerData.TillGuideStep = 1;
            }
        }

        // When the scheduled refresh day has passed, it moves forward by Con0013 days, one step
        // per call; for example 3 becomes 5 on day 4 with a step of 2.
        if (GameManager.Instance.PlayerData.NpcRefreshDay < day)
        {
            int time2 = int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0013").m_Note);
            GameManager.Instance.PlayerData.NpcRefreshDay =
                GameManager.Instance.PlayerData.NpcRefreshDay + time2;
        }

        if (GameManager.Instance.PlayerData.NativesRefreshDay < day)
        {
            int time3 = int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0033").m_Note);
            GameManager.Instance.PlayerData.NativesRefreshDay =
                GameManager.Instance.PlayerData.NativesRefreshDay + time3;
        }

        // The saved maximum day is kept in PlayerPrefs under the save name. Reaching a new day on
        // the player's own star adds monster data for the previous maximum, clears the
        // counterattack flag and raises EnergyValue by 0.025 unless it is exactly 1.
        int maxday = PlayerPrefs.GetInt(GameManager.Instance.ArchiveName);
        if (day > maxday && GameManager.Instance.isSelfStar)
        {
            GameManager.Instance.MonsterData.AddItem(PlayerPrefs.GetInt(GameManager.Instance.ArchiveName),
                GameManager.Instance.PlayerData.isCounterattack);
            GameManager.Instance.PlayerData.isCounterattack = false;
            if (GameManager.Instance.PlayerData.EnergyValue != 1)
            {
                GameManager.Instance.PlayerData.EnergyValue += 0.025f;
            }

            // The save window opens on each new day after day 0 once the novice guide value is
            // set.
            if (day > 0 && GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName) &&
                GameManager.Instance.isSelfStar)
            {
                UIManager.OpenUIWindow<SaveWindow>();
            }

            PlayerPrefs.SetInt(GameManager.Instance.ArchiveName, day);
        }

        // Time for this season's advance rubbish notice: with DaySecond 480 and SeasonDay 5, day 7
        // is season 1, so the notice time is 2*480*5 = 4800 minus refreshRubbishBeforeTime.
        int season = day / SeasonDay;
        curSeasonRefreshRubbishBeforeTime = (season + 1) * DaySecond * SeasonDay - refreshRubbishBeforeTime;
        // The season changes only from the second season on; during the first season CurrSeason
        // keeps its stored value. The value cycles through 1 to 4, so day 12 with SeasonDay 5
        // gives index 2 and (Season)3.
        if (day != 0)
        {
            int i = day / SeasonDay;
            if (i != 0)
            {
                //判断季节
                GameManager.Instance.PlayerData.CurrSeason = (Season)(i % 4 + 1);
            }
        }

        //刷新台风
        if (GameManager.Instance.PlayerData.CurrSeason == Season.Monsoon)
        {
            if (GameManager.Instance.PlayerData.InO2Range <= 0)
            {
                if (GameManager.Instance.player.transform.position.magnitude > 25)
                {
                    GameManager.Instance.CreateFeng();
                }
            }
        }

        // With DaySecond 480 and DaytimeSecond 240, a time of 240 is still Day and 241 is Night;
        // the state is written only when it differs.
        if (time <= DaytimeSecond)
        {
            if (GameManager.Instance.PlayerData.CurrGameDayState != GameDayState.Day)
            {
                GameManager.Instance.PlayerData.CurrGameDayState = GameDayState.Day;
            }
        }
        else
        {
            if (GameManager.Instance.PlayerData.CurrGameDayState != GameDayState.Night)
            {
                GameManager.Instance.PlayerData.CurrGameDayState = GameDayState.Night;
            }
        }
    }

    //切换白天黑夜
    private void RefreshDayState(params object[] args)
    {
        //刷新路面导航
        if (GameManager.Instance.player && GameManager.Instance.player.PlayerLand && GameManager.Instance.player.PlayerLand != null)
        {
            // Turning the NavMeshSourceTag off and on again runs its disable and enable handlers
            // for the land under the player.
            GameManager.Instance.player.PlayerLand.LandObj.GetComponent<NavMeshSourceTag>().enabled = false;
            GameManager.Instance.player.PlayerLand.LandObj.GetComponent<NavMeshSourceTag>().enabled = true;
        }
        
        Color GoalColor = Color.white;
        // PolarNight stops rain, switches building and airship lights on and makes the target
        // colour black; PolarDay does the opposite with white. In the rainy and normal seasons the
        // colour and lights follow CurrGameDayState.
        if (GameManager.Instance.PlayerData.CurrSeason == Season.PolarNight)
        {
            if (rainAudioSource != null)
            {
                rainAudioSource.Stop();
            }

            GlobalEvent.DispatchEvent(BuildLight.ON);
            if (GameManager.Instance.m_AirShipObjLight != null)
            {
                GameManager.Instance.m_AirShipObjLight.SetActive(true);
            }

            GoalColor = Color.black;
            GameManager.Instance.RainyParticle.SetActive(false);
            GameManager.Instance.RainyParticle.transform.GetChild(0).GetComponent<AudioSource>().enabled = false;
            if (args.Length != 0)
            {
                GetText("landText").text = GameManager.Instance.GetLanguageByString("MainUi_10005");
            }
        }
        else if (GameManager.Instance.PlayerData.CurrSeason == Season.PolarDay)
        {
            if (rainAudioSource != null)
            {
                rainAudioSource.Stop();
            }

            GlobalEvent.DispatchEvent(BuildLight.OFF);
            if (GameManager.Instance.m_AirShipObjLight != null)
            {
                GameManager.Instance.m_AirShipObjLight.SetActive(false);
            }

            GoalColor = Color.white;
            GameManager.Instance.RainyParticle.SetActive(false);
            GameManager.Instance.RainyParticle.transform.GetChild(0).GetComponent<AudioSource>().enabled = false;
            if (args.Length != 0)
            {
                GetText("landText").text = GameManager.Instance.GetLanguageByString("MainUi_10004");
            }
        }
        else if (GameManager.Instance.PlayerData.CurrSeason == Season.RainySeason)
        {
            GameManager.Instance.RainyParticle.SetActive(true);
            GameManager.Instance.RainyParticle.transform.GetChild(0).GetComponent<AudioSource>().enabled = true;
            // Zeroes the season cue countdown while rain is shown.
            seasonAudioIntervalTime = 0;
            // The rain source is created once and reused later; it is muted when the Music
            // preference is saved as 0.
            if (rainAudioSource == null)
            {
                rainAudioSource = AudioManager.InitPlaySound2D("day_rain", 2, true);
                rainAudioSource.Play();
                if (PlayerPrefs.HasKey("Music") && PlayerPrefs.GetInt("Music") == 0)
                {
                    rainAudioSource.volume = 0;
                }
            }

            if (GameManager.Instance.PlayerData.CurrGameDayState == GameDayState.Day)
            {
                GlobalEvent.DispatchEvent(BuildLight.OFF);
                if (GameManager.Instance.m_AirShipObjLight != null)
                {
                    GameManager.Instance.m_AirShipObjLight.SetActive(false);
                }

                GoalColor = Color.white;
            }
            else
            {
                GlobalEvent.DispatchEvent(BuildLight.ON);
                if (GameManager.Instance.m_AirShipObjLight != null)
                {
                    GameManager.Instance.m_AirShipObjLight.SetActive(true);
                }

                GoalColor = Color.black;
            }

            if (args.Length != 0)
            {
                GetText("landText").text = GameManager.Instance.GetLanguageByString("MainUi_10003");
            }
        }
        else
        {
            if (rainAudioSource != null)
            {
                rainAudioSource.Stop();
            }

            GameManager.Instance.RainyParticle.SetActive(false);
            GameManager.Instance.RainyParticle.transform.GetChild(0).GetComponent<AudioSource>().enabled = false;
            if (GameManager.Instance.PlayerData.CurrGameDayState == GameDayState.Day)
            {
                GlobalEvent.DispatchEvent(BuildLight.OFF);
                if (GameManager.Instance.m_AirShipObjLight != null)
                {
                    GameManager.Instance.m_AirShipObjLight.SetActive(false);
                }

                GoalColor = Color.white;
            }
            else
            {
                GlobalEvent.DispatchEvent(BuildLight.ON);
                if (GameManager.Instance.m_AirShipObjLight != null)
                {
                    GameManager.Instance.m_AirShipObjLight.SetActive(true);
                }

                GoalColor = Color.black;
            }

            if (args.Length != 0)
            {
                GetText("landText").text = GameManager.Instance.GetLanguageByString("MainUi_10002");
            }
        }

        //切换季节时
        if (args.Length != 0)
        {
            if (Convert.ToInt32(args[0]) == 1)
            {
                if (GameManager.Instance.PlayerData.isCompleteTillGuide)
                {
                    if (GameManager.Instance.isStartTillFunction)
                    {
                        GameManager.Instance.CreateRubbish();
                        rubbishRetainTime = int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0062").m_Note);
                        if (JoystickWindow.Instance != null)
                        {
                            JoystickWindow.Instance.RubbishDir.gameObject.SetActive(true);
                        }
                    }
                }
            }
        }

        if (args.Length != 0)
        {
            // The banner set above stays up for 5 Timekeeping ticks.
            landShowTime = 5;
            GetGameObject("LandImage").gameObject.SetActive(true);
        }

        if (args.Length != 0)
        {
            GameManager.Instance.DirectionalLight[0].color = GoalColor;
            GameManager.Instance.DirectionalLight[1].color = GoalColor;
        }
        else
        {
            // CurColor is first read back from the light so the tween starts from the colour
            // actually shown.
            CurColor = GameManager.Instance.DirectionalLight[0].color;

            //改变环境光
            AnimSystem.CustomMethodToFloat(SetColorR, CurColor.r, GoalColor.r, 10f, 0f, InterpType.Default, false,
                RepeatType.Once, -1,
                (obj) => { });
            AnimSystem.CustomMethodToFloat(SetColorG, CurColor.g, GoalColor.g, 10f, 0f, InterpType.Default, false);
            AnimSystem.CustomMethodToFloat(SetColorB, CurColor.b, GoalColor.b, 10f, 0f, InterpType.Default, false);
        }
    }

    /// <summary>
    /// 刷新垃圾物体
    /// </summary>
    public void RefreshRubbish()
    {
        int season = day / SeasonDay;
        rubbishRetainTime = int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0062").m_Note);
        if (GameManager.Instance.PlayerData.GameTime <= season * SeasonDay * DaySecond + rubbishRetainTime)
        {
            if (GameManager.Instance.PlayerData.CurCollectRubbishCount < GameManager.Instance.PlayerData.CollectRubbishCount)
            {
                if (GameManager.Instance.isStartTillFunction)
                {
                    if (GameManager.Instance.PlayerData.isCompleteTillGuide)
                    {
                        rubbishRetainTime =
                            (season * SeasonDay * DaySecond) + rubbishRetainTime -
                            GameManager.Instance.PlayerData.GameTime;
                        GameManager.Instance.CreateRubbish();
                        if (JoystickWindow.Instance != null)
                        {
                            JoystickWindow.Instance.RubbishDir.gameObject.SetActive(true);
                        }

                        StartCoroutine(PlayTitles(GameManager.Instance.GetLanguageByString("Notice_10026")));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each channel setter updates one component of CurColor and writes the whole colour to both
    /// directional lights.
    /// </summary>
    private void SetColorR(float r)
    {
        CurColor.r = r;
        GameManager.Instance.DirectionalLight[0].color = CurColor;
        GameManager.Instance.DirectionalLight[1].color = CurColor;
    }

    private void SetColorG(float g)
    {
        CurColor.g = g;
        GameManager.Instance.DirectionalLight[0].color = CurColor;
        GameManager.Instance.DirectionalLight[1].color = CurColor;
    }

    private void SetColorB(float b)
    {
        CurColor.b = b;
        GameManager.Instance.DirectionalLight[0].color = CurColor;
        GameManager.Instance.DirectionalLight[1].color = CurColor;
    }

    private void RefreshDiamond(params object[] args)
    {
        GetText("DiamondText").text = GameManager.Instance.Diamond.ToString();
    }

    private void RefreshSpecialMoney(params object[] args)
    {
        GetText("SpecialText").text = GameManager.Instance.PlayerData.SpecialMoney.ToString();
    }


    private void RefreshGold(params object[] args)
    {
        GetText("GoldText").text = GameManager.Instance.PlayerData.Gold.ToString();
    }

    private void OpenCarrierBackpack(object[] args)
    {
        UIManager.OpenUIWindow<CarrierBackpackWindow>();
    }

    /// <summary>
    /// With the player light on, it shows the light, switches the button sprite and restarts the
    /// RefreshLight countdown by name so only one runs. With it off, the countdown stops and the
    /// time label is redrawn.
    /// </summary>
    private void RefreshPlayerLight(params object[] args)
    {
        if (GameManager.Instance.PlayerData.IsOpenLight)
        {
            GameManager.Instance.player.OwnLight.gameObject.SetActive(true);
            GetImage("LightBtn").sprite = BuildAtlas.GetSprite("LDlu");
            StopCoroutine("RefreshLight");
            StartCoroutine("RefreshLight");
        }
        else
        {
            // The light object is hidden only when GetCurBuffIndexByType(11) returns -1 or 0.
            if (Utils.GetCurBuffIndexByType(11) == -1 || Utils.GetCurBuffIndexByType(11) == 0)
            {
                GameManager.Instance.player.OwnLight.gameObject.SetActive(false);
            }

            GetButton("LightBtn").GetComponent<Animator>().enabled = false;
            GetText("LightTime").color = Color.white;
            GetImage("LightBtn").sprite = BuildAtlas.GetSprite("LDlo");
            StopCoroutine("RefreshLight");
            SetLightTime();
        }
        // The ad-light button is shrunk away while light time remains and the ad flag is nonzero.
        if (GameManager.Instance.VivoProb != 0 && GameManager.Instance.PlayerData.LightTime > 0)
        {
            GetRectTransform("ADLightBtn").localScale = Vector3.zero;
        }
    }

    /// <summary>
    /// Planting guide steps. Steps 1 and 4 point at the build button, and OnBuildClick moves them
    /// to 2 and 5. Steps 2 and 5 point at the planting tab, and OnPlantClick moves them to 3 and 6,
    /// while HideBuildScrollView moves them back to 1 and 4. Step 3 sets up the guide rubbish; step
    /// 6 grants items and moves to 7, which completes the guide.
    /// </summary>
    private void RefreshTillGuideStep(params object[] args)
    {
        if (GameManager.Instance.isStartTillFunction)
        {
            //判读是否已开始种植指引
            if (GameManager.Instance.PlayerData.isStartTillGuide &&
                !GameManager.Instance.PlayerData.isCompleteTillGuide)
            {
                if (GameManager.Instance.PlayerData.TillGuideStep == 1)
                {
                    BuildGuide.SetActive(true);
                    GetGameObject("PlantGuide").SetActive(false);
                }
                else if (GameManager.Instance.PlayerData.TillGuideStep == 2)
                {
                    GetGameObject("PlantGuide").SetActive(true);
                    BuildGuide.SetActive(false);
                }
                else if (GameManager.Instance.PlayerData.TillGuideStep == 3)
                {
                    GetGameObject("PlantGuide").SetActive(false);
                    GUIData.AddNotifyData_Attr(GameManager.Instance.GetLanguageByString("Notice_10025"), 3);
                    // Creates the guide rubbish and opens the hint window with its pointer set to
                    // the Guide child of the 11111111 object under buildParent, then closes the
                    // build list.
                    GameManager.Instance.CreateGuideRubbish();
                    UIManager.OpenUIWindow("HintBuildWindow", (UI, objs) =>
                    {
                        HintBuildWindow hintBuildWindow = UI as HintBuildWindow;
                        if (hintBuildWindow)
                        {
                            hintBuildWindow.TipsObj =
                                GameManager.Instance.buildParent.transform.Find("11111111/Guide").gameObject;
                            hintBuildWindow.b_mIsClick = true;
                            hintBuildWindow.OnOpen();
                        }
                    });
                    HideBuildScrollView();
                }
                else if (GameManager.Instance.PlayerData.TillGuideStep == 4)
                {
                    BuildGuide.SetActive(true);
                    GetGameObject("PlantGuide").SetActive(false);
                }
                else if (GameManager.Instance.PlayerData.TillGuideStep == 5)
                {
                    GetGameObject("PlantGuide").SetActive(true);
                    BuildGuide.SetActive(false);
                }
                else if (GameManager.Instance.PlayerData.TillGuideStep == 6)
                {
                    // Gives the starting planting items, shows the planting list and moves
                    // straight on to step 7.
                    GameManager.Instance.BackpackData.AddItem("Amg110004", 20);
                    GameManager.Instance.BackpackData.AddItem("Amg215005", 5);
                    BuildType = 3;
                    InitTillItem();
                    GameManager.Instance.PlayerData.TillGuideStep = 7;
                }
                else if (GameManager.Instance.PlayerData.TillGuideStep == 7)
                {
                    // Marks the guide complete, shows the guide marker on the Arc110001 planting
                    // icon and sends actionId 10115.
                    GameManager.Instance.PlayerData.isCompleteTillGuide = true;
                    foreach (KeyValuePair<string, BuildIconDrag> keyValuePair in GameManager.Instance.TillList)
                    {
                        if (keyValuePair.Key == "Arc110001")
                        {
                            keyValuePair.Value.GuideObj.SetActive(true);
                            break;
                        }
                    }

                    Dictionary<string, object> dic = new Dictionary<string, object>();
                    dic["actionId"] = 10115;
                    WebworkManager.GetInstance().SendMsg(dic);
                }
            }
        }
    }

    /// <summary>
    /// Light countdown: every GameManager wait while LightTime is above zero, both the current
    /// item's time and the total drop by one while Begin is set. Under 60 remaining the button
    /// flashes and the time turns red. When the current item runs out, one is removed from the
    /// backpack and UseLight takes the next.
    /// </summary>
    private IEnumerator RefreshLight()
    {
        //开启倒计时
        while (GameManager.Instance.PlayerData.LightTime > 0)
        {
            yield return GameManager.Instance.delay;
            if (GameManager.Instance.Begin)
            {
                GameManager.Instance.PlayerData.curLightTime -= 1;
                GameManager.Instance.PlayerData.LightTime -= 1;
            }

            if (GameManager.Instance.PlayerData.LightTime < 60 && GameManager.Instance.PlayerData.LightTime > 0)
            {
                GetButton("LightBtn").GetComponent<Animator>().enabled = true;
                GetButton("LightBtn").GetComponent<Animator>().Play("Light");
                GetText("LightTime").color = Color.red;
            }

            if (GameManager.Instance.PlayerData.curLightTime <= 0)
            {
                if (GameManager.Instance.PlayerData.CurLightUUID != null)
                {
                    GameManager.Instance.BackpackData.RemoveItem(GameManager.Instance.PlayerData.CurLightUUID, 1);
                    GameManager.Instance.BackpackData.UseLight();
                }
            }

            SetLightTime();
        }

        // Once the total reaches zero the light is marked off, the last item is consumed if its
        // own time is not negative, and the ad-light button returns once the novice guide value is
        // set and the ad flag is nonzero.
        GameManager.Instance.PlayerData.IsOpenLight = false;
        GetImage("LightBtn").sprite = BuildAtlas.GetSprite("LDlo");
        if (GameManager.Instance.PlayerData.LightTime <= 0)
        {
            if (GameManager.Instance.PlayerData.CurLightUUID != null)
            {
                if (GameManager.Instance.PlayerData.curLightTime >= 0)
                {
                    GameManager.Instance.BackpackData.RemoveItem(GameManager.Instance.PlayerData.CurLightUUID, 1);
                    GameManager.Instance.BackpackData.UseLight();
                }
            }
        }

        if (GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
        {
            if (GameManager.Instance.VivoProb != 0)
            {
                GetRectTransform("ADLightBtn").localScale = Vector3.one;
            }
        }

        StopCoroutine("RefreshLight");
    }

    /// <summary>
    /// Formats LightTime as hh:mm:ss; 3725 gives 1 h, 2 min and 5 s, shown as 01:02:05. The label
    /// turns white above 60, while RefreshLight turns it red below 60.
    /// </summary>
    public void SetLightTime()
    {
        int h = GameManager.Instance.PlayerData.LightTime / 3600;
        int m = (GameManager.Instance.PlayerData.LightTime) % 3600 / 60;
        int s = GameManager.Instance.PlayerData.LightTime % 60;
        GetText("LightTime").text = $"{h:D2}:{m:D2}:{s:D2}";
        if (GameManager.Instance.PlayerData.LightTime > 60)
        {
            GetText("LightTime").color = Color.white;
        }
    }

    /// <summary>
    /// Outside oxygen range the drain coroutine starts once, guarded by isReducePerproty, and the
    /// bar is redrawn; inside range the drain stops and the outline turns blue.
    /// </summary>
    private void RefreshPlayerPerproty(params object[] args)
    {
        if (GameManager.Instance.PlayerData.InO2Range == 0)
        {
            if (!isReducePerproty)
            {
                isReducePerproty = true;
                StartCoroutine("ReducePerproty");
            }

            GoOut();
        }
        else
        {
            StopCoroutine("ReducePerproty");
            isReducePerproty = false;
            GoHome();
        }
    }

    /// <summary>
    /// Oxygen drain, one step per GameManager.Instance.WaitFor while outside range. Oxygen above
    /// zero drops by one (while Begin is set). At zero, CurO2 drops, an equipped oxygen item with
    /// O2 at 0 refills O2 from CurO2 and resets MaxHavO2 from the item table, and HP is lost to
    /// asphyxia while above zero.
    /// </summary>
    private IEnumerator ReducePerproty()
    {
        while (GameManager.Instance.PlayerData.InO2Range == 0)
        {
            yield return GameManager.Instance.WaitFor;
            if (GameManager.Instance.PlayerData.O2 > 0)
            {
                if (GameManager.Instance.Begin)
                {
                    GameManager.Instance.PlayerData.O2 -= 1;
                    GameManager.Instance.PlayerData.CurO2 -= 1;
                }
            }
            else
            {
                if (GameManager.Instance.Begin)
                {
                    GameManager.Instance.PlayerData.O2 = 0;
                }

                if (GameManager.Instance.PlayerData.CurO2 > 0)
                {
                    GameManager.Instance.PlayerData.CurO2 -= 1;
                    if (!string.IsNullOrEmpty(GameManager.Instance.PlayerData.CurO2UUID))
                    {
                        if (GameManager.Instance.PlayerData.O2 == 0)
                        {
                            GameManager.Instance.PlayerData.O2 = GameManager.Instance.PlayerData.CurO2;
                            GameManager.Instance.PlayerData.MaxHavO2 =
                                int.Parse(
                                    DataGenerateManager<ItemTableGenerate>
                                        .GetData(GameManager.Instance.PlayerData.CurO2UUID.Split('_')[0]).m_UseNum);
                            // Yields one frame after refilling before the HP step below runs.
                            yield return 0;
                        }
                    }
                }

                if (GameManager.Instance.PlayerData.HP > 0)
                {
                    if (GameManager.Instance.Begin &&
                        PlayerPrefs.GetInt(GameManager.Instance.ArchiveName) > 0)
                    {
                        GameManager.Instance.PlayerData.HP -= 1;
                    }

                    GlobalEvent.DispatchEvent(UIEventType.RefreshHP, DiedCause.Asphyxia);
                }
            }

            // Once CurO2 is used up, one unit of the equipped oxygen item is removed from the
            // backpack.
            if (GameManager.Instance.PlayerData.CurO2 <= 0)
            {
                if (!string.IsNullOrEmpty(GameManager.Instance.PlayerData.CurO2UUID))
                {
                    GameManager.Instance.BackpackData.RemoveItem(GameManager.Instance.PlayerData.CurO2UUID, 1);
                }
            }
        }

        // The loop ends once InO2Range is no longer zero; the guard is cleared so a later trip
        // outside can start a new drain.
        isReducePerproty = false;
        StopCoroutine("ReducePerproty");
    }

    /// <summary>
    /// Scheduled spawns. A NpcRefreshDay of 0 turns NPC spawns off. On exactly that day, with a
    /// dormitory built and an eligible table row, it spawns the saved NPCID or, when none is saved,
    /// a weighted type 1 pick. On NativesRefreshDay it spawns a weighted type 3 native.
    /// </summary>
    private void RefreshNpc(int day)
    {
        if (GameManager.Instance.PlayerData.NpcRefreshDay == 0)
        {
            return; //NPC刷新直接跳出
        }

        if (day == GameManager.Instance.PlayerData.NpcRefreshDay)
        {
            if (GameManager.Instance.BuildData.BuidDatas != null)
            {
                if (GameManager.Instance.BuildData.IsHaveTypeBuild(BuildingType.Dormitory))
                {
                    if (isCanCreateNpc(day))
                    {
                        isCreateNPC = true;
                        if (string.IsNullOrEmpty(GameManager.Instance.PlayerData.NPCID))
                        {
                            GameManager.Instance.CreateNatives(
                                GetNPC(day, 1)[
                                    Utils.RandomByWeight(GetNPC(day, 1))].key);
                        }
                        else
                        {
                            GameManager.Instance.CreateNatives(GameManager.Instance.PlayerData.NPCID);
                        }
                    }
                }
            }
        }

        if (day == GameManager.Instance.PlayerData.NativesRefreshDay)
        {
            //定时招募本地npc
            if (GameManager.Instance.BuildData.BuidDatas != null)
            {
                isCreateNatives = true;
                GameManager.Instance.CreateNatives(GetNPC(day, 3)[Utils.RandomByWeight(GetNPC(day, 3))].key);
            }
        }
    }

    /// <summary>
    /// True when at least one NPC row already unlocked by day, meaning its m_LimitDay is at most
    /// day, has NpcType 1 or 2.
    /// </summary>
    private bool isCanCreateNpc(int day)
    {
        bool result = false;
        foreach (var keyValuePair in DataGenerateManager<NPCTableGenerate>.GetAllData())
        {
            if (day >= keyValuePair.Value.m_LimitDay)
            {
                if (keyValuePair.Value.m_NpcType == 2 || keyValuePair.Value.m_NpcType == 1)
                {
                    result = true;
                    break;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Builds the weighted candidate list from rows unlocked by day. Type 3 lists NpcType 3 rows at
    /// their base weight. Type 1 lists NpcType 1 rows and NpcType 2 rows; NpcType 2 rows get weight
    /// 0 unless building Arc100020 exists, and BroadcastMan above zero adds m_AddedPro to the
    /// weight.
    /// </summary>
    private List<NpcWeight> GetNPC(int day, int type)
    {
        List<NpcWeight> list = new List<NpcWeight>();
        foreach (var keyValuePair in DataGenerateManager<NPCTableGenerate>.GetAllData())
        {
            if (day >= keyValuePair.Value.m_LimitDay)
            {
                NpcWeight npcWeight = new NpcWeight();
                npcWeight.key = keyValuePair.Value.m_key;
                if (type == 3)
                {
                    if (keyValuePair.Value.m_NpcType == 3)
                    {
                        npcWeight.weight = keyValuePair.Value.m_AppearPro;
                        list.Add(npcWeight);
                    }
                }
                else if (type == 1)
                {
                    if (keyValuePair.Value.m_NpcType == 2)
                    {
                        if (GameManager.Instance.BuildData.IsHaveBuild("Arc100020"))
                        {
                            if (GameManager.Instance.PlayerData.BroadcastMan > 0)
                            {
                                npcWeight.weight = keyValuePair.Value.m_AppearPro + keyValuePair.Value.m_AddedPro;
                            }
                            else
                            {
                                npcWeight.weight = keyValuePair.Value.m_AppearPro;
                            }
                        }
                        else
                        {
                            npcWeight.weight = 0;
                        }

                        list.Add(npcWeight);
                    }
                    else if (keyValuePair.Value.m_NpcType == 1)
                    {
                        if (GameManager.Instance.PlayerData.BroadcastMan > 0)
                        {
                            npcWeight.weight = keyValuePair.Value.m_AppearPro + keyValuePair.Value.m_AddedPro;
                        }
                        else
                        {
                            npcWeight.weight = keyValuePair.Value.m_AppearPro;
                        }

                        list.Add(npcWeight);
                    }
                }
            }
        }

        // Sorted in ascending order of weight by subtracting weights; for example weights 8 and 5
        // end up as 5, 8. Utils.RandomByWeight then returns an index into this sorted list.
        list.Sort((a, b) => { return a.weight - b.weight; });
        return list;
    }

    /// <summary>
    /// Camp NPCs are the idle count divided by Con0017, rounded down; with 7 idle and 3 per NPC
    /// that is 2. From 3 existing it destroys the first tagged CampNPC found, and from 0 it creates
    /// two at O2 building positions.
    /// </summary>
    public void RefreshPeople(params object[] args)
    {
        int num;
        if (args.Length != 0)
        {
            num = Convert.ToInt32(args[0]);
        }
        else
        {
            num = GameManager.Instance.PlayerData.IdlerNumber;
        }

        int campNum = int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0017").m_Note);
        int result = num / campNum;
        if (CampPeopleCount > result)
        {
            for (int i = 0; i < CampPeopleCount - result; i++)
            {
                Destroy(GameObject.FindGameObjectsWithTag("CampNPC")[i]);
            }
        }
        else
        {
            for (int i = 0; i < result - CampPeopleCount; i++)
            {
                GameManager.Instance.CreateAboriginal(GameManager.Instance.BuildData.GetO2BuildPos());
            }
        }

        CampPeopleCount = result;
    }

    /// <summary>
    /// Hides the NPC buff icon and tips when NPCTime is zero or below. Otherwise it shows the icon
    /// from the NPC row, writes hh:mm:ss (red under 120), spawns the NPC once, and places the icon
    /// beside the food buff icon when that icon is shown.
    /// </summary>
    private void RefreshNPCTime(params object[] args)
    {
        if (GameManager.Instance.PlayerData.NPCTime <= 0)
        {
            GetGameObject("NPCBuffIcon").SetActive(false);
            GetGameObject("NPCBuffTips").SetActive(false);
            return;
        }

        GetGameObject("NPCBuffIcon").SetActive(true);
        // npcTable is kept because OnNPCBuffIconClick reads its name and buff from it.
        npcTable = DataGenerateManager<NPCTableGenerate>.GetData(GameManager.Instance.PlayerData.NPCID);
        GetImage("NPCBuffIcon").sprite = BuffAtlas.GetSprite(npcTable.m_NPCIcon);

        int h = GameManager.Instance.PlayerData.NPCTime / 3600;
        int m = (GameManager.Instance.PlayerData.NPCTime) % 3600 / 60;
        int s = GameManager.Instance.PlayerData.NPCTime % 60;
        GetText("NpcBuffTime").text = $"{h:D2}:{m:D2}:{s:D2}";
        if (GameManager.Instance.PlayerData.NPCTime < 120)
        {
            GetText("NpcBuffTime").color = Color.red;
        }

        if (!isCreateNPC)
        {
            isCreateNPC = true;
            GameManager.Instance.CreateNatives(GameManager.Instance.PlayerData.NPCID);
        }

        if (GetGameObject("FoodBuffIcon").activeSelf)
        {
            GetRectTransform("NPCBuffIcon").anchoredPosition3D = new Vector3(448, -236);
        }
        else
        {
            GetRectTransform("NPCBuffIcon").anchoredPosition3D = new Vector3(268, -236);
        }
    }

    /// <summary>
    /// Plays the HPTween animation on the HP image.
    /// </summary>
    private void RefreshCampNPCCount(params object[] args)
    {
        GetImage("HP").GetComponent<Animator>().Play("HPTween");
    }

    /// <summary>
    /// Shows the banner for the land id in args[0] for 2 ticks. The cast throws if the argument is
    /// not a string, and ids not listed leave the previous text in place.
    /// </summary>
    private void RefreshLand(params object[] args)
    {
        landShowTime = 2;
        GetGameObject("LandImage").gameObject.SetActive(true);
        switch ((string)args[0])
        {
            case "Land10000":
                GetText("landText").text = GameManager.Instance.GetLanguageByString("MainUi_10039");
                break;
            case "Land10001":
                GetText("landText").text = GameManager.Instance.GetLanguageByString("MainUi_10009");
                break;
            case "Land10002":
                GetText("landText").text = GameManager.Instance.GetLanguageByString("MainUi_10010");
                break;
            case "Land10003":
                GetText("landText").text = GameManager.Instance.GetLanguageByString("MainUi_10011");
                break;
            case "Land10004":
                GetText("landText").text = GameManager.Instance.GetLanguageByString("MainUi_10012");
                break;
            case "Land10005":
                GetText("landText").text = GameManager.Instance.GetLanguageByString("MainUi_10013");
                break;
        }
    }

    /// <summary>
    /// Build button. It is blocked while placing, at guide step Task00204, and at Task00802 once
    /// the list is open. Planting guide steps 1 and 4 advance before the fDblclick check, so a tap
    /// during a slide still moves the guide on.
    /// </summary>
    private void OnBuildClick(InputUIOnClickEvent e)
    {
        if (GameManager.Instance.CurrBuild)
        {
            return;
        }

        if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
        {
            if (GameManager.Instance.GuideData.Task.CurGuideID == "Task00204")
            {
                return;
            }

            if (IsBuildOpen && (GameManager.Instance.GuideData.Task.CurGuideID == "Task00802"))
            {
                return;
            }
        }

        GameManager.Instance.ClickButtonSFX();
        if (GameManager.Instance.PlayerData.isStartTillGuide && GameManager.Instance.isStartTillFunction)
        {
            if (GameManager.Instance.PlayerData.TillGuideStep == 1 || GameManager.Instance.PlayerData.TillGuideStep == 4)
            {
                GameManager.Instance.PlayerData.TillGuideStep++;
            }

            BuildGuide.SetActive(false);
        }

        // fDblclick stays false until the open or close slide finishes, so taps during the
        // animation are ignored.
        if (!fDblclick)
        {
            return;
        }

        fDblclick = false;
        if (IsBuildOpen)
        {
            HideBuildScrollView();
        }
        else
        {
            // The list is rebuilt for the selected tab before it slides in, since both lists share
            // the Content object.
            if (BuildType != 3)
            {
                InitBuildItem();
            }
            else
            {
                InitTillItem();
            }

            ShowBuildScrollView();
            AnimSystem.Scale(GetGameObject("MapBtn"), GetRectTransform("MapBtn").localScale, Vector3.one, LDBtnAnimTime,
                InterpType.Default, false, RepeatType.Once, -1, 0f, null,
                (obj) => { });
            AnimSystem.Scale(GetGameObject("TechnologyBtn"), GetRectTransform("TechnologyBtn").localScale, Vector3.one,
                LDBtnAnimTime, InterpType.Default,
                false, RepeatType.Once, -1, 0f, null,
                (obj) => { });
            AnimSystem.Scale(GetGameObject("BackpackBtn"), GetRectTransform("BackpackBtn").localScale, Vector3.one,
                LDBtnAnimTime, InterpType.Default, false,
                RepeatType.Once, -1, 0f, null,
                (obj) => { });
        }
    }

    /// <summary>
    /// Slides the build list in and hides the joystick. Guide steps after the slide lock the tabs
    /// and scrolling, clear Begin and scroll the target icon into view. The block after the call
    /// runs at once, so Begin is set during the slide and cleared when it finishes.
    /// </summary>
    public void ShowBuildScrollView()
    {
        IsBuildOpen = true;
        GetRectTransform("Content").anchoredPosition = Vector2.zero;
        GameManager.Instance.JoystickObj.localScale = Vector3.zero;
        AnimSystem.Scale(GetGameObject("BuildBtn"), GetRectTransform("BuildBtn").localScale, Vector3.one * 1.2f,
            LDBtnAnimTime, InterpType.Default,
            false, RepeatType.Once, -1, 0f, null,
            (obj) => { });
        GetRectTransform("BuildListBG").localScale = Vector3.one;
        AnimSystem.Move(GetGameObject("ScrollViewPos"), GetRectTransform("ScrollViewPos").anchoredPosition3D,
            Vector3.zero, 0f,
            BuildViewAnimTime, true, InterpType.Default, false, RepeatType.Once, -1,
            null, (obj) =>
            {
                fDblclick = true;
                isOpenCarrier = false;
                GetGameObject("CarrierView").SetActive(isOpenCarrier);
                if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
                {
                    fGuide = GameManager.Instance.GuideData.Task;
                    if (fGuide != null)
                    {
                        if (fGuide.CurGuideID == "Task00203")
                        {
                            isBuildTypeClick = false;
                            GameManager.Instance.Begin = false;
                            GetScrollRect("ScrollView").horizontal = false;
                            // Content is scrolled so that an icon at x 1632 or beyond comes into
                            // view; an icon at 2000 gives a content x of 1632 - 2000 - 40 = -408.
                            float pos = GameManager.Instance.BuildList["Arc100001"].GetComponent<RectTransform>()
                                .anchoredPosition.x;
                            if (pos >= 1632)
                            {
                                GetRectTransform("Content").anchoredPosition = new Vector2(1632 - pos - 40f, 0);
                            }

                            GameManager.Instance.BuildList["Arc100001"].ShowGuideObj();
                            BuildIconGuideBG.localScale = Vector3.one;
                        }
                        else if (fGuide.CurGuideID == "Task00204")
                        {
                            isBuildTypeClick = false;
                            GameManager.Instance.Begin = false;
                            GetScrollRect("ScrollView").horizontal = false;
                            float pos = GameManager.Instance.BuildList["Arc100005"].GetComponent<RectTransform>()
                                .anchoredPosition.x;
                            if (pos >= 1632)
                            {
                                GetRectTransform("Content").anchoredPosition = new Vector2(1632 - pos - 40f, 0);
                            }

                            GameManager.Instance.BuildList["Arc100005"].ShowGuideObj();
                            BuildIconGuideBG.localScale = Vector3.one;
                        }
                        else if (fGuide.CurGuideID == "Task00405")
                        {
                            isBuildTypeClick = false;
                            GameManager.Instance.Begin = false;
                            GetScrollRect("ScrollView").horizontal = false;
                            UnClick.localScale = Vector3.one;
                            float pos = GameManager.Instance.BuildList["Arc100028"].GetComponent<RectTransform>()
                                .anchoredPosition.x;
                            if (pos >= 1632)
                            {
                                GetRectTransform("Content").anchoredPosition = new Vector2(1632 - pos - 40f, 0);
                            }

                            // For step Task00405 the icon shows a tip overlay with the
                            // BuildIcon_10001 text instead of the usual guide marker.
                            GameManager.Instance.BuildList["Arc100028"].ChangAnObj.transform.Find("Tips")
                                .GetComponent<Text>().text = GameManager.Instance.GetLanguageByString("BuildIcon_10001");
                            GameManager.Instance.BuildList["Arc100028"].ChangAnObj.SetActive(true);
                            BuildIconGuideBG.localScale = Vector3.one;
                        }
                        else if (fGuide.CurGuideID == "Task00704")
                        {
                            isBuildTypeClick = false;
                            GameManager.Instance.Begin = false;
                            GetScrollRect("ScrollView").horizontal = false;
                            float pos = GameManager.Instance.BuildList["Arc100033"].GetComponent<RectTransform>()
                                .anchoredPosition.x;
                            if (pos >= 1632)
                            {
                                GetRectTransform("Content").anchoredPosition = new Vector2(1632 - pos - 40f, 0);
                            }

                            GameManager.Instance.BuildList["Arc100033"].ShowGuideObj();
                            BuildIconGuideBG.localScale = Vector3.one;
                        }
                        else if (fGuide.CurGuideID == "Task00711")
                        {
                            isBuildTypeClick = false;
                            GameManager.Instance.Begin = false;
                            GetScrollRect("ScrollView").horizontal = false;
                            float pos = GameManager.Instance.BuildList["Arc100016"].GetComponent<RectTransform>()
                                .anchoredPosition.x;
                            if (pos >= 1632)
                            {
                                GetRectTransform("Content").anchoredPosition = new Vector2(1632 - pos - 40f, 0);
                            }

                            GameManager.Instance.BuildList["Arc100016"].ShowGuideObj();
                            BuildIconGuideBG.localScale = Vector3.one;
                        }
                        else if (fGuide.CurGuideID == "Task00802")
                        {
                            isBuildTypeClick = false;
                            GameManager.Instance.Begin = false;
                            GetScrollRect("ScrollView").horizontal = false;
                            float pos = GameManager.Instance.BuildList["Arc100012"].GetComponent<RectTransform>()
                                .anchoredPosition.x;
                            if (pos >= 1632)
                            {
                                GetRectTransform("Content").anchoredPosition = new Vector2(1632 - pos - 40f, 0);
                            }

                            GameManager.Instance.BuildList["Arc100012"].ShowGuideObj();
                            BuildIconGuideBG.localScale = Vector3.one;
                        }
                    }
                }
            });

        if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
        {
            fGuide = GameManager.Instance.GuideData.Task;
            if (fGuide != null)
            {
                if (fGuide.CurGuideID == "Task00203")
                {
                    isBuildTypeClick = false;
                    GameManager.Instance.Begin = true;
                    BuildGuide.SetActive(false);
                    BuildGuideBG.SetActive(false);
                }
                else if (fGuide.CurGuideID == "Task00405")
                {
                    isBuildTypeClick = false;
                    GameManager.Instance.Begin = true;
                    BuildGuide.SetActive(false);
                    BuildGuideBG.SetActive(false);
                }
                else if (fGuide.CurGuideID == "Task00704")
                {
                    isBuildTypeClick = false;
                    GameManager.Instance.Begin = true;
                    BuildGuide.SetActive(false);
                    BuildGuideBG.SetActive(false);
                }
                else if (fGuide.CurGuideID == "Task00711")
                {
                    isBuildTypeClick = false;
                    GameManager.Instance.Begin = true;
                    BuildGuide.SetActive(false);
                    BuildGuideBG.SetActive(false);
                }
                else if (fGuide.CurGuideID == "Task00802")
                {
                    isBuildTypeClick = false;
                    GameManager.Instance.Begin = true;
                    BuildGuide.SetActive(false);
                    BuildGuideBG.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Same slide-in as ShowBuildScrollView without the guide handling; its completion locks tab
    /// clicks.
    /// </summary>
    public void ShowBuildScrollView1()
    {
        IsBuildOpen = true;
        GameManager.Instance.JoystickObj.localScale = new Vector3(0, 0, 0);
        GetRectTransform("Content").anchoredPosition = new Vector2(0, 0);
        AnimSystem.Scale(GetGameObject("BuildBtn"), GetRectTransform("BuildBtn").localScale, Vector3.one * 1.2f,
            LDBtnAnimTime, InterpType.Default,
            false, RepeatType.Once, -1, 0f, null,
            (obj) => { });
        GetRectTransform("BuildListBG").localScale = Vector3.one;
        AnimSystem.Move(GetGameObject("ScrollViewPos"), GetRectTransform("ScrollViewPos").anchoredPosition3D,
            Vector3.zero, 0f,
            BuildViewAnimTime, true, InterpType.Default, false, RepeatType.Once, -1,
            null, (obj) =>
            {
                fDblclick = true;
                isBuildTypeClick = false;
            });
    }

    /// <summary>
    /// Slides the build list out. It is ignored at guide step Task00405, and planting guide steps 2
    /// and 5 step back to 1 and 4 so the build-button pointer returns. After the slide it shows the
    /// joystick only outside placement mode and hides the background only if the list was not
    /// reopened meanwhile.
    /// </summary>
    private void HideBuildScrollView(params object[] args)
    {
        if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
        {
            fGuide = GameManager.Instance.GuideData.Task;
            if (fGuide != null)
            {
                if (fGuide.CurGuideID == "Task00405")
                {
                    return;
                }
            }
        }

        if (GameManager.Instance.PlayerData.isStartTillGuide && GameManager.Instance.isStartTillFunction)
        {
            if (GameManager.Instance.PlayerData.TillGuideStep == 2 || GameManager.Instance.PlayerData.TillGuideStep == 5)
            {
                GameManager.Instance.PlayerData.TillGuideStep--;
            }
        }

        AnimSystem.Scale(GetGameObject("BuildBtn"), GetRectTransform("BuildBtn").localScale, Vector3.one, LDBtnAnimTime,
            InterpType.Default,
            false, RepeatType.Once, -1, 0f, null,
            (obj) => { });
        IsBuildOpen = false;
        AnimSystem.Move(GetGameObject("ScrollViewPos"), GetRectTransform("ScrollViewPos").anchoredPosition3D,
            Vector3.up * -370, 0f,
            BuildViewAnimTime, true, InterpType.Default, false, RepeatType.Once, -1,
            null, (obj) =>
            {
                fDblclick = true;
                isBuildTypeClick = true;
                if (!IsBuildOpen)
                {
                    GetRectTransform("BuildListBG").localScale = Vector3.zero;
                }

                if (!GameManager.Instance.IsPlace)
                {
                    GameManager.Instance.JoystickObj.localScale = Vector3.one;
                }
            });
    }

    /// <summary>
    /// Saves the player position for the map unless a fight is running, closes the build list and
    /// opens the mini map.
    /// </summary>
    private void OnMapClick(InputUIOnClickEvent e)
    {
        if (GameManager.Instance.CurrBuild)
        {
            return;
        }

        GameManager.Instance.ClickButtonSFX();
        AnimSystem.Scale(GetGameObject("MapBtn"), GetRectTransform("MapBtn").localScale, Vector3.one * 1.2f, LDBtnAnimTime,
            InterpType.Default, false, RepeatType.Once, -1, 0f,
            null, (obj) => { });
        if (!GameManager.Instance.FightData.isStartFight)
        {
            GameManager.Instance.PlayerData.MapPos = GameManager.Instance.player.transform.position;
        }

        IsBuildOpen = false;
        HideBuildScrollView();
        UIManager.OpenUIWindow<MinMapWindow>();
    }

    private void OnManualClick(InputUIOnClickEvent inputEvent)
    {
        if (GameManager.Instance.CurrBuild)
        {
            return;
        }

        UIManager.OpenUIWindow<ManualWindow>();
    }

    /// <summary>
    /// Places the tips panel further right when the food buff icon is also shown, and fills it with
    /// the NPC name and buff description from npcTable, set in RefreshNPCTime.
    /// </summary>
    private void OnNPCBuffIconClick(InputUIOnClickEvent inputEvent)
    {
        if (GameManager.Instance.CurrBuild)
        {
            return;
        }

        if (GetGameObject("FoodBuffIcon").activeSelf)
        {
            GetRectTransform("NPCBuffTips").anchoredPosition3D = new Vector3(568, -185.94f);
        }
        else
        {
            GetRectTransform("NPCBuffTips").anchoredPosition3D = new Vector3(400, -185.94f);
        }

        GetGameObject("NPCBuffTips").gameObject.SetActive(true);
        string str = string.Format("{0}\n{1}", GameManager.Instance.GetLanguageByString(npcTable.m_TNId),
            GameManager.Instance.GetLanguageByString(DataGenerateManager<BuffTableGenerate>.GetData(npcTable.m_BuffID)
                .m_TDId));
        GetText("NPCBuffTips").text = str;
    }

    /// <summary>
    /// Same tips panel for the food buff, placed by whether the NPC icon is shown and filled from
    /// buffTable, set in ShowFoodBuffIcon.
    /// </summary>
    private void OnFoodBuffIconClick(InputUIOnClickEvent inputEvent)
    {
        if (GameManager.Instance.CurrBuild)
        {
            return;
        }

        if (GetGameObject("NPCBuffIcon").activeSelf)
        {
            GetRectTransform("NPCBuffTips").anchoredPosition3D = new Vector3(568, -185.94f);
        }
        else
        {
            GetRectTransform("NPCBuffTips").anchoredPosition3D = new Vector3(400, -185.94f);
        }

        GetGameObject("NPCBuffTips").gameObject.SetActive(true);
        string str = string.Format("{0}\n{1}", GameManager.Instance.GetLanguageByString(buffTable.m_TNId),
            GameManager.Instance.GetLanguageByString(buffTable.m_TDId));
        GetText("NPCBuffTips").text = str;
    }

    /// <summary>
    /// Marks the pending ad reward as light, then asks the SDK to load a video; only when that call
    /// returns true a message with actionId 11001 and point type 8 is sent.
    /// </summary>
    private void OnADLightBtnClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        if (!GameManager.Instance.PlayerData.IsAlive)
        {
            GUIData.AddNotifyData_Attr(GameManager.Instance.GetLanguageByString("Notice_10010"), 3);
            return;
        }
        
        GameManager.Instance.ADVideoMode = ADVideoMode.Light;
        if (GameManager.Instance.VivoSDK.VivoVideoLoadAd())
        {
            Dictionary<string, object> dic2 = new Dictionary<string, object>();
            dic2["actionId"] = 11001;
            dic2["playerId"] = GameManager.Instance.playerId;
            dic2["pointType"] = 8;
            dic2["parameter1"] = 1;
            dic2["parameter2"] = 0;
            WebworkManager.GetInstance().SendMsg(dic2);
        }
    }
    
    /// <summary>
    /// Toggles the player light from PlayerData.IsOpenLight rather than the cached field. Turning
    /// on sets the flag, calls UseLight and completes guide step Task00402; turning off swaps the
    /// sprite, stops the countdown and redraws the time. The countdown itself is started by
    /// RefreshPlayerLight.
    /// </summary>
    private void OnLightClick(InputUIOnClickEvent e)
    {
        if (GameManager.Instance.CurrBuild)
        {
            return;
        }
        AudioPlayManager.PlaySFX2D(DataGenerateManager<SoundTableGenerate>.GetData("Sou20301").m_Resource, 1);

        if (!GameManager.Instance.PlayerData.IsAlive)
        {
            GUIData.AddNotifyData_Attr(GameManager.Instance.GetLanguageByString("Notice_10010"), 3);
            return;
        }

        IsBuildOpen = false;
        HideBuildScrollView();
        isLightOpen = GameManager.Instance.PlayerData.IsOpenLight;
        isLightOpen = !isLightOpen;

        if (isLightOpen)
        {
            GameManager.Instance.PlayerData.IsOpenLight = true;
            GameManager.Instance.BackpackData.UseLight();
            if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
            {
                fGuide = GameManager.Instance.GuideData.Task;
                if (fGuide != null)
                {
                    if (fGuide.CurGuideID == "Task00402")
                    {
                        TipsText.transform.localScale = Vector3.zero;
                        BuildGuideBG.SetActive(false);
                        LightGuide.SetActive(false);
                        NextGuide(fGuide);
                    }
                }
            }
        }
        else
        {
            GameManager.Instance.PlayerData.IsOpenLight = false;
            GetImage("LightBtn").sprite = BuildAtlas.GetSprite("LDlo");
            StopCoroutine("RefreshLight");
            SetLightTime();
        }
    }

    /// <summary>
    /// Returns the map button to normal scale after OnMapClick enlarged it.
    /// </summary>
    private void CloseMapBtn(params object[] args)
    {
        AnimSystem.Scale(GetGameObject("MapBtn"), GetRectTransform("MapBtn").localScale, Vector3.one, LDBtnAnimTime,
            InterpType.Default, false, RepeatType.Once, -1, 0f,
            null, (obj) => { });
    }

    /// <summary>
    /// The warehouse dot shows when any of its four category flags is set.
    /// </summary>
    private void BlinkWarehous(params object[] args)
    {
        if (GameManager.Instance.WarehouseData.B_Base || GameManager.Instance.WarehouseData.B_Food ||
            GameManager.Instance.WarehouseData.B_Ewrapon || GameManager.Instance.WarehouseData.B_Equip)
        {
            GetGameObject("WarehouseDian").SetActive(true);
        }
        else
        {
            GetGameObject("WarehouseDian").SetActive(false);
        }
    }

    /// <summary>
    /// Enlarges the science button, opens the science window and closes the build list;
    /// CloseTechnologyBtn shrinks the button back.
    /// </summary>
    private void OnTechnologyClick(InputUIOnClickEvent e)
    {
        if (GameManager.Instance.CurrBuild)
        {
            return;
        }

        GameManager.Instance.ClickButtonSFX();
        AnimSystem.Scale(GetGameObject("TechnologyBtn"), GetRectTransform("TechnologyBtn").localScale, Vector3.one * 1.2f,
            LDBtnAnimTime, InterpType.Default, false,
            RepeatType.Once, -1, 0f, null,
            (obj) => { });
        UIManager.OpenUIWindow<ScienceWindow>();
        IsBuildOpen = false;
        HideBuildScrollView();
    }

    private void CloseTechnologyBtn(params object[] args)
    {
        AnimSystem.Scale(GetGameObject("TechnologyBtn"), GetRectTransform("TechnologyBtn").localScale, Vector3.one,
            LDBtnAnimTime, InterpType.Default, false,
            RepeatType.Once, -1, 0f, null,
            (obj) => { });
    }


    /// <summary>
    /// Opens the backpack and completes guide steps Task00304 and Task00506, then closes the build
    /// list; CloseBackpackBtn shrinks the button back.
    /// </summary>
    private void OnBackpackClick(InputUIOnClickEvent e)
    {
        if (GameManager.Instance.CurrBuild)
        {
            return;
        }

        GameManager.Instance.ClickButtonSFX();
        AnimSystem.Scale(GetGameObject("BackpackBtn"), GetRectTransform("BackpackBtn").localScale,
            Vector3.one * 1.2f, LDBtnAnimTime, InterpType.Default, false,
            RepeatType.Once, -1, 0f, null,
            (obj) => { });
        UIManager.OpenUIWindow<BackpackWindow>();
        if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
        {
            fGuide = GameManager.Instance.GuideData.Task;
            if (fGuide != null)
            {
                if (fGuide.CurGuideID == "Task00304")
                {
                    TipsText.transform.localScale = Vector3.zero;
                    BackpackGuide.SetActive(false);
                    BuildGuideBG.SetActive(false);
                    NextGuide(fGuide);
                }
                else if (fGuide.CurGuideID == "Task00506")
                {
                    TipsText.transform.localScale = Vector3.zero;
                    BackpackGuide.SetActive(false);
                    BuildGuideBG.SetActive(false);
                    NextGuide(fGuide);
                }
            }
        }

        IsBuildOpen = false;
        HideBuildScrollView();
    }

    private void CloseBackpackBtn(params object[] args)
    {
        AnimSystem.Scale(GetGameObject("BackpackBtn"), GetRectTransform("BackpackBtn").localScale, Vector3.one,
            LDBtnAnimTime, InterpType.Default, false,
            RepeatType.Once, -1, 0f, null,
            (obj) => { });
    }

    /// <summary>
    /// Starts the base enter animation as its own coroutine and waits one frame, so this wrapper
    /// does not wait for the animation to finish.
    /// </summary>
    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        base.StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Stops the clock and unsubscribes before the exit animation, so no timer or event reaches the
    /// closing window.
    /// </summary>
    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        StopCoroutine("Timekeeping");
        RemoveEvent();
        base.StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Shows one stat's detail text and closes the player info panel. Index 0 is HP, 1 defence, 2
    /// immunity, 3 hunger, 4 attack, 5 command and 6 oxygen. Durability shows as a percentage, 0.5
    /// as 50%, and the gear bonus is the stat minus its base to two decimals.
    /// </summary>
    private void ShowProperty(int index, bool isShow)
    {
        GetGameObject("PlayerInfo").gameObject.SetActive(false);
        isCanOpen = false;
        if (isShow)
        {
            GetGameObject("Property").gameObject.SetActive(true);
            switch (index)
            {
                case 0: //血
                    GetText("propertyLab").text = string.Format(GameManager.Instance.GetLanguageByString("MainUi_10014"),
                        GameManager.Instance.PlayerData.HP,
                        GameManager.Instance.PlayerData.MaxHP);
                    GetText("DurabilityLab").text = "";
                    break;
                case 1: //防
                    if (!string.IsNullOrEmpty(GameManager.Instance.PlayerData.CurEquipItem.goodsId))
                    {
                        int durability = DataGenerateManager<EquipTableGenerate>
                            .GetData(
                                GameManager.Instance.PlayerData.CurEquipItem.goodsId.Split(
                                    '_')[0]).m_Durability;
                        float amount = GameManager.Instance.PlayerData.CurEquipItem.persistence /
                                       Convert.ToSingle(durability);
                        GetText("propertyLab").text = string.Format(
                            GameManager.Instance.GetLanguageByString("MainUi_10015"),
                            GameManager.Instance.PlayerData.DEF, GameManager.Instance.PlayerData.BaseDef,
                            (GameManager.Instance.PlayerData.DEF - GameManager.Instance.PlayerData.BaseDef)
                            .ToString("F2"));
                        GetText("DurabilityLab").text =
                            string.Format(GameManager.Instance.GetLanguageByString("MainUi_10035"),
                                $"{amount * 100}%");
                    }
                    else
                    {
                        GetText("propertyLab").text = string.Format(
                            GameManager.Instance.GetLanguageByString("MainUi_10015"),
                            GameManager.Instance.PlayerData.DEF, GameManager.Instance.PlayerData.BaseDef,
                            (GameManager.Instance.PlayerData.DEF - GameManager.Instance.PlayerData.BaseDef)
                            .ToString("F2"));
                        GetText("DurabilityLab").text = string.Format(
                            GameManager.Instance.GetLanguageByString("MainUi_10035"), 0);
                    }

                    break;
                case 2: //抵抗
                    GetText("propertyLab").text = string.Format(GameManager.Instance.GetLanguageByString("MainUi_10016"),
                        GameManager.Instance.PlayerData.Immunity, GameManager.Instance.PlayerData.MaxImmunity);
                    GetText("DurabilityLab").text = "";
                    break;
                case 3: //饱腹度
                    GetText("propertyLab").text = string.Format(GameManager.Instance.GetLanguageByString("MainUi_10017"),
                        GameManager.Instance.PlayerData.HungerValue, GameManager.Instance.PlayerData.MaxHungerValue);
                    GetText("DurabilityLab").text = "";
                    break;
                case 4: //攻击力
                    if (!string.IsNullOrEmpty(GameManager.Instance.PlayerData.CurWeaponItem.goodsId))
                    {
                        int durability = DataGenerateManager<EquipTableGenerate>
                            .GetData(
                                GameManager.Instance.PlayerData.CurWeaponItem.goodsId.Split(
                                    '_')[0]).m_Durability;
                        float amount = GameManager.Instance.PlayerData.CurWeaponItem.persistence /
                                       Convert.ToSingle(durability);
                        GetText("propertyLab").text = string.Format(
                            GameManager.Instance.GetLanguageByString("MainUi_10018"),
                            GameManager.Instance.PlayerData.ATK, GameManager.Instance.PlayerData.BaseAtk,
                            (GameManager.Instance.PlayerData.ATK - GameManager.Instance.PlayerData.BaseAtk)
                            .ToString("F2"));
                        GetText("DurabilityLab").text =
                            string.Format(GameManager.Instance.GetLanguageByString("MainUi_10035"),
                                $"{amount * 100}%");
                    }
                    else
                    {
                        GetText("propertyLab").text = string.Format(
                            GameManager.Instance.GetLanguageByString("MainUi_10018"),
                            GameManager.Instance.PlayerData.ATK, GameManager.Instance.PlayerData.BaseAtk,
                            (GameManager.Instance.PlayerData.ATK - GameManager.Instance.PlayerData.BaseAtk)
                            .ToString("F2"));
                        GetText("DurabilityLab").text = string.Format(
                            GameManager.Instance.GetLanguageByString("MainUi_10035"), 0);
                    }

                    break;
                case 5: //指挥力
                    GetText("propertyLab").text = string.Format(
                        GameManager.Instance.GetLanguageByString("MainUi_10019"),
                        GameManager.Instance.PlayerData.CommandValue, GameManager.Instance.PlayerData.MaxCommandValue);
                    GetText("DurabilityLab").text = "";
                    break;
                case 6: //氧气
                    GetText("propertyLab").text = string.Format(GameManager.Instance.GetLanguageByString("MainUi_10020"),
                        GameManager.Instance.PlayerData.O2, GameManager.Instance.PlayerData.MaxHavO2);
                    GetText("DurabilityLab").text = "";
                    break;
            }
        }
        else
        {
            GetGameObject("Property").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shrinks the HP group and toggles the player info panel, filling it with HP, id, population,
    /// idle and guest counts and the special resources. A resource at zero or below uses a
    /// single-value format; a positive one also shows its maximum.
    /// </summary>
    public void OnHPBegin()
    {
        GameManager.Instance.ClickButtonSFX();
        AnimSystem.Scale(GetGameObject("HP"), GetRectTransform("HP").localScale, Vector3.one * Scale, AnimTime,
            InterpType.Default, false,
            RepeatType.Once, -1, 0f, null,
            (obj) => { });
        isCanOpen = !isCanOpen;
        GetGameObject("Property").gameObject.SetActive(false);
        if (isCanOpen)
        {
            GetGameObject("PlayerInfo").SetActive(true);
            GetText("PlayerInfoText").text = GameManager.Instance.GetLanguageByString("MainUi_10021");
            GetText("CurHP").text = string.Format(GameManager.Instance.GetLanguageByString("MainUi_10022"),
                GameManager.Instance.PlayerData.HP,
                GameManager.Instance.PlayerData.MaxHP);
            GetText("CurId").text = string.Format(GameManager.Instance.GetLanguageByString("MainUi_10038"),
                GameManager.Instance.playerId);
            GetText("AboriginalCount").text = string.Format(GameManager.Instance.GetLanguageByString("MainUi_10023"),
                GameManager.Instance.PlayerData.Population,
                GameManager.Instance.PlayerData.MaxPopulation);
            GetText("IdleAboriginalCount").text = string.Format(GameManager.Instance.GetLanguageByString("MainUi_10024"),
                GameManager.Instance.PlayerData.IdlerNumber);
            GetText("ReceiveGuestCount").text = string.Format(GameManager.Instance.GetLanguageByString("MainUi_10025"),
                GameManager.Instance.PlayerData.ReceiveGuest);
            GetText("PlayerNameText").text = string.Format(GameManager.Instance.GetLanguageByString("MainUi_10026"),
                GameManager.Instance.name);
            if (GameManager.Instance.SpecialResourceData.GetValue("Amg101003") <= 0)
            {
                GetText("CurElectrc").text = string.Format(GameManager.Instance.GetLanguageByString("MainUi_10027"),
                    GameManager.Instance.SpecialResourceData.GetValue("Amg101003"));
            }
            else
            {
                GetText("CurElectrc").text = string.Format(GameManager.Instance.GetLanguageByString("MainUi_10028"),
                    GameManager.Instance.SpecialResourceData.GetValue("Amg101003"),
                    GameManager.Instance.PlayerData.MaxElectricity);
            }

            if (GameManager.Instance.SpecialResourceData.GetValue("Amg101002") <= 0)
            {
                GetText("CurO2").text = string.Format(GameManager.Instance.GetLanguageByString("MainUi_10029"),
                    GameManager.Instance.SpecialResourceData.GetValue("Amg101002"));
            }
            else
            {
                GetText("CurO2").text = string.Format(GameManager.Instance.GetLanguageByString("MainUi_10030"),
                    GameManager.Instance.SpecialResourceData.GetValue("Amg101002"),
                    GameManager.Instance.PlayerData.MaxOxygen);
            }

            if (GameManager.Instance.SpecialResourceData.GetValue("Amg101004") <= 0)
            {
                GetText("CurWater").text = string.Format(GameManager.Instance.GetLanguageByString("MainUi_10031"),
                    GameManager.Instance.SpecialResourceData.GetValue("Amg101004"));
            }
            else
            {
                GetText("CurWater").text = string.Format(GameManager.Instance.GetLanguageByString("MainUi_10032"),
                    GameManager.Instance.SpecialResourceData.GetValue("Amg101004"),
                    GameManager.Instance.PlayerData.MaxWater);
            }

            RefreshChangeNameBtn();
        }
        else
        {
            GetGameObject("PlayerInfo").SetActive(false);
        }
    }

    /// <summary>
    /// The rename button shows the free text while changeNameCount is zero, and otherwise the cost
    /// from Con0057.
    /// </summary>
    public void RefreshChangeNameBtn()
    {
        if (GameManager.Instance.changeNameCount == 0)
        {
            GetGameObject("ChangeNameFreeText").SetActive(true);
            GetText("ChangeNameFreeText").text = GameManager.Instance.GetLanguageByString("MessageBox_10034");
            GetGameObject("ChangeNameMoneyImg").SetActive(false);
            GetGameObject("ChangeNameCostText").SetActive(false);
        }
        else
        {
            GetGameObject("ChangeNameFreeText").SetActive(false);
            GetGameObject("ChangeNameMoneyImg").SetActive(true);
            GetGameObject("ChangeNameCostText").SetActive(true);
            GetText("ChangeNameCostText").text = DataGenerateManager<ConstTableGenerate>.GetData("Con0057").m_Note;
        }
    }

    /// <summary>
    /// Also hides the HP guide marker before tweening the group back to full size.
    /// </summary>
    public void OnHPEnd()
    {
        GetRectTransform("HPOutline").parent.Find("Guide").gameObject.SetActive(false);
        AnimSystem.Scale(GetGameObject("HP"), GetRectTransform("HP").localScale, Vector3.one, AnimTime,
            InterpType.Default, false,
            RepeatType.Once, -1, 0f, null,
            (obj) => { });
    }

    /// <summary>
    /// Shrinks the attack group and shows attack details; OnATKEnd restores the size.
    /// </summary>
    public void OnATKBegin()
    {
        GameManager.Instance.ClickButtonSFX();
        AnimSystem.Scale(GetGameObject("ATK"), GetRectTransform("ATK").localScale, Vector3.one * Scale, AnimTime,
            InterpType.Default, false,
            RepeatType.Once, -1, 0f, null,
            (obj) => { });
        ShowProperty(4, true);
    }

    public void OnATKEnd()
    {
        AnimSystem.Scale(GetGameObject("ATK"), GetRectTransform("ATK").localScale, Vector3.one, AnimTime,
            InterpType.Default, false,
            RepeatType.Once, -1, 0f, null,
            (obj) => { });
    }

    public void OnDEFBegin()
    {
        GameManager.Instance.ClickButtonSFX();
        AnimSystem.Scale(GetGameObject("DEF"), GetRectTransform("DEF").localScale, Vector3.one * Scale, AnimTime,
            InterpType.Default, false,
            RepeatType.Once, -1, 0f, null,
            (obj) => { });
        ShowProperty(1, true);
    }

    public void OnDEFEnd()
    {
        AnimSystem.Scale(GetGameObject("DEF"), GetRectTransform("DEF").localScale, Vector3.one, AnimTime,
            InterpType.Default, false,
            RepeatType.Once, -1, 0f, null,
            (obj) => { });
    }

    public void OnO2Begin()
    {
        GameManager.Instance.ClickButtonSFX();
        AnimSystem.Scale(GetGameObject("O2"), GetRectTransform("O2").localScale, Vector3.one * Scale, AnimTime,
            InterpType.Default, false,
            RepeatType.Once, -1, 0f, null,
            (obj) => { });
        ShowProperty(6, true);
    }

    public void OnO2End()
    {
        AnimSystem.Scale(GetGameObject("O2"), GetRectTransform("O2").localScale, Vector3.one, AnimTime,
            InterpType.Default, false,
            RepeatType.Once, -1, 0f, null,
            (obj) => { });
    }

    /// <summary>
    /// Also hides the hunger guide marker shown at guide step Task00301.
    /// </summary>
    public void OnFullDegreesBegin()
    {
        GetRectTransform("FullDegreesOutline").parent.Find("Guide").gameObject.SetActive(false);
        GameManager.Instance.ClickButtonSFX();
        AnimSystem.Scale(GetGameObject("FullDegrees"), GetRectTransform("FullDegrees").localScale, Vector3.one * Scale,
            AnimTime,
            InterpType.Default, false,
            RepeatType.Once, -1, 0f, null,
            (obj) => { });
        ShowProperty(3, true);
    }

    public void OnFullDegreesEnd()
    {
        AnimSystem.Scale(GetGameObject("FullDegrees"), GetRectTransform("FullDegrees").localScale, Vector3.one, AnimTime,
            InterpType.Default, false,
            RepeatType.Once, -1, 0f, null,
            (obj) => { });
    }

    public void OnImmunityBegin()
    {
        GameManager.Instance.ClickButtonSFX();
        AnimSystem.Scale(GetGameObject("Immunity"), GetRectTransform("Immunity").localScale, Vector3.one * Scale, AnimTime,
            InterpType.Default, false,
            RepeatType.Once, -1, 0f, null,
            (obj) => { });
        ShowProperty(2, true);
    }

    public void OnImmunityEnd()
    {
        AnimSystem.Scale(GetGameObject("Immunity"), GetRectTransform("Immunity").localScale, Vector3.one, AnimTime,
            InterpType.Default, false,
            RepeatType.Once, -1, 0f, null,
            (obj) => { });
    }

    public void OnCommandBegin()
    {
        GameManager.Instance.ClickButtonSFX();
        AnimSystem.Scale(GetGameObject("Command"), GetRectTransform("Command").localScale, Vector3.one * Scale, AnimTime,
            InterpType.Default, false,
            RepeatType.Once, -1, 0f, null, (obj) => { });
        ShowProperty(5, true);
    }

    public void OnCommandEnd()
    {
        AnimSystem.Scale(GetGameObject("Command"), GetRectTransform("Command").localScale, Vector3.one, AnimTime,
            InterpType.Default, false,
            RepeatType.Once, -1, 0f, null,
            (obj) => { });
    }

    public void OnWarehouseBegin()
    {
        AnimSystem.Scale(GetGameObject("Warehouse"), GetRectTransform("Warehouse").localScale, Vector3.one * Scale,
            AnimTime, InterpType.Default, false,
            RepeatType.Once, -1, 0f, null, (obj) => { });
    }

    public void OnWarehouseEnd()
    {
        AnimSystem.Scale(GetGameObject("Warehouse"), GetRectTransform("Warehouse").localScale, Vector3.one, AnimTime,
            InterpType.Default, false,
            RepeatType.Once, -1, 0f, null, (obj) => { });
    }


    /// <summary>
    /// Reacts to a guide step for this window; args carries the guide row and progress record. Most
    /// steps show a speech bubble: other bubbles are hidden, the text is set, the bubble is
    /// registered in PlayerPaoPaos, and CloseMainUIPaoPao is invoked after m_WaitingTime. Pointer
    /// steps dim the screen and raise the target button.
    /// </summary>
    private void GuideMainUi(params object[] args)
    {
        if (args.Length == 2)
        {
            ListGuide = args[0] as ListGuildGenerate;
            fGuide = args[1] as FGuideData;
            UnClick.localScale = Vector3.zero;
            if (fGuide.CurGuideID == "Task10101")
            {
                foreach (GameObject playerPaoPao in GameManager.Instance.PlayerPaoPaos)
                {
                    playerPaoPao.SetActive(false);
                }

                PaoPaoText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                PaoPaoText.transform.parent.localScale = Vector3.one;
                if (!GameManager.Instance.PlayerPaoPaos.Contains(PaoPaoText.transform.parent.gameObject))
                {
                    GameManager.Instance.PlayerPaoPaos.Add(PaoPaoText.transform.parent.gameObject);
                }

                Invoke("CloseMainUIPaoPao", (float)ListGuide.m_WaitingTime);
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task00203")
            {
                // Selects build tab 1 and pauses the timers before pointing at the build button.
                OnZiYuanClick(null);
                GameManager.Instance.Begin = false;
                // The dim background is moved to the end first and the button after it, so the
                // button is drawn above the background and can still be tapped.
                BuildGuideBG.transform.SetAsLastSibling();
                GetRectTransform("BuildBtn").SetAsLastSibling();
                BuildGuide.SetActive(true);
                BuildGuideBG.SetActive(true);
                foreach (GameObject playerPaoPao in GameManager.Instance.PlayerPaoPaos)
                {
                    playerPaoPao.SetActive(false);
                }

                PaoPaoText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                PaoPaoText.transform.parent.localScale = Vector3.one;
                if (!GameManager.Instance.PlayerPaoPaos.Contains(PaoPaoText.transform.parent.gameObject))
                {
                    GameManager.Instance.PlayerPaoPaos.Add(PaoPaoText.transform.parent.gameObject);
                }

                Invoke("CloseMainUIPaoPao", (float)ListGuide.m_WaitingTime);
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task00204")
            {
                foreach (GameObject playerPaoPao in GameManager.Instance.PlayerPaoPaos)
                {
                    playerPaoPao.SetActive(false);
                }

                PaoPaoText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                PaoPaoText.transform.parent.localScale = Vector3.one;
                if (!GameManager.Instance.PlayerPaoPaos.Contains(PaoPaoText.transform.parent.gameObject))
                {
                    GameManager.Instance.PlayerPaoPaos.Add(PaoPaoText.transform.parent.gameObject);
                }

                Invoke("CloseMainUIPaoPao", (float)ListGuide.m_WaitingTime);
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task00211")
            {
                foreach (GameObject playerPaoPao in GameManager.Instance.PlayerPaoPaos)
                {
                    playerPaoPao.SetActive(false);
                }

                PaoPaoText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                PaoPaoText.transform.parent.localScale = Vector3.one;
                if (!GameManager.Instance.PlayerPaoPaos.Contains(PaoPaoText.transform.parent.gameObject))
                {
                    GameManager.Instance.PlayerPaoPaos.Add(PaoPaoText.transform.parent.gameObject);
                }

                Invoke("CloseMainUIPaoPao", (float)ListGuide.m_WaitingTime);
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task00301")
            {
                foreach (GameObject playerPaoPao in GameManager.Instance.PlayerPaoPaos)
                {
                    playerPaoPao.SetActive(false);
                }

                PaoPaoText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                PaoPaoText.transform.parent.localScale = Vector3.one;
                if (!GameManager.Instance.PlayerPaoPaos.Contains(PaoPaoText.transform.parent.gameObject))
                {
                    GameManager.Instance.PlayerPaoPaos.Add(PaoPaoText.transform.parent.gameObject);
                }

                Invoke("CloseMainUIPaoPao", (float)ListGuide.m_WaitingTime);
                GetGameObject("FullDegreesOutline").transform.parent.Find("Guide").gameObject.SetActive(true);
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task00302")
            {
                foreach (GameObject playerPaoPao in GameManager.Instance.PlayerPaoPaos)
                {
                    playerPaoPao.SetActive(false);
                }

                PaoPaoText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                PaoPaoText.transform.parent.localScale = Vector3.one;
                if (!GameManager.Instance.PlayerPaoPaos.Contains(PaoPaoText.transform.parent.gameObject))
                {
                    GameManager.Instance.PlayerPaoPaos.Add(PaoPaoText.transform.parent.gameObject);
                }

                Invoke("CloseMainUIPaoPao", (float)ListGuide.m_WaitingTime);
                GetGameObject("FullDegreesOutline").transform.parent.Find("Guide").gameObject.SetActive(false);
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task00304")
            {
                GameManager.Instance.Begin = false;
                TipsText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                TipsText.transform.localScale = Vector3.one;
                BuildGuideBG.transform.SetAsLastSibling();
                GetRectTransform("BackpackBtn").SetAsLastSibling();
                BackpackGuide.SetActive(true);
                BuildGuideBG.SetActive(true);
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task00402")
            {
                GameManager.Instance.Begin = false;
                TipsText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                BuildGuideBG.transform.SetAsLastSibling();
                GetRectTransform("LightBtn").SetAsLastSibling();
                TipsText.transform.localScale = Vector3.one;
                BuildGuideBG.SetActive(true);
                LightGuide.SetActive(true);
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task00405")
            {
                // Selects build tab 2 before pointing at the build button.
                OnGongNengClick(null);
                GameManager.Instance.Begin = false;
                BuildGuideBG.transform.SetAsLastSibling();
                GetRectTransform("BuildBtn").SetAsLastSibling();
                BuildGuide.SetActive(true);
                BuildGuideBG.SetActive(true);
                foreach (GameObject playerPaoPao in GameManager.Instance.PlayerPaoPaos)
                {
                    playerPaoPao.SetActive(false);
                }

                PaoPaoText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                PaoPaoText.transform.parent.localScale = Vector3.one;
                if (!GameManager.Instance.PlayerPaoPaos.Contains(PaoPaoText.transform.parent.gameObject))
                {
                    GameManager.Instance.PlayerPaoPaos.Add(PaoPaoText.transform.parent.gameObject);
                }

                Invoke("CloseMainUIPaoPao", (float)ListGuide.m_WaitingTime);
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task00409")
            {
                // Points directly at the Arc100028 icon in the open list with the same
                // scroll-into-view step as ShowBuildScrollView.
                isBuildTypeClick = false;
                GameManager.Instance.Begin = false;
                GetScrollRect("ScrollView").horizontal = false;
                float pos = GameManager.Instance.BuildList["Arc100028"].GetComponent<RectTransform>().anchoredPosition.x;
                if (pos >= 1632)
                {
                    GetRectTransform("Content").anchoredPosition = new Vector2(1632 - pos - 40f, 0);
                }

                GameManager.Instance.BuildList["Arc100028"].ShowGuideObj();
                BuildIconGuideBG.localScale = Vector3.one;

                foreach (GameObject playerPaoPao in GameManager.Instance.PlayerPaoPaos)
                {
                    playerPaoPao.SetActive(false);
                }

                PaoPaoText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                PaoPaoText.transform.parent.localScale = Vector3.one;
                if (!GameManager.Instance.PlayerPaoPaos.Contains(PaoPaoText.transform.parent.gameObject))
                {
                    GameManager.Instance.PlayerPaoPaos.Add(PaoPaoText.transform.parent.gameObject);
                }

                Invoke("CloseMainUIPaoPao", (float)ListGuide.m_WaitingTime);
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task00410")
            {
                foreach (GameObject playerPaoPao in GameManager.Instance.PlayerPaoPaos)
                {
                    playerPaoPao.SetActive(false);
                }

                PaoPaoText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                PaoPaoText.transform.parent.localScale = Vector3.one;
                if (!GameManager.Instance.PlayerPaoPaos.Contains(PaoPaoText.transform.parent.gameObject))
                {
                    GameManager.Instance.PlayerPaoPaos.Add(PaoPaoText.transform.parent.gameObject);
                }

                Invoke("CloseMainUIPaoPao", (float)ListGuide.m_WaitingTime);
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task00505")
            {
                foreach (GameObject playerPaoPao in GameManager.Instance.PlayerPaoPaos)
                {
                    playerPaoPao.SetActive(false);
                }

                PaoPaoText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                PaoPaoText.transform.parent.localScale = Vector3.one;
                if (!GameManager.Instance.PlayerPaoPaos.Contains(PaoPaoText.transform.parent.gameObject))
                {
                    GameManager.Instance.PlayerPaoPaos.Add(PaoPaoText.transform.parent.gameObject);
                }

                Invoke("CloseMainUIPaoPao", (float)ListGuide.m_WaitingTime);
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task00506")
            {
                GameManager.Instance.Begin = false;
                TipsText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                TipsText.transform.localScale = Vector3.one;
                BuildGuideBG.transform.SetAsLastSibling();
                GetRectTransform("BackpackBtn").SetAsLastSibling();
                BackpackGuide.SetActive(true);
                BuildGuideBG.SetActive(true);
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task00511")
            {
                GetRectTransform("Top").Find("Guide").gameObject.SetActive(true);
                foreach (GameObject playerPaoPao in GameManager.Instance.PlayerPaoPaos)
                {
                    playerPaoPao.SetActive(false);
                }

                PaoPaoText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                PaoPaoText.transform.parent.localScale = Vector3.one;
                if (!GameManager.Instance.PlayerPaoPaos.Contains(PaoPaoText.transform.parent.gameObject))
                {
                    GameManager.Instance.PlayerPaoPaos.Add(PaoPaoText.transform.parent.gameObject);
                }

                Invoke("CloseMainUIPaoPao", (float)ListGuide.m_WaitingTime);
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task00602")
            {
                foreach (GameObject playerPaoPao in GameManager.Instance.PlayerPaoPaos)
                {
                    playerPaoPao.SetActive(false);
                }

                PaoPaoText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                PaoPaoText.transform.parent.localScale = Vector3.one;
                if (!GameManager.Instance.PlayerPaoPaos.Contains(PaoPaoText.transform.parent.gameObject))
                {
                    GameManager.Instance.PlayerPaoPaos.Add(PaoPaoText.transform.parent.gameObject);
                }

                Invoke("CloseMainUIPaoPao", (float)ListGuide.m_WaitingTime);
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task00603")
            {
                foreach (GameObject playerPaoPao in GameManager.Instance.PlayerPaoPaos)
                {
                    playerPaoPao.SetActive(false);
                }

                PaoPaoText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                PaoPaoText.transform.parent.localScale = Vector3.one;
                if (!GameManager.Instance.PlayerPaoPaos.Contains(PaoPaoText.transform.parent.gameObject))
                {
                    GameManager.Instance.PlayerPaoPaos.Add(PaoPaoText.transform.parent.gameObject);
                }

                Invoke("CloseMainUIPaoPao", (float)ListGuide.m_WaitingTime);
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task00611")
            {
                GameManager.Instance.Begin = false;
                TipsText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                TipsText.transform.localScale = Vector3.one;
                GetRectTransform("Warehouse").Find("Guide").gameObject.SetActive(true);
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task00704")
            {
                OnGongNengClick(null);
                GameManager.Instance.Begin = false;
                BuildGuideBG.transform.SetAsLastSibling();
                GetRectTransform("BuildBtn").SetAsLastSibling();
                BuildGuide.SetActive(true);
                BuildGuideBG.SetActive(true);
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task00707")
            {
                foreach (GameObject playerPaoPao in GameManager.Instance.PlayerPaoPaos)
                {
                    playerPaoPao.SetActive(false);
                }

                PaoPaoText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                PaoPaoText.transform.parent.localScale = Vector3.one;
                if (!GameManager.Instance.PlayerPaoPaos.Contains(PaoPaoText.transform.parent.gameObject))
                {
                    GameManager.Instance.PlayerPaoPaos.Add(PaoPaoText.transform.parent.gameObject);
                }

                Invoke("CloseMainUIPaoPao", (float)ListGuide.m_WaitingTime);
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task00711")
            {
                // If the list is already open, the guided icon is highlighted straight away;
                // otherwise tab 1 is selected and the build button is pointed at, and
                // ShowBuildScrollView does the highlighting once the list opens.
                if (IsBuildOpen)
                {
                    GameManager.Instance.Begin = false;
                    GetScrollRect("ScrollView").horizontal = false;
                    float pos = GameManager.Instance.BuildList["Arc100016"].GetComponent<RectTransform>()
                        .anchoredPosition.x;
                    if (pos >= 1632)
                    {
                        GetRectTransform("Content").anchoredPosition = new Vector2(1632 - pos - 40f, 0);
                    }

                    GameManager.Instance.BuildList["Arc100016"].ShowGuideObj();
                    BuildIconGuideBG.localScale = Vector3.one;
                }
                else
                {
                    OnZiYuanClick(null);
                    GameManager.Instance.Begin = false;
                    BuildGuideBG.transform.SetAsLastSibling();
                    GetRectTransform("BuildBtn").SetAsLastSibling();
                    BuildGuide.SetActive(true);
                    BuildGuideBG.SetActive(true);
                }
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task00802")
            {
                if (IsBuildOpen)
                {
                    GameManager.Instance.Begin = false;
                    GetScrollRect("ScrollView").horizontal = false;
                    float pos = GameManager.Instance.BuildList["Arc100012"].GetComponent<RectTransform>()
                        .anchoredPosition.x;
                    if (pos >= 1632)
                    {
                        GetRectTransform("Content").anchoredPosition = new Vector2(1632 - pos - 40f, 0);
                    }

                    GameManager.Instance.BuildList["Arc100012"].ShowGuideObj();
                    BuildIconGuideBG.localScale = Vector3.one;
                }
                else
                {
                    OnZiYuanClick(null);
                    GameManager.Instance.Begin = false;
                    BuildGuideBG.transform.SetAsLastSibling();
                    GetRectTransform("BuildBtn").SetAsLastSibling();
                    BuildGuide.SetActive(true);
                    BuildGuideBG.SetActive(true);
                }
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task00811")
            {
                foreach (GameObject playerPaoPao in GameManager.Instance.PlayerPaoPaos)
                {
                    playerPaoPao.SetActive(false);
                }

                PaoPaoText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                PaoPaoText.transform.parent.localScale = Vector3.one;
                if (!GameManager.Instance.PlayerPaoPaos.Contains(PaoPaoText.transform.parent.gameObject))
                {
                    GameManager.Instance.PlayerPaoPaos.Add(PaoPaoText.transform.parent.gameObject);
                }

                Invoke("CloseMainUIPaoPao", (float)ListGuide.m_WaitingTime);
            }
        }
    }

    /// <summary>
    /// Hides this window's bubble and removes it from PlayerPaoPaos; at guide step Task00707 it
    /// then dispatches ShowNativeGuide.
    /// </summary>
    private void CloseMainUIPaoPao()
    {
        PaoPaoText.transform.parent.localScale = Vector3.zero;
        if (GameManager.Instance.PlayerPaoPaos.Contains(PaoPaoText.transform.parent.gameObject))
        {
            GameManager.Instance.PlayerPaoPaos.Remove(PaoPaoText.transform.parent.gameObject);
        }

        if (fGuide != null && fGuide.CurGuideID == "Task00707")
        {
            GlobalEvent.DispatchEvent(UIEventType.ShowNativeGuide);
        }
    }

    /// <summary>
    /// Moves the guide forward one step: it loads the row for NextGuideID, makes its key the
    /// current id and its m_NextID the next id, and saves the record through SetNewGuideData.
    /// </summary>
    private void NextGuide(FGuideData fGuideData)
    {
        if (fGuideData == null)
        {
            return;
        }

        ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(fGuideData.NextGuideID);
        fGuideData.CurGuideID = ListGuide.m_key;
        fGuideData.NextGuideID = ListGuide.m_NextID;
        GameManager.Instance.GuideData.SetNewGuideData(fGuideData);
    }

    private void ShowHPWarning(params object[] args)
    {
        GetGameObject("HPWarning").SetActive(true);
    }

    private void HideHPWarning(params object[] args)
    {
        GetGameObject("HPWarning").SetActive(false);
    }

    /// <summary>
    /// Removes the icon highlight background and allows scrolling again.
    /// </summary>
    public void HideGuideBG()
    {
        BuildIconGuideBG.localScale = Vector3.zero;
        GetScrollRect("ScrollView").horizontal = true;
    }


    /// <summary>
    /// Rebuilds the guide task panel. All old entries are destroyed (Unity removes them at the end
    /// of the frame) and the panel shrunk; with no arguments it is shown again with one GuideInfo
    /// entry for the current guide id.
    /// </summary>
    private void RefreshGuideScrollView(params object[] args)
    {
        if (GuideContent != null)
        {
            foreach (Transform rectTransform in GuideContent.transform)
            {
                Destroy(rectTransform.gameObject);
            }

            GuideContent.transform.parent.parent.localScale = Vector3.zero;
            if (args.Length == 0)
            {
                GameObject obj = null;
                ListGuildGenerate listGuildGenerate =
                    DataGenerateManager<ListGuildGenerate>.GetData(GameManager.Instance.GuideData.Task.CurGuideID);
                GuideContent.transform.parent.parent.localScale = Vector3.one;
                // obj starts as null, so the entry always comes from the GuideInfo prefab under
                // GuideContent.
                if (!obj)
                {
                    obj = GameObjectManager.CreateGameObject("GuideInfo", GuideContent);
                }
                else
                {
                    obj = GameObject.Instantiate(obj, GuideContent.transform);
                }

                obj.GetComponent<RectTransform>().localScale = Vector3.one;
                obj.GetComponent<GuideInfo>().InitIconInfo(listGuildGenerate);
            }
        }
    }
}
