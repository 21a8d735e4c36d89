/*
 * Turns mouse and single-touch input on the 3D scene into building interactions. A quick tap on a
 * building opens its window, holding still on it for 0.8 seconds picks it up for moving, and taps
 * on objects tagged FuHuo or FeiChuan open their own windows. Update runs InputPress and then
 * MoveBuild every frame. The two share state through GameManager.Instance: a long press sets
 * CurrBuild, Buildinfo and IsBuildMove, and MoveBuild reads them to snap the building to the Grid
 * object under the pointer. Press state carries across the button-down, held and button-up frames
 * in fields, and Update also keeps the build tips panel pinned over tipsPosObj.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;
using Spine;
using Spine.Unity;

public class Build : MonoBehaviour
{
    /// <summary>
    /// 长按需要时间
    /// </summary>
    private const float longPressTime = 0.8f;
    /// <summary>
    /// 长按剩余时间
    /// </summary>
    private float longPress = 0;
    /// <summary>
    /// 按下类型
    /// </summary>
    private PressType pressType;
    /// <summary>
    /// 压下起始位置
    /// </summary>
    private Vector3 OldMousePos = Vector3.zero;
    /// <summary>
    /// UI界面
    /// </summary>
    private Camera UICamera;

    /// <summary>
    /// Assigned in Awake, so the most recently awakened Build is the one referenced.
    /// </summary>
    public static Build Instance;

    /// <summary>
    /// Last grid position MoveBuild snapped to, so Monitor runs only when the building lands on a
    /// different cell.
    /// </summary>
    private Vector3 oldpos = Vector3.zero;
    /// <summary>
    /// True when the last button-down ray hit any object tagged Build. On release it suppresses the
    /// FuHuo and FeiChuan windows.
    /// </summary>
    private bool isBuild = false;
    /// <summary>
    /// Set at button-down only when nothing is being carried and the ray hits a FuHuo object. It is
    /// consumed on release.
    /// </summary>
    private bool isFuHuo = false;
    private bool isFeiChuan = false;
    /// <summary>
    /// BuildID of the Build hit at button-down. OnBuildClick returns early when it is empty and
    /// clears it after starting the click animation.
    /// </summary>
    private string buildID = "";
    private GameObject clickBuild;
    /// <summary>
    /// World object the tips panel follows in Update. Setting it to null stops the following.
    /// </summary>
    public GameObject tipsPosObj;
    private bool isOnUI;
    private void Awake()
    {
        Instance = this;
    }
    void Update()
    {
        InputPress();  //按键检测
        MoveBuild();          //移动建筑物
        // While the tips panel exists, tipsPosObj is projected to screen by the main camera,
        // converted into the panel parent's local space with GameManager's UICamera, and written
        // as the panel's anchored position.
        if (GameManager.Instance.BuildTipsParent && tipsPosObj != null)
        {
            Vector2 localPoint = Vector2.zero;
            Vector2 screenPos = Camera.main.WorldToScreenPoint(tipsPosObj.transform.position);
            RectTransformUtility.ScreenPointToLocalPointInRectangle(GameManager.Instance.BuildTipsParent.transform.parent.GetComponent<UnityEngine.RectTransform>(), screenPos, GameManager.Instance.UICamera, out localPoint);
            GameManager.Instance.BuildTipsParent.GetComponent<UnityEngine.RectTransform>().anchoredPosition3D = localPoint;
        }
    }
    /// <summary>
    /// 按键检测
    /// </summary>
    private void InputPress()
    {
        // All input is ignored unless GameManager.Instance.isSelfStar is set.
        if (!GameManager.Instance.isSelfStar) return;
        // First button-down pass. It hides the oxygen range when nothing is selected or carried,
        // stops here if the pointer is over UI, and otherwise closes any open build tips.
        if (Input.GetMouseButtonDown(0))
        {
            if (GameManager.Instance.curChooseTill == null && GameManager.Instance.CurrBuild == null)
            {
                GameManager.Instance.HideO2range();
            }
            isOnUI = CheckUiObject();
            if (isOnUI)
            {
                return;
            }

            if (GameManager.Instance.BuildTipsParent)
            {
                UIManager.CloseUIWindow<BuildTipsWindow>();
            }
        }
        // With two or more touches nothing below runs, so a multi-finger gesture never selects or
        // drags a building.
        if (Input.touchCount > 1) return;
        // Button-down resets the FuHuo and FeiChuan flags and records where the press began.
        if (Input.GetMouseButtonDown(0))
        {
            isFuHuo = false;
            isFeiChuan = false;
            OldMousePos = Input.mousePosition;
            isOnUI = CheckUiObject();
            if (isOnUI)
            {
                return;
            }
            isBuild = false;
            // While a building is being carried, only a hit on that same building (matched by
            // UUID) resumes the drag. Setting longPress to -1 with the LongPress state makes the
            // held branch skip its countdown.
            if (GameManager.Instance.CurrBuild)
            {
                RaycastHit[] raycast = RaycastAll();
                foreach (var p in raycast)
                {
                    if (p.transform.CompareTag("Build"))
                    {
                        isBuild = true;
                        if (p.transform.GetComponent<BuildInfo>().UUID == GameManager.Instance.CurrBuild.transform.GetComponent<BuildInfo>().UUID)
                        {
                            GameManager.Instance.IsBuildMove = true;

                            longPress = -1;
                            pressType = PressType.LongPress;
                        }
                    }
                }
            }
            else
            {
                // With nothing carried, the last Build in the returned hit array becomes the press
                // target and starts the 0.8 second countdown. FuHuo and FeiChuan hits only set
                // flags for the release.
                RaycastHit[] raycast = RaycastAll();
                foreach (var p in raycast)
                {
                    if (p.transform.CompareTag("Build"))
                    {
                        isBuild = true;
                        BuildInfo buildinfo = p.transform.GetComponent<BuildInfo>();
                        clickBuild = p.transform.gameObject;
                        buildID = buildinfo.BuildID;
                        GameManager.Instance.Buildinfo = buildinfo;
                        GameManager.Instance.TillItem = null;
                        longPress = longPressTime;
                        pressType = PressType.Press;
                    }
                    else if (p.transform.CompareTag("FuHuo"))
                    {
                        isFuHuo = true;
                    }
                    else if (p.transform.CompareTag("FeiChuan"))
                    {
                        isFeiChuan = true;
                    }
                }
            }
            // A button-down that hit no building closes the tips window.
            if (!isBuild && GameManager.Instance.BuildTipsParent)
            {
                UIManager.CloseUIWindow<BuildTipsWindow>();
            }
        }
        else if (Input.GetMouseButton(0))
        {
            // Held frames do work only while the press is still in the Press state.
            if (pressType == PressType.Press)
            {
                // When the countdown reaches 0, the state switches to LongPress so this block runs
                // only once. It then tries to pick up the first Build under the pointer, but not
                // while GameManager.Instance.IsPlace is set.
                if (longPress <= 0)
                {    //长按事件
                    pressType = PressType.LongPress;
                    RaycastHit[] raycast = RaycastAll();
                    foreach (var p in raycast)
                    {
                        if (p.transform.CompareTag("Build"))
                        {
                            if (!GameManager.Instance.IsPlace)
                            {
                                // Sent without arguments here, unlike the countdown dispatch,
                                // which carries the remaining time.
                                GlobalEvent.DispatchEvent(UIEventType.LongPress);
                                GameObject go = p.transform.gameObject;
                                BuildInfo buildinfo = go.GetComponent<BuildInfo>();
                                // While this archive's novice guide is unfinished and the current
                                // step is Task00208, only a building with BuildID Arc100005 may be
                                // picked up, and picking it up closes the hint window.
                                if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName) && GameManager.Instance.GuideData.Task.CurGuideID == "Task00208")
                                {
                                    //引导新手期 不能操作改变
                                    if (buildinfo.BuildID != "Arc100005")
                                    {
                                        return;
                                    }else
                                        UIManager.CloseUIWindow<HintBuildWindow>();
                                }
                                Vector3 buildpos = p.transform.position;
                                buildpos.y = 0;
                                string uuid = buildinfo.UUID.ToString();
                                // A building with a non-empty BuildData.HaveBuilds entry under its
                                // UUID is not picked up; the Warning_10004 text is shown instead.
                                if (GameManager.Instance.BuildData.HaveBuilds.ContainsKey(uuid) && GameManager.Instance.BuildData.HaveBuilds[uuid].Count > 0)
                                {
                                    UIManager.OpenUIWindow("WarningWindow", (UI, objs) =>
                                    {
                                        WarningWindow cost = UI as WarningWindow;
                                        if (cost)
                                        {
                                            cost.Content.text = GameManager.Instance.GetLanguageByString("Warning_10004");
                                        }
                                    });
                                    return;
                                }

                                // Buildings whose table type is 3 are refused as well, with the
                                // Warning_10003 text.
                                if (buildinfo.BuildTable.m_Type == 3)
                                {
                                    UIManager.OpenUIWindow("WarningWindow", (UI, objs) =>
                                    {
                                        WarningWindow cost = UI as WarningWindow;
                                        if (cost)
                                        {
                                            cost.Content.text = GameManager.Instance.GetLanguageByString("Warning_10003");
                                        }
                                    });
                                    return;
                                }
                                // Pick-up applies GameManager's BuildSetXuHuaMaterial, gives this
                                // building ZhengChangMaterial and full Spine alpha, flags its
                                // range trigger as checked and laid down, shows the oxygen ranges
                                // through PitchOn, and disables its obstacle.
                                GameManager.Instance.BuildSetXuHuaMaterial();

                                //把正在拾取的物品变为不可拾取状态
                                var sp = buildinfo.GetComponent<SpriteRenderer>();
                                if (sp)
                                {
                                    sp.material = GameManager.Instance.ZhengChangMaterial;
                                }
                                Transform root = buildinfo.transform.Find("Animation");
                                if (root)
                                {
                                    Spine.Unity.SkeletonAnimation spin = root.GetComponent<Spine.Unity.SkeletonAnimation>();
                                    spin.skeleton.A = 1;
                                }
                                buildinfo.RangeCode.IsChecked = true;
                                buildinfo.RangeCode.IsLayDown = true;   //拿起检测标志
                                buildinfo.PitchOn(true);
                                buildinfo.IsNew = false;
                                buildinfo.ObstacleObj.SetActive(false);
                                // A Rigidbody is added only when missing, so repeated pick-ups
                                // reuse the same one. Making it kinematic without gravity keeps it
                                // still under physics while MoveBuild sets its position directly.
                                var rig = go.GetComponent<Rigidbody>();
                                if (!rig)
                                {
                                    rig = go.AddComponent<Rigidbody>();
                                }
                                rig.useGravity = false;
                                rig.isKinematic = true;
                                // Registering the building as CurrBuild with IsBuildMove set hands
                                // it to MoveBuild, which runs later in this same Update.
                                // BuildOldPos keeps its position from before the move, flattened
                                // to y = 0.
                                GameManager.Instance.CurrBuild = go;
                                GameManager.Instance.Buildinfo = buildinfo;
                                GameManager.Instance.TillItem = null;
                                GameManager.Instance.BuildOldPos = buildpos;
                                GameManager.Instance.IsBuildMove = true;
                                GameManager.Instance.ShowGrid();
                                UIManager.OpenUIWindow<PlaceWindow>();
                                if (GameManager.Instance.BuildTipsParent)
                                {
                                    UIManager.CloseUIWindow<BuildTipsWindow>();
                                }
                            }

                            // Only the first Build hit is handled, even when IsPlace prevented the
                            // pick-up.
                            break;
                        }
                    }
                }
                else
                {
                    //点击事件
                    float dis = (OldMousePos - Input.mousePosition).magnitude;
                    // While the pointer stays within 20 pixels, longPress drops by the frame time
                    // and the remaining time, full time and LongPressTF are broadcast for the
                    // progress display. Moving farther cancels the press, so neither a click nor a
                    // long press follows.
                    if (dis <= 20)
                    {
                        //点击移动误差
                        longPress -= Time.deltaTime;
                        longPress = longPress < 0 ? 0 : longPress;
                        if (GameManager.Instance.Buildinfo)
                        {
                            GlobalEvent.DispatchEvent(UIEventType.LongPress, longPress, longPressTime, GameManager.Instance.Buildinfo.LongPressTF);
                        }
                    }
                    else
                    {
                        GlobalEvent.DispatchEvent(UIEventType.LongPress);
                        pressType = PressType.None;
                    }
                }
            }           
        }
        else if(Input.GetMouseButtonUp(0))
        {
            // A release counts as a click only while at least 70 percent of the countdown remains.
            // With 0.8 seconds that means held at most 0.24 seconds: after 0.3 seconds, 0.5 / 0.8
            // = 0.625 and nothing happens.
            if (pressType == PressType.Press && longPress / longPressTime >= 0.7f)
            {
                OnBuildClick();
            }
            // Every release ends the drag and resets the press state. CurrBuild stays wherever
            // MoveBuild last put it.
            GlobalEvent.DispatchEvent(UIEventType.LongPress);
            GameManager.Instance.IsBuildMove = false;
            pressType = PressType.None;
            // The FuHuo and FeiChuan windows open only when the same button-down hit no Build.
            if (isFuHuo && isBuild == false)
            {
                UIManager.OpenUIWindow("TimebackWindow", null);
                isFuHuo = false;
            }
            if (isFeiChuan && isBuild == false)
            {
                // At guide step Task10101, the guide's hint window is closed before the airship
                // window opens.
                if (GameManager.Instance.GuideData.IsOpen)
                {
                    var task = GameManager.Instance.GuideData.Task;
                    if (task != null && task.CurGuideID == "Task10101")
                    {
                        UIManager.CloseUIWindow<HintBuildWindow>();
                    }
                }
                // AirShipType 0 opens FeiChuanWindow and 2 opens SkinWindow; any other value opens
                // nothing.
                if(GameManager.Instance.AirShipData.AirShipType == 0)
                    UIManager.OpenUIWindow<FeiChuanWindow>();
                else if(GameManager.Instance.AirShipData.AirShipType == 2)
                    UIManager.OpenUIWindow<SkinWindow>();
                isFeiChuan = false;
            }
        }
    }
    /// <summary>
    /// 移动建筑
    /// </summary>
    private void MoveBuild()
    {
        // While IsBuildMove is set, the carried building jumps to each Grid object the pointer ray
        // hits. With several hits it ends on the last one in the array.
        if (GameManager.Instance.IsBuildMove)
        {
            RaycastHit[] raycasts = RaycastAll();
            foreach (var p in raycasts)
            {
                if (p.transform.CompareTag("Grid") && GameManager.Instance.CurrBuild)
                {
                    GameManager.Instance.CurrBuild.transform.position = p.transform.position;
                    // Monitor re-checks oxygen coverage only on a cell change, and only for
                    // buildings without their own O2Obj.
                    if (oldpos != p.transform.position)
                    {
                        oldpos = p.transform.position;
                        if (GameManager.Instance.Buildinfo != null && GameManager.Instance.Buildinfo.O2Obj == null)
                        {
                            GameManager.Instance.Buildinfo.Monitor();
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// 点击建筑物
    /// </summary>
    private void OnBuildClick()
    {
        // buildID is empty when the button-down hit no building, or after an earlier click already
        // consumed it.
        if(buildID == "")
            return;
        
        BuildTableGenerate buildTable = DataGenerateManager<BuildTableGenerate>.GetData(buildID);
        if (GameManager.Instance.BuildTipsParent)
        {
            UIManager.CloseUIWindow<BuildTipsWindow>();
        }
        // Scales the building to 0.9 over 0.1 seconds and back to 1 over 0.05 seconds, and only
        // then routes to the first matching case: Fight type opens FightWindow and stops the tips
        // following, main ID Arc100020 opens BroadcastWindow, Kitchen or stay buildings go to
        // OpenBuildUI, and m_Type2 == 1 shows the tips for GameManager's Buildinfo.
        AnimSystem.Scale(clickBuild, clickBuild.transform.localScale, Vector3.one * 0.9f, 0.1f, callBack: a=> {
            AnimSystem.Scale(clickBuild, clickBuild.transform.localScale, Vector3.one, 0.05f, callBack: b => {
                if (buildTable.m_Type == (int)BUILD_TYPE.Fight)
                {
                    tipsPosObj = null;
                    if (GameManager.Instance.BuildTipsParent)
                    {
                        UIManager.CloseUIWindow<BuildTipsWindow>();
                    }
                    UIManager.OpenUIWindow<FightWindow>();
                }
                else if (buildTable.m_MainID == "Arc100020")
                {
                    UIManager.OpenUIWindow<BroadcastWindow>();
                }
                else if ((BUILD_TYPE)buildTable.m_Type == BUILD_TYPE.Kitchen || buildTable.m_IsStay == 1)
                {
                    OpenBuildUI(buildTable);
                }
                else if (buildTable.m_Type2 == 1)
                {
                    if (GameManager.Instance.Buildinfo)
                    {
                        tipsPosObj = GameManager.Instance.Buildinfo.TipsPosObj;
                    }
                    if (!GameManager.Instance.BuildTipsParent)
                    {
                        // At guide step Task00211 the guide advances. The ListGuild row of the
                        // next step becomes the current step, its m_NextID becomes the next step,
                        // and the result is saved through SetNewGuideData.
                        if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
                        {
                            var Task = GameManager.Instance.GuideData.Task;
                            if (Task != null && Task.CurGuideID == "Task00211")
                            {
                                UIManager.CloseUIWindow<HintBuildWindow>();
                                var _gTable = DataGenerateManager<ListGuildGenerate>.GetData(Task.NextGuideID);
                                Task.CurGuideID = _gTable.m_key;
                                Task.NextGuideID = _gTable.m_NextID;
                                GameManager.Instance.GuideData.SetNewGuideData(Task);
                            }
                        }
                        UIManager.OpenUIWindow<BuildTipsWindow>();
                    }

                    // Type 1 buildings also highlight themselves and show the oxygen range.
                    if (buildTable.m_Type == 1 && GameManager.Instance.Buildinfo)
                    {
                        GameManager.Instance.Buildinfo.PitchOn(true);
                        GameManager.Instance.ShowO2range();
                    }
                }
            });
        });
        // Cleared as soon as the animation starts; the callbacks keep their own captured
        // buildTable.
        buildID = "";
    }

    /// <summary>
    /// 打开建筑业务UI
    /// </summary>
    private void OpenBuildUI(BuildTableGenerate buildTable)
    {
        // Kitchen buildings that are not stay buildings open CookingWindow, with WindowType taken
        // from this table's m_Type1. This happens only when the m_Type1 of GameManager's selected
        // Buildinfo table is non-zero.
        if (buildTable.m_IsStay != 1 && (BUILD_TYPE)buildTable.m_Type == BUILD_TYPE.Kitchen)
        {
            if (GameManager.Instance.Buildinfo.BuildTable.m_Type1 != 0)
            { 
                GameManager.Instance.WindowType = (WindowType)buildTable.m_Type1;
                UIManager.OpenUIWindow<CookingWindow>();
                // Reaching the kitchen at guide step Task00410, Task00608 or Task00705 advances
                // the guide the same way as in OnBuildClick.
                if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
                {
                    var Task = GameManager.Instance.GuideData.Task;
                    if (Task!=null && (Task.CurGuideID == "Task00410"
                       || Task.CurGuideID == "Task00608" || Task.CurGuideID == "Task00705"))
                    {
                        UIManager.CloseUIWindow<HintBuildWindow>();
                        var _gTable = DataGenerateManager<ListGuildGenerate>.GetData(Task.NextGuideID);
                        Task.CurGuideID = _gTable.m_key;
                        Task.NextGuideID = _gTable.m_NextID;
                        GameManager.Instance.GuideData.SetNewGuideData(Task);
                    }
                }
            }
        }
        else if (buildTable.m_IsStay == 1)
        {
            if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
            {
                var Task = GameManager.Instance.GuideData.Task;
                if (Task != null && (Task.CurGuideID == "Task00705"
                    || Task.CurGuideID == "Task00805"))
                {
                    UIManager.CloseUIWindow<HintBuildWindow>();
                    var _gTable = DataGenerateManager<ListGuildGenerate>.GetData(Task.NextGuideID);
                    Task.CurGuideID = _gTable.m_key;
                    Task.NextGuideID = _gTable.m_NextID;
                    GameManager.Instance.GuideData.SetNewGuideData(Task);
                }
            }
            tipsPosObj = GameManager.Instance.Buildinfo.TipsPosObj;
            if (!GameManager.Instance.BuildTipsParent)
            {
                UIManager.OpenUIWindow<BuildTipsWindow>();
            }
        }
    }

    /// <summary>
    /// 射线检测
    /// </summary>
    /// <returns></returns>
    private RaycastHit[] RaycastAll()
    {
        // Uses touch 0 when there is one, otherwise the mouse position.
        Ray ray = Camera.main.ScreenPointToRay(Input.touchCount > 0 ? new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0) : Input.mousePosition);
        // Returns every collider along the ray, in no guaranteed order. Callers keep either the
        // first or the last match of a tag, depending on whether they stop early.
        RaycastHit[] hit = Physics.RaycastAll(ray);
        return hit;
    }
    /// <summary>
    /// 射线检测
    /// </summary>
    /// <returns></returns>
    private RaycastHit Raycast()
    {
        // Reads touch 0 only, so it needs at least one active touch.
        Ray ray = Camera.main.ScreenPointToRay(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0));
        RaycastHit hit;
        Physics.Raycast(ray, out hit);
        return hit;
    }

    /// <summary>
    /// 检测点击UI
    /// </summary>
    /// <returns></returns>
    private bool CheckUiObject()
    {
        // Returns true when a touch starts over an EventSystem object or when a 2D collider tagged
        // Build is under the mouse. The result is also stored in isOnUI.
        isOnUI = false;
        if ((Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1)) || (Input.touchCount > 0 && (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began)))
        {
            // Only touches are tested against the EventSystem; with mouse input this part always
            // leaves the flag false.
            if (Input.touchCount > 0)
            {
                if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                {
                    isOnUI = true;
                }
            }
            else
            {
                isOnUI = false;
            }

        }
        // A zero-direction 2D ray finds the 2D collider at the mouse's world point. A Build-tagged
        // one counts as UI here, which makes InputPress return before its 3D ray checks.
        RaycastHit2D hit = Physics2D.Raycast((Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
        if (hit.collider != null && hit.collider.gameObject.tag == "Build")
        {
            isOnUI = true;
        }
        return isOnUI;
    }
    /// <summary>
    /// None means no press is tracked, Press means the countdown is running, and LongPress means
    /// the building was picked up or is already being carried, so held frames do nothing more.
    /// </summary>
    private enum PressType
    {
        None,
        Press,
        LongPress,
    }
}
