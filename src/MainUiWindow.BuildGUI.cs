/*
 * Drives the build catalog on the main UI. Each BuildIconDrag item shows a building or till plot
 * with its owned and maximum counts, and is grayed out or highlighted. When highlighted, it works
 * out how many more can be afforded and adds that number to counters on MainUiWindow. A
 * press-and-drag gesture runs through the OptState values Down, CreateIcon and Drag: an upward
 * drag lifts a floating icon out of the scroll list, and moving it off the UI hands placement to
 * GameManager. A 0.25 s hold on a building instead opens the upgrade panel. UpGradeInfo renders
 * one requirement row as have/need, CarrierItem spawns or recalls a vehicle on click, and
 * GuideInfo opens a guide window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.U2D;
using UnityEngine.UI;

/// <summary>
/// 建造Icon拖拽
/// </summary>
public class BuildIconDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler
{
    [SerializeField] private Image BGImg;
    [SerializeField] private Image IconImg;
    [SerializeField] private Image NumBGImg;
    /// <summary>
    /// Badge showing how many more of this entry the player can currently afford; only SetHighlight
    /// shows it.
    /// </summary>
    [SerializeField] private Image Dian;
    [SerializeField] private Text DianText;
    [SerializeField] private Text NameText;
    [SerializeField] private Text OwnText;
    [SerializeField] private Text CanHaveText;
    public GameObject GuideObj;
    public GameObject ChangAnObj;
    /// <summary>
    /// Scroll list that owns this item; drag events are forwarded to it so the list still scrolls
    /// when no icon is lifted.
    /// </summary>
    private ScrollRect ParentScroll;
    /// <summary>
    /// Screen position where the drag began, used to tell an upward pull from a sideways scroll.
    /// </summary>
    private Vector2 BeginOrigin;
    private Material GrayMat;
    /// <summary>
    /// Gesture state shared by the pointer, drag and long-press handlers.
    /// </summary>
    private OptState OptState;
    private MainUiWindow MainUiWindow;
    /// <summary>
    /// Exactly one of BuildTable or TillTable is set, depending on which InitIconInfo overload ran;
    /// most methods branch on BuildTable != null to choose the building or till path.
    /// </summary>
    [HideInInspector] public BuildTableGenerate BuildTable;
    [HideInInspector] public TillTableGenerate TillTable;
    /// <summary>
    /// Set by SetGray and SetHighlight; OnDrag only lifts an icon when this is true.
    /// </summary>
    private bool IsCreate = true;
    /// <summary>
    /// Floating copy of the icon that follows the pointer; it exists only between CreateIcon and
    /// the drop or release.
    /// </summary>
    GameObject IconObj;

    /// <summary>
    /// Building variant; it leaves TillTable null, so later branches treat this item as a building.
    /// It must run before SetCurBuildNumber or any pointer event, because those use ParentScroll
    /// and MainUiWindow.
    /// </summary>
    public void InitIconInfo(BuildTableGenerate buildTable, Sprite icon, ScrollRect scrollRect, Material material,MainUiWindow mainUiWindow)
    {
        BuildTable = buildTable;
        IconImg.sprite = icon;
        NameText.text = GameManager.Instance.GetLanguageByString(buildTable.m_TID);
        ParentScroll = scrollRect;
        GrayMat = material;
        MainUiWindow = mainUiWindow;
    }

    /// <summary>
    /// Till variant; it leaves BuildTable null, so SetCurBuildNumber and SetHighlight take their
    /// till branches.
    /// </summary>
    public void InitIconInfo(TillTableGenerate tillTable, Sprite icon, ScrollRect scrollRect, Material material, MainUiWindow mainUiWindow)
    {
        TillTable = tillTable;
        IconImg.sprite = icon;
        NameText.text = GameManager.Instance.GetLanguageByString(TillTable.m_TID);
        ParentScroll = scrollRect;
        GrayMat = material;
        MainUiWindow = mainUiWindow;
    }

    /// <summary>
    /// 显示建造目录item上新手指引的模型
    /// </summary>
    public void ShowGuideObj()
    {
        GuideObj.SetActive(true);
        // The tip text is only shown for building types other than 1 and 3. This reads BuildTable,
        // so it applies to building items.
        if (BuildTable.m_Type != 1 && BuildTable.m_Type != 3)
        {
            GuideObj.transform.Find("Tips").GetComponent<Text>().text = GameManager.Instance.GetLanguageByString("BuildIcon_10002");
            GuideObj.transform.Find("Tips").gameObject.SetActive(true);
        }
        else
        {
            GuideObj.transform.Find("Tips").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 设置当前需要建造的建筑数量
    /// </summary>
    /// <param name="num"></param>
    public void SetCurBuildNumber(int num)
    {
        // Building path. Entries missing from BuildList only hide the counter and keep their
        // current material.
        if (BuildTable != null)
        {
            if (GameManager.Instance.BuildListData.BuildList.ContainsKey(BuildTable.m_key))
            {
                FBuildListData fBuildListData = GameManager.Instance.BuildListData.BuildList[BuildTable.m_key];
                // Open buildings are grayed or highlighted by BuildSort. Unopened ones are always
                // grayed and carry the not-open label over the icon.
                if (BuildTable.m_IsOpen == 1)
                {
                    NumBGImg.gameObject.SetActive(true);
                    // BuildSort 0 grays the item. Any other value highlights it, which also
                    // recomputes the affordability badge.
                    if (fBuildListData.BuildSort == 0)
                    {
                        SetGray();
                    }
                    else
                    {
                        SetHighlight();
                    }
                    IconImg.rectTransform.Find("WeiKaiQi").gameObject.SetActive(false);
                }
                else
                {
                    NumBGImg.gameObject.SetActive(false);
                    SetGray();
                    IconImg.rectTransform.Find("WeiKaiQi").GetComponent<Text>().text = GameManager.Instance.GetLanguageByString("CookingInfo_10004");
                    IconImg.rectTransform.Find("WeiKaiQi").gameObject.SetActive(true);
                }
                // Shows the caller's count next to the table cap, e.g. num 2 and MaxNumber 5 give
                // "2" and "/5".
                OwnText.text = num.ToString();
                CanHaveText.text = string.Format("/{0}", fBuildListData.MaxNumber);
            }
            else
            {
                NumBGImg.gameObject.SetActive(false);
            }
        }
        else
        {
            // Till path, taken when BuildTable is null. Unlike buildings, tills have no open
            // check.
            if (GameManager.Instance.TillData.TillListDic.ContainsKey(TillTable.m_key))
            {
                FBuildListData fBuildListData = GameManager.Instance.TillData.TillListDic[TillTable.m_key];
                NumBGImg.gameObject.SetActive(true);
                if (fBuildListData.BuildSort == 0)
                {
                    SetGray();
                }
                else
                {
                    SetHighlight();
                }
                IconImg.rectTransform.Find("WeiKaiQi").gameObject.SetActive(false);
                OwnText.text = num.ToString();
                CanHaveText.text = string.Format("/{0}", fBuildListData.MaxNumber);
            }
            else
            {
                NumBGImg.gameObject.SetActive(false);
            }
        }

    }

    /// <summary>
    /// Clearing IsCreate stops OnDrag from lifting an icon, so a grayed item can only scroll the
    /// list.
    /// </summary>
    private void SetGray()
    {
        IsCreate = false;
        BGImg.material = GrayMat;
        IconImg.material = GrayMat;
        NumBGImg.material = GrayMat;
        NameText.material = GrayMat;
        OwnText.material = GrayMat;
        CanHaveText.material = GrayMat;
        Dian.gameObject.SetActive(false);
    }

    /// <summary>
    /// Clears the gray material, then checks every requirement against current stock to fill the
    /// badge and MainUiWindow's counters.
    /// </summary>
    private void SetHighlight()
    {
        IsCreate = true;
        BGImg.material = null;
        IconImg.material = null;
        NumBGImg.material = null;
        NameText.material = null;
        OwnText.material = null;
        CanHaveText.material = null;
        // Turns false as soon as one requirement exceeds stock; the loop then stops and the badge
        // is hidden.
        bool flag = true;
        // For each met requirement, how many builds the current stock covers.
        List<int> ints = new List<int>();
        if (BuildTable != null)
        {
            foreach (string require in BuildTable.m_Requirement)
            {
                // An entry of "0" means no requirement and is skipped.
                if (require != "0")
                {
                    // Each entry has the form id,count, possibly wrapped in quotes, which are
                    // stripped before splitting.
                    string[] strs = require.Replace("\"", "").Split(',');
                    // This id is checked against PlayerData.Population instead of inventory.
                    if (strs[0] == "Amg101001")
                    {
                        if (int.Parse(strs[1]) > GameManager.Instance.PlayerData.Population)
                        {
                            flag = false;
                            break;
                        }
                        // Integer division, e.g. population 7 with a need of 2 gives 3 builds.
                        ints.Add(GameManager.Instance.PlayerData.Population / int.Parse(strs[1]));
                    }
                    else
                    {
                        // The item stock is the backpack count, if the item is there, plus the
                        // warehouse count.
                        var num = 0;
                        if (GameManager.Instance.BackpackData.GetItem(strs[0]) != null)
                        {
                            num += GameManager.Instance.BackpackData.GetItem(strs[0]).goodsCount;
                        };
                        num += GameManager.Instance.WarehouseData.GetItemNum(strs[0]);
                        if (int.Parse(strs[1]) > num)
                        {
                            flag = false;
                            break;
                        }
                        ints.Add(num / int.Parse(strs[1]));
                    }
                }
            }
            if (flag)
            {
                // An ascending sort puts the tightest requirement first in ints[0].
                ints.Sort((x, y) => x.CompareTo(y));
                var buildTemp = GameManager.Instance.BuildListData.BuildList[BuildTable.m_key];

                // The badge is the smaller of the affordable count and the remaining slots. For
                // example, ints {3, 5} with MaxNumber 5 and CurNumber 3 gives min(3, 2) = 2.
                var num = buildTemp.MaxNumber - buildTemp.CurNumber > ints[0] ? ints[0] : buildTemp.MaxNumber - buildTemp.CurNumber;
                Dian.gameObject.SetActive(true);
                DianText.text = string.Format("{0}", num);
                // The count goes into the per-category counter for m_Type2 1 or 2, and always into
                // buildNum. These counters are only added to here, so every highlight call adds
                // again before ShowBuildDian refreshes them.
                if (BuildTable.m_Type2 == 1)
                {
                    MainUiWindow.buildZiYuanNum += num;
                }
                else if (BuildTable.m_Type2 == 2)
                {
                    MainUiWindow.buildGongNengNum += num;
                }
                MainUiWindow.buildNum += num;
                MainUiWindow.ShowBuildDian();
            }
            else
            {
                Dian.gameObject.SetActive(false);
            }
        }
        else
        {
            // Same calculation for tills, reading caps from TillListDic and adding to
            // buildTillNum.
            if (TillTable != null)
            {
                foreach (string require in TillTable.m_Requirement)
                {
                    if (require != "0")
                    {
                        string[] strs = require.Replace("\"", "").Split(',');
                        if (strs[0] == "Amg101001")
                        {
                            if (int.Parse(strs[1]) > GameManager.Instance.PlayerData.Population)
                            {
                                flag = false;
                                break;
                            }
                            ints.Add(GameManager.Instance.PlayerData.Population / int.Parse(strs[1]));
                        }
                        else
                        {
                            var num = 0;
                            if (GameManager.Instance.BackpackData.GetItem(strs[0]) != null)
                            {
                                num += GameManager.Instance.BackpackData.GetItem(strs[0]).goodsCount;
                            };
                            num += GameManager.Instance.WarehouseData.GetItemNum(strs[0]);
                            if (int.Parse(strs[1]) > num)
                            {
                                flag = false;
                                break;
                            }
                            ints.Add(num / int.Parse(strs[1]));
                        }
                    }
                }
                if (flag)
                {
                    ints.Sort((x, y) => x.CompareTo(y));
                    var buildTemp = GameManager.Instance.TillData.TillListDic[TillTable.m_key];

                    var num = buildTemp.MaxNumber - buildTemp.CurNumber > ints[0] ? ints[0] : buildTemp.MaxNumber - buildTemp.CurNumber;
                    Dian.gameObject.SetActive(true);
                    DianText.text = string.Format("{0}", num);
                    MainUiWindow.buildTillNum += num;
                    MainUiWindow.buildNum += num;
                    MainUiWindow.ShowBuildDian();
                }
                else
                {
                    Dian.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// A new drag resets the gesture to Down, records the start point and stops any pending
    /// long-press timer so the upgrade panel cannot appear mid-drag.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        OptState = OptState.Down;
        BeginOrigin = eventData.position;
        MainUiWindow.HideUpGrade();
        ParentScroll.OnBeginDrag(eventData);
        StopAllCoroutines();
        MainUiWindow.HideUpGrade();
        
    }

    /// <summary>
    /// The first drag event after Down picks a branch, the second decides between lifting an icon
    /// and scrolling, and later events either move the icon or scroll.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        // A dead player cannot drag; only a notice is shown.
        if (!GameManager.Instance.PlayerData.IsAlive)
        {
            GUIData.AddNotifyData_Attr(GameManager.Instance.GetLanguageByString("Notice_10010"), 3f, false);
            return;
        }

        // In the Drag state, events return before the forward to ParentScroll, so the list stays
        // still while the icon moves. A second touch is refused with a notice.
        if (OptState == OptState.Drag)
        {
            if (Input.touchCount > 1)
            {
                GUIData.AddNotifyData_Attr(GameManager.Instance.GetLanguageByString("Notice_10017"), 3f, false);
                return;
            }
            DragIcon(eventData);
            return;
        }

        // Down becomes CreateIcon only for items SetHighlight enabled; grayed items fall to None
        // and behave as plain scrolling.
        if (OptState == OptState.Down)
        {
            if (IsCreate)
            {
                OptState = OptState.CreateIcon;
            }
            else
            {
                OptState = OptState.None;
            }
        }
        else if (OptState == OptState.CreateIcon)
        {
            // The pointer must be more than 2 px above the start point. For example, a start y of
            // 100 and a current y of 103 lifts the icon; y of 101 turns the gesture into a scroll.
            if (eventData.position.y > BeginOrigin.y + 2f)
            {
                CreateIcon(eventData);
                OptState = OptState.Drag;
            }
            else
            {
                OptState = OptState.None;
            }
        }
        ParentScroll.OnDrag(eventData);
    }

    /// <summary>
    /// Ends any gesture: the floating icon is removed if no drop happened, and the scroll finishes
    /// its own drag.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        OptState = OptState.None;
        if (IconObj)
        {
            Destroy(IconObj);
        }
        IconObj = null;
        ParentScroll.OnEndDrag(eventData);
    }

    private void CreateIcon(PointerEventData eventData)
    {
        // Unopened buildings call Expectation and spawn nothing. OnDrag still switches to Drag,
        // but DragIcon returns while IconObj is null.
        if (BuildTable != null && BuildTable.m_IsOpen == 0)
        {
            GameManager.Instance.Expectation();
            return;
        }
        StopCoroutine(OnClickLong(Vector3.zero));
        // While the novice guide is unfinished, some guide steps only allow dragging the building
        // that step names, and steps Task00405 and Task00801 allow no drag at all.
        if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
        {
            var fGuideData = GameManager.Instance.GuideData.Task;
            if (fGuideData.CurGuideID == "Task00203" && BuildTable.m_key != "Arc100001")
            {
                return;
            }
            else if (fGuideData.CurGuideID == "Task00204" && BuildTable.m_key != "Arc100005")
            {
                return;
            }
            else if (fGuideData != null && (fGuideData.CurGuideID == "Task00405" || fGuideData.CurGuideID == "Task00801"))
            {
                return;
            }
            else if (fGuideData.CurGuideID == "Task00409" && BuildTable.m_key != "Arc100028")
            {
                return;
            }
            else if (fGuideData.CurGuideID == "Task00704" && BuildTable.m_key != "Arc100033")
            {
                return;
            }
            else if (fGuideData.CurGuideID == "Task00711" && BuildTable.m_key != "Arc100016")
            {
                return;
            }
            else if (fGuideData.CurGuideID == "Task00802" && BuildTable.m_key != "Arc100012")
            {
                return;
            }
        }

        GuideObj.SetActive(false);

        // The icon is parented to the nearest Canvas above this item, so it draws outside the
        // scroll mask. Without one, nothing is lifted.
        Canvas canvas = FindInParents<Canvas>(gameObject);
        if (canvas == null)
        {
            return;
        }
        if (!IconObj)
        {
            IconObj = new GameObject("icon");
        }
        IconObj.transform.SetParent(canvas.transform, false);
        // Made the last sibling so it draws above the rest of the canvas.
        IconObj.transform.SetAsLastSibling();

        var imageTemp = IconObj.AddComponent<Image>();
        var cg = IconObj.AddComponent<CanvasGroup>();
        // The icon must not catch raycasts; DragIcon reads what lies under the pointer to detect
        // leaving the UI.
        cg.blocksRaycasts = false;
        imageTemp.sprite = IconImg.overrideSprite;
        var rect = IconImg.GetComponent<RectTransform>();
        // Sized from the sprite's own rect, not from the item's layout size.
        IconObj.GetComponent<RectTransform>().sizeDelta = IconImg.sprite.rect.size;

        //icon放大1.3倍
        AnimSystem.Scale(gameObject, new Vector3?(Vector3.one), Vector3.one * 1.3f, 0.25f, InterpType.Default, false, RepeatType.Once, -1, 0f, null, null);
        SetDraggedPosition(eventData);
        ParentScroll.OnBeginDrag(eventData);
        MainUiWindow.HideGuideBG();
    }

    /// <summary>
    /// Converts the mouse position onto this item's rect in world space with the UI camera and
    /// starts the long-press timer there. If the point cannot be projected, no timer starts.
    /// </summary>
    public void OnClickLong()
    {
        Vector3 vec;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(transform as RectTransform, Input.mousePosition, GameManager.Instance.UICamera, out vec))
        {
            StartCoroutine(OnClickLong(vec));
        }
    }


    #region 长按呼出升级栏目

    /// <summary>
    /// A press arms the long-press with the Down state. A multi-touch press sets Down but starts no
    /// timer.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        OptState = OptState.Down;
        if (Input.touchCount > 1)
        {
            return;
        }
        OnClickLong();
    }

    /// <summary>
    /// Releasing before the timer fires cancels the long-press through StopAllCoroutines. If an
    /// icon was lifted, the 1.3x scale from CreateIcon is reversed.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        MainUiWindow.HideUpGrade();
        if (IconObj)
        {
            AnimSystem.Scale(gameObject, new Vector3?(Vector3.one * 1.3f), Vector3.one, 0.25f, InterpType.Default, false, RepeatType.Once, -1, 0f, null, null);
            Destroy(IconObj);
        }
        IconObj = null;
        OptState = OptState.None;
        StopAllCoroutines();

    }
    /// <summary>
    /// Fires only if the state is still Down after 0.25 s. A drag moves the state away from Down,
    /// so dragging cancels it. Till items never open the upgrade panel.
    /// </summary>
    public IEnumerator OnClickLong(Vector3 vec)
    {
        yield return new WaitForSeconds(0.25f);
        if (OptState == OptState.Down && BuildTable != null)
        {
            if (BuildTable.m_IsOpen == 0)
            {
                GameManager.Instance.Expectation();
                yield break;
            }
            MainUiWindow.InitUpGrade(BuildTable, vec);
        }
    }

    #endregion

    /// <summary>
    /// 建造icon跟随手指
    /// </summary>
    /// <param name="eventData"></param>
    private void DragIcon(PointerEventData eventData)
    {
        // Nothing happens until CreateIcon has made the floating icon.
        if (IconObj == null)
        {
            return;
        }
        GameObject enterObj = eventData.pointerCurrentRaycast.gameObject;

        // Moving the pointer onto empty space or a non-UI layer counts as a drop. The icon is
        // removed, the scale is restored, and GameManager creates the building or till to place in
        // the world. The state then becomes None, so the rest of the gesture only scrolls.
        if (enterObj == null || enterObj.layer != LayerMask.NameToLayer("UI"))
        {
            if (IconObj)
            {
                Destroy(IconObj);
            }
            IconObj = null;
            OptState = OptState.None;
            AnimSystem.Scale(gameObject, new Vector3?(Vector3.one * 1.3f), Vector3.one, 0.25f, InterpType.Default, false, RepeatType.Once, -1, 0f, null, null);
            if (BuildTable != null)
            {
                GameManager.Instance.CreateBuildFromShop(BuildTable.m_key, false, null);
            }
            else
            {
                GameManager.Instance.CreateTillPrefab(TillTable, true, null);
            }
            MainUiWindow.HideUpGrade();
            StopAllCoroutines();
        }

        if (IconObj)
        {
            SetDraggedPosition(eventData);
        }
    }

    /// <summary>
    /// 设置icon位置
    /// </summary>
    /// <param name="eventData"></param>
    private void SetDraggedPosition(PointerEventData eventData)
    {
        // The RectTransform under the pointer serves as the plane for projecting the screen point,
        // and its rotation is copied to the icon. If the pointer is not over a RectTransform, the
        // icon stays where it was.
        RectTransform rt;
        if (eventData.pointerEnter != null && eventData.pointerEnter.transform as RectTransform != null)
        {
            rt = eventData.pointerEnter.transform as RectTransform;
        }
        else
        {
            return;
        }
        RectTransform rt1 = IconObj.GetComponent<RectTransform>();
        Vector3 vec;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, eventData.position, eventData.pressEventCamera, out vec))
        {
            rt1.position = vec;
            rt1.rotation = rt.rotation;
        }
    }

    /// <summary>
    /// 从子物体查找父物体组件的递归方法
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="go"></param>
    /// <returns></returns>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        // Checks go itself first, then climbs parents until a T is found. It returns null for a
        // null object or when no ancestor has T.
        if (go == null) return null;
        var comp = go.GetComponent<T>();

        if (comp != null)
            return comp;

        Transform t = go.transform.parent;
        while (t != null && comp == null)
        {
            comp = t.gameObject.GetComponent<T>();
            t = t.parent;
        }
        return comp;
    }
}

/// <summary>
/// 建造物升级信息
/// </summary>
public class UpGradeInfo
{
    /// <summary>
    /// Wraps one requirement row of the upgrade panel around an existing GameObject.
    /// </summary>
    public GameObject gameobject;
    private Image Icon;
    private Text Name;
    private Text Text;
    /// <summary>
    /// Each instance loads the item icon atlas when it is constructed.
    /// </summary>
    private SpriteAtlas ItemAtlas = ResourceManager.Load<SpriteAtlas>("ItemIcon");

    /// <summary>
    /// Looks up the child objects named Icon, Name and Text under obj.
    /// </summary>
    public UpGradeInfo(GameObject obj)
    {
        gameobject = obj;
        Icon = Utils.FindBehaviour<Image>(gameobject.transform, "Icon");
        Name = Utils.FindBehaviour<Text>(gameobject.transform, "Name");
        Text = Utils.FindBehaviour<Text>(gameobject.transform, "Text");
    }

    /// <summary>
    /// Shows have/need with the have part in red when short. For example, 3 in stock against a need
    /// of 5 gives "&lt;color=#FF8972&gt;3&lt;/color&gt;/5", and 6 against 5 gives "6/5". Stock is
    /// backpack plus warehouse, or population for the id Amg101001. The row is activated at the
    /// end.
    /// </summary>
    public void InitData(string itemID, int num)
    {
        var itemTemp = DataGenerateManager<ItemTableGenerate>.GetData(itemID);
        Icon.sprite = ItemAtlas.GetSprite(itemTemp.m_Icon);
        string str = "";
        if (itemID != "Amg101001")
        {
            var num1 = 0;
            if (GameManager.Instance.BackpackData.GetItem(itemID) != null)
            {
                num1 += GameManager.Instance.BackpackData.GetItem(itemID).goodsCount;
            };
            num1 += GameManager.Instance.WarehouseData.GetItemNum(itemID);
            if (num > num1)
            {
                str = string.Format("<color=#FF8972>{0}</color>/{1}", num1, num);
            }
            else
            {
                str = string.Format("{0}/{1}", num1, num);
            }
        }
        else
        {
            if (num > GameManager.Instance.PlayerData.Population)
            {
                str = string.Format("<color=#FF8972>{0}</color>/{1}", GameManager.Instance.PlayerData.Population, num);
            }
            else
            {
                str = string.Format("{0}/{1}", GameManager.Instance.PlayerData.Population, num);
            }
        }
        Text.text = str;
        Name.text = GameManager.Instance.GetLanguageByString(itemTemp.m_Tid);
        gameobject.SetActive(true);
    }
}

/// <summary>
/// Vehicle entry that spawns, switches or recalls the player's carrier when clicked.
/// </summary>
public class CarrierItem : MonoBehaviour,IPointerClickHandler
{
    public Image icon;
    SpriteAtlas itemAtlas;
    private VehicleTableGenerate vehicleTable;
    private bool isEnable;
    /// <summary>
    /// The atlas is loaded in Awake so it is ready before InitData picks a sprite.
    /// </summary>
    private void Awake()
    {
        itemAtlas = ResourceManager.Load<SpriteAtlas>("ItemIcon");
    }

    /// <summary>
    /// Disabled vehicles use the sprite whose name is the icon name with "1" appended, e.g. icon X
    /// gives X1.
    /// </summary>
    public void InitData(string carrierId, bool isEnable)
    {
        this.isEnable = isEnable;
        vehicleTable = DataGenerateManager<VehicleTableGenerate>.GetData(carrierId);
        if (isEnable)
        {
            icon.sprite = itemAtlas.GetSprite(vehicleTable.m_Icon);
        }
        else { icon.sprite = itemAtlas.GetSprite(string.Format("{0}1", vehicleTable.m_Icon)); }
    }

    /// <summary>
    /// Order of checks: a dead player is refused, a disabled entry shows a notice, and an enabled
    /// one cannot act while the player is riding.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (!GameManager.Instance.PlayerData.IsAlive)
        {
            GUIData.AddNotifyData_Attr(GameManager.Instance.GetLanguageByString("Notice_10010"), 3f, false);
            return;
        }
        if (isEnable)
        {
            if (GameManager.Instance.carrierData.isRide)
            {
                GUIData.AddNotifyData_Attr(GameManager.Instance.GetLanguageByString("BuildTips_10013"), 3f, false);
                return;
            }
            // Clicking the current carrier moves the existing object to GetCarrierPos instead of
            // spawning another.
            if (GameManager.Instance.carrierData.CurCarrier == vehicleTable.m_key)
            {
                GameManager.Instance.carrierObj.transform.position = GameManager.Instance.GetCarrierPos();
            }
            else
            {
                // Switching is refused while a carrier exists and CurSelfChequerCount is above
                // zero. Otherwise the new carrier is created and recorded as current.
                if (!string.IsNullOrEmpty(GameManager.Instance.carrierData.CurCarrier) && GameManager.Instance.carrierData.CurSelfChequerCount > 0)
                {
                    GUIData.AddNotifyData_Attr(GameManager.Instance.GetLanguageByString("BuildTips_10012"), 3f, false);
                    return;
                }
                GameManager.Instance.CreateCarrier(vehicleTable.m_Res);
                GameManager.Instance.carrierData.CurCarrier = vehicleTable.m_key;
                GameManager.Instance.carrierData.isInitialCarrier = true;
            }
        }
        else
        {
            GUIData.AddNotifyData_Attr(GameManager.Instance.GetLanguageByString("BuildTips_10014"), 3f, false);
        }
    }
}

/// <summary>
/// 红点指引跳转
/// </summary>
public class GuideInfo : MonoBehaviour
{
    [SerializeField] private Text TitleText;
    private FGuideData FGuide;
    private ListGuildGenerate ListGuide;
    /// <summary>
    /// Stores the guide row and shows its localized title.
    /// </summary>
    public void InitIconInfo(ListGuildGenerate listGuild)
    {
        ListGuide = listGuild;
        TitleText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TNId);
    }

    /// <summary>
    /// Rows whose m_Sketch is "0" do nothing. Otherwise Guide1Window is opened, and its callback
    /// sets the window's body text from m_TDId.
    /// </summary>
    public void OnClick()
    {
        if (ListGuide.m_Sketch!="0")
        {
            UIManager.OpenUIWindow("Guide1Window", (s, objs) =>
            {
                var guide1Window = s as Guide1Window;
                if (guide1Window)
                {
                    guide1Window.Text.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TDId);
                }
            });
        }
    }

}
