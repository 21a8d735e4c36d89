/*
 * Drives one item cell in the backpack, carrier-backpack or shop lists. Init fills the icon,
 * count, name and optional countdown from item tables. The pointer handlers then turn a press into
 * one of two things: a click that selects the cell and opens an info panel, or a long-press drag
 * that floats a copy of the icon toward the Warehouse, Delete or Backpack drop targets. OptState
 * carries the gesture between calls: OnPointerDown sets Down and starts a 0.25 s timer, CreateIcon
 * switches it to Drag, and OnPointerUp resets it to None. Any drag that is not an item drag goes
 * to the ScrollRect passed to Init. Only one cell is selected per owner window at a time, tracked
 * through that window's CurGoodsItem.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GoodsItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler,
    IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Which of these owner references is set picks the branch taken in CreateIcon, OnEndDrag,
    /// OnPointerClick and ShowTips. Init assigns only ShopWindow; the other two come from outside
    /// this code.
    /// </summary>
    public BackpackWindow BackpackWindow;
    public ShopWindow ShopWindow;

    public CarrierBackpackWindow CarrierBackpackWindow;

    public Image Icon;
    public GameObject EquipIcon;
    public GameObject Choose;
    public Text Num;
    public GameObject Guide;

    private ScrollRect ScrollRect;
    /// <summary>
    /// Gesture state: None means idle or scrolling, Down means pressed and waiting for the
    /// long-press timer, Drag means the floating icon is active.
    /// </summary>
    private OptState OptState;
    private Vector3 BeginOrigin;
    private UnityEngine.U2D.SpriteAtlas GoodsAtlas;
    private GameObject IconObj; //实例化用来放置道具的图标
    public GoodItem Item;

    public ItemTableGenerate ItemTable;
    public Text timeText;
    public Text nameText;
    public Image coinImg;
    public Image newImg;
    /// <summary>
    /// Drop-target images, fetched on first hover and kept so they can be put back to white later.
    /// DeleteImg holds whichever of the Delete or Backpack target images was hovered first.
    /// </summary>
    private Image WarehouseImg;
    private Image DeleteImg;
    /// <summary>
    /// Screen position of the press, used by OnDrag to cancel the long press once the pointer moves
    /// more than 60 pixels.
    /// </summary>
    private Vector2 startPos;
    /// <summary>
    /// Handle of the pending YetCreate timer, kept so a large move or a pointer up can stop it
    /// before it fires.
    /// </summary>
    private Coroutine yetCreateRoutine;

    private void Awake()
    {
        // The atlas is loaded here so that Init, CreateIcon and TimeGo can take sprites from it
        // later.
        GoodsAtlas = ResourceManager.Load<UnityEngine.U2D.SpriteAtlas>("ItemIcon");
    }

    public void Init(GoodItem item, ScrollRect scrollRect = null, bool isChoose = false, ShopWindow shopWindow = null)
    {
        Item = item;
        ShopWindow = shopWindow;

        // Only the part of goodsId before the first underscore is the table key, so an id such as
        // X_2 looks up X.
        ItemTable = DataGenerateManager<ItemTableGenerate>.GetData(Item.goodsId.Split('_')[0]);
        string iconStr = ItemTable.m_Icon;
        // If boxData is null, neither branch below runs and Icon keeps whatever sprite it already
        // had.
        if (GameManager.Instance.boxData != null)
            if (GameManager.Instance.boxData.isBox(item))
            {
                // Box items take a seasonal sprite variant by adding "1" or "2" to the icon name;
                // Halloween is checked before Christmas.
                if (GameManager.Instance.isHalloween)
                {
                    Icon.sprite = GoodsAtlas.GetSprite($"{iconStr}1");
                }
                else if (GameManager.Instance.isChristmas)
                {
                    Icon.sprite = GoodsAtlas.GetSprite($"{iconStr}2");
                }
                else
                {
                    Icon.sprite = GoodsAtlas.GetSprite(iconStr);
                }
            }
            else
            {
                Icon.sprite = GoodsAtlas.GetSprite(iconStr);
            }
        
        // Every item is first given its native size, then forced to 135 by 135 unless its key
        // matches the one special case, which keeps its native size.
        Icon.SetNativeSize();
        if (ItemTable.m_key == "Amg401000")
        {
            Icon.SetNativeSize();
        }
        else
        {
            Icon.rectTransform.sizeDelta = Vector2.one * 135f;
        }

        Choose.gameObject.SetActive(isChoose);

        if (Num != null)
        {
            // The count is wrapped in a rich-text color tag. Num is optional, so cells without it
            // just skip this.
            Num.text = $"<color=#fffffe>{item.goodsCount}</color>";
        }

        if (timeText != null)
        {
            // For type 402 items, timeText shows the first drop amount from the drop table row
            // keyed by m_UseNum instead of a time, with a coin sprite beside it.
            if (ItemTable.m_ItemType == 402)
            {
                timeText.gameObject.SetActive(true);
                var dropItem = DataGenerateManager<DropTableGenerate>.GetData(ItemTable.m_UseNum);
                timeText.text = dropItem.m_DropNum[0];
                if (coinImg != null)
                {
                    coinImg.sprite = GoodsAtlas.GetSprite("item101012");
                }
            }   //如果是宝箱
            else if (GameManager.Instance.boxData != null && GameManager.Instance.boxData.isBox(item))
            {
                // A countdown starts only while the box has time left. It is started by name so
                // TimeGo can stop it using the same string.
                if (GameManager.Instance.boxData.getBoxTime(item.goodsId) > 0)
                {
                    timeText.gameObject.SetActive(true);
                    StartCoroutine("TimeGo");
                }
                else
                {
                    timeText.gameObject.SetActive(false);
                }
            }
            else
            {
                timeText.gameObject.SetActive(false);
            }
        }

        if (nameText != null)
        {
            nameText.text = GameManager.Instance.GetLanguageByString(ItemTable.m_Tid);
        }

        // A cell with zero items never shows as selected, even when isChoose was passed as true.
        if (item.goodsCount == 0)
        {
            Choose.gameObject.SetActive(false);
        }

        if (EquipIcon != null)
        {
            EquipIcon.SetActive(Item.useType);
        }

        // scrollRect defaults to null; the drag handlers pass events to it, so cells that can be
        // dragged need it set here.
        ScrollRect = scrollRect;
    }


    /// <summary>
    /// 计时 
    /// </summary>
    /// <returns></returns>
    private IEnumerator TimeGo()
    {
        // Ticks once per GameManager.Instance.delay while either backpack window is active. If
        // neither window reference is set, the loop body never runs and the text is not refreshed.
        while ((CarrierBackpackWindow != null && CarrierBackpackWindow.gameObject.activeSelf) ||
               (BackpackWindow != null && BackpackWindow.gameObject.activeSelf))
        {
            int time = GameManager.Instance.boxData.getBoxTime(Item.goodsId);
            if (time > 0)
            {
                // Splits the remaining seconds into hours, minutes and seconds: 3725 gives 1, 2
                // and 5, which shows as 01:02:05.
                int hour = time / 3600; //小时
                int minute = ((time % 3600) / 60); //分
                int second = (time % 60); //秒

                timeText.text = $"{hour:D2}:{minute:D2}:{second:D2}";
            }
            else
            {
                timeText.gameObject.SetActive(false);
                // Once time runs out, the text is hidden and the coroutine asks to stop by the
                // name it was started with.
                StopCoroutine("TimeGo");
            }

            yield return GameManager.Instance.delay;
        }
    }


    public void OnBeginDrag(PointerEventData eventData)
    {
        // Begin-drag is always passed to the list, so a swipe can scroll even though the
        // long-press timer may still turn it into an item drag.
        ScrollRect.OnBeginDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        // While still in Down, drag events are not passed to the list. A move larger than 60
        // pixels (for example from (100,100) to (100,170), which is 70) cancels the pending icon
        // and drops back to None, so later drag events scroll the list.
        if (OptState == OptState.Down)
        {
            //移动距离过大 取消拖拽
            if ((startPos - eventData.position).magnitude > 60)
            {
                StopCoroutine(yetCreateRoutine);
                OptState = OptState.None;
            }

            return;
        }
        else if (OptState == OptState.Drag)
        {
            //拖动中 
            DragIcon(eventData);
            // Vertical scrolling is turned off while the icon is dragged so the list does not move
            // under it; OnPointerUp turns it back on.
            if (ScrollRect.vertical)
            {
                ScrollRect.vertical = false;
            }

            return;
        }

        // Reached only in None, so ordinary swipes scroll the list.
        ScrollRect.OnDrag(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        GameManager.Instance.ClickButtonSFX();
        // The GameObject under the pointer at release picks the action by its name. Each target
        // refuses the action with a notice while the player is not alive. Equipped items (useType)
        // just open the info panel. Otherwise the owner window is set to the matching mode and
        // asked to confirm, and the floating icon is removed.
        var foundImge = eventData.pointerCurrentRaycast.gameObject;
        if (foundImge != null)
        {
            if (foundImge.name == "Warehouse")
            {
                // Moving, deleting or returning items is refused while the player is not alive.
                if (!GameManager.Instance.PlayerData.IsAlive)
                {
                    GUIData.AddNotifyData_Attr(GameManager.Instance.GetLanguageByString("Notice_10010"));
                }

                else if (Item.useType)
                {
                    ShowTips();
                }
                else
                {
                    if (BackpackWindow != null)
                    {
                        BackpackWindow.IsMoveToWareHouse = true;
                        BackpackWindow.ShowTips();
                    }
                    else if (CarrierBackpackWindow != null)
                    {
                        CarrierBackpackWindow.carrierType = CarrierType.MoveToWarehouse;
                        CarrierBackpackWindow.ShowTips();
                    }

                    if (IconObj) Destroy(IconObj);
                    OptState = OptState.None;
                    IconObj = null;
                }
            }
            else if (foundImge.name == "Delete")
            {
                if (!GameManager.Instance.PlayerData.IsAlive)
                {
                    GUIData.AddNotifyData_Attr(GameManager.Instance.GetLanguageByString("Notice_10010"));
                }

                else if (Item.useType)
                {
                    ShowTips();
                }
                else
                {
                    if (BackpackWindow != null)
                    {
                        // In the backpack window both Delete and Backpack set IsMoveToWareHouse to
                        // false; only the carrier window tells them apart through carrierType.
                        BackpackWindow.IsMoveToWareHouse = false;
                        BackpackWindow.ShowTips();
                    }
                    else if (CarrierBackpackWindow != null)
                    {
                        CarrierBackpackWindow.carrierType = CarrierType.Delete;
                        CarrierBackpackWindow.ShowTips();
                    }

                    if (IconObj) Destroy(IconObj);
                    OptState = OptState.None;
                    IconObj = null;
                }
            }
            else if (foundImge.name == "Backpack")
            {
                if (!GameManager.Instance.PlayerData.IsAlive)
                {
                    GUIData.AddNotifyData_Attr(GameManager.Instance.GetLanguageByString("Notice_10010"));
                }

                else if (Item.useType)
                {
                    ShowTips();
                }
                else
                {
                    if (BackpackWindow != null)
                    {
                        BackpackWindow.IsMoveToWareHouse = false;
                        BackpackWindow.ShowTips();
                    }
                    else if (CarrierBackpackWindow != null)
                    {
                        CarrierBackpackWindow.carrierType = CarrierType.MoveToBackpack;
                        CarrierBackpackWindow.ShowTips();
                    }

                    if (IconObj) Destroy(IconObj);
                    OptState = OptState.None;
                    IconObj = null;
                }
            }

            // Highlights are reset whichever target was hit.
            if (WarehouseImg)
            {
                WarehouseImg.color = Color.white;
            }

            if (DeleteImg)
            {
                DeleteImg.color = Color.white;
            }

            // End-drag reaches the list only when the pointer was over some object at release.
            ScrollRect.OnEndDrag(eventData);
        }
    }

    /// <summary>
    /// Called by YetCreate once the long press has lasted. OptState becomes Drag before anything
    /// else, so OnDrag stops scrolling even if no Canvas is found or no owner window is set and so
    /// no icon is made.
    /// </summary>
    private void CreateIcon(PointerEventData eventData)
    {
        //拖拽刚开始时触发，生成实例
        OptState = OptState.Drag;
        // The previous selection is cleared before this cell becomes CurGoodsItem, so only one
        // Choose marker shows per window.
        if (BackpackWindow != null)
        {
            if (BackpackWindow.CurGoodsItem != null)
            {
                BackpackWindow.CurGoodsItem.Choose.gameObject.SetActive(false);
            }

            BackpackWindow.CurGoodsItem = this;
            BackpackWindow.CurGoodsItem.Choose.gameObject.SetActive(true);

            Canvas canvas = FindInParents<Canvas>(gameObject);
            if (canvas == null)
            {
                return;
            }

            // The floating copy is parented to the nearest Canvas and moved to last sibling so it
            // draws above the list. It does not block raycasts, so OnDrag and OnEndDrag see the
            // targets beneath it rather than the icon itself.
            IconObj = new GameObject("GoodsInfo");
            //设置它的父级
            IconObj.transform.SetParent(canvas.transform, false);
            IconObj.transform.SetAsLastSibling();
            Image icon = IconObj.AddComponent<Image>();
            CanvasGroup group = IconObj.AddComponent<CanvasGroup>();
            group.blocksRaycasts = false;
            icon.sprite = Icon.overrideSprite;
            // The copy shows Icon.overrideSprite but takes its size from the pixel rect of
            // Icon.sprite.
            IconObj.GetComponent<RectTransform>().sizeDelta = Icon.sprite.rect.size;
            SetDraggedPosition(eventData); //将图标放到手指位置
        }
        else if (CarrierBackpackWindow != null)
        {
            if (CarrierBackpackWindow.CurGoodsItem != null)
            {
                CarrierBackpackWindow.CurGoodsItem.Choose.gameObject.SetActive(false);
            }

            CarrierBackpackWindow.CurGoodsItem = this;
            CarrierBackpackWindow.CurGoodsItem.Choose.gameObject.SetActive(true);

            Canvas canvas = FindInParents<Canvas>(gameObject);
            if (canvas == null)
            {
                return;
            }

            IconObj = new GameObject("GoodsInfo");
            //设置它的父级
            IconObj.transform.SetParent(canvas.transform, false);
            IconObj.transform.SetAsLastSibling();
            Image icon = IconObj.AddComponent<Image>();
            CanvasGroup group = IconObj.AddComponent<CanvasGroup>();
            group.blocksRaycasts = false;
            icon.sprite = Icon.overrideSprite;
            IconObj.GetComponent<RectTransform>().sizeDelta = Icon.sprite.rect.size;
            SetDraggedPosition(eventData); //将图标放到手指位置
        }
    }

    private void DragIcon(PointerEventData eventData)
    {
        //拖拽时调整位置
        if (IconObj)
        {
            SetDraggedPosition(eventData);
        }

        // The hovered target turns yellow and the other cached image turns white. Hovering
        // anything else turns both white.
        var foundImge = eventData.pointerCurrentRaycast.gameObject;
        if (foundImge && foundImge.name == "Warehouse")
        {
            if (!WarehouseImg)
            {
                WarehouseImg = foundImge.GetComponent<Image>();
            }

            if (WarehouseImg)
            {
                WarehouseImg.color = Color.yellow;
            }

            if (DeleteImg)
            {
                DeleteImg.color = Color.white;
            }
        }
        else if (foundImge && foundImge.name == "Delete")
        {
            if (!DeleteImg)
            {
                DeleteImg = foundImge.GetComponent<Image>();
            }

            if (DeleteImg)
            {
                DeleteImg.color = Color.yellow;
            }

            if (WarehouseImg)
            {
                WarehouseImg.color = Color.white;
            }
        }
        else if (foundImge && foundImge.name == "Backpack")
        {
            // The Backpack target shares the DeleteImg slot, so it takes the same yellow and white
            // highlighting.
            if (!DeleteImg)
            {
                DeleteImg = foundImge.GetComponent<Image>();
            }

            if (DeleteImg)
            {
                DeleteImg.color = Color.yellow;
            }

            if (WarehouseImg)
            {
                WarehouseImg.color = Color.white;
            }
        }
        else
        {
            if (WarehouseImg)
            {
                WarehouseImg.color = Color.white;
            }

            if (DeleteImg)
            {
                DeleteImg.color = Color.white;
            }
        }
    }

    /// <summary>
    /// Inside a backpack window, type 304 items return before the tips panel is shown. Otherwise
    /// the panel is activated first so ItemTips.Instance exists and is active before InitGoods
    /// runs.
    /// </summary>
    private void ShowTips()
    {
        GameManager.Instance.ClickButtonSFX();
        if (BackpackWindow != null)
        {
            var item = BackpackWindow.GetGameObject("ItemTips").gameObject;
            if (Item.itemType == 304)
            {
                //专属道具无法查看

                return;
            }
            item.gameObject.SetActive(true);
            if (item.activeSelf && ItemTips.Instance != null)
            {
                ItemTips.Instance.InitGoods(Item, BackpackWindow);
            }
        }
        else
        {
            // Outside a backpack window, the shop info panel is filled if it is open, otherwise
            // the money info panel if that is open; if neither is open, nothing is shown.
            if (ShopItemInfo.Instance != null && ShopItemInfo.Instance.gameObject.activeSelf)
            {
                // The last two arguments say whether the cell lives in a shop and whether its
                // diamond price is zero.
                ShopItemInfo.Instance.InitData(ItemTable, Item.goodsId, Item.goodsCount, ShopWindow != null,
                    ItemTable.m_BuyDiamond == 0);
                return;
            }

            if (MoneyItemInfo.Instance != null && MoneyItemInfo.Instance.gameObject.activeSelf)
            {
                MoneyItemInfo.Instance.InitData(ItemTable, Item.goodsId, Item.goodsCount);
            }
        }
    }

    /// <summary>
    /// 设置图标跟随手指
    /// </summary>
    /// <param name="eventData"></param>
    private void SetDraggedPosition(PointerEventData eventData)
    {
        // The RectTransform under the pointer gives the plane used to turn the screen point into a
        // world position. If the pointer is over nothing, the icon stays where it was.
        RectTransform rt;
        if (eventData.pointerEnter != null && eventData.pointerEnter.transform as RectTransform != null)
        {
            rt = (eventData.pointerEnter.transform as RectTransform);
        }
        else
        {
            return;
        }

        RectTransform rf = IconObj.GetComponent<RectTransform>();
        Vector3 globalMousePos;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, eventData.position, eventData.pressEventCamera,
                out globalMousePos))
        {
            // The icon is lifted 0.75 world units above the touch point so the finger does not
            // cover it. It also copies the target's rotation.
            globalMousePos.y += 0.75f;
            rf.position = globalMousePos;
            rf.rotation = rt.rotation;
        }
    }

    //逐级查找父级目标对象
    public T FindInParents<T>(GameObject go) where T : Component
    {
        // Checks the object itself first, then walks up the parents one at a time. It returns null
        // when no ancestor has the component.
        if (go == null) return null;
        T comp = go.GetComponent<T>();
        if (comp != null)
            return comp;
        for (Transform t = go.transform.parent; t != null && comp == null; t = t.parent)
            comp = t.gameObject.GetComponent<T>();
        return comp;
    }

    #region 按键触发

    public void OnPointerClick(PointerEventData eventData)
    {
        // Both the press and release animations run here so a click always gives visible feedback.
        Utils.DownAnim(Icon.gameObject);
        Utils.UpAnim(Icon.gameObject);
        // These are separate ifs, so when both backpack references are set, both windows get this
        // cell as their selection.
        if (BackpackWindow != null)
        {
            if (BackpackWindow.CurGoodsItem != null && BackpackWindow.CurGoodsItem != null)
            {
                BackpackWindow.CurGoodsItem.Choose.gameObject.SetActive(false);
            }

            BackpackWindow.CurGoodsItem = this;
            BackpackWindow.CurGoodsItem.Choose.gameObject.SetActive(true);
        }

        if (CarrierBackpackWindow != null)
        {
            if (CarrierBackpackWindow.CurGoodsItem != null)
            {
                CarrierBackpackWindow.CurGoodsItem.Choose.gameObject.SetActive(false);
            }

            CarrierBackpackWindow.CurGoodsItem = this;
            CarrierBackpackWindow.CurGoodsItem.Choose.gameObject.SetActive(true);
            // Only the carrier window refreshes its detail view on selection.
            CarrierBackpackWindow.UpdateInfo();
        }
        else if (ShopWindow != null)
        {
            // In the shop, clicking an item whose ShopDic entry is 0 while the "ON" view is active
            // shows a prompt and returns. In that case the selection, tips and guide steps below
            // do not run. Type 402 items are exempt from this check.
            if (GameManager.Instance.shopData.ShopDic.ContainsKey(ItemTable.m_key) &&
                GameManager.Instance.shopData.ShopDic[ItemTable.m_key] == 0 && ItemTable.m_ItemType != 402 &&
                ShopWindow.GetGameObject("ON").activeSelf)
            {
                GlobalEvent.DispatchEvent(UIEventType.RefreshShopTips,
                    GameManager.Instance.GetLanguageByString("Prompt_10004"));
                return;
            }

            if (ShopWindow.CurGoodsItem != null)
            {
                ShopWindow.CurGoodsItem.Choose.gameObject.SetActive(false);
            }

            ShopWindow.CurGoodsItem = this;
            ShopWindow.CurGoodsItem.Choose.gameObject.SetActive(true);
        }

        ShowTips();

        //背包点击之后
        if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
        {
            var guideData = GameManager.Instance.GuideData.Task;
            if (guideData != null && (guideData.CurGuideID == "Task00306" || guideData.CurGuideID == "Task00308"))
            {
                var data = DataGenerateManager<ListGuildGenerate>.GetData(guideData.NextGuideID);

                guideData.CurGuideID = data.m_key;
                guideData.NextGuideID = data.m_NextID;
                GameManager.Instance.GuideData.SetNewGuideData(guideData);
            }
            else if (guideData != null && guideData.CurGuideID == "Task00508")
            {
                var data = DataGenerateManager<ListGuildGenerate>.GetData(guideData.NextGuideID);

                guideData.CurGuideID = data.m_key;
                guideData.NextGuideID = data.m_NextID;
                GameManager.Instance.GuideData.SetNewGuideData(guideData);
            }
        }
    }

    /// <summary>
    /// After 0.25 s the icon is created only if the state is still Down. A pointer up or a move of
    /// more than 60 pixels will have reset it to None by then.
    /// </summary>
    private IEnumerator YetCreate(PointerEventData eventData)
    {
        yield return new WaitForSeconds(0.25f);
        if (OptState == OptState.Down)
        {
            CreateIcon(eventData);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Each press starts a fresh gesture. The timer handle is stored so OnDrag and OnPointerUp
        // can cancel it.
        OptState = OptState.Down;
        startPos = eventData.position;
        Utils.DownAnim(Icon.gameObject);
        yetCreateRoutine = StartCoroutine(YetCreate(eventData));
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Removes the floating icon, restores vertical scrolling and cancels any pending timer, so
        // the next press starts from a clean None state.
        if (IconObj)
        {
            Destroy(IconObj);
        }

        IconObj = null;
        Utils.UpAnim(Icon.gameObject);
        if (ScrollRect != null)
        {
            ScrollRect.vertical = true;
        }

        OptState = OptState.None;
        if (yetCreateRoutine != null)
        {
            StopCoroutine(yetCreateRoutine);
            yetCreateRoutine = null;
        }
    }

    //装备放置到背包时的动画效果
    //type 0 移动到急救药口袋 1 吸铁石 2 磁力块
    public void MoveToBackpack(int type, Vector3 vec)
    {
        // The local IconObj is separate from the drag icon field, so this animation never touches
        // a drag in progress. The copy starts at vec offset by (+180, -70) in canvas-local space,
        // so vec (100, 200) starts at (280, 130). It then moves to a fixed point chosen by type
        // over 1 s. Any other type value leaves the copy unmoved, but it is still destroyed.
        Canvas canvas = FindInParents<Canvas>(gameObject);
        if (canvas == null)
        {
            return;
        }

        GameObject IconObj = new GameObject("Icon");
        //设置它的父级
        IconObj.transform.SetParent(canvas.transform, false);
        IconObj.transform.SetAsLastSibling();
        Image icon = IconObj.AddComponent<Image>();
        CanvasGroup group = IconObj.AddComponent<CanvasGroup>();
        group.blocksRaycasts = false;
        icon.sprite = Icon.overrideSprite;
        IconObj.transform.localPosition = new Vector3(vec.x + 180, vec.y - 70);
        if (type == 0)
        {
            AnimSystem.UguiMove(IconObj, IconObj.transform.localPosition, new Vector2(-994, -163), 1f);
        }
        else if (type == 1)
        {
            AnimSystem.UguiMove(IconObj, IconObj.transform.localPosition, new Vector2(1175, 452), 1f);
        }
        else if (type == 2)
        {
            AnimSystem.UguiMove(IconObj, IconObj.transform.localPosition, new Vector2(1175, 344), 1f);
        }

        StartCoroutine(DestoryObj(IconObj));
    }

    private IEnumerator DestoryObj(GameObject obj)
    {
        // Waits 1.1 s, just past the 1 s move, so the copy is destroyed only after its animation
        // has finished.
        yield return new WaitForSeconds(1.1f);
        Destroy(obj);
        StopCoroutine(DestoryObj(obj));
    }

    #endregion
}
