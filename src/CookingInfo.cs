/*
 * Drives one row of a timed crafting list: it consumes listed materials, runs a timed job, and
 * then collects the outputs into the warehouse or into ManData. Init must run first. It loads the
 * table row (CookTable) and the saved per-id state (FCookData), rebuilds the material or harvest
 * entries, sets the lock and button sprites, and may start one of two polling coroutines. The
 * Timer field holds the absolute PlayerData.GameTime at which a manual job finishes, and 0 means
 * idle. Cooking polls Timer for manual jobs, and SelfCooking watches the auto mode stored in
 * CookData. SetValueByType routes on WindowType to a per-window routine that sets the Execute
 * label and up to three attribute badges. The click handlers change the shared GameManager data
 * and then call CookingWindow.RefreshCookingInfo.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

/// <summary>
/// One instance is placed per recipe row. Every handler reads the CookTable and CookData fields
/// that Init fills, so clicks that arrive before Init find them null.
/// </summary>
public class CookingInfo : MonoBehaviour
{
    /// <summary>
    /// Shows the recipe icon when the row is unlocked and the "Lock" sprite from the item atlas
    /// otherwise.
    /// </summary>
    [SerializeField]
    private Image Icon;
    /// <summary>
    /// Parent of the material entries that Init clones from Original. Its children are destroyed
    /// and rebuilt on every non-LRXW Init.
    /// </summary>
    [SerializeField]
    public GameObject Content;
    [SerializeField]
    private GameObject RequiredConditions;
    /// <summary>
    /// Only its grandparent is switched on, by the badge-filling routines, once the recipe has at
    /// least one output.
    /// </summary>
    [SerializeField]
    private GameObject AttributeConditions;
    /// <summary>
    /// The main start/collect button. Its sprite, Button.enabled and active state are changed in
    /// Init and in the Init* routines, and those routines pick the label colour from
    /// Button.enabled.
    /// </summary>
    [SerializeField]
    public Image Execute;
    [SerializeField]
    private Text ExecuteText;

    /// <summary>
    /// The auto-mode button handled by OnSelfClick. It is hidden while the novice guide is
    /// unfinished and in the LRXW window.
    /// </summary>
    [SerializeField]
    private Image SelfImg;

    [SerializeField]
    private Text SelfText;
    /// <summary>
    /// Hidden by scaling to zero when the row expands, and scaled to 1.2 when it collapses.
    /// </summary>
    public GameObject ONBtn;

    [SerializeField]
    private List<HungerValueBG> HungerValueBGs = new List<HungerValueBG>();
    [SerializeField]
    private GameObject TimeBG;
    [SerializeField]
    private Text Time;
    /// <summary>
    /// Progress bar from 0 to 1. It is 0 when idle and 1 when finished, and in between it is set to
    /// 1 - remaining / m_CookTime.
    /// </summary>
    [SerializeField]
    private Image TimeAmount;

    /// <summary>
    /// Holds two kinds of text: in LRXW it shows the idler requirement, and in other windows it
    /// shows the owned count of a single output.
    /// </summary>
    [SerializeField]
    private Text Output;
    [SerializeField]
    private Text Name;

    /// <summary>
    /// A Text label that is shown only by InitHuntersCabins, where HarvestContent replaces the
    /// material list.
    /// </summary>
    [SerializeField]
    private GameObject Harvest;
    [SerializeField]
    private GameObject HarvestContent;

    /// <summary>
    /// Scaled to zero when the collapse animation ends and back to one when the expand animation
    /// ends.
    /// </summary>
    [SerializeField]
    private RectTransform BodyObj;

    /// <summary>
    /// Target RectTransform heights for the expanded row (ON) and the collapsed row (OFF), applied
    /// by OnONClick and OnOFFClick.
    /// </summary>
    float ON = 339f;
    float OFF = 154f;
    /// <summary>
    /// Cached full size of the row. Vector2.zero means it has not yet been captured, and the first
    /// expand or collapse click captures it.
    /// </summary>
    private Vector2 sizeDelta = Vector2.zero;


    /// <summary>
    /// Both atlases are loaded lazily on the first Init and kept for later Inits of the same
    /// instance.
    /// </summary>
    SpriteAtlas ItemIcon;
    SpriteAtlas CookIcon;
    /// <summary>
    /// Template cloned for each material entry. InitHuntersCabins overwrites it with the harvest
    /// entries it creates, so after an LRXW pass it points at the last harvest entry.
    /// </summary>
    public GameObject Original;
    /// <summary>
    /// Table row for the current id, assigned in Init and read by every handler and coroutine.
    /// </summary>
    public CookTableGenerate CookTable;
    /// <summary>
    /// Saved state for this id, assigned only on the Init path where m_IsOpen is not 0. SelfCooking
    /// reads it every tick.
    /// </summary>
    private FCookData CookData;
    /// <summary>
    /// Snapshot of the saved Times taken in Init. OnExecuteClick sets it to GameTime + m_CookTime
    /// when a job starts and to 0 when outputs are collected, writing it back to CookData.Cooks
    /// each time.
    /// </summary>
    private int Timer;
    /// <summary>
    /// Owner window, refreshed after each state change that this row makes.
    /// </summary>
    [HideInInspector]
    public CookingWindow CookingWindow;

    private string CookId;

    private string ExecuteStr = "";

    //新手引导
    public GameObject weiKaiQiObj;  //未开启物体
    /// <summary>
    /// Guide highlights. Each is hidden by setting its scale to zero when the matching guide step
    /// is reached for recipe "Mic10109".
    /// </summary>
    public RectTransform ONGuide;
    public RectTransform ExecuteGuide;
    public RectTransform ScrollViewGuide;
    /// <summary>
    /// Set to 1 when a manual job starts, when auto mode starts, or when Init finds auto mode or
    /// stored output. Set to 0 after some collections.
    /// </summary>
    public int workIsComplete;

    /// <summary>
    /// Builds the whole row for cookId. Callers pass isUnLock false to make the method test the
    /// table's unlock rule. The order matters: materials and shortages are computed first, then the
    /// lock and mode visuals, and last SetValueByType, which reads the Button.enabled values set
    /// before it.
    /// </summary>
    public void Init(CookingWindow cooking, string cookId, bool isUnLock = true)
    {
        // Each atlas is loaded only once per instance, so a repeated Init reuses the cached atlas.
        if(ItemIcon == null)
        {
            ItemIcon = ResourceManager.Load<SpriteAtlas>("ItemIcon");
        }
        if(CookIcon == null)
        {
            CookIcon = ResourceManager.Load<SpriteAtlas>("CookIcon");
        }

        // Goes false when any material entry reports a shortage, or when in LRXW there are too few
        // idlers. It then disables both buttons in manual mode.
        bool isEnough = true;
        CookingWindow = cooking;
        // Starting from the saved Times lets a job that is already running or finished resume its
        // display after the window reopens.
        Timer = GameManager.Instance.CookData.Cooks[cookId].Times;
        CookTable = DataGenerateManager<CookTableGenerate>.GetData(cookId);
        Name.text = GameManager.Instance.GetLanguageByString(CookTable.m_TID);

        GameManager.Instance.Begin = true;
        
        //解锁条件
        if (!isUnLock)
        {
            // Lock type "1" unlocks when any id in m_LockNum is in StudyScienceIDs, and type "2"
            // unlocks when any listed item has a warehouse count above 0. With ids {A, B}, owning
            // only B is enough. Any other type leaves the row locked.
            if(CookTable.m_LockType[0] == "1")
            {
                foreach(string i in CookTable.m_LockNum)
                {
                    if(GameManager.Instance.ScienceData.StudyScienceIDs.Contains(i))
                    {
                        isUnLock = true;
                        break;
                    }
                }
            }
            else if(CookTable.m_LockType[0] == "2")
            {
                foreach(string i in CookTable.m_LockNum)
                {
                    if(GameManager.Instance.WarehouseData.GetItemNum(i) > 0)
                    {
                        isUnLock = true;
                        break;
                    }
                    
                }
               
            }
        }
        
        // In windows other than LRXW, each material entry is an item with a required amount. LRXW
        // takes the else branch, where m_FoodMaterial[0] is a plain idler count.
        if (GameManager.Instance.WindowType != WindowType.LRXW)
        {
            // Destroy is deferred to the end of the frame, so the old entries disappear only after
            // the new ones have been added.
            foreach (Transform go in Content.transform)
            {
                Destroy(go.gameObject);
            }
            // Each entry has the form "id,amount", optionally wrapped in quotes, and the entry "0"
            // stands for no material. For example, "\"A,3\"" becomes ["A","3"], which means 3 of
            // item A.
            foreach (string i in CookTable.m_FoodMaterial)
            {
                if (i != "0")
                {
                    GameObject go = Instantiate(Original, Content.transform);
                    go.SetActive(true);
                    string[] data = i.Replace("\"", "").Split(',');
                    ItemTableGenerate item = DataGenerateManager<ItemTableGenerate>.GetData(data[0]);
                    int count = 0;
                    // Items of type -1 are counted from SpecialResourceData. The one exception is
                    // "Amg101001", whose count is PlayerData.IdlerNumber.
                    if (item.m_Type == -1)
                    {
                        if (data[0] != "Amg101001")
                        {
                            count = GameManager.Instance.SpecialResourceData.GetValue(data[0]);
                        }
                        else
                        {
                            count = GameManager.Instance.PlayerData.IdlerNumber;
                        }
                    }
                    else
                    {
                        // Ordinary items count the backpack and the warehouse together. This
                        // matches the consumption order in the click handlers, which take from the
                        // backpack first.
                        if (GameManager.Instance.BackpackData.GetItem(data[0]) != null)
                        {
                            count += GameManager.Instance.BackpackData.GetItemCount(data[0]);
                        }
                            
                        count += GameManager.Instance.WarehouseData.GetItemNum(data[0]);
                    }
                        
                    // The entry receives the owned count and the required amount. A true result
                    // marks the recipe as short, and one short entry is enough to make isEnough
                    // false.
                    if (go.GetComponent<CookingInfo1>().SetValuer(CookingWindow, item, ItemIcon.GetSprite(item.m_Icon), count, int.Parse(data[1])))
                    {
                        isEnough = false;
                    }
                }
            }
        }
        else
        {
            // Example: m_FoodMaterial[0] = "3" and IdlerNumber = 2 give 3 > 2, so isEnough turns
            // false and the 10002 format is used. Both formats receive (idlers owned, idlers
            // needed).
            if (CookTable.m_FoodMaterial.Length != 0)
            {
                if (int.Parse(CookTable.m_FoodMaterial[0]) > GameManager.Instance.PlayerData.IdlerNumber)
                {
                    isEnough = false;
                }
                string str = "";
                if (isEnough)
                {
                    str = string.Format(GameManager.Instance.GetLanguageByString("CookingInfo_10001")
                   , GameManager.Instance.PlayerData.IdlerNumber, int.Parse(CookTable.m_FoodMaterial[0]));
                }
                else
                {
                    str = string.Format(GameManager.Instance.GetLanguageByString("CookingInfo_10002")
                   , GameManager.Instance.PlayerData.IdlerNumber, int.Parse(CookTable.m_FoodMaterial[0]));
                }

                Output.text = str;
                
            }
            else
            {
                Output.text = string.Format("");
            }
        }

        //产出数量
        if (GameManager.Instance.WindowType != WindowType.LRXW)
        {
            // A single output shows how many of it are owned, counting special resources, or the
            // backpack plus the warehouse. With several outputs the Output text is hidden.
            if(CookTable.m_OutputNum.Length == 1)
            {
                if(CookTable.m_Output[0] != "0")
                {
                    string[] data = CookTable.m_Output[0].Replace("\"", "").Split(',');
                    ItemTableGenerate item = DataGenerateManager<ItemTableGenerate>.GetData(data[0]);
                    int count = 0;
                    if (item.m_Type == -1)
                    {
                        count = GameManager.Instance.SpecialResourceData.GetValue(data[0]);
                    }
                    else
                    {
                        if (GameManager.Instance.BackpackData.GetItem(data[0]) != null)
                            count += GameManager.Instance.BackpackData.GetItem(data[0]).goodsCount;
                        count += GameManager.Instance.WarehouseData.GetItemNum(data[0]);
                    }
                    Output.text = string.Format(GameManager.Instance.GetLanguageByString("CookingInfo_10003")
                   , count);
                   
                }
                
            }
            else
            {
                Output.transform.gameObject.SetActive(false);
            }
        }
         
        
        //初始化按钮
        if (CookTable.m_IsOpen == 0)
        {
            Icon.sprite = ItemIcon.GetSprite("Lock");
            weiKaiQiObj.SetActive(true);
            Execute.sprite = CookIcon.GetSprite("Begin_OFF");
            Execute.GetComponent<Button>().enabled = false;
            ExecuteText.text = GameManager.Instance.GetLanguageByString("CookingInfo_10004");
            return;
        }
        else
        {
            weiKaiQiObj.SetActive(false);
            // With the row unlocked, the buttons start enabled. The mode checks below may still
            // switch them off.
            if (isUnLock)
            {
                Icon.sprite = ItemIcon.GetSprite(CookTable.m_Icon);

                Execute.sprite = CookIcon.GetSprite("Begin_ON2");
                Execute.GetComponent<Button>().enabled = true;
                Execute.gameObject.SetActive(true);
                SelfImg.sprite = CookIcon.GetSprite("Begin_ON");
                SelfImg.GetComponent<Button>().enabled = true;
            }
            else
            {

                Icon.sprite = ItemIcon.GetSprite("Lock");

                Execute.sprite = CookIcon.GetSprite("Begin_OFF");
                Execute.GetComponent<Button>().enabled = false;
                Execute.gameObject.SetActive(true);
                SelfImg.sprite = CookIcon.GetSprite("Begin_OFF");
                SelfImg.GetComponent<Button>().enabled = false;
            }

            // Kept in the field because SelfCooking rereads IsSelfMotion on every tick.
            CookData = GameManager.Instance.CookData.Cooks[cookId];
            // While auto mode runs or output is waiting, manual start is blocked by disabling
            // Execute. A nonzero Times selects the running text, and Times of 0 with OutputNum
            // above 0 selects the ready text and an empty bar.
            if (CookData.IsSelfMotion || CookData.OutputNum > 0)
            {
                workIsComplete = 1;
                if (CookData.Times != 0)
                {
                    SelfText.text = GameManager.Instance.GetLanguageByString("CookingInfo_10005");
                }
                else if (CookData.OutputNum > 0)
                {
                    SelfText.text = GameManager.Instance.GetLanguageByString("CookingInfo_10006");
                    Time.text = string.Format(GameManager.Instance.GetLanguageByString("CookingInfo_10008"), CookTable.m_CookTime);
                    TimeAmount.fillAmount = 0;
                }
                Execute.sprite = CookIcon.GetSprite("Begin_OFF");
                Execute.GetComponent<Button>().enabled = false;
                if (CookData.IsSelfMotion)
                {
                    // Stopping by name first keeps a repeated Init from running two copies. A
                    // string-named StopCoroutine stops only coroutines started by name, which is
                    // why StartCoroutine also uses the string.
                    StopCoroutine("SelfCooking");
                    StartCoroutine("SelfCooking");
                }
            }
            else
            {
                // Manual mode: Timer decides whether the row is idle, running or finished.
                SelfText.text = GameManager.Instance.GetLanguageByString("CookingInfo_10007");


                // A shortage disables both buttons, so the later Init* routine picks the grey
                // label.
                if (!isEnough)
                {
                    Execute.sprite = CookIcon.GetSprite("Begin_OFF");
                    Execute.GetComponent<Button>().enabled = false;
                    Execute.gameObject.SetActive(true);
                    SelfImg.sprite = CookIcon.GetSprite("Begin_OFF");
                    SelfImg.GetComponent<Button>().enabled = false;
                }
                // A manual job is running, so auto mode cannot also start.
                if (CookData.Times != 0)
                {
                    SelfImg.sprite = CookIcon.GetSprite("Begin_OFF");
                    SelfImg.GetComponent<Button>().enabled = false;
                }

                // Example with GameTime = 100: Timer 0 means idle, with the full m_CookTime shown
                // and an empty bar. Timer 160 means running, and the Cooking coroutine takes over.
                // Timer 90 means finished, with a full bar.
                if (Timer == 0)
                {
                    Time.text = string.Format(GameManager.Instance.GetLanguageByString("CookingInfo_10008"), CookTable.m_CookTime);
                    TimeAmount.fillAmount = 0;
                }
                else if (Timer > GameManager.Instance.PlayerData.GameTime)
                 {
                    workIsComplete = 1;
                    StopCoroutine("Cooking");
                    
                    StartCoroutine("Cooking");
                }
                else
                {
                    Time.text = GameManager.Instance.GetLanguageByString("CookingInfo_10009");
                    TimeAmount.fillAmount = 1;

                    // During the novice guide, a finished "Mic10109" job at step "Task00609"
                    // advances the guide to its next entry in ListGuildGenerate and saves it.
                    // Cooking runs the same advance when the timer expires while the row is open.
                    if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
                    {
                        FGuideData FGD = GameManager.Instance.GuideData.Task;
                        if (FGD != null && FGD.CurGuideID == "Task00609"&& CookTable.m_key == "Mic10109")
                        {
                            ListGuildGenerate LGH = DataGenerateManager<ListGuildGenerate>.GetData(FGD.NextGuideID);
                            FGD.CurGuideID = LGH.m_key;
                            FGD.NextGuideID = LGH.m_NextID;
                            GameManager.Instance.GuideData.SetNewGuideData(FGD);
                        }
                    }
                }
            }
        }

        // The auto button stays hidden until the novice guide is complete for the current archive.
        if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
        {
            SelfImg.gameObject.SetActive(false);
        }
        
   
        
        // Must come after the button states above, because every Init* routine picks the label
        // colour from Execute's Button.enabled.
        SetValueByType();
    }
    /// <summary>
    /// Polls once per GameManager.Instance.delay. Example: Timer = 130, GameTime = 100 and
    /// m_CookTime = 60 give a remaining time of 30 and a fill of 1 - 30/60 = 0.5. When GameTime
    /// reaches Timer, it switches to the finished state and stops itself.
    /// </summary>
    IEnumerator Cooking()
    {
        while (true)
        {
            if (Timer <= GameManager.Instance.PlayerData.GameTime)
            {

                
                Time.text = GameManager.Instance.GetLanguageByString("CookingInfo_10009");
                TimeAmount.fillAmount = 1;
                // Re-running the Init* routine swaps the label to collect, with the End_ON sprite
                // and the button enabled.
                SetValueByType();
                // Stopping from inside still lets the guide check below finish in this pass. The
                // loop then does not resume at the next yield.
                CloseCooking();

                if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
                {
                    FGuideData FGD = GameManager.Instance.GuideData.Task;
                    if (FGD != null && FGD.CurGuideID == "Task00609" && CookTable.m_key == "Mic10109")
                    {
                        ListGuildGenerate LGH = DataGenerateManager<ListGuildGenerate>.GetData(FGD.NextGuideID);
                        FGD.CurGuideID = LGH.m_key;
                        FGD.NextGuideID = LGH.m_NextID;
                        GameManager.Instance.GuideData.SetNewGuideData(FGD);
                    }
                }
            }
            else
            {
                Time.text = string.Format(GameManager.Instance.GetLanguageByString("CookingInfo_10010"), Timer - GameManager.Instance.PlayerData.GameTime);
                TimeAmount.fillAmount = 1 - (float)(Timer - GameManager.Instance.PlayerData.GameTime) / (float)CookTable.m_CookTime;
            }
            yield return GameManager.Instance.delay;
        }
    }
    /// <summary>
    /// Stops only a Cooking coroutine that was started by its string name, as Init starts it.
    /// </summary>
    public void CloseCooking()
    {
        StopCoroutine("Cooking");
    }

    /// <summary>
    /// Watches auto mode on each delay tick. If IsSelfMotion has been cleared, it stops and
    /// refreshes the window. Otherwise, once GameTime passes the Timer snapshot, it keeps asking
    /// the window to refresh; until then it clears the time text and fills the bar from
    /// CookData.Times.
    /// </summary>
    IEnumerator SelfCooking()
    { 
        while (true)
        {
            if (CookData.IsSelfMotion)
            {
                // Timer here is the Times value copied in Init. Because it is not updated, the
                // refresh repeats on every tick until the window rebuilds this row.
                if (Timer < GameManager.Instance.PlayerData.GameTime)
                {
                    CookingWindow.RefreshCookingInfo();
                }
                else
                {
                    Time.text = string.Format("");
                    // Example: Times = 150, GameTime = 120 and m_CookTime = 60 give 1 - 30/60 =
                    // 0.5.
                    TimeAmount.fillAmount = 1 - (float)(CookData.Times - GameManager.Instance.PlayerData.GameTime) / (float)CookTable.m_CookTime;
                }
            }
            else
            {
                // Auto mode was switched off elsewhere, so this row stops polling and lets the
                // window rebuild it.
                CloseSelfCooking();
                CookingWindow.RefreshCookingInfo();
            }
            yield return GameManager.Instance.delay;
        }
    }

    public void CloseSelfCooking()
    {
        StopCoroutine("SelfCooking");
    }


    /// <summary>
    /// Selects the label and badge routine for the current window type. A WindowType with no case
    /// here leaves the Execute label and the badges as they are.
    /// </summary>
    void SetValueByType()
    {
        switch (GameManager.Instance.WindowType)
        {
            case WindowType.DL:
                {
                    InitForge();
                }

                break;
            case WindowType.LRXW:
                {
                    InitHuntersCabins();
                }
                break;
            case WindowType.GJT:
                {
                    InitZZZF();
                }
                break;

            case WindowType.YWS:
                {
                    InitClinic();
                }
                break;

            case WindowType.YLFSS:
                {
                    InitMRR();
                }
                break;
            case WindowType.PRT:
                {
                    InitCooking();
                }
                break;
            case WindowType.ZZH:
                {
                    InitPlantingBox();
                }
                break;
            case WindowType.PYS:
                {
                    InitCultureRoom();
                }
                break;
            case WindowType.WQK:
                {
                    InitWeapon();
                }
                break;
            case WindowType.ZBK:
                {
                    InitEquip();
                }
                break;
            case WindowType.XLY:
                {
                    InitTrainingCamp();
                }
                break;
        }
    }

    //初始化各个类型按钮和文本
    void InitForge()
    {
        if (Timer== 0)
        {
            if (Execute.GetComponent<Button>().enabled)
            {
                ExecuteText.text = string.Format("<color=#773800>{0}</color>"
                     , GameManager.Instance.GetLanguageByString("CookingInfo_10011")
                    );
                ExecuteText.GetComponent<Outline>().effectColor = new Color(0.9843137f, 0.8431373f, 0.7058824f, 1);

            }
            else
            {
                ExecuteText.text = string.Format("<color=#3F3F3F>{0}</color>"
                     , GameManager.Instance.GetLanguageByString("CookingInfo_10011"));
                ExecuteText.GetComponent<Outline>().effectColor = new Color(0.8588236f, 0.8588236f, 0.8588236f, 1);
            }
        }
        else if (Timer <= GameManager.Instance.PlayerData.GameTime)
        {
            ExecuteText.text = string.Format("<color=#F2FF69>{0}</color>"
                     , GameManager.Instance.GetLanguageByString("CookingInfo_10006"));

            ExecuteText.GetComponent<Outline>().effectColor = new Color(0.254902f, 0.2588235f, 0.07058824f, 1);
            Execute.sprite = CookIcon.GetSprite("End_ON");
            Execute.GetComponent<Button>().enabled = true;
            Execute.gameObject.SetActive(true);
        }
        else
        {
            ExecuteText.text = GameManager.Instance.GetLanguageByString("CookingInfo_10012");
            Execute.gameObject.SetActive(false);
        }
        
        // Badges come from the first output's item. m_UseNum is split on '|' into "type,value"
        // pairs, and only types "1" to "7" are shown. The loop index itself picks the slot, so
        // with "9,5|1,10" the type 1 pair lands in slot 1 and slot 0 stays hidden.
        if (CookTable.m_Output.Length != 0)
        {
            foreach (HungerValueBG go in HungerValueBGs)
            {
                go.gameObject.SetActive(false);
            }
            AttributeConditions.transform.parent.parent.gameObject.SetActive(true);
            ItemTableGenerate item = DataGenerateManager<ItemTableGenerate>.GetData(CookTable.m_Output[0].Replace("\"", "").Split(',')[0]);
            string[] str = item.m_UseType.Replace("\"", "").Split('|');
            string[] num = item.m_UseNum.Replace("\"", "").Split('|');
            for (int i = 0; i < num.Length; i++)
            {
                string[] data = num[i].Replace("\"", "").Split(',');
                if (data[0] == "1" || data[0] == "2" || data[0] == "3" || data[0] == "4" || data[0] == "5" || data[0] == "6" || data[0] == "7")
                {
                    if (i < 3)
                    {
                        HungerValueBGs[i].Info(data[0], data[1]);
                        HungerValueBGs[i].gameObject.SetActive(true);
                    }
                }
            }
        }
    }
    /// <summary>
    /// The LRXW layout hides the material list and lists the outputs under HarvestContent instead.
    /// The button labels follow the same three timer states as the other routines, and the auto
    /// button is always hidden here.
    /// </summary>
    void InitHuntersCabins()
    {
        Harvest.SetActive(true);
        Harvest.GetComponent<Text>().text= GameManager.Instance.GetLanguageByString("CookingInfo_10025");
        Content.transform.parent.parent.gameObject.SetActive(false);
        if (Timer == 0)
        {
            if (Execute.GetComponent<Button>().enabled)
            {
                ExecuteText.text = string.Format("<color=#773800>{0}</color>"
                     , GameManager.Instance.GetLanguageByString("CookingInfo_10013")
                    );
                ExecuteText.GetComponent<Outline>().effectColor = new Color(0.9843137f, 0.8431373f, 0.7058824f, 1);

            }
            else
            {
                ExecuteText.text = string.Format("<color=#3F3F3F>{0}</color>"
                     , GameManager.Instance.GetLanguageByString("CookingInfo_10013"));
                ExecuteText.GetComponent<Outline>().effectColor = new Color(0.8588236f, 0.8588236f, 0.8588236f, 1);
            }
        }
        else if (Timer <= GameManager.Instance.PlayerData.GameTime)
        {
            ExecuteText.text = string.Format("<color=#F2FF69>{0}</color>"
                     , GameManager.Instance.GetLanguageByString("CookingInfo_10006"));

            ExecuteText.GetComponent<Outline>().effectColor = new Color(0.254902f, 0.2588235f, 0.07058824f, 1);
            Execute.sprite = CookIcon.GetSprite("End_ON");
            Execute.GetComponent<Button>().enabled = true;
            Execute.gameObject.SetActive(true);
        }
        else
        {
            ExecuteText.text = GameManager.Instance.GetLanguageByString("CookingInfo_10014");
            Execute.gameObject.SetActive(false);
        }
        

        foreach (Transform go in HarvestContent.transform)
        {
            Destroy(go.gameObject);
        }
        // Clearing Original makes the first harvest entry a new instance from GameObjectManager.
        // Each later entry is cloned from the one created just before it.
        Original = null;
        foreach (Transform go in HarvestContent.transform)
        {
            Destroy(go.gameObject);
        }

        string[] data = CookTable.m_Output;
        int l = data.Length;
        // m_Output and m_OutputNum are parallel arrays. Entries equal to "0" are skipped, but i
        // still advances, so the counts stay aligned with their ids.
        for (int i = 0; i < l ; i++)
        {
            if(data[i] != "0")
            {
                if (Original==null)
                {
                    Original = GameObjectManager.CreateGameObject("CookingInfo1", HarvestContent);
                }
                else
                {
                    Original = Instantiate(Original, HarvestContent.transform);
                }
                Original.GetComponent<RectTransform>().localScale = Vector3.one;
                ItemTableGenerate item = DataGenerateManager<ItemTableGenerate>.GetData(data[i]);
                // Here m_Output[i] is used whole as the item id, with no comma split, and the
                // entry receives the table's output count instead of an owned count.
                Original.GetComponent<CookingInfo1>().SetValuer(CookingWindow, item, ItemIcon.GetSprite(item.m_Icon), CookTable.m_OutputNum[i]);
            }
        }
        SelfImg.gameObject.SetActive(false);
    }
    /// <summary>
    /// Same three label states as InitForge, using the 10015 and 10016 texts. j counts only the
    /// qualifying pairs, so the badges pack into slots from 0 upward with no gaps.
    /// </summary>
    void InitZZZF()
    {
        if (Timer == 0)
        {
            if (Execute.GetComponent<Button>().enabled)
            {
                ExecuteText.text = string.Format("<color=#773800>{0}</color>"
                     , GameManager.Instance.GetLanguageByString("CookingInfo_10015")
                    );
                ExecuteText.GetComponent<Outline>().effectColor = new Color(0.9843137f, 0.8431373f, 0.7058824f, 1);

            }
            else
            {
                ExecuteText.text = string.Format("<color=#3F3F3F>{0}</color>"
                     , GameManager.Instance.GetLanguageByString("CookingInfo_10015"));
                ExecuteText.GetComponent<Outline>().effectColor = new Color(0.8588236f, 0.8588236f, 0.8588236f, 1);
            }
            
        }
        else if (Timer <= GameManager.Instance.PlayerData.GameTime)
        {
            ExecuteText.text = string.Format("<color=#F2FF69>{0}</color>"
                     , GameManager.Instance.GetLanguageByString("CookingInfo_10006"));

            ExecuteText.GetComponent<Outline>().effectColor = new Color(0.254902f, 0.2588235f, 0.07058824f, 1);
            Execute.sprite = CookIcon.GetSprite("End_ON");
            Execute.GetComponent<Button>().enabled = true;
            Execute.gameObject.SetActive(true);
        }
        else
        {
            ExecuteText.text = GameManager.Instance.GetLanguageByString("CookingInfo_10016");
            Execute.gameObject.SetActive(false);
        }
        
        if (CookTable.m_Output.Length != 0)
        {
            foreach(HungerValueBG go in HungerValueBGs)
            {
                go.gameObject.SetActive(false);
            }
            AttributeConditions.transform.parent.parent.gameObject.SetActive(true);
            ItemTableGenerate item = DataGenerateManager<ItemTableGenerate>.GetData(CookTable.m_Output[0].Replace("\"", "").Split(',')[0]);
            string[] str = item.m_UseType.Replace("\"", "").Split('|');
            string[] num = item.m_UseNum.Replace("\"", "").Split('|');
            // j keeps counting past 3, so the extra badge below is dropped once the three slots
            // are full.
            int j = 0;
            for (int i = 0;i < num.Length; i++)
            {
                string[] data = num[i].Replace("\"", "").Split(',');

                if (data[0] == "1" || data[0] == "2" || data[0] == "3" || data[0] == "4" || data[0] == "5" || data[0] == "6" || data[0] == "7")
                {
                    if (j < 3)
                    {
                        HungerValueBGs[j].Info(data[0], data[1]);
                        HungerValueBGs[j].gameObject.SetActive(true);
                    }
                    j++;
                }
            }
            // When the whole m_UseType string is "404" or "405", one more badge shows the raw type
            // and number. Example: two qualifying pairs give j = 2, so the extra badge goes into
            // slot 2. With three pairs, j = 3 and it is skipped.
            if(item.m_UseType == "404"|| item.m_UseType == "405")
            {
                if (j < 3)
                {
                    HungerValueBGs[j].Info(item.m_UseType, item.m_UseNum);
                    HungerValueBGs[j].gameObject.SetActive(true);
                }
            }
        }
    }
    
    /// <summary>
    /// Same states, labels and badge filling as InitForge. The 10015 and 10016 texts are the ones
    /// InitZZZF uses, and slots are indexed by the pair's position.
    /// </summary>
    void InitClinic()
    {
        if (Timer == 0)
        {
            if (Execute.GetComponent<Button>().enabled)
            {
                ExecuteText.text = string.Format("<color=#773800>{0}</color>"
                     , GameManager.Instance.GetLanguageByString("CookingInfo_10015")
                    );
                ExecuteText.GetComponent<Outline>().effectColor = new Color(0.9843137f, 0.8431373f, 0.7058824f, 1);

            }
            else
            {
                ExecuteText.text = string.Format("<color=#3F3F3F>{0}</color>"
                     , GameManager.Instance.GetLanguageByString("CookingInfo_10015"));
                ExecuteText.GetComponent<Outline>().effectColor = new Color(0.8588236f, 0.8588236f, 0.8588236f, 1);
            }
            
        }
        else if (Timer <= GameManager.Instance.PlayerData.GameTime)
        {
            ExecuteText.text = string.Format("<color=#F2FF69>{0}</color>"
                     , GameManager.Instance.GetLanguageByString("CookingInfo_10006"));

            ExecuteText.GetComponent<Outline>().effectColor = new Color(0.254902f, 0.2588235f, 0.07058824f, 1);
            Execute.sprite = CookIcon.GetSprite("End_ON");
            Execute.GetComponent<Button>().enabled = true;
            Execute.gameObject.SetActive(true);
        }
        else
        {
            ExecuteText.text = GameManager.Instance.GetLanguageByString("CookingInfo_10016");
            Execute.gameObject.SetActive(false);
        }
        

        if (CookTable.m_Output.Length != 0)
        {
            foreach (HungerValueBG go in HungerValueBGs)
            {
                go.gameObject.SetActive(false);
            }
            AttributeConditions.transform.parent.parent.gameObject.SetActive(true);
            ItemTableGenerate item = DataGenerateManager<ItemTableGenerate>.GetData(CookTable.m_Output[0].Replace("\"", "").Split(',')[0]);
            string[] str = item.m_UseType.Replace("\"", "").Split('|');
            string[] num = item.m_UseNum.Replace("\"", "").Split('|');
            for (int i = 0; i < num.Length; i++)
            {
                string[] data = num[i].Replace("\"", "").Split(',');
                if (data[0] == "1" || data[0] == "2" || data[0] == "3" || data[0] == "4" || data[0] == "5" || data[0] == "6" || data[0] == "7")
                {
                    if (i < 3)
                    {
                        HungerValueBGs[i].Info(data[0], data[1]);
                        HungerValueBGs[i].gameObject.SetActive(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same flow as InitClinic, including the position-indexed badge slots.
    /// </summary>
    void InitMRR()
    {
        if (Timer == 0)
        {
            if (Execute.GetComponent<Button>().enabled)
            {
                ExecuteText.text = string.Format("<color=#773800>{0}</color>"
                     , GameManager.Instance.GetLanguageByString("CookingInfo_10015")
                    );
                ExecuteText.GetComponent<Outline>().effectColor = new Color(0.9843137f, 0.8431373f, 0.7058824f, 1);

            }
            else
            {
                ExecuteText.text = string.Format("<color=#3F3F3F>{0}</color>"
                     , GameManager.Instance.GetLanguageByString("CookingInfo_10015"));
                ExecuteText.GetComponent<Outline>().effectColor = new Color(0.8588236f, 0.8588236f, 0.8588236f, 1);
            }
            
        }
        else if (Timer <= GameManager.Instance.PlayerData.GameTime)
        {
            ExecuteText.text = string.Format("<color=#F2FF69>{0}</color>"
                     , GameManager.Instance.GetLanguageByString("CookingInfo_10006"));

            ExecuteText.GetComponent<Outline>().effectColor = new Color(0.254902f, 0.2588235f, 0.07058824f, 1);
            Execute.sprite = CookIcon.GetSprite("End_ON");
            Execute.GetComponent<Button>().enabled = true;
            Execute.gameObject.SetActive(true);
        }
        else
        {
            ExecuteText.text = GameManager.Instance.GetLanguageByString("CookingInfo_10016");
            Execute.gameObject.SetActive(false);
        }
        

        if (CookTable.m_Output.Length != 0)
        {
            foreach (HungerValueBG go in HungerValueBGs)
            {
                go.gameObject.SetActive(false);
            }
            AttributeConditions.transform.parent.parent.gameObject.SetActive(true);
            ItemTableGenerate item = DataGenerateManager<ItemTableGenerate>.GetData(CookTable.m_Output[0].Replace("\"", "").Split(',')[0]);
            string[] str = item.m_UseType.Replace("\"", "").Split('|');
            string[] num = item.m_UseNum.Replace("\"", "").Split('|');
            for (int i = 0; i < num.Length; i++)
            {
                string[] data = num[i].Replace("\"", "").Split(',');
                if (data[0] == "1" || data[0] == "2" || data[0] == "3" || data[0] == "4" || data[0] == "5" || data[0] == "6" || data[0] == "7")
                {
                    if (i < 3)
                    {
                        HungerValueBGs[i].Info(data[0], data[1]);
                        HungerValueBGs[i].gameObject.SetActive(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same flow as InitForge, but with the 10017 and 10018 texts.
    /// </summary>
    void InitCooking()
    {
        if (Timer == 0)
        {
            if (Execute.GetComponent<Button>().enabled)
            {
                ExecuteText.text = string.Format("<color=#773800>{0}</color>"
                     , GameManager.Instance.GetLanguageByString("CookingInfo_10017")
                    );
                ExecuteText.GetComponent<Outline>().effectColor = new Color(0.9843137f, 0.8431373f, 0.7058824f, 1);

            }
            else
            {
                ExecuteText.text = string.Format("<color=#3F3F3F>{0}</color>"
                     , GameManager.Instance.GetLanguageByString("CookingInfo_10017"));
                ExecuteText.GetComponent<Outline>().effectColor = new Color(0.8588236f, 0.8588236f, 0.8588236f, 1);
            }

        }
        else if (Timer <= GameManager.Instance.PlayerData.GameTime)
        {
            ExecuteText.text = string.Format("<color=#F2FF69>{0}</color>"
                     , GameManager.Instance.GetLanguageByString("CookingInfo_10006"));

            ExecuteText.GetComponent<Outline>().effectColor = new Color(0.254902f, 0.2588235f, 0.07058824f, 1);
            Execute.sprite = CookIcon.GetSprite("End_ON");
            Execute.GetComponent<Button>().enabled = true;
            Execute.gameObject.SetActive(true);
        }
        else
        {
            ExecuteText.text = GameManager.Instance.GetLanguageByString("CookingInfo_10018");
            Execute.gameObject.SetActive(false);
        }
        

        if (CookTable.m_Output.Length != 0)
        {
            foreach (HungerValueBG go in HungerValueBGs)
            {
                go.gameObject.SetActive(false);
            }
            AttributeConditions.transform.parent.parent.gameObject.SetActive(true);
            ItemTableGenerate item = DataGenerateManager<ItemTableGenerate>.GetData(CookTable.m_Output[0].Replace("\"", "").Split(',')[0]);
            string[] str = item.m_UseType.Replace("\"", "").Split('|');
            string[] num = item.m_UseNum.Replace("\"", "").Split('|');
            for (int i = 0; i < num.Length; i++)
            {
                string[] data = num[i].Replace("\"", "").Split(',');
                if (data[0] == "1" || data[0] == "2" || data[0] == "3" || data[0] == "4" || data[0] == "5" || data[0] == "6" || data[0] == "7")
                {
                    if (i < 3)
                    {
                        HungerValueBGs[i].Info(data[0], data[1]);
                        HungerValueBGs[i].gameObject.SetActive(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same flow as InitForge, but with the 10026 and 10027 texts.
    /// </summary>
    void InitPlantingBox()
    {
        if (Timer == 0)
        {
            if (Execute.GetComponent<Button>().enabled)
            {
                ExecuteText.text = string.Format("<color=#773800>{0}</color>"
                     , GameManager.Instance.GetLanguageByString("CookingInfo_10026")
                    );
                ExecuteText.GetComponent<Outline>().effectColor = new Color(0.9843137f, 0.8431373f, 0.7058824f, 1);

            }
            else
            {
                ExecuteText.text = string.Format("<color=#3F3F3F>{0}</color>"
                     , GameManager.Instance.GetLanguageByString("CookingInfo_10026"));
                ExecuteText.GetComponent<Outline>().effectColor = new Color(0.8588236f, 0.8588236f, 0.8588236f, 1);
            }

        }
        else if (Timer <= GameManager.Instance.PlayerData.GameTime)
        {
            ExecuteText.text = string.Format("<color=#F2FF69>{0}</color>"
                     , GameManager.Instance.GetLanguageByString("CookingInfo_10006"));

            ExecuteText.GetComponent<Outline>().effectColor = new Color(0.254902f, 0.2588235f, 0.07058824f, 1);
            Execute.sprite = CookIcon.GetSprite("End_ON");
            Execute.GetComponent<Button>().enabled = true;
            Execute.gameObject.SetActive(true);
        }
        else
        {
            ExecuteText.text = GameManager.Instance.GetLanguageByString("CookingInfo_10027");
            Execute.gameObject.SetActive(false);
        }
        

        if (CookTable.m_Output.Length != 0)
        {
            foreach (HungerValueBG go in HungerValueBGs)
            {
                go.gameObject.SetActive(false);
            }
            AttributeConditions.transform.parent.parent.gameObject.SetActive(true);
            ItemTableGenerate item = DataGenerateManager<ItemTableGenerate>.GetData(CookTable.m_Output[0].Replace("\"", "").Split(',')[0]);
            string[] str = item.m_UseType.Replace("\"", "").Split('|');
            string[] num = item.m_UseNum.Replace("\"", "").Split('|');
            for (int i = 0; i < num.Length; i++)
            {
                string[] data = num[i].Replace("\"", "").Split(',');
                if (data[0] == "1" || data[0] == "2" || data[0] == "3" || data[0] == "4" || data[0] == "5" || data[0] == "6" || data[0] == "7")
                {
                    if (i < 3)
                    {
                        HungerValueBGs[i].Info(data[0], data[1]);
                        HungerValueBGs[i].gameObject.SetActive(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same flow as InitForge, but with the 10021 and 10022 texts.
    /// </summary>
    void InitCultureRoom()
    {
        if (Timer == 0)
        {
            if (Execute.GetComponent<Button>().enabled)
            {
                ExecuteText.text = string.Format("<color=#773800>{0}</color>"
                     , GameManager.Instance.GetLanguageByString("CookingInfo_10021")
                    );
                ExecuteText.GetComponent<Outline>().effectColor = new Color(0.9843137f, 0.8431373f, 0.7058824f, 1);

            }
            else
            {
                ExecuteText.text = string.Format("<color=#3F3F3F>{0}</color>"
                     , GameManager.Instance.GetLanguageByString("CookingInfo_10021"));
                ExecuteText.GetComponent<Outline>().effectColor = new Color(0.8588236f, 0.8588236f, 0.8588236f, 1);
            }

        }
        else if (Timer <= GameManager.Instance.PlayerData.GameTime)
        {
            ExecuteText.text = string.Format("<color=#F2FF69>{0}</color>"
                     , GameManager.Instance.GetLanguageByString("CookingInfo_10006"));

            ExecuteText.GetComponent<Outline>().effectColor = new Color(0.254902f, 0.2588235f, 0.07058824f, 1);
            Execute.sprite = CookIcon.GetSprite("End_ON");
            Execute.GetComponent<Button>().enabled = true;
            Execute.gameObject.SetActive(true);
        }
        else
        {
            ExecuteText.text = GameManager.Instance.GetLanguageByString("CookingInfo_10022");
            Execute.gameObject.SetActive(false);
        }

        if (CookTable.m_Output.Length != 0)
        {
            foreach (HungerValueBG go in HungerValueBGs)
            {
                go.gameObject.SetActive(false);
            }
            AttributeConditions.transform.parent.parent.gameObject.SetActive(true);
            ItemTableGenerate item = DataGenerateManager<ItemTableGenerate>.GetData(CookTable.m_Output[0].Replace("\"", "").Split(',')[0]);
            string[] str = item.m_UseType.Replace("\"", "").Split('|');
            string[] num = item.m_UseNum.Replace("\"", "").Split('|');
            for (int i = 0; i < num.Length; i++)
            {
                string[] data = num[i].Replace("\"", "").Split(',');
                if (data[0] == "1" || data[0] == "2" || data[0] == "3" || data[0] == "4" || data[0] == "5" || data[0] == "6" || data[0] == "7")
                {
                    if (i < 3)
                    {
                        HungerValueBGs[i].Info(data[0], data[1]);
                        HungerValueBGs[i].gameObject.SetActive(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fills badges from the output item's "1" to "7" pairs packed by j, then adds equipment base
    /// stats when the item's m_UseType is "401", "402" or "403". The label states match InitZZZF.
    /// </summary>
    void InitWeapon()
    {
        if (Timer == 0)
        {
            if (Execute.GetComponent<Button>().enabled)
            {
                ExecuteText.text = string.Format("<color=#773800>{0}</color>"
                     , GameManager.Instance.GetLanguageByString("CookingInfo_10015")
                    );
                ExecuteText.GetComponent<Outline>().effectColor = new Color(0.9843137f, 0.8431373f, 0.7058824f, 1);

            }
            else
            {
                ExecuteText.text = string.Format("<color=#3F3F3F>{0}</color>"
                     , GameManager.Instance.GetLanguageByString("CookingInfo_10015"));
                ExecuteText.GetComponent<Outline>().effectColor = new Color(0.8588236f, 0.8588236f, 0.8588236f, 1);
            }

        }
        else if (Timer <= GameManager.Instance.PlayerData.GameTime)
        {
            ExecuteText.text = string.Format("<color=#F2FF69>{0}</color>"
                     , GameManager.Instance.GetLanguageByString("CookingInfo_10006"));

            ExecuteText.GetComponent<Outline>().effectColor = new Color(0.254902f, 0.2588235f, 0.07058824f, 1);
            Execute.sprite = CookIcon.GetSprite("End_ON");
            Execute.GetComponent<Button>().enabled = true;
            Execute.gameObject.SetActive(true);
        }
        else
        {
            ExecuteText.text = GameManager.Instance.GetLanguageByString("CookingInfo_10016");
            Execute.gameObject.SetActive(false);
        }

        if (CookTable.m_Output.Length != 0)
        {
            foreach (HungerValueBG go in HungerValueBGs)
            {
                go.gameObject.SetActive(false);
            }
            AttributeConditions.transform.parent.parent.gameObject.SetActive(true);
            string[] str = CookTable.m_Output[0].Replace("\"", "").Split(',');
            ItemTableGenerate item = DataGenerateManager<ItemTableGenerate>.GetData(str[0]);
            string[] str2 = item.m_UseType.Replace("\"", "").Split('|');
            string[] num = item.m_UseNum.Replace("\"", "").Split('|');

            int j = 0;
            for (int i = 0; i < num.Length; i++)
            {
                string[] data = num[i].Replace("\"", "").Split(',');

                if (data[0] == "1" || data[0] == "2" || data[0] == "3" || data[0] == "4" || data[0] == "5" || data[0] == "6" || data[0] == "7")
                {
                    if (j < 3)
                    {
                        HungerValueBGs[j].Info(data[0], data[1]);
                        HungerValueBGs[j].gameObject.SetActive(true);
                    }
                    j++;
                }
            }
            // Base stats come from EquipTableGenerate under the same id. m_BaseType and m_BaseNum
            // are parallel, and "0" entries are skipped. Example: one attribute pair plus base
            // nums {"5","0","8"} fill slots 1 and 2.
            if (item.m_UseType == "401" || item.m_UseType == "402" || item.m_UseType == "403")
            {
                EquipTableGenerate et = DataGenerateManager<EquipTableGenerate>.GetData(str[0]);
                for (int i = 0; i < et.m_BaseNum.Length; i++)
                {
                    if (et.m_BaseNum[i] != "0")
                    {
                        if(j < 3)
                        {
                            HungerValueBGs[j].Info(et.m_BaseType[i], et.m_BaseNum[i]);
                            HungerValueBGs[j].gameObject.SetActive(true);
                        }
                        j++;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Same as InitWeapon: attribute pairs first, then the non-zero equipment base stats in the
    /// remaining slots up to three.
    /// </summary>
    void InitEquip()
    {
        if (Timer == 0)
        {
            if (Execute.GetComponent<Button>().enabled)
            {
                ExecuteText.text = string.Format("<color=#773800>{0}</color>"
                     , GameManager.Instance.GetLanguageByString("CookingInfo_10015")
                    );
                ExecuteText.GetComponent<Outline>().effectColor = new Color(0.9843137f, 0.8431373f, 0.7058824f, 1);

            }
            else
            {
                ExecuteText.text = string.Format("<color=#3F3F3F>{0}</color>"
                     , GameManager.Instance.GetLanguageByString("CookingInfo_10015"));
                ExecuteText.GetComponent<Outline>().effectColor = new Color(0.8588236f, 0.8588236f, 0.8588236f, 1);
            }

        }
        else if (Timer <= GameManager.Instance.PlayerData.GameTime)
        {
            ExecuteText.text = string.Format("<color=#F2FF69>{0}</color>"
                     , GameManager.Instance.GetLanguageByString("CookingInfo_10006"));

            ExecuteText.GetComponent<Outline>().effectColor = new Color(0.254902f, 0.2588235f, 0.07058824f, 1);
            Execute.sprite = CookIcon.GetSprite("End_ON");
            Execute.GetComponent<Button>().enabled = true;
            Execute.gameObject.SetActive(true);
        }
        else
        {
            ExecuteText.text = GameManager.Instance.GetLanguageByString("CookingInfo_10016");
            Execute.gameObject.SetActive(false);
        }

        if (CookTable.m_Output.Length != 0)
        {
            foreach (HungerValueBG go in HungerValueBGs)
            {
                go.gameObject.SetActive(false);
            }
            AttributeConditions.transform.parent.parent.gameObject.SetActive(true);
            string[] str = CookTable.m_Output[0].Replace("\"", "").Split(',');
            ItemTableGenerate item = DataGenerateManager<ItemTableGenerate>.GetData(str[0]);
            string[] str2 = item.m_UseType.Replace("\"", "").Split('|');
            string[] num = item.m_UseNum.Replace("\"", "").Split('|');

            int j = 0;
            for (int i = 0; i < num.Length; i++)
            {
                string[] data = num[i].Replace("\"", "").Split(',');

                if (data[0] == "1" || data[0] == "2" || data[0] == "3" || data[0] == "4" || data[0] == "5" || data[0] == "6" || data[0] == "7")
                {
                    if (j < 3)
                    {
                        HungerValueBGs[j].Info(data[0], data[1]);
                        HungerValueBGs[j].gameObject.SetActive(true);
                    }
                    j++;
                }
            }
            if (item.m_UseType == "401" || item.m_UseType == "402" || item.m_UseType == "403")
            {
                EquipTableGenerate et = DataGenerateManager<EquipTableGenerate>.GetData(str[0]);
                for (int i = 0; i < et.m_BaseNum.Length; i++)
                {
                    if (et.m_BaseNum[i] != "0")
                    {
                        if (j < 3)
                        {
                            HungerValueBGs[j].Info(et.m_BaseType[i], et.m_BaseNum[i]);
                            HungerValueBGs[j].gameObject.SetActive(true);
                        }
                        j++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets only the Execute label, with the 10019 and 10020 texts. No badges are touched, so they
    /// keep whatever state they already had.
    /// </summary>
    void InitTrainingCamp()
    {
        if (Timer == 0)
        {
            if (Execute.GetComponent<Button>().enabled)
            {
                ExecuteText.text = string.Format("<color=#773800>{0}</color>"
                     , GameManager.Instance.GetLanguageByString("CookingInfo_10019")
                    );
                ExecuteText.GetComponent<Outline>().effectColor = new Color(0.9843137f, 0.8431373f, 0.7058824f, 1);
            }
            else
            {
                ExecuteText.text = string.Format("<color=#3F3F3F>{0}</color>"
                     , GameManager.Instance.GetLanguageByString("CookingInfo_10019"));
                ExecuteText.GetComponent<Outline>().effectColor = new Color(0.8588236f, 0.8588236f, 0.8588236f, 1);
            }
            
        }
        else if (Timer <= GameManager.Instance.PlayerData.GameTime)
        {
            ExecuteText.text = string.Format("<color=#F2FF69>{0}</color>"
                     , GameManager.Instance.GetLanguageByString("CookingInfo_10006"));

            ExecuteText.GetComponent<Outline>().effectColor = new Color(0.254902f, 0.2588235f, 0.07058824f, 1);
            Execute.sprite = CookIcon.GetSprite("End_ON");
            Execute.GetComponent<Button>().enabled = true;
            Execute.gameObject.SetActive(true);
        }
        else
        {
            ExecuteText.text = GameManager.Instance.GetLanguageByString("CookingInfo_10020");
            Execute.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Expands the row. Only the height changes, so the width stays whatever was captured on the
    /// first click. Example: a captured size of (600, 154) animates to (600, 339) over 0.25 s, and
    /// BodyObj is shown when the animation completes.
    /// </summary>
    public void OnONClick()
    {
       

        if (sizeDelta == Vector2.zero)
        {
            // Captured once, so later clicks reuse the same width even after animations have
            // changed the live size.
            sizeDelta = GetComponent<RectTransform>().sizeDelta;
            
        }

        ONBtn.transform.localScale = Vector3.zero;

        sizeDelta.y = ON;
       
        AnimSystem.UguiSizeDelta(this.gameObject, GetComponent<RectTransform>().sizeDelta, sizeDelta, 0.25f, 0, InterpType.Default, false, RepeatType.Once, -1, delegate (object[] obj) {
            BodyObj.localScale = new Vector3(1, 1, 1);
        });

        // At guide step "Task00501" for "Mic10109", expanding this row hides the ON highlight and
        // advances the guide.
        if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
        {
            FGuideData FGD = GameManager.Instance.GuideData.Task;
            if (FGD != null && FGD.CurGuideID == "Task00501" && CookTable.m_key == "Mic10109")
            {
                ONGuide.localScale = Vector3.zero;
                ListGuildGenerate LGH = DataGenerateManager<ListGuildGenerate>.GetData(FGD.NextGuideID);
                FGD.CurGuideID = LGH.m_key;
                FGD.NextGuideID = LGH.m_NextID;
                GameManager.Instance.GuideData.SetNewGuideData(FGD);
            }
        }

    }
    /// <summary>
    /// Collapses the row to the OFF height. BodyObj is hidden only when the animation finishes, so
    /// its content stays visible while the row shrinks.
    /// </summary>
    public void OnOFFClick()
    {
        
        if (sizeDelta == Vector2.zero)
        {
            sizeDelta = GetComponent<RectTransform>().sizeDelta;
        }

       

        ONBtn.transform.localScale = Vector3.one * 1.2f;

        sizeDelta.y = OFF;
       

        AnimSystem.UguiSizeDelta(this.gameObject, GetComponent<RectTransform>().sizeDelta, sizeDelta, 0.25f, 0, InterpType.Default, false, RepeatType.Once, -1, delegate (object[] obj) {
            BodyObj.localScale = new Vector3(0, 0, 0);
        });
    }
    /// <summary>
    /// Either collects a finished manual job or starts a new one. The collect path needs Timer to
    /// be nonzero and reached; any other state starts a job. A dead player only gets a notice.
    /// </summary>
    public void OnExecuteClick()
    {
        if (!GameManager.Instance.PlayerData.IsAlive)
        {
            GUIData.AddNotifyData_Attr(GameManager.Instance.GetLanguageByString("Notice_10010"), 3, false);
            return;
        }
            
        if(Timer != 0 && Timer <= GameManager.Instance.PlayerData.GameTime) //计时器判断
        {
            GameManager.Instance.ClickButtonSFX();
            // With a single output the yield is certain. Multiple outputs roll each entry
            // separately in the else branch.
            if(CookTable.m_Output.Length == 1) //产出判断
            {
                ItemTableGenerate item = DataGenerateManager<ItemTableGenerate>.GetData(CookTable.m_Output[0]);
                // Type -1 outputs go to ManData without a capacity check or notice. LRXW gets back
                // the idlers it reserved when the job started.
                if (item.m_Type == -1)
                {
                    GameManager.Instance.ManData.SetValue(CookTable.m_Output[0], CookTable.m_OutputNum[0]);
                    if (GameManager.Instance.WindowType == WindowType.LRXW && CookTable.m_FoodMaterial.Length != 0)
                    {
                        GameManager.Instance.PlayerData.IdlerNumber += int.Parse(CookTable.m_FoodMaterial[0]);
                    }
                    // Resetting Timer and the saved Times together returns the row to idle, and
                    // the refresh then rebuilds the display.
                    Timer = 0;
                    GameManager.Instance.CookData.Cooks[CookTable.m_key].Times = Timer;
                    CookingWindow.RefreshCookingInfo();
                    return;
                }
                // Example: 18 slots used, 2 produced and GirdNum 20 give 20 <= 20, so it fits.
                // With 19 used, the warning window opens and the job stays finished and
                // collectable.
                if (GameManager.Instance.WarehouseData.UseGirdNum + CookTable.m_OutputNum[0] <= GameManager.Instance.WarehouseData.GirdNum) //背包容量判断
                {
                    GUIData.AddNotifyData(string.Format(GameManager.Instance.GetLanguageByString("CookingInfo_10023"),
                        GameManager.Instance.GetLanguageByString(item.m_Tid), CookTable.m_OutputNum[0]), 1.8f, false);
                    GameManager.Instance.WarehouseData.AddItem(item.m_key, item.m_Type, CookTable.m_OutputNum[0]);
                    if (GameManager.Instance.WindowType == WindowType.LRXW && CookTable.m_FoodMaterial.Length != 0)
                    {
                        GameManager.Instance.PlayerData.IdlerNumber += int.Parse(CookTable.m_FoodMaterial[0]);
                    }
                    Timer = 0;
                    GameManager.Instance.CookData.Cooks[CookTable.m_key].Times = Timer;
                    CookingWindow.RefreshCookingInfo();

                    //新手料理引导
                    if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
                    {
                        FGuideData FGD = GameManager.Instance.GuideData.Task;
                        if (FGD != null && FGD.CurGuideID == "Task00610" && CookTable.m_key == "Mic10109")
                        {
                            // At guide step "Task00610", collecting "Mic10109" hides the window's
                            // hint and the Execute highlight.
                            CookingWindow.GetRectTransform("TiShiText").parent.localScale = new Vector3(0, 0, 0);
                            ExecuteGuide.localScale = new Vector3(0, 0, 0);
                        }
                    }



                }
                else
                {
                    UIManager.OpenUIWindow("WarningWindow", (UIWindowBase UI, object[] objs) => {
                        WarningWindow warning = UI as WarningWindow;
                        if (warning)
                        {
                            warning.Content.text = GameManager.Instance.GetLanguageByString("CookingInfo_10024");
                        }
                    });
                    return;
                }
                
            }
            else
            {
                int count = 0;
                Dictionary<string,int> data = new Dictionary<string,int>();
                // Each output i succeeds with a chance of m_OutputPro[i] / 10000, where 2500 means
                // 0.25. Dictionary.Add throws on a repeated key, so the output ids must be
                // distinct. If nothing succeeds, count stays 0, the capacity check passes and the
                // job resets with no items.
                for (int i = 0; i < CookTable.m_OutputPro.Length; i++)
                {
                    if (UnityEngine.Random.Range(0, 1f) <= (float)CookTable.m_OutputPro[i] / 10000)
                    {
                        count += CookTable.m_OutputNum[i];
                        data.Add(CookTable.m_Output[i], CookTable.m_OutputNum[i]);
                    }
                }
                // The summed count is checked against free slots once, before anything is added,
                // so a failed check adds nothing and leaves the job collectable.
                if (GameManager.Instance.WarehouseData.UseGirdNum + count <= GameManager.Instance.WarehouseData.GirdNum) //背包容量判断
                {
                    foreach(string key in data.Keys)
                    {
                        ItemTableGenerate item = DataGenerateManager<ItemTableGenerate>.GetData(key);
                        GameManager.Instance.WarehouseData.AddItem(item.m_key, item.m_Type, data[key]);
                        GUIData.AddNotifyData(string.Format(GameManager.Instance.GetLanguageByString("CookingInfo_10023"),
                            GameManager.Instance.GetLanguageByString(item.m_Tid), data[key]), 1.8f, false);
                    }
                    workIsComplete = 0;
                    if (GameManager.Instance.WindowType == WindowType.LRXW)
                    {
                        if (CookTable.m_FoodMaterial.Length != 0)
                        {
                            GameManager.Instance.PlayerData.IdlerNumber += int.Parse(CookTable.m_FoodMaterial[0]);
                        }
                    }
                    
                    Timer = 0;
                    GameManager.Instance.CookData.Cooks[CookTable.m_key].Times = Timer;
                    CookingWindow.RefreshCookingInfo();
                }
                else
                {
                    UIManager.OpenUIWindow("WarningWindow", (UIWindowBase UI, object[] objs) => {
                        WarningWindow warning = UI as WarningWindow;
                        if (warning)
                        {
                            warning.Content.text = GameManager.Instance.GetLanguageByString("CookingInfo_10024");
                        }
                    });
                    return;
                }
                
            }
        }
        else
        {
            GameManager.Instance.ClickButtonSFX();
            // In windows other than LRXW, starting consumes every material entry. Counts are not
            // checked again here, because Init disables Execute when isEnough is false. LRXW
            // reserves idlers instead.
            if (GameManager.Instance.WindowType != WindowType.LRXW)
            {
                AudioPlayManager.PlaySFX2D(DataGenerateManager<SoundTableGenerate>.GetData("Sou20306").m_Resource, 1);
                foreach (string i in CookTable.m_FoodMaterial)
                {
                    if (i != "0")
                    {
                        string[] str = i.Replace("\"", "").Split(',');
                        int num = int.Parse(str[1]);
                        if (DataGenerateManager<ItemTableGenerate>.GetData(str[0]).m_Type == -1)
                        {
                            // Special resources are removed by amount. "Amg101001" is skipped,
                            // matching Init, which reads its count from IdlerNumber.
                            if (str[0] != "Amg101001")
                            {
                                GameManager.Instance.SpecialResourceData.RemoveSpecialResource(str[0], num);
                            }
                        }
                        else
                        {
                            // The backpack is drained first and the warehouse covers the rest.
                            // Example: needing 5 with 3 in the backpack uses those 3 and takes 2
                            // from the warehouse.
                            if (GameManager.Instance.BackpackData.GetItem(str[0]) != null)
                            {
                                int temp = GameManager.Instance.BackpackData.GetItem(str[0]).goodsCount;
                                if (temp >= num)
                                {
                                    GameManager.Instance.BackpackData.UseItem(str[0], num);
                                    num = 0;
                                }
                                else
                                {
                                    num -= temp;
                                    GameManager.Instance.BackpackData.UseItem(str[0], temp);
                                }
                            }
                            if (num != 0)
                            {
                                GameManager.Instance.WarehouseData.SubItem(str[0], num);
                            }

                        }
                    }
                }
                if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
                {
                    FGuideData FGD = GameManager.Instance.GuideData.Task;
                    if (FGD != null && FGD.CurGuideID == "Task00609" && CookTable.m_key == "Mic10109")
                    {
                        ExecuteGuide.localScale = new Vector3(0, 0, 0);
                    }
                }
                
            }
            else
            {
                // The LRXW idler cost is subtracted here and returned in the collect branch above.
                GameManager.Instance.ClickButtonSFX();
                if (CookTable.m_FoodMaterial.Length != 0)
                {
                    GameManager.Instance.PlayerData.IdlerNumber -= int.Parse(CookTable.m_FoodMaterial[0]);
                }
            }
               
                // Example: GameTime 100 and m_CookTime 60 give Timer 160. Clearing OutputNum and
                // IsSelfMotion keeps manual mode and auto mode exclusive.
                FCookData cookData = GameManager.Instance.CookData.Cooks[CookTable.m_key];

                Timer = GameManager.Instance.PlayerData.GameTime + CookTable.m_CookTime;
                cookData.Times = Timer;
                workIsComplete = 1;

                cookData.OutputNum = 0;
                cookData.IsSelfMotion = false;
                CookingWindow.RefreshCookingInfo();
            
        }
    }

    /// <summary>
    /// Handles three cases. When output is stored and auto mode is off, it collects OutputNum
    /// batches. When auto mode is on, it stops auto mode and refunds the materials if a cycle is
    /// running. Otherwise it consumes one batch of materials and starts auto mode with a
    /// buff-adjusted time.
    /// </summary>
    public void OnSelfClick()
    {
        if (!GameManager.Instance.PlayerData.IsAlive)
        {
            GUIData.AddNotifyData_Attr(GameManager.Instance.GetLanguageByString("Notice_10010"), 3, false);
            return;
        }
            
        GameManager.Instance.ClickButtonSFX();
        FCookData cookData = GameManager.Instance.CookData.Cooks[CookTable.m_key];
        if (!cookData.IsSelfMotion && cookData.OutputNum > 0)
        {
            
                
                    // A single output is multiplied by the stored batch count. Example:
                    // m_OutputNum[0] = 2 and OutputNum = 3 give 6. Type -1 outputs skip the
                    // capacity check and the notice.
                    if (CookTable.m_Output.Length == 1)
                    {
                        ItemTableGenerate item = DataGenerateManager<ItemTableGenerate>.GetData(CookTable.m_Output[0]);
                        if (item.m_Type == -1)
                        {
                            GameManager.Instance.ManData.SetValue(CookTable.m_Output[0], CookTable.m_OutputNum[0] * cookData.OutputNum);
                            cookData.Times = 0;
                            cookData.OutputNum = 0;
                            CookingWindow.RefreshCookingInfo();
                            return ;
                        }
                        if (GameManager.Instance.WarehouseData.UseGirdNum + CookTable.m_OutputNum[0] * cookData.OutputNum <= GameManager.Instance.WarehouseData.GirdNum) //背包容量判断
                        {
                            GUIData.AddNotifyData(string.Format(GameManager.Instance.GetLanguageByString("CookingInfo_10023"),
                            GameManager.Instance.GetLanguageByString(item.m_Tid), CookTable.m_OutputNum[0] * cookData.OutputNum), 1.8f, false);
                            GameManager.Instance.WarehouseData.AddItem(item.m_key, item.m_Type, CookTable.m_OutputNum[0] * cookData.OutputNum);
                            cookData.Times = 0;
                            cookData.OutputNum = 0;
                            CookingWindow.RefreshCookingInfo();
                            workIsComplete = 0;
                        }
                        else
                        {
                            UIManager.OpenUIWindow("WarningWindow", (UIWindowBase UI, object[] objs) => {
                                WarningWindow warning = UI as WarningWindow;
                                if (warning)
                                {
                                    warning.Content.text = GameManager.Instance.GetLanguageByString("CookingInfo_10024");
                                }
                            });
                            return;
                        }
                            
                    }
                    else
                    {
                        // Only indexes whose m_LockNum id has been researched are rolled.
                        // m_LockNum, m_OutputPro, m_OutputNum and m_Output must be index-aligned,
                        // because m_LockNum's length bounds the loop.
                        int count = 0;
                        Dictionary<string, int> data = new Dictionary<string, int>();
                        for (int i = 0; i < CookTable.m_LockNum.Length; i++)
                        {
                            if (GameManager.Instance.ScienceData.StudyScienceIDs.Contains(CookTable.m_LockNum[i])) //解锁材料判断
                            {
                                if (UnityEngine.Random.Range(0, 1f) <= (float)CookTable.m_OutputPro[i] / 10000)
                                {
                                    count += CookTable.m_OutputNum[i];
                                    data.Add(CookTable.m_Output[i], CookTable.m_OutputNum[i]);
                                }
                            }
                        }
                        // One roll serves every stored batch. Example: count 2 and OutputNum 4
                        // need 8 free slots. If the check fails, nothing is added and the stored
                        // output is kept.
                        if (GameManager.Instance.WarehouseData.UseGirdNum + count * cookData.OutputNum <= GameManager.Instance.WarehouseData.GirdNum) //背包容量判断
                        {
                            foreach (string key in data.Keys)
                            {
                                ItemTableGenerate item = DataGenerateManager<ItemTableGenerate>.GetData(key);
                                GameManager.Instance.WarehouseData.AddItem(item.m_key, item.m_Type, data[key] * cookData.OutputNum);
                                GUIData.AddNotifyData(string.Format(GameManager.Instance.GetLanguageByString("CookingInfo_10023"),
                                    GameManager.Instance.GetLanguageByString(DataGenerateManager<ItemTableGenerate>.GetData(item.m_key).m_Tid), data[key] * cookData.OutputNum), 1.8f, false);
                            }
                            cookData.Times = 0;
                            cookData.OutputNum = 0;
                            CookingWindow.RefreshCookingInfo();
                        }
                        else
                        {
                            UIManager.OpenUIWindow("WarningWindow", (UIWindowBase UI, object[] objs) => {
                                WarningWindow warning = UI as WarningWindow;
                                if (warning)
                                {
                                    warning.Content.text = GameManager.Instance.GetLanguageByString("CookingInfo_10024");
                                }
                            });
                            return;
                        }
                           
                    }
            
            
        }
        else {
            // Stopping auto mode refunds one batch only while a cycle is running, which means
            // Times is nonzero. The refund must run before IsSelfMotion is cleared and the window
            // refreshes.
            if (cookData.IsSelfMotion)
            {
                if(cookData.Times != 0)
                {
                    cookData.Times = 0;
                    CancleSelfMotion();
                }
                cookData.IsSelfMotion = false;
                CloseSelfCooking();
                CookingWindow.RefreshCookingInfo();
                
           
            }
            else
            {
                // Takes materials in the same backpack-then-warehouse order as OnExecuteClick,
                // with the same "Amg101001" exception.
                foreach (string i in CookTable.m_FoodMaterial)
                {
                    if (i != "0")
                    {
                        string[] str = i.Replace("\"", "").Split(',');
                        int num = int.Parse(str[1]);
                        if (DataGenerateManager<ItemTableGenerate>.GetData(str[0]).m_Type == -1)//消耗
                        {
                            if (str[0] != "Amg101001")
                            {
                                GameManager.Instance.SpecialResourceData.RemoveSpecialResource(str[0], num);
                            }
                        }
                        else
                        {
                            if (GameManager.Instance.BackpackData.GetItem(str[0]) != null)
                            {
                                int temp = GameManager.Instance.BackpackData.GetItem(str[0]).goodsCount;
                                if (temp >= num)
                                {
                                    GameManager.Instance.BackpackData.UseItem(str[0], num);
                                    num = 0;
                                }
                                else
                                {
                                    num -= temp;
                                    GameManager.Instance.BackpackData.UseItem(str[0], temp);
                                }
                            }
                            if (num != 0)
                            {
                                GameManager.Instance.WarehouseData.SubItem(str[0], num);
                            }

                        }
                    }
                }
                //料理效率计算
                if (Utils.GetCurBuffIndexByType(14) != -1 && Utils.GetCurBuffIndexByType(14) != 0)
                {
                    // Buff type 14 shortens the cycle. Example: CookTime 60 and effect parameter
                    // 25 give round(60 × 0.75) = 45, so Times = GameTime + 45. An index of -1 or 0
                    // falls back to the full CookTime. Math.Round rounds halves to even, so 22.5
                    // becomes 22.
                    cookData.Times = GameManager.Instance.PlayerData.GameTime + (int)System.Math.Round(cookData.CookTime * 
                        (1f - GameManager.Instance.player.curBuff.effectParam[Utils.GetCurBuffIndexByType(14)] / 100f));
                }
                else
                {
                    cookData.Times = GameManager.Instance.PlayerData.GameTime + cookData.CookTime;
                }
                   
                // Auto mode starts with nothing stored. OutputNum is increased outside this class
                // and is later collected through the first branch.
                cookData.OutputNum = 0;
                cookData.IsSelfMotion = true;
                workIsComplete = 1;
                CookingWindow.RefreshCookingInfo();
                
            }
        }
        
    }

    /// <summary>
    /// Refunds one batch of materials when auto mode is cancelled mid-cycle. Special resources are
    /// added back with the extra argument 101, and "Amg101001" is skipped because it was never
    /// removed. Items go to the backpack while it has room, and any overflow goes to the warehouse.
    /// </summary>
    void CancleSelfMotion()
    {
        foreach (string i in CookTable.m_FoodMaterial)
        {
            if (i != "0")
            {
                string[] str = i.Replace("\"", "").Split(',');
                int num = int.Parse(str[1]);
                if (DataGenerateManager<ItemTableGenerate>.GetData(str[0]).m_Type == -1)
                {
                    if(str[0] != "Amg101001")
                    {
                        GameManager.Instance.SpecialResourceData.AddSpecialResource(str[0], num, 101);
                    }
                }
                else
                {
                    // Example: AllChequerCount 20, SelfChequerCount 18 and num 5 overflow, so
                    // selfurplus = 2 goes to the backpack and the remaining 3 go to the warehouse.
                    if (GameManager.Instance.BackpackData.SelfChequerCount + num <= GameManager.Instance.BackpackData.AllChequerCount)
                    {
                        GameManager.Instance.BackpackData.AddItem(str[0], num);
                    }
                    else
                    {
                        int selfurplus = GameManager.Instance.BackpackData.AllChequerCount - GameManager.Instance.BackpackData.SelfChequerCount;
                        num -= selfurplus;
                        GameManager.Instance.BackpackData.AddItem(str[0], selfurplus);
                        ItemTableGenerate item = DataGenerateManager<ItemTableGenerate>.GetData(str[0]);
                        GameManager.Instance.WarehouseData.AddItem(item.m_key, item.m_Type, num);
                    }
                }
            }
        }
    }

   
}
