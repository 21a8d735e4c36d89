/*
 * Runs a repair-and-energy panel. Listed parts can be repaired by spending the items their
 * AirshipGenerate row requires, and time-back items can be spent one at a time to fill an energy
 * bar toward a configured maximum. OnOpen registers listeners and shows each unrepaired part with
 * a sprite for whether it is affordable now, then Init binds the item views and loads energy.
 * Clicking a part stores its key and shows its requirements through InitItem, which sets isRepair
 * and the shared airship field that OnRepairBtnClick and OnGoodItemDown then rely on. Energy
 * changes go through RefreshSilder, which also writes them back to PlayerData.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class TimebackWindow : UIWindowBase
{
    public List<TimebackItem> TimebackList;
    public List<Image> PartsList;
    /// <summary>
    /// Holds one RepairItem wrapper per GoodsList object, built in Awake in the same order, so
    /// index i in both lists refers to the same slot.
    /// </summary>
    List<RepairItem> PartItemsList = new List<RepairItem>();
    public List<GameObject> GoodsList;
    private BuildTableGenerate buildTable;
    /// <summary>
    /// Working copy of PlayerData.curReviveEnergy.
    /// </summary>
    private int curEnergy;
    private int maxEnergy;
    /// <summary>
    /// Name of the last clicked part, which is also its AirshipGenerate key.
    /// </summary>
    private string clickKey;
    /// <summary>
    /// Result of the last InitItem call: whether every requirement of the clicked part is met.
    /// </summary>
    private bool isRepair;
    public TimebackItem curTimebackItem;
    /// <summary>
    /// Shared by IsCanRepair and InitItem, which both overwrite it. After a part click it holds
    /// that part's row.
    /// </summary>
    private AirshipGenerate airship;
    RepairItem repairItem;
    private SpriteAtlas FightIcon;

    void Awake()
    {
        FightIcon = ResourceManager.Load<SpriteAtlas>("FightIcon");

        for (int i = 0; i < GoodsList.Count; i++)
        {
            repairItem = new RepairItem(GoodsList[i]);
            PartItemsList.Add(repairItem);
        }
    }

    private void OnEnable()
    {
        // Clears the selection each time the object is enabled, so a reopened window starts with
        // none.
        curTimebackItem = null;
    }

    public override void OnOpen()
    {
        InitEvent();
        // A part stays visible only while its TimeBackDic value is false. Its sprite reflects
        // whether its requirements are met right now.
        for (int i = 0; i < PartsList.Count; i++)
        {
            PartsList[i].gameObject.SetActive(!GameManager.Instance.timebackData.TimeBackDic[PartsList[i].name]);
            if (IsCanRepair(i))
            {
                PartsList[i].sprite = FightIcon.GetSprite("ovshrr");
            }
            else
            {
                PartsList[i].sprite = FightIcon.GetSprite("ovshre");
            }
        }
        Init();
        Translate();
    }

    private void Translate()
    {
        GetText("Text").text = GameManager.Instance.GetLanguageByString("Timeback_10001");
        GetText("Text (1)").text = GameManager.Instance.GetLanguageByEnter("Timeback_10002");
        GetText("Text (2)").text = GameManager.Instance.GetLanguageByString("Timeback_10003");
        GetText("AddStoneText").text = GameManager.Instance.GetLanguageByEnter("Timeback_10004");
        GetText("GoodsText").text = GameManager.Instance.GetLanguageByString("Timeback_10005");
        GetText("RepairText").text = GameManager.Instance.GetLanguageByString("Timeback_10006");
        GetText("TipsText").text = GameManager.Instance.GetLanguageByString("Timeback_10007");
    }

    /// <summary>
    /// Each m_Condition entry is an id and a count separated by a comma, with quotes removed before
    /// splitting. The part counts as repairable only if every entry is covered by backpack plus
    /// warehouse stock; the loop stops at the first shortfall, and a row with no entries returns
    /// false. Example: an entry needing 3 passes with 2 in the backpack and 1 in the warehouse. The
    /// row is also left in the airship field.
    /// </summary>
    private bool IsCanRepair(int index)
    {
        bool isCanRepair = false;
        var key = PartsList[index].name;
        airship = DataGenerateManager<AirshipGenerate>.GetData(key);
        int itemNum = 0;
        for (int i = 0; i < airship.m_Condition.Length; i++)
        {
            string id = airship.m_Condition[i].Replace("\"", "").Split(',')[0];
            int num = int.Parse(airship.m_Condition[i].Replace("\"", "").Split(',')[1]);
            GoodItem itemData = GameManager.Instance.BackpackData.GetItem(id);
            int itemCount = itemData != null ? itemData.goodsCount : 0;
            itemNum = itemCount + GameManager.Instance.WarehouseData.GetItemNum(id);
            if (itemNum >= num)
            {
                isCanRepair = true;
            }
            else
            {
                isCanRepair = false;
                break;
            }
        }

        return isCanRepair;
    }

    /// <summary>
    /// Binds TimebackList[i] to the item id in the first field of buildTable.m_Output[i], so
    /// m_Output needs at least as many entries as TimebackList. maxEnergy is the const row's m_Note
    /// parsed as an integer.
    /// </summary>
    private void Init()
    {
        buildTable = DataGenerateManager<BuildTableGenerate>.GetData("Arc100042");
        GetGameObject("Timeback").SetActive(true);
        for (int i = 0; i < TimebackList.Count; i++)
        {
            TimebackList[i].Init(buildTable.m_Output[i].Replace("\"", "").Split(',')[0], this);
        }
        maxEnergy = int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0018").m_Note);
        curEnergy = GameManager.Instance.PlayerData.curReviveEnergy;
        RefreshSilder();
    }

    private void InitEvent()
    {
        AddOnClickListener("AddStoneBtn", AddStoneClick);
        AddOnClickListener("CloseBtn", CloseClick);
        AddOnClickListener("CloseGoodBtn", OnCloseRepairClick);
        AddOnClickListener("RepairBtn", OnRepairBtnClick);
        AddOnClickListener("Tips", OnCloseTipsClick);
        for (int i = 0; i < PartsList.Count; i++)
        {
            // Each part is wired by its object name, which OnBtnClick later reads back as the key.
            AddOnClickListener(PartsList[i].name, OnBtnClick);
        }

        GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI);
    }

    private void OnCloseTipsClick(InputUIOnClickEvent inputEvent)
    {
        GetGameObject("Tips").gameObject.SetActive(false);
    }

    /// <summary>
    /// Acts on the part chosen by the last OnBtnClick. If not all of its requirements were met,
    /// only the Tips panel opens. Otherwise it marks the part repaired, hides the requirement panel
    /// and the part, and sets whether AddStoneBtn takes clicks based on GetIsStart. It then spends
    /// the items and rebuilds the item views and energy bar.
    /// </summary>
    private void OnRepairBtnClick(InputUIOnClickEvent inputEvent)
    {
        if (isRepair)
        {
            GameManager.Instance.timebackData.SetValue(clickKey, isRepair);
            GetGameObject("Goods").SetActive(false);
            for (int i = 0; i < GoodsList.Count; i++)
            {
                GoodsList[i].SetActive(false);
            }
            // The index is the integer after the first seven characters of the key, minus 21; a
            // suffix of 23 gives index 2.
            PartsList[int.Parse(clickKey.Substring(7)) - 21].gameObject.SetActive(false);
            if (GameManager.Instance.timebackData.GetIsStart())
            {
                GetImage("AddStoneBtn").raycastTarget = true;
            }
            else
            {
                GetImage("AddStoneBtn").raycastTarget = false;
            }
            // Spends from the backpack first and takes the rest from the warehouse. Needing 5 with
            // 3 in the backpack removes those 3 plus 2 from the warehouse. With no backpack entry,
            // all 5 come from the warehouse.
            for (int i = 0; i < airship.m_Condition.Length; i++)
            {
                string[] conditions = airship.m_Condition[i].Replace("\"", "").Split(',');
                string itemId = conditions[0];
                int itemCount = int.Parse(conditions[1]);
                if (GameManager.Instance.BackpackData.GetItem(itemId) != null)
                {
                    int itemNum = GameManager.Instance.BackpackData.GetItem(itemId).goodsCount;
                    if (itemNum >= int.Parse(conditions[1]))
                    {
                        GameManager.Instance.BackpackData.RemoveItem(itemId, itemCount);
                        itemCount = 0;
                    }
                    else
                    {
                        itemCount -= itemNum;
                        GameManager.Instance.BackpackData.RemoveItem(itemId, itemNum);
                    }
                }
                if (itemCount != 0)
                {
                    GameManager.Instance.WarehouseData.SubItem(itemId, itemCount);
                }
            }
            Init();
        }
        else
        {
            GetGameObject("Tips").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Global close handler. Its listener is removed in ExitAnim rather than here.
    /// </summary>
    private void CloseGameUI(params object[] args)
    {
        UIManager.CloseUIWindow(this, true, (UI, objs) =>
          {
              UIManager.DestroyUI(this);
          });
    }

    private void CloseClick(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.CloseWindowSFX();
        UIManager.CloseUIWindow(this, true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }

    /// <summary>
    /// Checks in order that time-back is active, that it has started, that an item is selected and
    /// that energy is below the maximum. Each failed check shows its own message and stops.
    /// Otherwise one unit of the selected item is spent.
    /// </summary>
    private void AddStoneClick(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.ClickButtonSFX();
        if (!GameManager.Instance.PlayerData.isActiveTimeBack)
        {
            if (MessageBoxWindow.Instance == null || !MessageBoxWindow.Instance.gameObject.activeSelf)
                UIManager.OpenUIWindow("MessageBoxWindow", (UI, objs) =>
                {
                    MessageBoxWindow.ShowMessagePage(GameManager.Instance.GetLanguageByString("MessageBox_10006"), null, "", null, "", false, false, false);
                });
            return;
        }
        if (GameManager.Instance.timebackData.GetIsStart())
        {
            if (curTimebackItem == null)
            {
                if (MessageBoxWindow.Instance == null || !MessageBoxWindow.Instance.gameObject.activeSelf)
                    UIManager.OpenUIWindow("MessageBoxWindow", (UI, objs) =>
                    {
                        MessageBoxWindow.ShowMessagePage(GameManager.Instance.GetLanguageByString("MessageBox_10005"), null, "", null, "", false, false, false);
                    });
                return;
            }
            if (curEnergy >= maxEnergy)
            {
                if (MessageBoxWindow.Instance == null || !MessageBoxWindow.Instance.gameObject.activeSelf)
                    UIManager.OpenUIWindow("MessageBoxWindow", (UI, objs) =>
                    {
                        MessageBoxWindow.ShowMessagePage(GameManager.Instance.GetLanguageByString("MessageBox_10004"), null, "", null, "", false, false, false);
                    });
                return;
            }
            bool isUse = false;
            // A backpack entry takes priority. If it exists, the warehouse is not tried even when
            // the backpack count is below one, and then nothing is spent.
            if (GameManager.Instance.BackpackData.GetItem(curTimebackItem.itemId) != null)
            {
                if (GameManager.Instance.BackpackData.GetItem(curTimebackItem.itemId).goodsCount >= 1)
                {
                    GameManager.Instance.BackpackData.RemoveItem(curTimebackItem.itemId, 1);
                    isUse = true;
                }
            }
            else if (GameManager.Instance.WarehouseData.BaseItems.ContainsKey(curTimebackItem.itemId))
            {
                GameManager.Instance.WarehouseData.SubItem(curTimebackItem.itemId, 1);
                isUse = true;
            }
            if (isUse)
            {
                // Adds the second field of every output entry whose id matches. With 90 energy and
                // an entry adding 20, the total becomes 110 because it is not clamped, and the
                // check above then refuses further adds.
                for (int i = 0; i < buildTable.m_Output.Length; i++)
                {
                    if (curTimebackItem.itemId == buildTable.m_Output[i].Replace("\"", "").Split(',')[0])
                    {
                        curEnergy += int.Parse(buildTable.m_Output[i].Replace("\"", "").Split(',')[1]);
                    }
                }
                // Re-Init with isChoose true refreshes the count while keeping the highlight.
                curTimebackItem.Init(curTimebackItem.itemId, this, true);
                RefreshSilder();
            }
        }
        else if (MessageBoxWindow.Instance == null || !MessageBoxWindow.Instance.gameObject.activeSelf)
            UIManager.OpenUIWindow("MessageBoxWindow", (UI, objs) =>
            {
                MessageBoxWindow.ShowMessagePage(GameManager.Instance.GetLanguageByString("MessageBox_10002"), null, "", null, "", false, false, false);
            });
    }

    private void RefreshSilder()
    {
        GameManager.Instance.PlayerData.curReviveEnergy = curEnergy;
        // Example: 30 of 120 fills the bar to 0.25 and shows 30/120.
        GetImage("silder").fillAmount = curEnergy / System.Convert.ToSingle(maxEnergy);
        GetText("Bartext").text = $"{curEnergy}/{maxEnergy}";
    }

    private void OnBtnClick(InputUIOnClickEvent inputEvent)
    {
        // m_compName is the clicked part's object name. The local airship only sets the title, and
        // InitItem refreshes the shared field.
        clickKey = inputEvent.m_compName;
        GetGameObject("Goods").gameObject.SetActive(true);
        var airship = DataGenerateManager<AirshipGenerate>.GetData(clickKey);
        GetText("NameText").text = GameManager.Instance.GetLanguageByString(airship.m_TNId);
        InitItem(clickKey);
    }

    public void OnGoodItemDown(int index)
    {
        // Uses the airship field from the last InitItem, so index must lie within both its
        // m_Condition and PartItemsList.
        GetGameObject("goodsTips").gameObject.SetActive(true);
        GetGameObject("goodsTips").transform.position = PartItemsList[index].gameobject.transform.position;
        string itemId = airship.m_Condition[index].Replace("\"", "").Split(',')[0];
        GetText("TipsName").text = GameManager.Instance.GetLanguageByString(DataGenerateManager<ItemTableGenerate>.GetData(itemId).m_Tid);
    }

    public void OnGoodItemUp(int index)
    {
        GetGameObject("goodsTips").gameObject.SetActive(false);
    }

    private void InitItem(string key)
    {
        // Shows and fills one RepairItem per requirement, so GoodsList must have at least that
        // many entries, and slots beyond that are left as they were. isRepair follows the same
        // all-met rule as IsCanRepair, but with no requirements it keeps its earlier value.
        airship = DataGenerateManager<AirshipGenerate>.GetData(key);
        for (int i = 0; i < airship.m_Condition.Length; i++)
        {
            PartItemsList[i].gameobject.SetActive(true);
            PartItemsList[i].InitData(airship.m_Condition[i].Replace("\"", "").Split(',')[0], int.Parse(airship.m_Condition[i].Replace("\"", "").Split(',')[1]));
        }

        for (int i = 0; i < airship.m_Condition.Length; i++)
        {
            int itemCount = 0;
            if (GameManager.Instance.BackpackData.GetItem(airship.m_Condition[i].Replace("\"", "").Split(',')[0]) != null)
            {
                itemCount += GameManager.Instance.BackpackData.GetItem(airship.m_Condition[i].Replace("\"", "").Split(',')[0]).goodsCount;
            }
            itemCount += GameManager.Instance.WarehouseData.GetItemNum(airship.m_Condition[i].Replace("\"", "").Split(',')[0]);
            if (itemCount >= int.Parse(airship.m_Condition[i].Replace("\"", "").Split(',')[1]))
            {
                isRepair = true;
            }
            else
            {
                isRepair = false;
                break;
            }
        }
    }

    private void OnCloseRepairClick(InputUIOnClickEvent inputEvent)
    {
        // Hides the requirement slots and the panel without touching isRepair or clickKey.
        for (int i = 0; i < GoodsList.Count; i++)
        {
            GoodsList[i].SetActive(false);
        }
        GetGameObject("Goods").gameObject.SetActive(false);
    }

    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack,
        params object[] objs)
    {        
        // Fades the window's alpha from 0 to 1 over 0.5 seconds and starts the base enter
        // animation only from the fade's completion callback, so the base callbacks come after the
        // fade.
        AnimSystem.UguiAlpha(gameObject, 0, 1, 0.5f, 0, InterpType.Default, true, false, RepeatType.Once, -1,
            (object[] obj) =>
            {
                StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
            });
        yield return new WaitForEndOfFrame();
    }

    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack,
        params object[] objs)
    {
        // Removes the global close listener first, then fades from the current alpha to 0 before
        // running the base exit animation.
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        AnimSystem.UguiAlpha(gameObject, null, 0, 0.5f, 0, InterpType.Default, true, false, RepeatType.Once, -1,
            (object[] obj) =>
            {
                StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
            });
        yield return new WaitForEndOfFrame();
    }
}
