/*
 * Makes one warehouse grid cell respond to touch. A short tap selects the cell. A press held for
 * 0.25 s without moving more than 60 pixels spawns a floating copy of the icon that follows the
 * pointer. Releasing that copy over an object named "Backpack" or "Delete" asks the owning
 * WarehouseWindow to show its tips, with IsToBackpack set to match the target. OptState goes from
 * None to Down on press, to Drag when the long-press coroutine fires, and back to None on release
 * or when the pointer strays; OnDrag and OnPointerUp branch on it. Init must run before any
 * pointer event, because the handlers use the window, ScrollRect and item it assigns.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


    public class WarehouseIconDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler
    {
        /// <summary>
        /// Selection highlight. OnPointerUp and CreateIcon hide the BG of the window's current
        /// CurrIconDrag before showing this one.
        /// </summary>
        public GameObject  BG;
        public Image Icon;
        public Text Num;
        public ItemTableGenerate ItemInfo;

        /// <summary>
        /// Copied into WarehouseWindow.itemID whenever this cell becomes selected.
        /// </summary>
        public string id;
        /// <summary>
        /// 选中的格子
        /// </summary>
        public int Index;

        /// <summary>
        /// Box countdown. It is hidden by scaling to zero rather than by deactivating the object.
        /// </summary>
        public Text timeText;

        private ScrollRect ScrollRect;

        private WarehouseWindow WarehouseWindow;

        /// <summary>
        /// Gesture state read by OnDrag, OnPointerUp and OnLongPress.
        /// </summary>
        private OptState OptState;

        /// <summary>
        /// Key passed to boxData.getBoxTime to look up the remaining seconds for this box.
        /// </summary>
        private string UUid;

        public Image isNew;//new图标

        /// <summary>
        /// Screen position at press time. OnDrag measures drift from it against the 60-pixel limit.
        /// </summary>
        private Vector2 startPos;
        /// <summary>
        /// Floating drag copy created by CreateIcon. Every OnPointerUp destroys it and sets it to
        /// null.
        /// </summary>
        private GameObject IconObj;

        /// <summary>
        /// Set only in DragIcon from the current raycast hit. OnPointerUp reads it to choose the
        /// drop target.
        /// </summary>
        private GameObject  obj; //鼠标所在位置的UI
        /// <summary>
        /// Images are cached on first hover, tinted yellow while hovered, and reset to white on
        /// release.
        /// </summary>
        private Image BackpackImg;
        private Image DeleteImg;
        /// <summary>
        /// Handle kept so OnDrag and OnPointerUp can cancel a pending long press.
        /// </summary>
        private Coroutine longPressRoutine;

        /// <summary>
        /// UUID identifies the box instance for the countdown. Items with m_Type 3 or 4 always
        /// display "1", whatever num holds.
        /// </summary>
        public void Init(WarehouseWindow warehouseWindow, Sprite sprite, string num, ItemTableGenerate itemInfo, ScrollRect scrollRect,string UUID= null)
        {
            ItemInfo = itemInfo;
            WarehouseWindow = warehouseWindow; 
            Icon.sprite = sprite;
            ScrollRect = scrollRect;
            UUid = UUID;
            // The countdown starts only for item types 98, 99 or 100 that have more than 0 seconds
            // left.
            if (isBox()&&GameManager.Instance.boxData.getBoxTime(UUID)>0)
            {
                timeText.transform.localScale = Vector3.one;
                StartCoroutine("TimeGo");
            }
            else
            {
                timeText.transform.localScale = Vector3.zero;
            }
            if (itemInfo.m_Type == 3|| itemInfo.m_Type == 4)
            {
                Num.text = "1";
            }
            else
            {
                Num.text = num;
            }            

        }
        public bool isBox()
        {
            bool isbox = false;
            if (ItemInfo.m_ItemType == 98|| ItemInfo.m_ItemType == 99|| ItemInfo.m_ItemType == 100)
            {
                isbox = true;
            }
            return isbox;
        }
        /// <summary>
        /// Refreshes once per GameManager.Instance.delay while the window object is active. For
        /// example, 3725 s gives h = 1, m = 125 / 60 = 2 and s = 5, shown as "01:02:05". At 0 or
        /// below the text keeps its last value.
        /// </summary>
        IEnumerator TimeGo()
        {
            while (WarehouseWindow.gameObject.activeSelf)
            {
                yield return GameManager.Instance.delay;
                int showtime = GameManager.Instance.boxData.getBoxTime(UUid);
                if (showtime > 0)
                {
                    int h = showtime / 3600;
                    int m = showtime % 3600 / 60;
                    int s = showtime % 60;
                    timeText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", h, m, s);
                }
            }
            // Runs once the window is inactive, hiding the countdown.
            timeText.transform.localScale = Vector3.zero;
            StopCoroutine("TimeGo");
        }
    /// <summary>
    /// 按下缩放动画
    /// </summary>
    public void DownAnim()
    {
        // Shrinks to 90% over 0.25 s, starting from the current scale so an interrupted UpAnim
        // continues smoothly.
        AnimSystem.Scale(Icon.gameObject, Icon.transform.localScale, Vector3.one * 0.9f, 0.25f);
    }


    public void UpAnim()
    {
        AnimSystem.Scale(Icon.gameObject, Icon.transform.localScale, Vector3.one, 0.25f);
    }

    /// <summary>
    /// Every press starts the 0.25 s long-press timer; releasing or drifting before it fires
    /// cancels the drag.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        startPos = eventData.position;
        OptState = OptState.Down;
        DownAnim();
            longPressRoutine = StartCoroutine(OnLongPress(eventData));
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        // Still Down at release means no long press fired and no drift occurred, so the press
        // counts as a tap and selects the cell.
        if (OptState == OptState.Down)
        {
            if (WarehouseWindow.CurrIconDrag)
            {
                WarehouseWindow.CurrIconDrag.BG.SetActive(false);
            }
            BG.SetActive(true);
            WarehouseWindow.CurrIconDrag = this;
            WarehouseWindow.Index = Index;
            WarehouseWindow.itemID = id;

            WarehouseWindow.OnClickItem();

        }
        else if (OptState == OptState.Drag)
        {
            // A drop on Backpack is refused while the player is dead.
            if (obj && obj.name == "Backpack")
            {

                // 修复 玩家死亡后 还可以存取  问题
                if (!GameManager.Instance.PlayerData.IsAlive)
                {
                    GUIData.AddNotifyData_Attr(GameManager.Instance.GetLanguageByString("Notice_10010"), 3f);
                }
                // 鱼骨架 无法存入背包
                else if (ItemInfo.m_ItemType == 304)
                {
                    // For item type 304 the floating icon is simply removed and no tips appear.
                    if (IconObj)
                    {
                        Destroy(IconObj);
                    }
                }
                else
                {
                    // IsToBackpack is true for a Backpack drop and false for a Delete drop. It is
                    // assigned after ShowTips returns.
                    WarehouseWindow.ShowTips();
                    WarehouseWindow.IsToBackpack = true;
                }
            }
            else if (obj && obj.name == "Delete")
            {

                 //修复 玩家死亡后 还可以存取  问题
                if (!GameManager.Instance.PlayerData.IsAlive)
                {
                    GUIData.AddNotifyData_Attr(GameManager.Instance.GetLanguageByString("Notice_10010"), 3f);
                }

                else if (GameManager.Instance.carrierData.isRide && GameManager.Instance.carrierData.CurCarrier == ItemInfo.m_key)
                {
                    // Deleting is refused with BuildTips_10011 when the player is riding the
                    // carrier whose key equals this item's key.
                    if (IconObj)
                    {
                        Destroy(IconObj);
                    }
                    IconObj = null;
                    GUIData.AddNotifyData_Attr(GameManager.Instance.GetLanguageByString("BuildTips_10011"), 3f);
                }
                else if (!string.IsNullOrEmpty(GameManager.Instance.carrierData.CurCarrier) && GameManager.Instance.carrierData.CurSelfChequerCount > 0)
                {
                    // Deleting any item is refused with BuildTips_10012 while a current carrier
                    // exists and CurSelfChequerCount is above 0.
                    if (IconObj)
                    {
                        Destroy(IconObj);
                    }
                    IconObj = null;
                    GUIData.AddNotifyData_Attr(GameManager.Instance.GetLanguageByString("BuildTips_10012"), 3f);
                }
                else
                {
                    WarehouseWindow.ShowTips();
                    WarehouseWindow.IsToBackpack = false;
                }
            }
        }
        // Cleanup runs for every release, whether tap, drop or cancelled press. It restores scale
        // and scrolling, removes the float and tints, and stops the timer so it cannot fire after
        // release.
        UpAnim();
        if (IconObj)
        {
            Destroy(IconObj);
        }
        IconObj = null;
        ScrollRect.vertical = true;
        OptState = OptState.None;

       
        if (BackpackImg)
        {
            BackpackImg.color = Color.white;
        }
        if (DeleteImg)
        {
            DeleteImg.color = Color.white;
        }
        if (longPressRoutine != null)
        {
            StopCoroutine(longPressRoutine);
            longPressRoutine = null;
        }
    }
    /// <summary>
    /// 长按事件
    /// </summary>
    /// <param name="eventData"></param>
    /// <returns></returns>
    public IEnumerator OnLongPress(PointerEventData eventData)
    {
        // After 0.25 s, a press still in Down turns into an icon drag through CreateIcon.
        yield return new WaitForSeconds(0.25f);
        if (OptState == OptState.Down)
        {
            CreateIcon(eventData);
        }
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        // Forwarded unconditionally, so the ScrollRect sees every drag start even when an icon
        // drag follows.
        ScrollRect.OnBeginDrag(eventData);
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        ScrollRect.OnEndDrag(eventData);
        // Clears the not-placeable marker that DragIcon shows for item type 304.
        WarehouseWindow.HideNotplaceImg();
    }
    public void OnDrag(PointerEventData eventData)
    {

        // Movement under 60 px while Down is swallowed. For example, moving from (100,100) to
        // (150,140) is about 64 px, so the long press is cancelled and later drag events scroll
        // the list.
        if (OptState == OptState.Down)
        {
            //移动过多
            if ((startPos-eventData.position).magnitude>60f)
            {
                StopCoroutine(longPressRoutine);
                OptState =OptState.None;
            }
            return;
        }
        else if (OptState == OptState.Drag)
        {
            // Vertical scrolling is disabled so the list does not move under the dragged icon;
            // OnPointerUp turns it back on.
            DragIcon(eventData);
            if (ScrollRect.vertical)
            {
                ScrollRect.vertical = false;
            }
            return;
        }
        else
        {
            ScrollRect.OnDrag(eventData);
        }
    }

    private void CreateIcon(PointerEventData eventData)
    {
        // Set before the Canvas lookup, so without a parent Canvas the release is still handled as
        // a drop, with no floating icon.
        OptState = OptState.Drag;

        //复制当前图标
        Canvas canvas = FindInParents<Canvas>(gameObject);
        if (canvas == null)
            return;

        IconObj = new GameObject("icon");
        // Parented to the canvas root and made last sibling so it draws above everything else in
        // that canvas.
        IconObj.transform.SetParent(canvas.transform, false);
        IconObj.transform.SetAsLastSibling();

        Image image = IconObj.AddComponent<Image>();
        CanvasGroup group = IconObj.AddComponent<CanvasGroup>();
        // Raycasts pass through the floating icon to Backpack or Delete beneath it; otherwise
        // DragIcon would hit the icon itself.
        group.blocksRaycasts = false;
        // 设置拖动图片
        image.sprite = Icon.overrideSprite;
        RectTransform item = Icon.GetComponent<RectTransform>();

        RectTransform iconRect = IconObj.GetComponent<RectTransform>();
        // The copy takes the sprite's pixel size, not the cell's rect size.
        iconRect.sizeDelta = Icon.sprite.rect.size;

        //选中状态
        if (WarehouseWindow.CurrIconDrag)
        {
            WarehouseWindow.CurrIconDrag.BG.SetActive(false);
        }
        // Same selection steps as a tap, but it calls UpdateInfo instead of OnClickItem.
        BG.SetActive(true);
        WarehouseWindow.CurrIconDrag = this;
        WarehouseWindow.Index = Index;
        WarehouseWindow.itemID = id;


        //更新信息
        WarehouseWindow.UpdateInfo();

        SetDraggedPosition(eventData);
    }

    private void DragIcon(PointerEventData eventData)
    {
        if (IconObj)
        {
            SetDraggedPosition(eventData);
        }

        // Refreshed on every drag event, so the target is whatever lies under the pointer at the
        // last move.
        obj = eventData.pointerCurrentRaycast.gameObject;
        // 鱼骨架 显示不可储存

        if (ItemInfo.m_ItemType == 304)
        {
            // Called on every drag event for this type; OnEndDrag hides it.
            WarehouseWindow.ShowNotPlaceImg();
        }

        if (obj && obj.name == "Backpack")
        {
            // 鱼骨架 无法存入背包
            if (ItemInfo.m_ItemType == 304)
            {
                // Returns before tinting, so Backpack never turns yellow for type 304.
                return;
            }
            if (!BackpackImg)
            {
                BackpackImg = obj.GetComponent<Image>();
            }
            if (BackpackImg)
            {
                BackpackImg.color = Color.yellow;
            }

            if (DeleteImg)
            {
                DeleteImg.color = Color.white;
            }
        }
        else if (obj && obj.name == "Delete")
        {
            if (!DeleteImg)
            {
                DeleteImg = obj.GetComponent<Image>();
            }
            if (DeleteImg)
            {
                DeleteImg.color = Color.yellow;
            }
            if (BackpackImg)
            {
                BackpackImg.color = Color.white;
            }


        }
        else
        {
            if (BackpackImg)
            {
                BackpackImg.color = Color.white;
            }
            if (DeleteImg)
            {
                DeleteImg.color = Color.white;
            }
        }


    }

    /// <summary>
    /// Projects the screen point onto the plane of the rect under the pointer using the press
    /// camera. With nothing under the pointer the icon keeps its last position.
    /// </summary>
    private void SetDraggedPosition(PointerEventData eventData)
    {
        RectTransform rt;
        if (eventData.pointerEnter != null && eventData.pointerEnter.transform as RectTransform != null)
        {
            rt = eventData.pointerEnter.transform as RectTransform;
        }
        else
        {
            return;
        }

        RectTransform rect = IconObj.GetComponent<RectTransform>();
        Vector3 globalMousePos;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, eventData.position, eventData.pressEventCamera, out globalMousePos))
        {
            // The two adjustments leave a net +0.25 world units on y.
            globalMousePos.y += 0.75f;
            globalMousePos.y -= 0.5f;

            rect.position = globalMousePos;
            rect.rotation = rt.rotation;
        }
    }
    /// <summary>
    /// Checks the object itself first, then walks up the parents and returns the nearest match, or
    /// null if none has a T.
    /// </summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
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
