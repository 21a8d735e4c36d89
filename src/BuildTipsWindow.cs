/*
 * Popup for either a building or a tilled field that lets the player station or remove a worker,
 * open an upgrade, or go on to the building's work window. OnOpen picks the mode. When
 * GameManager.Instance.Buildinfo is null it uses the current TillItem's tillInfo and table;
 * otherwise it uses the building record and table, and the handlers branch on whether fBuildData
 * is null. Panels are shown and hidden by scaling their RectTransforms to 1 or 0. Handlers change
 * Station or the till's aboriginal state, move PlayerData.IdlerNumber by one, and advance the
 * novice guide at specific steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class BuildTipsWindow : UIWindowBase
{
    [Header("Sprite")]
    public Sprite WeiGongZuo;
    public Sprite GongZuoZhong;
    public Sprite JiaHao;
    public Sprite TuZhu;
    [Header("Image")]
    public Image NativeIcon;
    private FBuildData fBuildData;
    private BuildTableGenerate buildTable;
    public TillInfo  tillInfo;
    private TillTableGenerate tillTable;
    /// <summary>
    /// Set in Awake to the most recently awakened window; nothing here clears it.
    /// </summary>
    public static BuildTipsWindow Instance = null;
    private void Awake()
    {      
       Instance = this;
    }
    public override void OnOpen()
    {
        GameManager.Instance.ClickButtonSFX();
        GameManager.Instance.BuildTipsParent = GetGameObject("TipsParent");
        // Till mode: fBuildData stays null, which the click handlers use to tell the two modes
        // apart.
        if (GameManager.Instance.Buildinfo==null)
        {
            tillInfo = GameManager.Instance.TillItem.tillInfo;
            tillTable= GameManager.Instance.TillItem.tillTable;
            GetRectTransform("AddNative").localScale = new Vector3(0, 0, 0);
            GetRectTransform("Upgrade").localScale = new Vector3(0, 0, 0);
            GetRectTransform("Native").localScale = new Vector3(1, 1, 1);
            GetRectTransform("Work").localScale = new Vector3(1, 1, 1);
            Debug.Log(tillInfo.aboriginal);
            // aboriginal 2 shows the WeiGongZuo, BuildTips_10006 and JiaHao state, and 1 shows the
            // GongZuoZhong, BuildTips_10007 and TuZhu state. Any other value keeps the prefab
            // sprites.
            if (tillInfo.aboriginal==2)
            {            
                GetImage("Work").sprite = WeiGongZuo;
                GetText("WorkText").text = GameManager.Instance.GetLanguageByString("BuildTips_10006");
                NativeIcon.sprite = JiaHao;
            }
            else if(tillInfo.aboriginal == 1)
            {
                GetImage("Work").sprite = GongZuoZhong;
                GetText("WorkText").text = GameManager.Instance.GetLanguageByString("BuildTips_10007");
                NativeIcon.sprite = TuZhu;
            }
        }
        else 
        {
            fBuildData = GameManager.Instance.Buildinfo.BuildData;
            buildTable = GameManager.Instance.Buildinfo.BuildTable;
            GetRectTransform("AddNative").localScale = new Vector3(0, 0, 0);
            // Buildings with m_Type2 equal to 1 offer only Upgrade; every other building offers
            // Native and Work.
            if (buildTable.m_Type2 == 1)
            {
                GetRectTransform("Upgrade").localScale = new Vector3(1, 1, 1);
                GetRectTransform("Native").localScale = new Vector3(0, 0, 0);
                GetRectTransform("Work").localScale = new Vector3(0, 0, 0);
                // Guide checks here and in the handlers run only while the archive's novice-guide
                // value is false.
                if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
                {
                    FGuideData FGuide = GameManager.Instance.GuideData.Task;
                    if (FGuide != null)
                    {

                        // At Task00212 the guide advances as soon as the popup opens. The entry
                        // named by NextGuideID becomes the current step, and its m_NextID becomes
                        // the following one.
                        if (FGuide.CurGuideID == "Task00212")
                        {
                            GetGameObject("UpgradeGuide").SetActive(true);
                            ListGuildGenerate ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(FGuide.NextGuideID);
                            FGuide.CurGuideID = ListGuide.m_key;
                            FGuide.NextGuideID = ListGuide.m_NextID;
                            GameManager.Instance.GuideData.SetNewGuideData(FGuide);
                        }

                    }
                }
            }
            else
            {
                GetRectTransform("Work").localScale = new Vector3(1, 1, 1);
                GetRectTransform("Native").localScale = new Vector3(1, 1, 1);
                GetRectTransform("Upgrade").localScale = new Vector3(0, 0, 0);
                if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
                {
                    FGuideData FGuide = GameManager.Instance.GuideData.Task;
                    if (FGuide!=null)
                    {

                        // At these two steps the NativeGuide marker is only revealed.
                        // OnNativeClick and OnAddNativeClick act on them later.
                        if (FGuide.CurGuideID == "Task00706"|| FGuide.CurGuideID == "Task00806")
                        {
                            GetGameObject("NativeGuide").SetActive(true);
                        }

                    }
                }
                // Station 0 shows the unstaffed state; any other value shows the staffed state.
                if (fBuildData.Station == 0)
                {
                    GetImage("Work").sprite = WeiGongZuo;
                    GetText("WorkText").text = GameManager.Instance.GetLanguageByString("BuildTips_10006");
                    NativeIcon.sprite = JiaHao;
                }
                else
                {
                    GetImage("Work").sprite = GongZuoZhong;
                    GetText("WorkText").text = GameManager.Instance.GetLanguageByString("BuildTips_10007");
                    NativeIcon.sprite = TuZhu;
                }
            }
            
        }
         InitEvent();
        Translate();
    }
    /// <summary>
    /// Fills the fixed labels from the language table each time the popup opens.
    /// </summary>
    private void Translate()
    {
        GetText("RTipsText").text = GameManager.Instance.GetLanguageByString("BuildTips_10001");
        GetText("LTipsText").text = GameManager.Instance.GetLanguageByString("BuildTips_10002");
        GetText("RelieveText").text = GameManager.Instance.GetLanguageByString("BuildTips_10003");
        GetText("OkText").text = GameManager.Instance.GetLanguageByString("BuildTips_10004");
        GetText("NoText").text = GameManager.Instance.GetLanguageByString("BuildTips_10005");
        GetText("SellText").text = GameManager.Instance.GetLanguageByString("BuildTips_10008");
        GetText("BuyText").text = GameManager.Instance.GetLanguageByString("BuildTips_10009");
    }
    private void InitEvent()
    {
        AddOnClickListener("Native", OnNativeClick);
        AddOnClickListener("Work", OnWorkClick);
        AddOnClickListener("AddNative", OnAddNativeClick);
        AddOnClickListener("Ok", OnOkClick);
        AddOnClickListener("No", OnNoClick);
        AddOnClickListener("Sell", OnSellClick);
        AddOnClickListener("Buy", OnBuyClick);
        AddOnClickListener("Upgrade", OnUpgradeClick);
        GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI);
    }

    private void OnBuyClick(InputUIOnClickEvent inputEvent)
    {
         
    }

    private void OnSellClick(InputUIOnClickEvent inputEvent)
    {
         
    }

    private void CloseGameUI(params object[] args)
    {
        UIManager.CloseUIWindow(this, true, (UIWindowBase UI, object[] objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }
    /// <summary>
    /// The upgrade window is opened before this popup is closed by type.
    /// </summary>
    private void OnUpgradeClick(InputUIOnClickEvent e)
    {
        UIManager.OpenUIWindow<BuildUpgradeWindow>( );
        UIManager.CloseUIWindow<BuildTipsWindow>(true, (UIWindowBase UI, object[] objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }
    /// <summary>
    /// Confirms removing a worker. For a building it is refused while workStation is 1; otherwise
    /// Station goes to 0 and one worker returns to the idle pool. For a till with aboriginal 1 the
    /// change goes to the server with actionId 10121 and type 2. With aboriginal 2 the till data is
    /// updated locally and IdlerNumber goes up by one.
    /// </summary>
    public void OnOkClick(InputUIOnClickEvent e)
    {
        if (fBuildData != null)
        {
            //派遣工人之后，上班了就不能撤回 
            if (fBuildData.workStation == 1)
            {
                // The refusal also hides the Relieve panel and returns before the display reset at
                // the end.
                GUIData.AddNotifyData_Attr(GameManager.Instance.GetLanguageByString("Notice_10022"),3, false);
                GetRectTransform("Relieve").localScale=new Vector3(0, 0, 0);
                return;
            }

            // The building is reset to zero stationed, and exactly one worker is returned,
            // matching the single worker OnAddNativeClick stations.
            fBuildData.Station = 0;
            GameManager.Instance.BuildData.UpDataValue(fBuildData);
            GameManager.Instance.PlayerData.IdlerNumber = GameManager.Instance.PlayerData.IdlerNumber + 1;
        }
        else
        {
            if (tillInfo.aboriginal == 1)
            {
                Dictionary<string, System.Object> Step10001 = new Dictionary<string, System.Object>{
                    {"actionId", 10121},
                    {"tillUid", GameManager.Instance.TillItem.UUID},
                    {"type", 2}
                };
                // This returns before the display reset below, so the panel keeps its current look
                // until another update arrives.
                WebworkManager.GetInstance().SendMsg(Step10001);
                return;  
            }
            else if (tillInfo.aboriginal == 2)
            {
                GameManager.Instance.TillData.UpdateTillData(tillInfo);
                GameManager.Instance.PlayerData.IdlerNumber = GameManager.Instance.PlayerData.IdlerNumber + 1;
            }
            
        }
        
       

        // Reached by the building path and by till states other than aboriginal 1. It shows the
        // unstaffed state and hides Relieve.
        GetImage("Work").sprite = WeiGongZuo;
        GetText("WorkText").text= GameManager.Instance.GetLanguageByString("BuildTips_10006");
        NativeIcon.sprite = JiaHao;
        GetRectTransform("Relieve").localScale = new Vector3(0, 0, 0);
    }
    private void OnNoClick(InputUIOnClickEvent e)
    {
        GetRectTransform("Relieve").localScale = new Vector3(0, 0, 0);
    }
    /// <summary>
    /// Decides which panel a click on Native opens. A building with no worker and no idle workers
    /// gets LTips, and at Task00706 the guide dialogue is also opened and this popup closed. A
    /// staffed building gets the Relieve confirmation. An unstaffed building with idle workers gets
    /// AddNative showing the idle count.
    /// </summary>
    private void OnNativeClick(InputUIOnClickEvent e)
    {
        // Both tip panels are hidden first, so only the one chosen below stays visible.
        GetRectTransform("LTips").localScale = new Vector3(0, 0, 0);
        GetRectTransform("RTips").localScale = new Vector3(0, 0, 0);
        if (fBuildData != null)
        {
            if (fBuildData.Station == 0 && GameManager.Instance.PlayerData.IdlerNumber == 0)
            {
                GetRectTransform("LTips").localScale = new Vector3(1, 1, 1);
                if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
                {
                    FGuideData FGuide = GameManager.Instance.GuideData.Task;
                    if (FGuide!=null)
                    {
                        if (FGuide.CurGuideID == "Task00706")
                        {
                            GetGameObject("NativeGuide").SetActive(false);
                            // Here the entry for the current step (CurGuideID) is looked up and
                            // passed to the dialogue along with the FGuide object itself.
                            ListGuildGenerate ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(FGuide.CurGuideID);
                            // The dialogue's fields are set in the open callback, and its OnOpen
                            // is then called directly so it runs with TipsObj, ListGuide and
                            // fGuide in place.
                            UIManager.OpenUIWindow("NativeDialogueWindow", (UIWindowBase UI, object[] objs) =>
                            {
                                NativeDialogueWindow window = UI as NativeDialogueWindow;
                                if (window)
                                {
                                    window.TipsObj = GameManager.Instance.player.TipsObj;
                                    window.ListGuide = ListGuide;
                                    window.fGuide = FGuide;
                                    window.m_bgMask.SetActive(false);
                                    window.OnOpen();
                                }
                            });
                            UIManager.CloseUIWindow<BuildTipsWindow>(true, (UIWindowBase UI, object[] objs) =>
                            {
                                UIManager.DestroyUI(this);
                            });   
                        }
                    }
                }   
            }
            else
            {
                if (fBuildData.Station>0)
                {
                    GetRectTransform("Relieve").localScale = new Vector3(1, 1, 1);
                }
                else
                {
                    if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
                    {
                        FGuideData FGuide = GameManager.Instance.GuideData.Task;
                        if (FGuide!=null)
                        {

                            if (FGuide.CurGuideID == "Task00806")
                            {
                                GetGameObject("NativeGuide").SetActive(false);
                            }

                        }
                    }
                    GetText("AddNativeText").text = string.Format("{0}", GameManager.Instance.PlayerData.IdlerNumber);
                    GetRectTransform("AddNative").localScale = new Vector3(1, 1, 1);
                }
            }
        }
        else
        {
            // Till mode: aboriginal 2 with no idle workers shows LTips, and aboriginal 1 asks for
            // removal. Everything else, including aboriginal 2 with idle workers, gets AddNative.
            if (tillInfo.aboriginal==2 && GameManager.Instance.PlayerData.IdlerNumber == 0)
            {
                GetRectTransform("LTips").localScale = new Vector3(1, 1, 1);
            }
            else if (tillInfo.aboriginal==1)
            {
                GetRectTransform("Relieve").localScale = new Vector3(1, 1, 1);
            }
            else
            {
                GetText("AddNativeText").text = string.Format("{0}", GameManager.Instance.PlayerData.IdlerNumber);
                GetRectTransform("AddNative").localScale = new Vector3(1, 1, 1);
            }
        }
    }
    /// <summary>
    /// Stations a worker. A building gets Station 1 and one fewer idle worker, and the guide
    /// advances at Task00806. A till with aboriginal 2 sends actionId 10121 with type 1 to the
    /// server and returns. A till with aboriginal 1 is updated locally and takes one idle worker.
    /// </summary>
    public void OnAddNativeClick(InputUIOnClickEvent e)
    {
        GetRectTransform("LTips").localScale = new Vector3(0, 0, 0);
        GetRectTransform("RTips").localScale = new Vector3(0, 0, 0);
        if (fBuildData != null)
        {
            // Station is set to 1, not increased, so this popup places at most one worker per
            // building.
            fBuildData.Station = 1;
            GameManager.Instance.BuildData.UpDataValue(fBuildData);
            // On the building path AddNative is shown only when IdlerNumber is nonzero (see
            // OnNativeClick), so this decrement starts from at least 1 there.
            GameManager.Instance.PlayerData.IdlerNumber=GameManager.Instance.PlayerData.IdlerNumber-1;
            if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
            {
                FGuideData FGuide = GameManager.Instance.GuideData.Task;
                if (FGuide!=null)
                {

                    if (FGuide.CurGuideID == "Task00806")
                    {
                        ListGuildGenerate ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(FGuide.NextGuideID);
                        FGuide.CurGuideID = ListGuide.m_key;
                        FGuide.NextGuideID = ListGuide.m_NextID;
                        GameManager.Instance.GuideData.SetNewGuideData(FGuide);
                    }

                }
            }
        }
        else
        {
            // As in OnOkClick, the server branch returns before the staffed display below is
            // applied.
            if (tillInfo.aboriginal == 2)
            {
                Dictionary<string, System.Object> Step10001 = new Dictionary<string, System.Object>{
                    {"actionId", 10121},
                    {"tillUid", GameManager.Instance.TillItem.UUID},
                    {"type", 1}
                };
                WebworkManager.GetInstance().SendMsg(Step10001);
                return;
                
            }
            else if (tillInfo.aboriginal == 1)
            {
                GameManager.Instance.TillData.UpdateTillData(tillInfo);
                GameManager.Instance.PlayerData.IdlerNumber = GameManager.Instance.PlayerData.IdlerNumber - 1;
            }
            
        }

        // Shows the staffed state and hides the AddNative panel.
        GetImage("Work").sprite = GongZuoZhong;
        GetText("WorkText").text = GameManager.Instance.GetLanguageByString("BuildTips_10007");
        NativeIcon.sprite = TuZhu;
        GetRectTransform("AddNative").localScale = new Vector3(0, 0, 0);
    }

    private void OnWorkClick(InputUIOnClickEvent e)
    {
        GetRectTransform("LTips").localScale = new Vector3(0, 0, 0);
        GetRectTransform("RTips").localScale = new Vector3(0, 0, 0);
        // fBuildData is only set for buildings; a field without a worker is checked through tillInfo.
        if (fBuildData == null ? tillInfo.aboriginal == 2 : fBuildData.Station == 0)
        {
            GetRectTransform("RTips").localScale = new Vector3(1, 1, 1);
            return;
        }
        // Only buildings with m_Type 15 and a nonzero m_Type1 open CookingWindow. m_Type1, cast to
        // WindowType, is stored on GameManager first. Every other staffed case only closes this
        // popup.
        if(fBuildData != null && GameManager.Instance.Buildinfo.BuildTable.m_Type== 15)
        {
            if(GameManager.Instance.Buildinfo.BuildTable.m_Type1!=0)
            {
                GameManager.Instance.WindowType = (WindowType)GameManager.Instance.Buildinfo.BuildTable.m_Type1;
                UIManager.OpenUIWindow<CookingWindow>();
            }
        }
        UIManager.CloseUIWindow<BuildTipsWindow>(true, (UIWindowBase UI, object[] objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }
    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }
    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        // Clears the shared references that point at this popup: BuildTipsParent and the
        // tipsPosObj anchors on both the Till and Build singletons. Also drops the CloseGameUI
        // subscription added in InitEvent.
        GameManager.Instance.CloseWindowSFX();
        GetRectTransform("LTips").localScale = new Vector3(0, 0, 0);
        GetRectTransform("RTips").localScale = new Vector3(0, 0, 0);
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        GameManager.Instance.BuildTipsParent = null;
        if (Till.Instance.tipsPosObj != null)
        {
            Till.Instance.tipsPosObj = null;
        }
        if(Build.Instance.tipsPosObj != null)
        {
            Build.Instance.tipsPosObj = null;
        }
        // DestroyUI runs here, before the base exit coroutine is started.
        UIManager.DestroyUI(this);
        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }
}
