/*
 * Shows the warehouse upgrade panel for the level in WarehouseData.LVID. It fills six pooled
 * requirement cells with have/need counts for the next level and, on Upgrade, spends the materials
 * and advances the level. Init derives IsOk from the WarehouseUpgradeItem.Info results, and
 * OnUpgradeClick spends only while IsOk is true. Each cell shows a tooltip through the window's
 * ShowTips after a 0.25 s hold and forwards drags to the parent ScrollRect. Init runs again after
 * each upgrade and reuses the created cells.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// One requirement cell. It shows a held-press tooltip and otherwise passes drags to the scroll
/// view.
/// </summary>
public class WarehouseUpgradeItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler
{
    [Header("UI")]
    [SerializeField] private Image Icon;
    [SerializeField] private Text Text;
    private ItemTableGenerate ItemTable;
    private WarehouseUpgradeWindow WarehouseUpgradeWindow;
    private ScrollRect ParentScroll;
    private OptState OptState;
    /// <summary>
    /// Returns true when haveNum reaches needNum. For example, have 3 and need 5 produces
    /// "&lt;color=#DF5134&gt;3&lt;/color&gt;/5" and returns false.
    /// </summary>
    public bool Info(ScrollRect parentScroll,ItemTableGenerate itemTable,WarehouseUpgradeWindow warehouseUpgradeWindow, Sprite sprite,int haveNum, int needNum )
    {
        ParentScroll = parentScroll;
        ItemTable = itemTable;
        WarehouseUpgradeWindow = warehouseUpgradeWindow;
        Icon.sprite = sprite;
        if(haveNum >= needNum)
        {
            Text.text = string.Format("<color=#677120>{0}</color>/{1}", haveNum, needNum); 
            return true;
        }
        else
        {
            Text.text = string.Format("<color=#DF5134>{0}</color>/{1}", haveNum, needNum);
        }
        return false;
    }
    #region 按钮点击事件
    public void OnPointerDown(PointerEventData eventData)
    {
        // The coroutine handle is not kept; the state check in OnLongPress decides whether the
        // tooltip appears.
        OptState = OptState.Down;
        StartCoroutine(OnLongPress(eventData));
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        // Setting None also stops a pending timer from showing the tooltip after release.
        OptState = OptState.None;
        WarehouseUpgradeWindow.HideTips();
    }
    public IEnumerator OnLongPress(PointerEventData eventData)
    {
        yield return new WaitForSeconds(0.25f);
        if (OptState == OptState.Down)
        {
            Vector3 pos = Vector3.zero;

            // Uses Input.mousePosition rather than eventData.position, projected onto this cell's
            // rect through GameManager.Instance.UICamera.
            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(transform as RectTransform, Input.mousePosition, GameManager.Instance.UICamera, out pos))
            {
                WarehouseUpgradeWindow.ShowTips(pos, ItemTable);
            }
        }
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        WarehouseUpgradeWindow.HideTips();
        ParentScroll.OnBeginDrag(eventData);
        // Setting Drag keeps a pending long press from opening the tooltip during scrolling.
        OptState = OptState.Drag;
    }
    public void OnDrag(PointerEventData eventData)
    {
        ParentScroll.OnDrag(eventData);
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        ParentScroll.OnEndDrag(eventData);
    }
    #endregion
}

public class WarehouseUpgradeWindow : UIWindowBase
{
    private BuildTableGenerate buildTable;
    private BuildTableGenerate NextbuildTable;
    /// <summary>
    /// Cleared in Init by any requirement that is short, or when no next level exists.
    /// </summary>
    bool IsOk = true;
    /// <summary>
    /// Six cells are created on the first Init and reused afterwards.
    /// </summary>
    List<WarehouseUpgradeItem>  ItemInfos = new List<WarehouseUpgradeItem>();
    SpriteAtlas ItemAtlas;
    SpriteAtlas CookAtlas;
    public override void OnOpen()
    {
        GameManager.Instance.ClickButtonSFX();
        // Atlases load before Init because Init pulls sprites from both.
        ItemAtlas = ResourceManager.Load<SpriteAtlas>("ItemIcon");
        CookAtlas = ResourceManager.Load<SpriteAtlas>("CookIcon");
        Init();
        InitEvent();
    }
    void InitEvent()
    {
        AddOnClickListener("Close", OnCloseClick);
        AddOnClickListener("CloseTips", OnCloseTipsClick);
        AddOnClickListener("Upgrade", OnUpgradeClick);
        // Removed again in ExitAnim so a closed window no longer reacts to CloseGameUI.
        GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI);
        GetText("Text").text = GameManager.Instance.GetLanguageByString("WarehouseUpgrade_10001");
    }
    private void CloseGameUI(params object[] args)
    {
        UIManager.CloseUIWindow(this, true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }
    private void OnCloseClick(InputUIOnClickEvent e)
    {
        UIManager.CloseUIWindow(this, true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }
    private void OnCloseTipsClick(InputUIOnClickEvent e)
    {
        GetGameObject("Tips").SetActive(false);
    }
    void Init()
    {
        buildTable = null;
        NextbuildTable = null;
        buildTable = DataGenerateManager<BuildTableGenerate>.GetData(GameManager.Instance.WarehouseData.LVID);
        // An m_NextID of "0" leaves NextbuildTable null, which selects the maximum-level branch
        // below.
        if(buildTable.m_NextID!="0")
        {
            NextbuildTable = DataGenerateManager<BuildTableGenerate>.GetData(buildTable.m_NextID);
        }
        GetText("LVText").text = string.Format(GameManager.Instance.GetLanguageByString("WarehouseUpgrade_10002"), GameManager.Instance.WarehouseData.LV);
        GetText("CurPropertyTextL").text = string.Format(GameManager.Instance.GetLanguageByString("WarehouseUpgrade_10003"), GameManager.Instance.WarehouseData.GirdNum);
        // All cells are hidden first so cells left from a previous Init do not linger when fewer
        // requirements follow.
        foreach (var item in ItemInfos)
        {
            item.gameObject.SetActive(false);
        }
        if(NextbuildTable!=null)
        {
            // Starts optimistic; any requirement that fails below clears it.
            IsOk = true;
            GetText("NextPropertyTextL").text = string.Format(GameManager.Instance.GetLanguageByString("WarehouseUpgrade_10004"), NextbuildTable.m_Population);
            GetImage("Upgrade").sprite = CookAtlas.GetSprite("End_ON");
            //更新道具
            if (ItemInfos.Count == 0)
            {
                // Each cell is cloned from ItemOriginal under Content.
                for (int i = 0; i < 6; i++)
                {
                    GameObject go = GameObject.Instantiate(GetGameObject("ItemOriginal"), GetRectTransform("Content"));
                    go.name = i.ToString();
                    go.GetComponent<RectTransform>().localScale = Vector3.one;
                    ItemInfos.Add(go.GetComponent<WarehouseUpgradeItem>());
                }
            }

            // Index of the next free cell. Only entries other than "0" consume one.
            int Num = 0;
            foreach (string item in NextbuildTable.m_Requirement)
            {
                if (item != "0")
                {
                    // Quotes are stripped, then the entry splits into id and count; for example,
                    // "\"A,5\"" becomes ["A","5"].
                    string[] Datas = item.Replace("\"", "").Split(',');
                    ItemTableGenerate itemTable = DataGenerateManager<ItemTableGenerate>.GetData(Datas[0]);
                    int haveNum = 0;
                    // For this id the count is PlayerData.Population. Otherwise backpack plus
                    // warehouse counts are summed, so 2 in the backpack and 4 in the warehouse
                    // give 6 against a need of 5.
                    if (Datas[0]== "Amg101001")
                    {
                        haveNum = GameManager.Instance.PlayerData.Population;
                    }
                    else
                    {
                        if (GameManager.Instance.BackpackData.GetItem(Datas[0]) != null)
                        {
                            haveNum += GameManager.Instance.BackpackData.GetItem(Datas[0]).goodsCount;
                        }
                        haveNum += GameManager.Instance.WarehouseData.GetItemNum(Datas[0]);
                    }
                    WarehouseUpgradeItem warehouseUpgradeItem = ItemInfos[Num];
                    warehouseUpgradeItem.gameObject.SetActive(true);
                    Num++;
                    // int.Parse throws if the count part is not an integer.
                    if (!warehouseUpgradeItem.Info(GetScrollRect("ScrollView"), itemTable, this, ItemAtlas.GetSprite(itemTable.m_Icon), haveNum,int.Parse(Datas[1])))
                    {
                        IsOk = false;
                        // Once switched off for a short requirement, the sprite stays off for the
                        // rest of this pass.
                        GetImage("Upgrade").sprite = CookAtlas.GetSprite("Begin_OFF");
                    }
                }
            }
            GetText("UpgradeText").text = GameManager.Instance.GetLanguageByString("WarehouseUpgrade_10006");
        }
        else
        {
            // Maximum level: the next-level info is hidden and Upgrade is drawn disabled.
            IsOk = false;
            GetGameObject("NextInfoObj").SetActive(false);
            GetImage("Upgrade").sprite = CookAtlas.GetSprite("Begin_OFF");
            GetText("UpgradeText").text = GameManager.Instance.GetLanguageByString("WarehouseUpgrade_10005");
        }
    }

    /// <summary>
    /// 点击升级事件
    /// </summary>
    /// <param name="e"></param>
    private void OnUpgradeClick(InputUIOnClickEvent e)
    {
        if (IsOk)
        {
            foreach (string item in NextbuildTable.m_Requirement)
            {
                if (item != "0")
                {
                    string[] Datas = item.Replace("\"", "").Split(',');
                    // The population requirement is checked in Init but never deducted here.
                    if (Datas[0] != "Amg101001")
                    {
                        // Spends from the backpack first and takes the remainder from the
                        // warehouse. For example, need 5 with 3 in the backpack uses 3, then
                        // SubItem takes 2.
                        int needNum = int.Parse(Datas[1]);
                        //先扣除背包中的材料
                        if (GameManager.Instance.BackpackData.GetItem(Datas[0]) != null)
                        {
                            int haveNum = GameManager.Instance.BackpackData.GetItem(Datas[0]).goodsCount;
                            if (haveNum >= needNum)
                            {
                                GameManager.Instance.BackpackData.UseItem(Datas[0], needNum);
                                needNum = 0;
                            }
                            else
                            {
                                needNum -= haveNum;
                                GameManager.Instance.BackpackData.UseItem(Datas[0], haveNum);
                            }
                        }
                        if (needNum != 0)
                        {
                            GameManager.Instance.WarehouseData.SubItem(Datas[0], needNum);
                        }
                    }
                }
            }
            // LVID moves to the next row's key, and grid slots grow by that row's m_Population.
            // Init then rebuilds the panel for the new level.
            GameManager.Instance.WarehouseData.LVID = NextbuildTable.m_key;
            GameManager.Instance.WarehouseData.LV++;
            GameManager.Instance.WarehouseData.AddGirdNum(NextbuildTable.m_Population);
            Init();
            GlobalEvent.DispatchEvent(UIEventType.RefreshItemView);
        }else
        {
            // At maximum level a click does nothing; otherwise the shortage Tips panel opens.
            if(NextbuildTable!=null)
            {
                GetGameObject("Tips").SetActive(true);
            }
        }
    }
    /// <summary>
    /// 显示tips
    /// </summary>
    /// <param name="ver"></param>
    /// <param name="itemTable"></param>
    public void ShowTips(Vector3 ver ,ItemTableGenerate itemTable)
    {
        // m_Tid is used as a language key. The position is a world point from the cell.
        GetText("ItemTipsText").text = GameManager.Instance.GetLanguageByString(itemTable.m_Tid);
        GetRectTransform("ItemTips").position = ver;
        GetGameObject("ItemTips").SetActive(true);
    }
    /// <summary>
    /// 隐藏tips
    /// </summary>
    public void HideTips()
    {
        GetGameObject("ItemTips").SetActive(false);
    }
    #region 动画
    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        // The base animation runs as its own coroutine, so this override finishes after one frame.
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));

        yield return new WaitForEndOfFrame();
    }

    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        GameManager.Instance.CloseWindowSFX();
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));

        yield return new WaitForEndOfFrame();
    }
    #endregion
}
