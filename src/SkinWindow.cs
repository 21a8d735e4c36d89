/*
 * Shows a scrollable list of skin items filtered by type and lets the player equip an owned skin
 * or buy a locked one with gold or diamonds. Opening the window fills the list with type 0 rows,
 * sets its texts and registers the button and global close listeners, which OnDestroy removes. The
 * tab methods rebuild the list through InitScrollItem, which reuses pooled SkinItem views kept in
 * SkillList. The confirm button acts on curClickSkinTable, which has to be set from outside first.
 * Gold purchases are granted at once, while diamond purchases only send a request and leave the
 * grant steps to BuySuccessCallBack.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkinWindow : UIWindowBase
{
    /// <summary>
    /// Pool of item views shared by every tab. Entries are created once and then hidden or reused,
    /// never removed, so its count is the largest list shown so far.
    /// </summary>
    [HideInInspector]
    public List<SkinItem> SkillList = new List<SkinItem>();
    /// <summary>
    /// Set from outside this class; OnClickSureBtn does nothing while it is still null.
    /// </summary>
    public SkinTableGenerate curClickSkinTable;
    /// <summary>
    /// Set in Awake to the latest instance that woke up.
    /// </summary>
    public static SkinWindow Instance;

    private void Awake()
    {
        Instance = this;
    }
    /// <summary>
    /// The list always starts on type 0 whenever the window opens, and it is filled before the
    /// listeners are registered.
    /// </summary>
    public override void OnOpen()
    {
        OnAirShipClick();
        Translate();
        InitEvent();
    }

    private void OnDestroy()
    {
        RemoveEvent();
    }

    private void InitEvent()
    {
        // The close button and the background both lead to the same close handler.
        AddOnClickListener("CloseBtn", OnClickCloseBtn);
        AddOnClickListener("BG", OnClickCloseBtn);
        AddOnClickListener("SureBtn", OnClickSureBtn);
        GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI);
    }

    private void RemoveEvent()
    {
        RemoveOnClickListener("CloseBtn", OnClickCloseBtn);
        RemoveOnClickListener("BG", OnClickCloseBtn);
        RemoveOnClickListener("SureBtn", OnClickSureBtn);
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
    }

    /// <summary>
    /// Handler for the global CloseGameUI event. It passes null as the click event, which
    /// OnClickCloseBtn does not read.
    /// </summary>
    private void CloseGameUI(params object[] args)
    {
        OnClickCloseBtn(null);
    }

    /// <summary>
    /// Does nothing unless curClickSkinTable is set and its m_key is in SkinDic. A true value there
    /// means the skin is owned, and it is equipped at once. Otherwise m_CostType picks a gold (1)
    /// or diamond (2) confirmation dialog, and any other cost type does nothing. Each dialog opens
    /// only if no MessageBoxWindow is currently active.
    /// </summary>
    private void OnClickSureBtn(InputUIOnClickEvent inputEvent)
    {
        if(curClickSkinTable != null && GameManager.Instance.skinData.SkinDic.ContainsKey(curClickSkinTable.m_key))
        {
            if (GameManager.Instance.skinData.SkinDic[curClickSkinTable.m_key])
            {
                // Records the skin as the current one for its m_Type, then applies it.
                GameManager.Instance.skinData.SetCurSkinDicValue(curClickSkinTable.m_Type, curClickSkinTable.m_key);
                GameManager.Instance.ChangeSkin(curClickSkinTable);
            }
            else
            {
                if (curClickSkinTable.m_CostType == 1)
                {
                    if (MessageBoxWindow.Instance == null || !MessageBoxWindow.Instance.gameObject.activeSelf)
                        UIManager.OpenUIWindow("MessageBoxWindow", (UI, objs) =>
                        {
                            // The price is formatted into the localized prompt. The first handler
                            // runs on confirm, and the second, empty one leaves everything
                            // unchanged.
                            MessageBoxWindow.ShowMessagePage(string.Format(GameManager.Instance.GetLanguageByString("MessageBox_10035"), curClickSkinTable.m_CostCount), (a) =>
                            {
                                // Gold is checked only on confirm, against the amount at that
                                // moment. With 300 gold and a cost of 200, gold drops to 100, the
                                // skin is marked owned and equipped, and the list for its type is
                                // rebuilt with fresh data.
                                if (GameManager.Instance.PlayerData.Gold >= curClickSkinTable.m_CostCount)
                                {
                                    GameManager.Instance.PlayerData.Gold -= curClickSkinTable.m_CostCount;
                                    GameManager.Instance.skinData.SetSkinDicValue(curClickSkinTable.m_key, true);
                                    GameManager.Instance.skinData.SetCurSkinDicValue(curClickSkinTable.m_Type, curClickSkinTable.m_key);
                                    GameManager.Instance.ChangeSkin(curClickSkinTable);
                                    InitScrollItem(curClickSkinTable.m_Type);
                                }
                                else
                                {
                                    // Not enough gold: only a notice is queued and nothing is
                                    // spent.
                                    GUIData.AddNotifyData_Attr(GameManager.Instance.GetLanguageByString("MessageBox_10037"));
                                }
                            }, GameManager.Instance.GetLanguageByString("BuildTips_10004"), (b) =>
                            {
                            }, GameManager.Instance.GetLanguageByString("BuildTips_10005"), true, true, false);
                        });
                }
                else if(curClickSkinTable.m_CostType == 2)
                {
                    if (MessageBoxWindow.Instance == null || !MessageBoxWindow.Instance.gameObject.activeSelf)
                        UIManager.OpenUIWindow("MessageBoxWindow", (UI, objs) =>
                        {
                            MessageBoxWindow.ShowMessagePage(string.Format(GameManager.Instance.GetLanguageByString("MessageBox_10036"), curClickSkinTable.m_CostCount), (a) =>
                            {
                                // Diamonds are only compared here, never subtracted or granted
                                // locally. The request below carries the cost and the skin's
                                // m_Type, and BuySuccessCallBack holds the grant steps.
                                if (GameManager.Instance.Diamond >= curClickSkinTable.m_CostCount)
                                {
                                    Dictionary<string, object> dic2 = new Dictionary<string, object>
                                    {
                                        { "actionId",10111 },
                                        { "cost",curClickSkinTable.m_CostCount },
                                        { "skin",curClickSkinTable.m_Type },
                                    };
                                    WebworkManager.GetInstance().SendMsg(dic2);
                                    // The second message goes out at most once while
                                    // DeathRecordData's diamond-spent flag stays set, because the
                                    // flag is set right after sending.
                                    if (!GameManager.Instance.DeathRecordData.isSpendDiamond)
                                    {
                                        Dictionary<string, object> dic = new Dictionary<string, object>
                                    {
                                        { "actionId", 11001 },
        { "playerId",GameManager.Instance.playerId},
        { "pointType",UserPointType.UserDataDianType_119 },
        { "parameter1","购买皮肤" },
        { "parameter2",""},
                                    };
                                        WebworkManager.GetInstance().SendMsg(dic);
                                        GameManager.Instance.DeathRecordData.SetIsSpendDiamond();
                                    }
                                }
                                else
                                {
                                    GUIData.AddNotifyData_Attr(GameManager.Instance.GetLanguageByString("MessageBox_10038"));
                                }
                            }, GameManager.Instance.GetLanguageByString("BuildTips_10004"), (b) =>
                            {
                            }, GameManager.Instance.GetLanguageByString("BuildTips_10005"), true, true, false);
                        });
                }
            }
        }
    }

    /// <summary>
    /// Repeats the grant steps of the gold path without spending anything: it marks the skin owned,
    /// equips it and rebuilds its type's list. It dereferences curClickSkinTable without a check,
    /// so that field must be set when this runs.
    /// </summary>
    public void BuySuccessCallBack()
    {
        GameManager.Instance.skinData.SetSkinDicValue(curClickSkinTable.m_key, true);
        GameManager.Instance.skinData.SetCurSkinDicValue(curClickSkinTable.m_Type, curClickSkinTable.m_key);
        GameManager.Instance.ChangeSkin(curClickSkinTable);
        InitScrollItem(curClickSkinTable.m_Type);
    }

    private void OnClickCloseBtn(InputUIOnClickEvent inputEvent)
    {
        // The window is destroyed from the callback passed to CloseUIWindow rather than directly
        // here.
        UIManager.CloseUIWindow<SkinWindow>(true , (UI, objs) =>
       {
           UIManager.DestroyUI(this);
       });
    }

    private void Translate()
    {
        GetText("TitleName").text = GameManager.Instance.GetLanguageByString("Skin_10001");
        GetText("AirShipText").text = GameManager.Instance.GetLanguageByString("FeiChuan_10010");
        GetText("EmailText").text = GameManager.Instance.GetLanguageByString("Skin_10002");
        GetText("SellText").text = GameManager.Instance.GetLanguageByString("Skin_10003");
        GetText("SureText").text = GameManager.Instance.GetLanguageByString("Skin_10004");
    }

    /// <summary>
    /// Tab handler for type 0, which is also the list OnOpen shows.
    /// </summary>
    public void OnAirShipClick()
    {
        Debug.Log("点击SirShip");
        InitScrollItem(0);
    }

    /// <summary>
    /// Tab handler for type 1.
    /// </summary>
    public void OnEmailClick()
    {
        Debug.Log("点击Email");
        InitScrollItem(1);
    }

    /// <summary>
    /// Tab handler for type 2.
    /// </summary>
    public void OnSellClick()
    {
        Debug.Log("点击Sell");
        InitScrollItem(2);
    }

    /// <summary>
    /// Scans every row of the skin table and keeps those whose m_Type equals type, in the order the
    /// table enumerates them. A type with no rows gives an empty list.
    /// </summary>
    public List<SkinTableGenerate> GetSkinList(int type)
    {
        List<SkinTableGenerate> SkinList = new List<SkinTableGenerate>();
        var skinTableData = DataGenerateManager<SkinTableGenerate>.GetAllData();
        foreach (var item in skinTableData)
        {
            if (item.Value.m_Type == type)
            {
                SkinList.Add(item.Value);
            }
        }
        return SkinList;
    }

    /// <summary>
    /// Hides every pooled view, then shows one per matching row. Existing views are reused by
    /// index, and new ones are cloned from the SkinItem template under Content only when the rows
    /// outnumber the pool. With 3 pooled views and 5 rows, views 0 to 2 are reused and 2 are
    /// created. With 5 pooled views and 2 rows, views 2 to 4 stay hidden.
    /// </summary>
    private void InitScrollItem(int type)
    {
        HideScrollItem();
        var SkinData = GetSkinList(type);
        for (int i = 0; i < SkinData.Count; i++)
        {
            if ((i + 1) > SkillList.Count)
            {
                GameObject cardObj = GameObjectManager.CreateGameObject(GetGameObject("SkinItem"), GetGameObject("Content"));
                // Each view is renamed to its row's key, so view names match the tab being shown.
                cardObj.name = SkinData[i].m_key.ToString();
                // Scale is forced to one after the clone is created under Content.
                cardObj.GetComponent<RectTransform>().localScale = Vector3.one;
                SkinItem cardBase = cardObj.GetComponent<SkinItem>();
                cardBase.InitSkinItem(SkinData[i], true);
                SkillList.Add(cardBase);
            }
            else
            {
                SkillList[i].gameObject.name = SkinData[i].m_key.ToString();
                SkillList[i].gameObject.SetActive(true);
                SkillList[i].InitSkinItem(SkinData[i], true);
            }
        }
    }

    private void HideScrollItem()
    {
        for (int i = 0; i < SkillList.Count; i++)
        {
            SkillList[i].gameObject.SetActive(false);
        }
    }
}
