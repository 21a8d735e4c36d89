/*
 * Drives the confirm, cancel and delete controls shown while a building or a till plot is being
 * placed, taking the selection from GameManager.Instance.CurrBuild or, when that is empty,
 * curChooseTill. OnOpen caches the selected component, wires the buttons and lays them out, and
 * Update then follows the object on screen each frame and enables OK only where the placement
 * rules pass. Confirming a building charges its cost and writes BuildData at once, while a plot
 * only sends a request and finishes in SureCallBack or DeleteCallBack. The finishing paths clear
 * the shared selection, restore the grid, joystick and IsPlace state, and close and then destroy
 * this window. BuildData.HaveBuilds maps each owner's UUID to the UUIDs filed in its range, and
 * the placing, moving, deleting and cancelling paths keep those lists in step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A single live window is tracked through the static Instance set in Awake, and each exit closes
/// it through UIManager and then destroys it.
/// </summary>
public class PlaceWindow : UIWindowBase
{
    /// <summary>
    /// Button rects laid out by InitPosition, which indexes entries 0 to 3, so the array needs at
    /// least four items; index 3 is the one hidden for a new placement.
    /// </summary>
    public RectTransform[] AllBtns;
    /// <summary>
    /// Starts true and is overwritten in OnOpen from the selected object's IsNew; if neither a
    /// building nor a plot is selected it keeps its earlier value, and that value picks the three-
    /// or four-button layout.
    /// </summary>
    bool isNewBuild = true;
    /// <summary>
    /// Visibility of the DesLab description, flipped on each Question click; OnOpen does not reset
    /// it, so it carries over between openings of the same instance.
    /// </summary>
    private bool isOnOff=false;
    /// <summary>
    /// Set only when OnOpen finds CurrBuild; the building paths read it without null checks, so
    /// they depend on OnOpen having run with that selection in place.
    /// </summary>
    private BuildInfo curBuildInfo;
    /// <summary>
    /// Set only when OnOpen finds curChooseTill and no building; SureCallBack and DeleteCallBack
    /// work on it after this window has sent its request.
    /// </summary>
    public TillItem curTillItem;

    public static PlaceWindow Instance;
    public GameObject DeleteGuideUI;
    public GameObject OkGuideUI;
    public GameObject GuideBG;
    /// <summary>
    /// Guide record read from GuideData.Task; the guide-advancing paths copy the next step's key
    /// and NextID into it and save it back through SetNewGuideData.
    /// </summary>
    private FGuideData fGuide;

    /// <summary>
    /// Anchored positions for the four-button layout used with an already placed object, matched to
    /// AllBtns by index.
    /// </summary>
    private Vector2[] vercter4 = new Vector2[]
    {
        new Vector2(-205f,-141),
        new Vector2(-79f,-181),
        new Vector2(184f,-141),
        new Vector2(51.9f,-175)
    };

    /// <summary>
    /// Anchored positions for the three-button layout of a new placement; it has no fourth entry,
    /// so AllBtns[3] is hidden instead of moved.
    /// </summary>
    private Vector2[] vercter3 = new Vector2[]
    {
        new Vector2(-128.8f,-114),
        new Vector2(2.5f,-136.5f),
        new Vector2(139.5f,-114),
    };


    void Awake()
    {
        // Overwritten by whichever instance wakes last.
        Instance = this;
    }

    public override void OnOpen()
    {
        // A zero scale hides the joystick while placing; the exit paths set it back to one only
        // when MainUiWindow exists and its IsBuildOpen is false.
        GameManager.Instance.JoystickObj.localScale = new Vector3(0, 0, 0);
        // Marks placement mode; each exit path that clears the selection also sets it back to
        // false.
        GameManager.Instance.IsPlace = true;
        //蓝图取得数据
        if (GameManager.Instance.CurrBuild)
        {
            // A building selection wins over a plot when both are set, so the plot branch runs
            // only when CurrBuild is empty.
            curBuildInfo = GameManager.Instance.CurrBuild.GetComponent<BuildInfo>();
            isNewBuild = curBuildInfo.IsNew;
        }
        //种植区的处理
        else if (GameManager.Instance.curChooseTill != null)
        {
            curTillItem = GameManager.Instance.curChooseTill.GetComponent<TillItem>();
            isNewBuild = curTillItem.IsNew;
        }

        // Listeners and the global CloseGameUI handler are attached on every open, and ExitAnim
        // removes the global handler again, so the two must stay paired.
        InitEvent();
        InitPosition();

        // Until the novice guide is recorded as finished for the current archive, Delete stays
        // disabled; during guide steps Task00203 or Task00204 the OK prompt and its backdrop are
        // also shown and UnClick is raised to full scale, and OnOKClick undoes all three.
        if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
        {
            GetButton("Delete").interactable = false;

            fGuide = GameManager.Instance.GuideData.Task;

            if (fGuide.CurGuideID == "Task00203" || fGuide.CurGuideID == "Task00204")
            {
                // EnterAnim also sets Begin to false; ExitAnim sets it back to true when the
                // window leaves.
                GameManager.Instance.Begin = false;

                OkGuideUI.SetActive(true);
                GuideBG.SetActive(true);
                GameManager.Instance.MainUiWindow.UnClick.localScale = Vector3.one;
            }
        }
        else
        {
            GetButton("Delete").interactable = true;
        }

        
        Translate();
    }

    //多语言
    void Translate()
    {
        // Each label takes its text from a language key looked up through GetLanguageByString, so
        // the labels are refilled on every open.
        GetText("SelectText").text = GameManager.Instance.GetLanguageByString("Place_10001");
        GetText("QueDingText").text = GameManager.Instance.GetLanguageByString("Place_10002");
        GetText("QuXiaoText").text = GameManager.Instance.GetLanguageByString("Place_10003");
        GetText("HintText").text = GameManager.Instance.GetLanguageByString("Place_10004");
    }

    //初始化位置
    void InitPosition()
    {
        // A new placement gets three buttons at vercter3 and hides AllBtns[3]; an existing object
        // gets all four at vercter4. Every shown button is set active first, so one hidden by an
        // earlier open comes back when the layout changes.
        if (isNewBuild)
        {
            for (int i = 0; i < vercter3.Length; i++)
            {
                AllBtns[i].gameObject.SetActive(true);
                AllBtns[i].anchoredPosition = vercter3[i];
            }
            AllBtns[3].gameObject.SetActive(false);
        }
        else
        {
            for (int i = 0; i < vercter4.Length; i++)
            {
                AllBtns[i].gameObject.SetActive(true);
                AllBtns[i].anchoredPosition = vercter4[i];
            }
        }
    }

    //初始化UI事件
    void InitEvent()
    {
        // Delete opens the Select panel, QueDing and QuXiao confirm or dismiss it, Question
        // toggles the description, and OK and Close end placement.
        AddOnClickListener("OK", OnOKClick);
        AddOnClickListener("Close", OnCloseClick);
        AddOnClickListener("Delete", OnDeleteClick);
        AddOnClickListener("Question", OnQuestionClick);
        AddOnClickListener("QueDing", OnQueDingClick);
        AddOnClickListener("QuXiao", OnQuXiaoClick);
        // Registered per open and removed in ExitAnim; while registered, a CloseGameUI event
        // closes this window.
        GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI);
    }

    //收到关闭界面事件时执行
    void CloseGameUI(params object[] args)
    {
        // The window is destroyed only after UIManager finishes closing it, the same pattern every
        // exit uses; unlike the other exits, this one leaves the GameManager selection and IsPlace
        // as they are.
        UIManager.CloseUIWindow(this, true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }

    //删除
    void OnDeleteClick(InputUIOnClickEvent inputEvent)
    {
        // Only shows the confirmation panel; nothing is removed until OnQueDingClick runs.
        GetGameObject("Select").SetActive(true);
    }

    //取消
    void OnQuXiaoClick(InputUIOnClickEvent inputEvent)
    {
        // Hides the confirmation panel without touching any data.
        GetGameObject("Select").SetActive(false);
    }

    void OnQuestionClick(InputUIOnClickEvent inputEvent)
    {
        // Toggles rather than sets, so a second click hides the panel again.
        isOnOff =! isOnOff;
        GetGameObject("DesLab").SetActive(isOnOff);
        if (curBuildInfo)
        {
            // Only buildings fill the text, using the table's m_TDID as a language key; with a
            // plot selected the label keeps whatever text it already holds.
            GetGameObject("DesLab").GetComponent<Text>().text =GameManager.Instance.GetLanguageByString(curBuildInfo.BuildTable.m_TDID);
        }
    }
    //确定删除
    void OnQueDingClick(InputUIOnClickEvent inputEvent)
    {
        // Starts true and can be cleared in two ways that end differently: a failed wreck item
        // check shows a hint and leaves the window open, while an O2 building whose range still
        // lists entries is kept in place and the window still closes.
        bool canDelete = true;

        //建筑数据处理
        if (GameManager.Instance.CurrBuild)
        {
            if (curBuildInfo)
            {
                // BuidDatas is read with the indexer, so the building must already have a saved
                // entry; the two checks that follow each open WarningWindow and return early,
                // leaving the building selected and the window open.
                string curUUID = curBuildInfo.UUID.ToString();
                //种过小麦的时候不能删除
                if (GameManager.Instance.BuildData.BuidDatas[curUUID].Station > 0)
                {
                    UIManager.OpenUIWindow("WarningWindow", (UI, objs) =>
                    {
                        WarningWindow tWindow = UI as WarningWindow;
                        if (tWindow)
                        {
                            tWindow.Content.text = GameManager.Instance.GetLanguageByString("Place_10006");
                        }
                    });
                    return;
                }
                //小屋
                if (curBuildInfo.BuildTable.m_Type == 12 && GameManager.Instance.PlayerData.MaxPopulation - curBuildInfo.BuildTable.m_Population < GameManager.Instance.PlayerData.Population)
                {
                    // Type 12 buildings are blocked when removing their m_Population would leave
                    // MaxPopulation below the current Population: with MaxPopulation 10,
                    // m_Population 4 and Population 7, 10 - 4 = 6 is less than 7, so the warning
                    // shows.
                    UIManager.OpenUIWindow("WarningWindow", (UI, objs) =>
                    {
                        WarningWindow tWindow = UI as WarningWindow;
                        if (tWindow)
                        {
                            tWindow.Content.text = GameManager.Instance.GetLanguageByString("Place_10007");
                        }
                    });
                    return;
                }


                // A m_WreckItem of "0" means there is no wreck item. Otherwise canDelete turns
                // false when the item is missing from the backpack, unless it is present in the
                // warehouse.
                if (curBuildInfo.BuildTable.m_WreckItem != "0")
                {
                    if (GameManager.Instance.BackpackData.GetItem(curBuildInfo.BuildTable.m_WreckItem) == null)
                    {
                        canDelete = false;
                    }
                    if (GameManager.Instance.WarehouseData.IsHaveItem(curBuildInfo.BuildTable.m_WreckItem))
                    {
                        canDelete = true;
                    }
                }

                if (canDelete)
                {
                    //有氧处理
                    if (curBuildInfo.O2Obj)
                    {
                        // For a building with an O2Obj, any UUID still filed under it in
                        // HaveBuilds blocks deletion; an empty list is dropped from HaveBuilds
                        // instead, and with no entry at all nothing here changes canDelete.
                        if (GameManager.Instance.BuildData.HaveBuilds.ContainsKey(curBuildInfo.UUID.ToString()))
                        {
                            if (GameManager.Instance.BuildData.HaveBuilds[curBuildInfo.UUID.ToString()].Count > 0)
                            {
                                canDelete = false;
                                Debug.Log("建筑范围内有建筑不可操作");
                            }
                            else
                            {
                                GameManager.Instance.BuildData.HaveBuilds.Remove(curUUID);
                            }
                        }
                    }
                    //可能会影响到的建筑
                    else
                    {
                        // A building without an O2Obj removes itself from each owner named in its
                        // comma-terminated OldO2UUID; "a,b," splits into a, b and an empty last
                        // part that is skipped, and each named owner must already have a
                        // HaveBuilds entry because the indexer is used.
                        foreach (string item in curBuildInfo.OldO2UUID.Split(','))
                        {
                            if (item != "")
                            {
                                List<string> HaveBuilds = GameManager.Instance.BuildData.HaveBuilds[item];
                                if (HaveBuilds.Contains(curUUID))
                                {
                                    HaveBuilds.Remove(curUUID);
                                    GameManager.Instance.BuildData.HaveBuilds[item] = HaveBuilds;
                                }
                            }
                        }
                    }

                    //建筑删除操作
                    if (canDelete)
                    {
                        // The per-type count is keyed by m_MainID: it drops by one, is saved
                        // through SetValue, is pushed to the BuildList entry with the same key,
                        // and MainUiWindow rebuilds its build items when it exists.
                        FBuildListData tempSaveBuild = GameManager.Instance.BuildListData.BuildList[curBuildInfo.BuildTable.m_MainID];
                        tempSaveBuild.CurNumber = tempSaveBuild.CurNumber - 1;
                        GameManager.Instance.BuildListData.SetValue(tempSaveBuild);
                        //修正生成列表
                        GameManager.Instance.BuildList[curBuildInfo.BuildTable.m_MainID].SetCurBuildNumber(tempSaveBuild.CurNumber);

                        if (GameManager.Instance.MainUiWindow)
                        {
                            GameManager.Instance.MainUiWindow.InitBuildItem();
                        }

                        //移除数据
                        GameManager.Instance.BuildData.RemoveKey(curUUID);
                        //删除这个建筑BUFF
                        curBuildInfo.DeleteBuildBuff();
                        //回收礼包操作
                        foreach (var wreck in curBuildInfo.BuildTable.m_Wreck)
                        {
                            // Each m_Wreck entry has its quote characters removed and is split on
                            // commas into an item id and an amount; an entry such as A,3 adds 3 of
                            // A to the backpack, an entry without a comma is skipped, and
                            // int.Parse throws if the amount is not a whole number.
                            string[] datas = wreck.Replace("\"", "").Split(',');
                            if (datas.Length > 1)
                            {
                                GameManager.Instance.BackpackData.AddItem(datas[0], int.Parse(datas[1]));
                            }
                        }
                        //移除池子
                        List<GameObject> waterList = GameManager.Instance.waterData.GetWaterlist(curBuildInfo.UUID.ToString());
                        // Every water object listed under this building's UUID is removed from
                        // waterData by its GameObject name and then destroyed.
                        for (int i = 0; i < waterList.Count; i++)
                        {
                            GameManager.Instance.waterData.DeleteValue(waterList[i].name);
                            GameObject.Destroy(waterList[i]);
                        }
                    }
                }
                else
                {
                    // Reached only when the wreck item check fails; nothing has been changed
                    // before this point, and returning keeps the building selected and the window
                    // open.
                    GetText("HintText").text = GameManager.Instance.GetLanguageByString("Place_10005");
                    GetGameObject("Hint").SetActive(true);
                    return;
                }

                // Runs both for a deleted building and for one kept because its O2 range still
                // holds entries, and before the GameObject is destroyed.
                curBuildInfo.Hide();
                curBuildInfo.ObstacleObj.SetActive(true);
            }

            // Also reached when curBuildInfo is missing, in which case the selected object is
            // destroyed with no data changes at all.
            if (canDelete)
            {
                GameObject.Destroy(GameManager.Instance.CurrBuild);
            }
            // Clearing the selection, hiding the grid and resetting IsPlace end placement mode;
            // the joystick comes back only if the build panel is not open.
            GameManager.Instance.CurrBuild = null;
            GameManager.Instance.Buildinfo = null;
            GameManager.Instance.HideGrid();
            GameManager.Instance.IsPlace = false;

            if (GameManager.Instance.MainUiWindow)
            {
                if (!GameManager.Instance.MainUiWindow.IsBuildOpen)
                {
                    GameManager.Instance.JoystickObj.localScale = new Vector3(1, 1, 1);
                }
            }
            GameManager.Instance.BuildSetZhengChangMaterial();

            // Guide step Task00208 moves on when this exit runs, by loading the next step from
            // ListGuildGenerate through NextGuideID and saving it; OnOKClick and OnCloseClick
            // repeat the same step.
            if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
            {
                FGuideData task = GameManager.Instance.GuideData.Task;

                if (task.CurGuideID == "Task00208")
                {
                    ListGuildGenerate data = DataGenerateManager<ListGuildGenerate>.GetData(task.NextGuideID);

                    task.CurGuideID = data.m_key;
                    task.NextGuideID = data.m_NextID;

                    GameManager.Instance.GuideData.SetNewGuideData(task);
                }
            }


            // The window is destroyed only after the close through UIManager completes.
            UIManager.CloseUIWindow<PlaceWindow>(true, (UI, objs) =>
            {
                UIManager.DestroyUI(this);
            });
        }
        //种植区的数据处理
        else if (GameManager.Instance.curChooseTill != null && curTillItem != null)
        {
            //销毁枯萎农作物
            Dictionary<string, object> pDic = new Dictionary<string, object>();
            // The plot branch only sends a delete request with type 2 and the tillUid of
            // GameManager.Instance.TillItem; no local state changes and the window stays open,
            // with the local cleanup in DeleteCallBack.
            pDic["actionId"] = (int)EServerToClient.AT_RECVTILL_DELETE;
            pDic["tillUid"] = GameManager.Instance.TillItem.UUID;
            pDic["type"] = 2;
            WebworkManager.GetInstance().SendMsg(pDic);
        }
    }

    //放置建筑
    void OnOKClick(InputUIOnClickEvent e)
    {
        // Guide steps Task00203 and Task00204 advance as soon as OK is pressed with a building
        // selected, before the cost check, so they move on even if placement then fails for lack
        // of materials.
        if (GameManager.Instance.CurrBuild != null)
        {
            if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
            {
                fGuide = GameManager.Instance.GuideData.Task;

                if (fGuide.CurGuideID == "Task00203" || fGuide.CurGuideID == "Task00204")
                {
                    OkGuideUI.SetActive(false);
                    GuideBG.SetActive(false);
                    GameManager.Instance.MainUiWindow.UnClick.localScale = Vector3.zero;

                    ListGuildGenerate data = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.NextGuideID);

                    fGuide.CurGuideID = data.m_key;
                    fGuide.NextGuideID = data.m_NextID;

                    GameManager.Instance.GuideData.SetNewGuideData(fGuide);
                }

            }

            //建筑数据处理
            if (GameManager.Instance.CurrBuild)
            {
                //消耗资源
                if (curBuildInfo.IsNew)
                {
                    // Two passes run over m_Requirement: this one checks every entry before
                    // anything is spent, so a shortfall in a later entry never leaves earlier ones
                    // half consumed. Each entry is a quoted id and amount separated by a comma,
                    // and "0" means no requirement.
                    bool canBuild = true;
                    foreach (var req in curBuildInfo.BuildTable.m_Requirement)
                    {
                        if (req != "0")
                        {
                            string[] datas = req.Replace("\"", "").Split(',');
                            // This id is compared with PlayerData.Population instead of item stock
                            // and is never spent: needing 3 with Population 2 fails, needing 2
                            // passes.
                            if (datas[0] == "Amg101001")
                            {
                                if (int.Parse(datas[1]) > GameManager.Instance.PlayerData.Population)
                                {
                                    canBuild = false;
                                    break;
                                }
                                else
                                {
                                    continue;
                                }
                            }
                            // Stock is the backpack count plus the warehouse count: with 2 in the
                            // backpack and 4 in the warehouse, a need of 5 passes and a need of 7
                            // stops the check.
                            int itemNum = 0;//背包里的道具数量
                            if (GameManager.Instance.BackpackData.GetItem(datas[0]) != null)
                            {
                                itemNum += GameManager.Instance.BackpackData.GetItem(datas[0]).goodsCount;
                            }
                            itemNum += GameManager.Instance.WarehouseData.GetItemNum(datas[0]);
                            if (int.Parse(datas[1]) > itemNum)
                            {
                                canBuild = false;
                                break;
                            }
                        }
                    }
                    if (canBuild)
                    {
                        // While the novice guide is unfinished, placing a building with one of
                        // four table keys advances the guide when the current step is the one
                        // paired with that key.
                        if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
                        {
                            fGuide = GameManager.Instance.GuideData.Task;

                            if (curBuildInfo.BuildTable.m_key == "Arc100028")
                            {
                                if (fGuide.CurGuideID == "Task00409")
                                {
                                    ListGuildGenerate data = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.NextGuideID);

                                    fGuide.CurGuideID = data.m_key;
                                    fGuide.NextGuideID = data.m_NextID;

                                    GameManager.Instance.GuideData.SetNewGuideData(fGuide);
                                }
                            }
                            else if (curBuildInfo.BuildTable.m_key == "Arc100033")
                            {
                                if (fGuide.CurGuideID == "Task00704")
                                {
                                    ListGuildGenerate data = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.NextGuideID);

                                    fGuide.CurGuideID = data.m_key;
                                    fGuide.NextGuideID = data.m_NextID;

                                    GameManager.Instance.GuideData.SetNewGuideData(fGuide);
                                }
                            }
                            //燃气灶
                            else if (curBuildInfo.BuildTable.m_key == "Arc100016")
                            {
                                if (fGuide != null && fGuide.CurGuideID == "Task00711")
                                {
                                    ListGuildGenerate data = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.NextGuideID);

                                    fGuide.CurGuideID = data.m_key;
                                    fGuide.NextGuideID = data.m_NextID;

                                    GameManager.Instance.GuideData.SetNewGuideData(fGuide);
                                }
                            }
                            //发电设备
                            else if (curBuildInfo.BuildTable.m_key == "Arc100012")
                            {
                                if (fGuide != null && fGuide.CurGuideID == "Task00802")
                                {
                                    ListGuildGenerate data = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.NextGuideID);

                                    fGuide.CurGuideID = data.m_key;
                                    fGuide.NextGuideID = data.m_NextID;

                                    GameManager.Instance.GuideData.SetNewGuideData(fGuide);
                                }
                            }
                        }

                        // Type 3 buildings get their own placement sound; every other type uses
                        // the sound that new plots also use.
                        if (curBuildInfo.BuildTable.m_Type == 3)
                        {
                            AudioPlayManager.PlaySFX2D(DataGenerateManager<SoundTableGenerate>.GetData("Sou20303").m_Resource);
                        }
                        else
                        {
                            AudioPlayManager.PlaySFX2D(DataGenerateManager<SoundTableGenerate>.GetData("Sou20302").m_Resource);
                        }
                        //消耗材料
                        foreach (var req in curBuildInfo.BuildTable.m_Requirement)
                        {
                            if (req != "0")
                            {
                                string[] datas = req.Replace("\"", "").Split(',');
                                if (datas[0] != "Amg101001")
                                {
                                    // Spending draws on the backpack first and the warehouse
                                    // covers the rest: needing 5 with 3 in the backpack uses those
                                    // 3 and subtracts the remaining 2 from the warehouse.
                                    int itemNum = int.Parse(datas[1]);
                                    if (GameManager.Instance.BackpackData.GetItem(datas[0]) != null)
                                    {
                                        int beiBaoNum = GameManager.Instance.BackpackData.GetItem(datas[0]).goodsCount;
                                        if (beiBaoNum >= itemNum)
                                        {
                                            GameManager.Instance.BackpackData.UseItem(datas[0], itemNum);
                                            itemNum = 0;
                                        }
                                        else
                                        {
                                            itemNum -= beiBaoNum;
                                            GameManager.Instance.BackpackData.UseItem(datas[0], beiBaoNum);
                                        }
                                    }
                                    if (itemNum != 0)
                                    {
                                        GameManager.Instance.WarehouseData.SubItem(datas[0], itemNum);
                                    }
                                }
                            }
                        }

                        if (curBuildInfo.BuildTable.m_key == "Arc100012")
                        {
                            // Buildings with this key also swap their sprite to a fixed atlas
                            // entry once paid for.
                            curBuildInfo.GetComponent<SpriteRenderer>().sprite = GameManager.Instance.ResBuildAtlas.GetSprite("ARC1000121");
                        }
                    }
                    else
                    {
                        // Failing the cost check keeps the building selected and the window open;
                        // the hint is hidden again by the next left mouse press in Update.
                        GetText("HintText").text = GameManager.Instance.GetLanguageByString("Place_10004");
                        GetGameObject("Hint").SetActive(true);
                        AudioPlayManager.PlaySFX2D(DataGenerateManager<SoundTableGenerate>.GetData("Sou20309").m_Resource);
                        return;
                    }
                }
                // New and moved buildings both reach this point; a moved building never goes
                // through the cost check.
                Vector3 GroudPos = GameManager.Instance.CurrBuild.transform.position;
                //存储重要建筑数据
                FBuildData buildData;
                // An existing record only gets its new position; a new record starts at level 1
                // with zeroed water fields and an empty OldO2UUID, and is registered with
                // AndBuildInfo and AndWaterInfo under the same UUID string.
                if (GameManager.Instance.BuildData.BuidDatas.ContainsKey(curBuildInfo.UUID.ToString()))
                {
                    buildData = GameManager.Instance.BuildData.BuidDatas[curBuildInfo.UUID.ToString()];
                    buildData.Pos = GroudPos;
                }
                else
                {
                    buildData = new FBuildData()
                    {
                        UUID = curBuildInfo.UUID,
                        BuildID = curBuildInfo.BuildID,
                        Station = curBuildInfo.Station,
                        LV = 1,
                        WaterCurNumber = 0,
                        WaterTime = 0,
                        WaterCurTime = 0,
                        Pos = GroudPos,
                        OldO2UUID = "",
                    };
                    GameManager.Instance.BuildData.AndBuildInfo(curBuildInfo.UUID.ToString(), curBuildInfo);
                    GameManager.Instance.BuildData.AndWaterInfo(curBuildInfo.UUID.ToString(), curBuildInfo.CollectionItem);
                }

                //除了氧气机以外，将会影响到别人并不是自己的ID移除并赋值到新的范围建筑中
                if (curBuildInfo.O2Obj == null)
                {
                    // A building without an O2Obj leaves every owner it was filed under before it
                    // is refiled under its current range, so after a move it is not left listed
                    // under an owner whose range it has left.
                    string[] str = buildData.OldO2UUID.Split(',');
                    string curUUID = curBuildInfo.UUID.ToString();
                    foreach (var item in str)
                    {
                        if (item != "")
                        {
                            List<string> HaveBuilds = GameManager.Instance.BuildData.HaveBuilds[item];
                            if (HaveBuilds.Contains(curUUID))
                            {
                                HaveBuilds.Remove(curUUID);
                                GameManager.Instance.BuildData.HaveBuilds[item] = HaveBuilds;
                            }
                        }
                    }
                }
                // Cleared for every building, so one with an O2Obj saves an empty OldO2UUID here
                // because the rebuild below skips it.
                buildData.OldO2UUID = "";
                //不是氧气机的，初始计算管辖的建筑
                if (curBuildInfo.O2Obj == null)
                {
                    string curUUID = curBuildInfo.UUID.ToString();
                    // Each non-null range object's parent BuildInfo becomes an owner: its UUID is
                    // appended with a trailing comma, and this building's UUID is added once to
                    // that owner's HaveBuilds list, which is created when missing. Two owners give
                    // an OldO2UUID such as "a,b,".
                    foreach (var item in curBuildInfo.O2RangeObjs)
                    {
                        if (item)
                        {
                            BuildInfo info = item.transform.parent.GetComponent<BuildInfo>();
                            buildData.OldO2UUID = buildData.OldO2UUID + info.UUID.ToString() + ",";

                            string tempUUID = info.UUID.ToString();
                            if (GameManager.Instance.BuildData.HaveBuilds.ContainsKey(tempUUID))
                            {
                                List<string> HaveBuilds = GameManager.Instance.BuildData.HaveBuilds[tempUUID];
                                if (!HaveBuilds.Contains(curUUID))
                                {
                                    HaveBuilds.Add(curUUID);
                                }
                                GameManager.Instance.BuildData.HaveBuilds[tempUUID] = HaveBuilds;
                            }
                            else
                            {
                                GameManager.Instance.BuildData.HaveBuilds.Add(tempUUID, new List<string> { curUUID });
                            }
                        }
                    }
                }
                //修改建筑数据
                GameManager.Instance.BuildData.UpDataValue(buildData);
                // After UpDataValue saves the record, the component holds the same record and
                // OldO2UUID, so a later move, cancel or delete starts from these owners.
                curBuildInfo.BuildData = buildData;
                curBuildInfo.OldO2UUID = buildData.OldO2UUID;

                curBuildInfo.Hide();
                curBuildInfo.ObstacleObj.SetActive(true);

                // Hiding, the obstacle object and the unchecked RangeCode take the building out of
                // placement mode; every other exit for a placed object repeats the same steps.
                curBuildInfo.RangeCode.IsChecked = false;

                curBuildInfo.ChangeMonsteState();

                curBuildInfo.ResetWater();

                // Only a new building gains its buff, raises its per-type count, refreshes
                // MainUiWindow's build items and enables its O2Obj collider.
                if (curBuildInfo.IsNew)
                {
                    curBuildInfo.AddBuildBuff();
                    FBuildListData tempSaveBuild = GameManager.Instance.BuildListData.BuildList[curBuildInfo.BuildTable.m_MainID];
                    tempSaveBuild.CurNumber = tempSaveBuild.CurNumber + 1;
                    GameManager.Instance.BuildListData.SetValue(tempSaveBuild);
                    //修正生成列表
                    GameManager.Instance.BuildList[curBuildInfo.BuildID].SetCurBuildNumber(tempSaveBuild.CurNumber);

                    if (GameManager.Instance.MainUiWindow)
                    {
                        GameManager.Instance.MainUiWindow.InitBuildItem();
                    }

                    if (curBuildInfo.O2Obj)
                    {
                        curBuildInfo.O2Obj.GetComponent<BoxCollider>().enabled = true;
                    }
                }


                
            }

            // After a new building the build list reopens; ShowBuildScrollView1 is used only when
            // neither guide value is set for the archive and the key is Arc100016 or Arc100012,
            // and ShowBuildScrollView otherwise.
            if (curBuildInfo.IsNew)
            {
                if (!GameManager.Instance.ArchiveNameData.GetGuideValue(GameManager.Instance.ArchiveName))
                {
                    if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
                    {
                        if (curBuildInfo.BuildTable.m_key == "Arc100016" || curBuildInfo.BuildTable.m_key == "Arc100012")
                        {
                            GameManager.Instance.MainUiWindow.ShowBuildScrollView1();
                        }
                        else
                        {
                            GameManager.Instance.MainUiWindow.ShowBuildScrollView();
                        }
                    }
                    else
                    {
                        GameManager.Instance.MainUiWindow.ShowBuildScrollView();
                    }
                }
                else
                {
                    GameManager.Instance.MainUiWindow.ShowBuildScrollView();
                }
            }


            // The shared selection is cleared only after all data writes, since the steps above
            // read CurrBuild and curBuildInfo.
            GameManager.Instance.CurrBuild = null;
            GameManager.Instance.Buildinfo = null;
            GameManager.Instance.HideGrid();
            GameManager.Instance.IsPlace = false;

            if (GameManager.Instance.MainUiWindow)
            {
                if (!GameManager.Instance.MainUiWindow.IsBuildOpen)
                {
                    GameManager.Instance.JoystickObj.localScale = new Vector3(1, 1, 1);
                }
            }
            GameManager.Instance.BuildSetZhengChangMaterial();

            if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
            {
                FGuideData task = GameManager.Instance.GuideData.Task;

                if (task.CurGuideID == "Task00208")
                {
                    ListGuildGenerate data = DataGenerateManager<ListGuildGenerate>.GetData(task.NextGuideID);

                    task.CurGuideID = data.m_key;
                    task.NextGuideID = data.m_NextID;

                    GameManager.Instance.GuideData.SetNewGuideData(task);
                }
            }
            UIManager.CloseUIWindow<PlaceWindow>(true, (UI, objs) =>
            {
                UIManager.DestroyUI(this);
            });
        }
        //种植区的数据处理
        else if (GameManager.Instance.curChooseTill != null)
        {
            // For a plot the owners are only collected here into OldO2UUID and sent with the
            // request; HaveBuilds itself is updated in SureCallBack.
            Vector3 GroudPos = GameManager.Instance.curChooseTill.transform.position;

            string OldO2UUID = "";
            foreach (var item in curTillItem.O2RangeObjs)
            {
                if (item)
                {
                    BuildInfo info = item.transform.parent.GetComponent<BuildInfo>();
                    OldO2UUID = OldO2UUID + info.UUID.ToString() + ",";
                }
            }

            // A new plot runs the same check-then-spend sequence over tillTable.m_Requirement as a
            // new building, including the population entry, but with a single placement sound.
            if (curTillItem.IsNew)
            {
                bool canBuild = true;
                foreach (var req in curTillItem.tillTable.m_Requirement)
                {
                    if (req != "0")
                    {
                        string[] datas = req.Replace("\"", "").Split(',');
                        if (datas[0] == "Amg101001")
                        {
                            if (int.Parse(datas[1]) > GameManager.Instance.PlayerData.Population)
                            {
                                canBuild = false;
                                break;
                            }
                            else
                            {
                                continue;
                            }
                        }
                        int itemNum = 0;//背包里的道具数量
                        if (GameManager.Instance.BackpackData.GetItem(datas[0]) != null)
                        {
                            itemNum += GameManager.Instance.BackpackData.GetItem(datas[0]).goodsCount;
                        }
                        itemNum += GameManager.Instance.WarehouseData.GetItemNum(datas[0]);
                        if (int.Parse(datas[1]) > itemNum)
                        {
                            canBuild = false;
                            break;
                        }
                    }
                }
                if (canBuild)
                {
                    AudioPlayManager.PlaySFX2D(DataGenerateManager<SoundTableGenerate>.GetData("Sou20302").m_Resource);
                    //消耗材料
                    foreach (var req in curTillItem.tillTable.m_Requirement)
                    {
                        if (req != "0")
                        {
                            string[] datas = req.Replace("\"", "").Split(',');
                            if (datas[0] != "Amg101001")
                            {
                                int itemNum = int.Parse(datas[1]);
                                if (GameManager.Instance.BackpackData.GetItem(datas[0]) != null)
                                {
                                    int beiBaoNum = GameManager.Instance.BackpackData.GetItem(datas[0]).goodsCount;
                                    if (beiBaoNum >= itemNum)
                                    {
                                        GameManager.Instance.BackpackData.UseItem(datas[0], itemNum);
                                        itemNum = 0;
                                    }
                                    else
                                    {
                                        itemNum -= beiBaoNum;
                                        GameManager.Instance.BackpackData.UseItem(datas[0], beiBaoNum);
                                    }
                                }
                                if (itemNum != 0)
                                {
                                    GameManager.Instance.WarehouseData.SubItem(datas[0], itemNum);
                                }
                            }
                        }
                    }


                    //向服务器申请种地资格
                    Dictionary<string, object> pDic = new Dictionary<string, object>();
                    // A new plot is sent with tillUid 0 and the world z coordinate as posY;
                    // nothing here closes the window or clears the selection, and SureCallBack
                    // does both.
                    pDic["actionId"] = (int)EServerToClient.AT_RECVTILL_BUILD;
                    pDic["tillUid"] = 0;
                    pDic["tillType"] = curTillItem.tillTable.m_key;
                    pDic["posX"] = GroudPos.x;
                    pDic["posY"] = GroudPos.z;
                    pDic["OldO2UUID"] = OldO2UUID;
                    WebworkManager.GetInstance().SendMsg(pDic);
                }
                else
                {
                    GetText("HintText").text = GameManager.Instance.GetLanguageByString("Place_10004");
                    GetGameObject("Hint").SetActive(true);
                    AudioPlayManager.PlaySFX2D(DataGenerateManager<SoundTableGenerate>.GetData("Sou20309").m_Resource);
                    return;
                }
            }
            else
            {
                // Moving an existing plot costs nothing and sends the plot's own UUID with its new
                // position and owners.
                Dictionary<string, object> pDic = new Dictionary<string, object>();
                pDic["actionId"] = (int)EServerToClient.AT_RECVTILL_BUILD;
                pDic["tillUid"] = curTillItem.UUID;
                pDic["tillType"] = curTillItem.tillTable.m_key;
                pDic["posX"] = GroudPos.x;
                pDic["posY"] = GroudPos.z;
                pDic["OldO2UUID"] = OldO2UUID;
                WebworkManager.GetInstance().SendMsg(pDic);
            }
        }
    }

    //回调：发送种地申请获得返回值后
    public void SureCallBack(TillInfo tillInfo)
    {
        // Registration in TillItemDic under the UUID string is skipped when TillDic already holds
        // the plot's UUID.
        if (!GameManager.Instance.TillData.TillDic.ContainsKey(curTillItem.UUID))
        {
            GameManager.Instance.TillData.TillItemDic.Add(curTillItem.UUID.ToString(), curTillItem);
        }

        //除了氧气机以外，将会影响到别人并不是自己的ID移除并赋值到新的范围建筑中
        // The plot leaves the oxygen buildings it was last recorded under (none for a new plot).
        string[] str = curTillItem.OldO2UUID.Split(',');
        string curUUID = curTillItem.UUID.ToString();
        foreach (var item in str)
        {
            if (item != "")
            {
                List<string> HaveBuilds = GameManager.Instance.BuildData.HaveBuilds[item];
                if (HaveBuilds.Contains(curUUID))
                {
                    HaveBuilds.Remove(curUUID);
                    GameManager.Instance.BuildData.HaveBuilds[item] = HaveBuilds;
                }
            }
        }
        // The reply's OldO2UUID is rebuilt from the plot's current range below, in the same way
        // placed buildings are refiled, so the value it arrived with is replaced.
        tillInfo.OldO2UUID = "";

        //不是氧气机的，初始计算管辖的建筑
        curUUID = curTillItem.UUID.ToString();
        foreach (var item in curTillItem.O2RangeObjs)
        {
            if (item)
            {
                BuildInfo info = item.transform.parent.GetComponent<BuildInfo>();
                tillInfo.OldO2UUID = tillInfo.OldO2UUID + info.UUID.ToString() + ",";
                string tempUUID = info.UUID.ToString();
                if (GameManager.Instance.BuildData.HaveBuilds.ContainsKey(tempUUID))
                {
                    List<string> HaveBuilds = GameManager.Instance.BuildData.HaveBuilds[tempUUID];
                    if (!HaveBuilds.Contains(curUUID))
                    {
                        HaveBuilds.Add(curUUID);
                    }
                    GameManager.Instance.BuildData.HaveBuilds[tempUUID] = HaveBuilds;
                }
                else
                {
                    GameManager.Instance.BuildData.HaveBuilds.Add(tempUUID, new List<string> { curUUID });
                }
            }
        }


        // UpdateTillData stores the updated reply, and the component keeps both the reply and its
        // owner list for later moves and deletion.
        GameManager.Instance.TillData.UpdateTillData(tillInfo);

        curTillItem.tillInfo = tillInfo;
        curTillItem.OldO2UUID = tillInfo.OldO2UUID;


        curTillItem.Hide();
        curTillItem.ObstacleObj.SetActive(true);

        curTillItem.RangeCode.IsChecked = false;

        // Only a new plot raises its per-type count, keyed by tillTable.m_key in both TillListDic
        // and TillList, and refreshes MainUiWindow's plot items.
        if (curTillItem.IsNew)
        {
            FBuildListData tempSaveTill =GameManager.Instance.TillData.TillListDic[curTillItem.tillTable.m_key];
            tempSaveTill.CurNumber = tempSaveTill.CurNumber + 1;
            GameManager.Instance.TillData.SetValue(tempSaveTill);
            //修正生成列表
            GameManager.Instance.TillList[curTillItem.tillTable.m_key].SetCurBuildNumber(tempSaveTill.CurNumber);

            if (GameManager.Instance.MainUiWindow)
            {
                GameManager.Instance.MainUiWindow.InitTillItem();
            }

        }

        // After a new plot the build list reopens only while neither guide value is set; unlike
        // the building path there is no other branch.
        if (curTillItem.IsNew)
        {
            if (!GameManager.Instance.ArchiveNameData.GetGuideValue(GameManager.Instance.ArchiveName))
            {
                if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
                {
                    GameManager.Instance.MainUiWindow.ShowBuildScrollView();
                }
            }
        }

        // Clearing both the chosen plot and TillItem ends plot placement; the grid, IsPlace and
        // joystick follow the same reset as the building exits.
        GameManager.Instance.curChooseTill = null;
        GameManager.Instance.TillItem = null;
        GameManager.Instance.HideGrid();
        GameManager.Instance.IsPlace = false;

        if (GameManager.Instance.MainUiWindow)
        {
            if (!GameManager.Instance.MainUiWindow.IsBuildOpen)
            {
                GameManager.Instance.JoystickObj.localScale = new Vector3(1, 1, 1);
            }
        }
        GameManager.Instance.BuildSetZhengChangMaterial();
        UIManager.CloseUIWindow<PlaceWindow>(true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }

    //回调：发送种地申请删除时获得返回值后
    public void DeleteCallBack()
    {
        // canDelete is never set false in this method, so every block it guards runs.
        bool canDelete = true;


        if (canDelete)
        {
            //可能会影响到的建筑
            string curUUID = curTillItem.UUID.ToString();
            // The plot leaves every owner named in its OldO2UUID before its count drops and its
            // TillDic entry is removed.
            foreach (var item in curTillItem.OldO2UUID.Split(','))
            {
                if (item != "")
                {
                    List<string> HaveBuilds = GameManager.Instance.BuildData.HaveBuilds[item];
                    if (HaveBuilds.Contains(curUUID))
                    {
                        HaveBuilds.Remove(curUUID);
                        GameManager.Instance.BuildData.HaveBuilds[item] = HaveBuilds;
                    }
                }
            }

            //种植区删除操作
            if (canDelete)
            {
                // The per-type plot count drops by one, is saved through SetValue and pushed to
                // the TillList entry with the same key.
                FBuildListData tempSaveBuild = GameManager.Instance.TillData.TillListDic[curTillItem.tillTable.m_key];
                tempSaveBuild.CurNumber = tempSaveBuild.CurNumber - 1;
                GameManager.Instance.TillData.SetValue(tempSaveBuild);
                //修正生成列表
                GameManager.Instance.TillList[curTillItem.tillTable.m_key].SetCurBuildNumber(tempSaveBuild.CurNumber);

                if (GameManager.Instance.MainUiWindow)
                {
                    GameManager.Instance.MainUiWindow.InitTillItem();
                }

                //移除数据
                GameManager.Instance.TillData.TillDic.Remove(curUUID);
            }
        }

        curTillItem.Hide();
        curTillItem.ObstacleObj.SetActive(true);

        // Plots with aboriginal equal to 1 add one to PlayerData.IdlerNumber when removed.
        if (curTillItem.tillInfo.aboriginal == 1)//原始地块，将菌丝归还
        {
            GameManager.Instance.PlayerData.IdlerNumber++;
        }

        if (canDelete)
        {
            // The plot object is destroyed before the selection is cleared, since the selection is
            // the reference used to find it.
            GameObject.Destroy(GameManager.Instance.curChooseTill);
        }
        GameManager.Instance.curChooseTill = null;
        GameManager.Instance.TillItem = null;
        GameManager.Instance.HideGrid();
        GameManager.Instance.IsPlace = false;

        if (GameManager.Instance.MainUiWindow)
        {
            if (!GameManager.Instance.MainUiWindow.IsBuildOpen)
            {
                GameManager.Instance.JoystickObj.localScale = new Vector3(1, 1, 1);
            }
        }
        GameManager.Instance.BuildSetZhengChangMaterial();

        UIManager.CloseUIWindow<PlaceWindow>(true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }

    //关闭放置界面（不保存，并弹出放置建筑界面）
    void OnCloseClick(InputUIOnClickEvent e)
    {
        //建筑处理操作
        if (GameManager.Instance.CurrBuild)
        {
            // Both values are read before anything changes, because owners from the current range
            // are unfiled first and the owners from OldO2UUID are restored afterwards.
            string curUUID = curBuildInfo.UUID.ToString();
            string oldO2UUID = curBuildInfo.OldO2UUID;

            //将此建筑从范围内建筑的列表中移除
            if (!curBuildInfo.O2Obj)
            {
                // Unfiling uses the current O2RangeObjs, while restoring below uses the saved
                // OldO2UUID, so the filing returns to what was last saved.
                foreach (var item in curBuildInfo.O2RangeObjs)
                {
                    if (item)
                    {
                        BuildInfo info = item.transform.parent.GetComponent<BuildInfo>();
                        if (GameManager.Instance.BuildData.HaveBuilds.ContainsKey(info.UUID.ToString()))
                        {
                            List<string> HaveBuilds = GameManager.Instance.BuildData.HaveBuilds[info.UUID.ToString()];
                            if (HaveBuilds.Contains(curUUID))
                            {
                                HaveBuilds.Remove(curUUID);
                                GameManager.Instance.BuildData.HaveBuilds[info.UUID.ToString()] = HaveBuilds;
                            }
                        }
                    }
                }
            }

            //如果是新建建筑将删除放置建筑
            if (curBuildInfo.IsNew)
            {
                // A new building has no saved data yet, so destroying its object is all the cancel
                // needs.
                GameObject.Destroy(GameManager.Instance.CurrBuild);
            }
            //如果是原建筑重置坐标
            else
            {
                //除了氧气机以外，将会影响到别人并不是自己的ID处理
                if (!curBuildInfo.O2Obj)
                {
                    // An existing building is filed again under each owner in its saved OldO2UUID
                    // when missing, undoing the unfiling above.
                    string[] str = oldO2UUID.Split(',');
                    foreach (var item in str)
                    {
                        if (item != "")
                        {
                            List<string> HaveBuilds = GameManager.Instance.BuildData.HaveBuilds[item];
                            if (!HaveBuilds.Contains(curUUID))
                            {
                                HaveBuilds.Add(curUUID);
                                GameManager.Instance.BuildData.HaveBuilds[item] = HaveBuilds;
                            }
                        }
                    }
                }

                // BuildOldPos is applied first and then replaced by the saved Pos when a BuidDatas
                // record exists.
                GameManager.Instance.CurrBuild.transform.position = GameManager.Instance.BuildOldPos;
                if (GameManager.Instance.BuildData.BuidDatas.ContainsKey(curBuildInfo.UUID.ToString()))
                {
                    FBuildData buildData = GameManager.Instance.BuildData.BuidDatas[curBuildInfo.UUID.ToString()];
                    GameManager.Instance.CurrBuild.transform.position = buildData.Pos;
                }

                if (GameManager.Instance.CurrBuild && GameManager.Instance.Buildinfo.O2Obj)
                {
                    // Resets the O2Obj sprite tint of GameManager.Instance.Buildinfo to (0, 1, 1,
                    // 1).
                    GameManager.Instance.Buildinfo.O2Obj.GetComponent<SpriteRenderer>().color = new Color(0, 1, 1, 1);
                }
            }

            curBuildInfo.Hide();
            curBuildInfo.ObstacleObj.SetActive(true);

            curBuildInfo.RangeCode.IsChecked = false;

            // The build list reopens after cancelling a new building, with the same choice between
            // the two scroll views as in OnOKClick.
            if (curBuildInfo.IsNew)
            {
                if (!GameManager.Instance.ArchiveNameData.GetGuideValue(GameManager.Instance.ArchiveName))
                {
                    if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
                    {
                        if (curBuildInfo.BuildTable.m_key == "Arc100016" || curBuildInfo.BuildTable.m_key == "Arc100012")
                        {
                            GameManager.Instance.MainUiWindow.ShowBuildScrollView1();
                        }
                        else
                        {
                            GameManager.Instance.MainUiWindow.ShowBuildScrollView();
                        }
                    }
                    else
                    {
                        GameManager.Instance.MainUiWindow.ShowBuildScrollView();
                    }
                }
                else
                {
                    GameManager.Instance.MainUiWindow.ShowBuildScrollView();
                }
            }

            GameManager.Instance.CurrBuild = null;
            GameManager.Instance.Buildinfo = null;
            GameManager.Instance.HideGrid();
            GameManager.Instance.IsPlace = false;

            if (GameManager.Instance.MainUiWindow)
            {
                if (!GameManager.Instance.MainUiWindow.IsBuildOpen)
                {
                    GameManager.Instance.JoystickObj.localScale = new Vector3(1, 1, 1);
                }
            }
            GameManager.Instance.BuildSetZhengChangMaterial();

            // Cancelling also advances guide step Task00208, as confirming and deleting do.
            if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
            {
                FGuideData task = GameManager.Instance.GuideData.Task;

                if (task.CurGuideID == "Task00208")
                {
                    ListGuildGenerate data = DataGenerateManager<ListGuildGenerate>.GetData(task.NextGuideID);

                    task.CurGuideID = data.m_key;
                    task.NextGuideID = data.m_NextID;

                    GameManager.Instance.GuideData.SetNewGuideData(task);
                }
            }
        }
        //种植区种植处理
        else if (GameManager.Instance.curChooseTill)
        {
            // Plots follow the same sequence as buildings: unfile from the current range, then
            // destroy a new plot or refile and restore a placed one.
            string curUUID = curTillItem.UUID.ToString();
            string oldO2UUID = curTillItem.OldO2UUID;

            foreach (var item in curTillItem.O2RangeObjs)
            {
                if (item)
                {
                    BuildInfo info = item.transform.parent.GetComponent<BuildInfo>();
                    if (GameManager.Instance.BuildData.HaveBuilds.ContainsKey(info.UUID.ToString()))
                    {
                        List<string> HaveBuilds = GameManager.Instance.BuildData.HaveBuilds[info.UUID.ToString()];
                        if (HaveBuilds.Contains(curUUID))
                        {
                            HaveBuilds.Remove(curUUID);
                            GameManager.Instance.BuildData.HaveBuilds[info.UUID.ToString()] = HaveBuilds;
                        }
                    }
                }
            }

            if (curTillItem.IsNew)
            {
                GameObject.Destroy(GameManager.Instance.curChooseTill);
            }
            else
            {
                foreach (var item in oldO2UUID.Split(','))
                {
                    if (item != "")
                    {
                        List<string> HaveBuilds = GameManager.Instance.BuildData.HaveBuilds[item];
                        if (!HaveBuilds.Contains(curUUID))
                        {
                            HaveBuilds.Add(curUUID);
                            GameManager.Instance.BuildData.HaveBuilds[item] = HaveBuilds;
                        }
                    }
                }


                // TillOldPos is applied first and then replaced by the saved TillInfo xPos and
                // zPos, with y set to 0.
                GameManager.Instance.curChooseTill.transform.position = GameManager.Instance.TillOldPos;
                if (GameManager.Instance.TillData.TillDic.ContainsKey(curTillItem.UUID.ToString()))
                {
                    TillInfo buildData = GameManager.Instance.TillData.TillDic[curTillItem.UUID.ToString()];
                    GameManager.Instance.curChooseTill.transform.position = new Vector3(buildData.xPos, 0, buildData.zPos);
                }
            }

            curTillItem.Hide();
            curTillItem.ObstacleObj.SetActive(true);

            curTillItem.RangeCode.IsChecked = false;


            // As with confirming, the build list reopens after a cancelled new plot only while
            // neither guide value is set.
            if (curTillItem.IsNew)
            {
                if (!GameManager.Instance.ArchiveNameData.GetGuideValue(GameManager.Instance.ArchiveName))
                {
                    if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
                    {
                        GameManager.Instance.MainUiWindow.ShowBuildScrollView();
                    }
                }
            }

            GameManager.Instance.curChooseTill = null;
            GameManager.Instance.TillItem = null;
            GameManager.Instance.HideGrid();
            GameManager.Instance.IsPlace = false;

            if (GameManager.Instance.MainUiWindow)
            {
                if (!GameManager.Instance.MainUiWindow.IsBuildOpen)
                {
                    GameManager.Instance.JoystickObj.localScale = new Vector3(1, 1, 1);
                }
            }
            GameManager.Instance.BuildSetZhengChangMaterial();
        }
        // The close runs even when nothing is selected, so Close always dismisses the window.
        UIManager.CloseUIWindow<PlaceWindow>(true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }

    void Update()
    {
        if (GameManager.Instance.CurrBuild)
        {
            // Each frame the selected object's world position is projected to the screen and
            // converted into the UI root's local space, so the Pos element follows it.
            Vector2 localPos = Vector2.zero;
            Vector2 screenPos = Camera.main.WorldToScreenPoint(GameManager.Instance.CurrBuild.transform.position);
            RectTransformUtility.ScreenPointToLocalPointInRectangle(m_uiRoot.GetComponent<RectTransform>(), screenPos, GameManager.Instance.UICamera, out localPos);
            GetRectTransform("Pos").anchoredPosition3D = localPos;

            // OK is enabled only when RangeCode reports a valid spot and the spot has O2 cover or
            // the building is type 3; the player distance check below can still turn it off.
            if (curBuildInfo.RangeCode.IsLayDown)
            {
                if (curBuildInfo.RangeCode.IsO2 || curBuildInfo.BuildTable.m_Type == 3)
                {
                    GetButton("OK").interactable = true;

                    //建筑与玩家距离过远时不可放置
                    if (GameManager.Instance.player)
                    {
                        float distance = (curBuildInfo.transform.position - GameManager.Instance.player.transform.position).magnitude;

                        // The distance limit applies only once the novice guide is finished: at
                        // distance 12 OK is disabled, at 10 it is not. The notice shows only when
                        // landShowTime is at or below zero and is then set to 5, so the following
                        // frames do not show it again while that time stays above zero.
                        if (distance > 11 && GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
                        {
                            GetButton("OK").interactable = false;

                            if (GameManager.Instance.MainUiWindow && GameManager.Instance.MainUiWindow.landShowTime <= 0)
                            {
                                GameManager.Instance.MainUiWindow.landShowTime = 5;
                                GameManager.Instance.MainUiWindow.GetText("landText").text = GameManager.Instance.GetLanguageByString("Notice_10025");
                                GameManager.Instance.MainUiWindow.GetGameObject("LandImage").gameObject.SetActive(true);
                            }
                        }
                        else
                        {
                            GetButton("OK").interactable = true;
                        }
                    }
                    else
                    {
                        // Without a player object no distance limit applies.
                        GetButton("OK").interactable = true;
                    }
                }
                else
                {
                    GetButton("OK").interactable = false;
                }
            }
            else
            {
                GetButton("OK").interactable = false;
            }

            // Type 1 buildings must also stay within 50 units of the world origin, checked after
            // the rules above so it overrides them: a position of (30, 0, 45) has magnitude about
            // 54.1 and disables OK.
            if (curBuildInfo.BuildTable.m_Type == 1)
            {
                if (curBuildInfo.transform.position.magnitude > 50)
                {
                    GetButton("OK").interactable = false;

                    if (GameManager.Instance.MainUiWindow && GameManager.Instance.MainUiWindow.landShowTime <= 0)
                    {
                        GameManager.Instance.MainUiWindow.landShowTime = 5;
                        GameManager.Instance.MainUiWindow.GetText("landText").text = GameManager.Instance.GetLanguageByString("Notice_10025");
                        GameManager.Instance.MainUiWindow.GetGameObject("LandImage").gameObject.SetActive(true);
                    }
                }
            }
        }
        else if (GameManager.Instance.curChooseTill)
        {
            Vector2 localPos = Vector2.zero;
            Vector2 screenPos = Camera.main.WorldToScreenPoint(GameManager.Instance.curChooseTill.transform.position);
            RectTransformUtility.ScreenPointToLocalPointInRectangle(m_uiRoot.GetComponent<RectTransform>(), screenPos, GameManager.Instance.UICamera, out localPos);
            GetRectTransform("Pos").anchoredPosition3D = localPos;

            // Plots need both a valid spot and O2 cover with no type exception; the distance rule
            // and notice match the building case.
            if (curTillItem.RangeCode.IsLayDown && curTillItem.RangeCode.IsO2)
            {
                GetButton("OK").interactable = true;

                //建筑与玩家距离过远时不可放置
                if (GameManager.Instance.player)
                {
                    float distance = (curTillItem.transform.position - GameManager.Instance.player.transform.position).magnitude;

                    if (distance > 11 && GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
                    {
                        GetButton("OK").interactable = false;

                        if (GameManager.Instance.MainUiWindow && GameManager.Instance.MainUiWindow.landShowTime <= 0)
                        {
                            GameManager.Instance.MainUiWindow.landShowTime = 5;
                            GameManager.Instance.MainUiWindow.GetText("landText").text = GameManager.Instance.GetLanguageByString("Notice_10025");
                            GameManager.Instance.MainUiWindow.GetGameObject("LandImage").gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        GetButton("OK").interactable = true;
                    }
                }
                else
                {
                    GetButton("OK").interactable = true;
                }
            }
            else
            {
                GetButton("OK").interactable = false;
            }
        }


        // Any left mouse press hides the failure hint shown by the confirm and delete paths.
        if (Input.GetMouseButtonDown(0))
        {
            GetGameObject("Hint").SetActive(false);
        }
    }


    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        // Begin is turned off as the window enters; the base animation runs as a separate
        // coroutine while this one only waits for the end of the frame.
        GameManager.Instance.Begin = false;
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        // Begin comes back on and the CloseGameUI handler added in InitEvent is removed before the
        // exit animation starts.
        GameManager.Instance.Begin = true;
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

}
