/*
 * Handles touch and mouse interaction with placed tills each frame. A quick tap on a till plays a
 * squash animation and opens a BuildTipsWindow. A press held still for 0.8 seconds picks the till
 * up for placement, and a press on the till that is already chosen starts dragging it at once.
 * InputPress reads the press, then MoveBuild snaps the chosen till to the Grid cell under the
 * pointer while GameManager.IsTillMove is set, and Update finally keeps the tips window over the
 * till's tipsPosObj. These steps share GameManager state (curChooseTill, TillItem, IsTillMove,
 * BuildTipsParent) and the pressType and longPress fields, which keep their values between frames.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;


public class Till : MonoBehaviour
{
    /// <summary>
    /// Screen position where the current press began; the hold is cancelled once the pointer moves
    /// more than 20 pixels away from it.
    /// </summary>
    Vector3 OldMousePos=Vector3.zero;
    private float longPress;                          //长按(创建建筑)计时器
    private const float longPressTime = 0.8f;         //长按(创建建筑)时间
    private enum PressType { None, Press, LongPress}  //长按类型（单击，移动，长按）
    private PressType pressType;                      //当前长按类型
    private Camera UICamera;
    /// <summary>
    /// Set on press when any raycast hit is tagged Till; if none is, the tips window is closed at
    /// the end of the press-down handling.
    /// </summary>
    private bool isBuild;
    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened Till.
    /// </summary>
    public static Till Instance;
    private GameObject clickTill;
    public GameObject tipsPosObj;
    /// <summary>
    /// Table key of the till pressed in this gesture; a non-empty value lets OnBuildClick run once,
    /// and it is cleared there.
    /// </summary>
    string tillID = "";
    /// <summary>
    /// Last grid cell position the chosen till snapped to, so Monitor runs only when that cell
    /// changes.
    /// </summary>
    Vector3 oldpos = Vector3.zero;
    private void Update()
    {
        InputPress();
       MoveBuild();
        // Runs after InputPress and MoveBuild so the tips follow this frame's till position:
        // tipsPosObj is projected to screen space with the main camera, then mapped into the tips
        // parent's parent rectangle through the UI camera.
        if (GameManager.Instance.BuildTipsParent && tipsPosObj)
        {
            Vector2 pos = Vector2.zero;
            Vector2 zoomSize = Camera.main.WorldToScreenPoint(tipsPosObj.transform.position);
            RectTransformUtility.ScreenPointToLocalPointInRectangle(GameManager.Instance.BuildTipsParent.transform.parent.GetComponent<RectTransform>(), zoomSize, GameManager.Instance.UICamera, out pos);
            GameManager.Instance.BuildTipsParent.GetComponent<RectTransform>().anchoredPosition3D = pos;
        }

    }

    private void Awake() 
    {
        Instance = this;
        
    }

    /// <summary>
    /// 监测建筑按钮按下时间
    /// </summary>
    private void  InputPress()
    {
        // No input is handled at all unless isSelfStar is set.
        if (!GameManager.Instance.isSelfStar)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            if (!GameManager.Instance.curChooseTill && !GameManager.Instance.CurrBuild)
            {
                GameManager.Instance.HideO2range();
            }
            // A press over UI or over a Build-tagged 2D collider ends handling for this frame, so
            // the hold and drag logic below never starts from it.
            if (CheckUiObject())
            {
                return;
            }
            else
            {
                if (GameManager.Instance.BuildTipsParent)
                {
                    UIManager.CloseUIWindow<BuildTipsWindow>();
                }
            }
        }
        // With two or more touches the method returns before any press, hold or release handling.
        if (Input.touchCount > 1)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            OldMousePos = Input.mousePosition;
            if (CheckUiObject())
            {
                return;
            }
            isBuild = false;
            // When a till is already chosen, pressing on it skips the timer: longPress -1 with
            // LongPress makes the hold branch do nothing, and MoveBuild starts dragging right
            // away. Presses on other tills only set isBuild.
            if (GameManager.Instance.curChooseTill)
            {
                RaycastHit[] hits = RaycastAll();
                foreach (var hit in hits)
                {
                    if (hit.transform.CompareTag("Till"))
                    {
                        isBuild = true;
                        // A hit counts as the chosen till when its GameObject name equals the
                        // chosen TillItem's UUID.
                        if (hit.transform.GetComponent<TillItem>().name == GameManager.Instance.curChooseTill.transform.GetComponent<TillItem>().UUID)
                        {
                            GameManager.Instance.IsTillMove = true;
                            longPress = -1;
                            pressType = PressType.LongPress;
                        }

                    }

                }
            }
            else
            {
                RaycastHit[] hits = RaycastAll();
                foreach (var hit in hits)
                {
                    // If several hits are tagged Till, each one overwrites the previous, so the
                    // last Till hit in the array is the one recorded.
                    if (hit.transform.CompareTag("Till"))
                    {
                        isBuild = true;
                        
                        TillItem Item = hit.transform.GetComponent<TillItem>();
                        
                        clickTill = hit.transform.gameObject;
                        tillID = Item.tillInfo.tableKey;
                        GameManager.Instance.TillItem=Item;
                        GameManager.Instance.Buildinfo = null;
                        longPress = longPressTime;      //重置长按计时器                       
                        pressType = PressType.Press;    //当前长按类型初始化为按压
                    }

                }
            }
            //移除建造UI
            if (!isBuild&&GameManager.Instance.BuildTipsParent)
            {
                UIManager.CloseUIWindow<BuildTipsWindow>();
            }
        }
        else if (Input.GetMouseButton(0))
        {
            // Hold frames are acted on only while the press is still a plain Press; presses in the
            // LongPress or None state fall through.
            if (pressType == PressType.Press)  //按压时长有效时
            {             
                // The timer reaches zero on one frame and is acted on the next, where the press is
                // promoted to LongPress exactly once.
                if (longPress<=0)    //如果长按计时器无效(已完成长按)
                {
                    pressType = PressType.LongPress;

                    RaycastHit[] hits = RaycastAll();
                    // Only the first Till hit is used; the loop breaks after it even when IsPlace
                    // blocks the pick-up.
                    foreach (var hit in hits)
                    {
                        if (hit.transform.CompareTag("Till"))
                        {
                            if (!GameManager.Instance.IsPlace)
                            {
                                // An event with no arguments clears the progress bar. The till
                                // then enters placement: it becomes curChooseTill and TillItem,
                                // IsTillMove starts the drag, the grid is shown and PlaceWindow
                                // opens.
                                GlobalEvent.DispatchEvent(UIEventType.LongPress);
                                var obj = hit.transform.gameObject;
                                TillItem Item = obj.GetComponent<TillItem>();
                                Vector3 pos = hit.transform.position;
                                // The starting position is stored with y flattened to 0 as
                                // TillOldPos.
                                pos.y = 0;
                                string UUID = Item.tillInfo.UUID.ToString();
                                // BuildSetXuHuaMaterial is applied first, and then this till's own
                                // renderer is switched to ZhengChangMaterial.
                                GameManager.Instance.BuildSetXuHuaMaterial();
                                var spriteRenderer = Item.GetComponent<SpriteRenderer>();
                                if (spriteRenderer)
                                {
                                    spriteRenderer.material = GameManager.Instance.ZhengChangMaterial;
                                }
                                Item.RangeCode.IsChecked = true;
                                Item.RangeCode.IsLayDown = true;
                                Item.PitchOn(true);
                                Item.IsNew = false;
                                Item.ObstacleObj.SetActive(false);
                                // A Rigidbody is added only when missing and is made kinematic
                                // without gravity, so physics does not move the till while
                                // MoveBuild sets its position.
                                Rigidbody rigidbody = obj.GetComponent<Rigidbody>();
                                if (!rigidbody)
                                {
                                    rigidbody = obj.AddComponent<Rigidbody>();
                                }
                                rigidbody.useGravity = false;
                                rigidbody.isKinematic = true;
                                GameManager.Instance.curChooseTill = obj;
                                GameManager.Instance.TillItem = Item;
                                GameManager.Instance.Buildinfo = null;

                                GameManager.Instance.TillOldPos = pos;
                                GameManager.Instance.IsTillMove = true;

                                GameManager.Instance.ShowGrid();
                                UIManager.OpenUIWindow<PlaceWindow>();
                                if (GameManager.Instance.BuildTipsParent)
                                {
                                    UIManager.CloseUIWindow<BuildTipsWindow>();
                                }
                            }
                            break;
                        }
                    }
                }
                else
                {
                    // Within 20 pixels of the start point the timer counts down and the UI
                    // receives the remaining and total time. At 60 fps each frame takes about
                    // 0.0167 from 0.8, so about 48 still frames reach zero. Moving further cancels
                    // the press.
                    if ((OldMousePos - Input.mousePosition).magnitude <= 20)
                    {
                        longPress -= Time.deltaTime;      //长按时长计时器自动减小
                        longPress = (longPress < 0) ? 0 : longPress;
                        GlobalEvent.DispatchEvent(UIEventType.LongPress, longPress, longPressTime, GameManager.Instance.TillItem.LongPressTF);  //通知UI:长按计时器自动减小
                    }
                    else
                    {                                                                                                     
                        GlobalEvent.DispatchEvent(UIEventType.LongPress);
                        pressType = PressType.None;   //按压类型无效  
                    }
                }
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // A release counts as a tap only while the press is still Press and at least 70% of
            // the timer remains, meaning longPress is at least 0.56. Holding for 0.1 s gives
            // 0.7/0.8 = 0.875, which is a tap; holding for 0.3 s gives 0.5/0.8 = 0.625, which is
            // not.
            if (pressType==PressType.Press&&longPress/longPressTime>=0.7f)
            {
                OnBuildClick();
            }
            // AddTill runs on every release, including ones that never touched a till, and acts on
            // whatever TillItem GameManager holds at that moment.
            AddTill();
            GlobalEvent.DispatchEvent(UIEventType.LongPress);       //通知UI:长按计时器自动减小
            // Clearing IsTillMove ends dragging, so the till stays on the last grid cell MoveBuild
            // snapped it to.
            GameManager.Instance.IsTillMove = false;
            pressType = PressType.None;   //按压类型无效             
        }

    }
    /// <summary>
    /// 添加农田
    /// </summary>
    private void AddTill()
    {
        // A message is sent only when a TillItem is set and its growTime has reached its timer.
        if (GameManager.Instance.TillItem!=null && GameManager.Instance.TillItem.growTime>= GameManager.Instance.TillItem.timer)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("actionId", 10119);
            dic.Add("tillUid", GameManager.Instance.TillItem.UUID);
            dic.Add("type", 1);
            WebworkManager.GetInstance().SendMsg(dic);
        }

    }

    /// <summary>
    /// 点击建筑
    /// </summary>
    private void OnBuildClick()
    {

        // An empty tillID means no till press is pending, so a tap on empty ground opens nothing.
        if (tillID == "") {
            return;
        }
        var buildTable = DataGenerateManager<TillTableGenerate>.GetData(tillID);
        if (GameManager.Instance.BuildTipsParent)
        {
            UIManager.CloseUIWindow<BuildTipsWindow>();
        }
        // The till shrinks to 0.9 of unit scale over 0.1 seconds and then returns to unit scale
        // over 0.05 seconds; the window opens only after both tweens finish.
        AnimSystem.Scale(clickTill, clickTill.transform.localScale, Vector3.one * 0.9f, 0.1f, InterpType.Default, false, RepeatType.Once, -1, 0, (objects) =>
        {
            AnimSystem.Scale(clickTill, clickTill.transform.localScale, Vector3.one, 0.05f, InterpType.Default, false, RepeatType.Once, -1, 0, (innerObjects) =>
            {
                OpenTillUI(buildTable);
            });
        });
        // tillID is cleared at once, before the animation completes, so another release cannot
        // start a second open for the same press.
        tillID = "";
    }
    /// <summary>
    /// 打开建筑UI
    /// </summary>
    /// <param name="tillTable"></param>
    private void OpenTillUI(TillTableGenerate tillTable)
    {
        // Setting tipsPosObj is what lets Update pin the window over this till; the window is
        // opened only when no tips parent exists, otherwise the existing one just moves.
        tipsPosObj = GameManager.Instance.TillItem.tipsPosObj;
        if (!GameManager.Instance.BuildTipsParent)
        {
            UIManager.OpenUIWindow<BuildTipsWindow>();
        }

    }


    /// <summary>
    /// 拖动建筑
    /// </summary>
    private void MoveBuild()
    {
        
        // While dragging, each Grid-tagged hit moves the chosen till to that cell's position; if
        // several cells are hit, the till ends up on the last one processed.
        if (GameManager.Instance.IsTillMove)
        {
            RaycastHit[] hits =RaycastAll();
            foreach (var hit in hits)
            {
                if (hit.transform.CompareTag("Grid"))
                {
                    if (GameManager.Instance.curChooseTill)
                    {
                        GameManager.Instance.curChooseTill.transform.position = hit.transform.position;
                        // Monitor recomputes O2 coverage only when the snapped cell changes, not
                        // on every frame.
                        if (oldpos!= hit.transform.position)
                        {
                            oldpos= hit.transform.position;
                            GameManager.Instance.TillItem.Monitor();
                        }
                    }
                }
            }
        }
    }

    RaycastHit[] RaycastAll()
    {
        // Reads touch 0 when there is one, otherwise the mouse position.
        Vector3 LastMousePos = Input.touchCount > 0 ? new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0) : Input.mousePosition;
        Ray LastRay = Camera.main. ScreenPointToRay(LastMousePos);
        // Returns every collider along the ray; callers scan the whole array by tag.
        RaycastHit[] hits = Physics.RaycastAll(LastRay);
        return hits;
    }
    RaycastHit Raycast()
    {
        Vector3 LastMousePos = new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0);
        Ray LastRay = Camera.main.ScreenPointToRay(LastMousePos);
        Physics.Raycast(LastRay, out RaycastHit hit);
        return hit;
    }

    /// <summary>
    /// Reset at the start of each CheckUiObject call, so it carries no result from one call into
    /// the next.
    /// </summary>
    bool isOnUI=false;
    private bool CheckUiObject()
    {
        isOnUI = false;
        // Because && binds tighter than ||, the EventSystem test is reached on a mouse down of
        // either button, or when touches exist and touch 0 or touch 1 has just begun. Inside it,
        // only touch 0 is tested against the EventSystem.
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.touchCount > 0 &&
            (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began))
        {
            if (Input.touchCount > 0)
            {
                if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                {
                    isOnUI = true;
                }
                else
                {
                    isOnUI = false;
                }

            }
        }

        // A zero-length 2D ray at the pointer's world position finds a collider under it; a
        // Build-tagged collider counts as UI regardless of the EventSystem result.
        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition),
                Vector2.zero);
        if (hit.collider != null)
        {
            if (hit.collider.gameObject.tag == "Build")
            {
                isOnUI = true;
            }
        }
        return isOnUI;
    }

}
