/*
 * Drives the friends panel, where four tabs share one list area and the visitor, friend and wait
 * tabs fill it from GameManager.Instance.friendData. Each of those three tabs records an open
 * time, sends a page request through WebworkManager and clears its own new-item dot. Opening the
 * window wires the close and search buttons and the global CloseGameUI event, sets the fixed
 * texts, selects the visitor tab and then lights dots for categories friendData reports as new.
 * List rows are VisitorItem components kept in a pool that InitItem grows and reuses.
 * SearchSuccess shows one search result row, or hides it and posts a notice when given null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FriendWindow : UIWindowBase
{
    /// <summary>
    /// The selected tab. InitItem, RefreshFriendCount and SearchSuccess all read it, so each toggle
    /// sets it before it fills the list.
    /// </summary>
    public FriendType m_FriendType;
    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened FriendWindow.
    /// </summary>
    public static FriendWindow Instance;
    /// <summary>
    /// Per-tab flags that only RefreshRedDot sets and only the matching toggle clears. Their OR is
    /// copied to GameManager.Instance.isHaveNew, so the main UI dot stays lit while any tab still
    /// has unseen entries.
    /// </summary>
    private bool isHaveNewVisitor;
    private bool isHaveNewFriend;
    private bool isHaveNewWait;
    /// <summary>
    /// Pool of row components created under VisitorContent. This class never removes rows; HideItem
    /// hides them and InitItem reactivates them.
    /// </summary>
    private List<VisitorItem> VisitorList = new List<VisitorItem>();
    private List<FriendInfo> friendList;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The order matters. Listeners and texts come first, then the visitor toggle fills the list
    /// and clears the visitor flag. RefreshRedDot runs last, so the visitor dot comes back if
    /// GetNewCount(0) is still above zero at that moment.
    /// </summary>
    public override void OnOpen()
    {
        InitEvent();
        Translate();
        OnClickVisitorToggle();
        RefreshRedDot();
    }

    /// <summary>
    /// 刷新小红点
    /// </summary>
    public void RefreshRedDot()
    {
        //访客红点
        if (GameManager.Instance.friendData.GetNewCount(0) > 0)
        {
            // This method only turns dots on, and a zero count leaves the dot and flag as they
            // were. The indices 0, 1 and 3 given to GetNewCount are the same values the visitor,
            // friend and wait toggles send as page.
            isHaveNewVisitor = true;
            GetGameObject("VisitorRedDot").SetActive(true);
            GetText("VisitorNewText").text = GameManager.Instance.friendData.GetNewCount(0).ToString();
        }
        //好友红点
        if (GameManager.Instance.friendData.GetNewCount(1) > 0)
        {
            isHaveNewFriend = true;
            GetGameObject("FriendRedDot").SetActive(true);
            GetText("FriendNewText").text = GameManager.Instance.friendData.GetNewCount(1).ToString();
        }
        //待通过红点
        if (GameManager.Instance.friendData.GetNewCount(3) > 0)
        {
            isHaveNewWait = true;
            GetGameObject("WaitRedDot").SetActive(true);
            GetText("WaitNewText").text = GameManager.Instance.friendData.GetNewCount(3).ToString();
        }
    }

    /// <summary>
    /// 翻译文本
    /// </summary>
    private void Translate()
    {
        GetText("VisitorText").text = GameManager.Instance.GetLanguageByString("Friend_10001");
        GetText("FriendText").text = GameManager.Instance.GetLanguageByString("Friend_10002");
        GetText("InvitationText").text = GameManager.Instance.GetLanguageByString("Friend_10003");
        GetText("WaitText").text = GameManager.Instance.GetLanguageByString("Friend_10004");
        GetText("SearchText").text = GameManager.Instance.GetLanguageByString("Friend_10024");
        // Unlike the lines above, this text comes from GetLanguageByEnter. It is a format string
        // whose first placeholder receives the player's own playerId.
        GetText("InvitationObjText").text = string.Format(GameManager.Instance.GetLanguageByEnter("Friend_10026"), GameManager.Instance.playerId);
    }

    #region 监听
    private void InitEvent()
    {
        // CloseBtn and BG both close the window, and the global CloseGameUI event does the same
        // from outside. RemoveEvent detaches that global handler again so a destroyed window no
        // longer receives the event.
        AddOnClickListener("CloseBtn", OnClickCloseBtn);
        AddOnClickListener("BG", OnClickCloseBtn);
        AddOnClickListener("SearchBtn", OnClickSearchBtn);
        GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI);
    }

    /// <summary>
    /// Handler for the global CloseGameUI event. Like the close button, it destroys the window in
    /// the close callback rather than only hiding it.
    /// </summary>
    private void CloseGameUI(object[] args)
    {
        GameManager.Instance.ClickButtonSFX();
        UIManager.CloseUIWindow<FriendWindow>(true, (UIWindowBase UI, object[] objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }
    #endregion

    #region 按钮事件
    private void OnClickSearchBtn(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.ClickButtonSFX();
        // An empty field sends nothing. Otherwise the text is converted to an int player id and
        // sent with actionId 10033.
        if (!string.IsNullOrEmpty(GetInputField("InputField").text))
        {
            int playerId = Convert.ToInt32(GetInputField("InputField").text);
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic["actionId"] = "10033";
            dic["playerId"] = playerId;
            WebworkManager.GetInstance().SendMsg(dic);
        }
    }
    /// <summary>
    /// 搜索请求成功
    /// </summary>
    /// <param name="friendInfo"></param>
    public void SearchSuccess(FriendInfo friendInfo)
    {
        if (friendInfo != null)
        {
            // Reuses the single SearchVisitorItem row and passes it the current tab type. Its
            // visible buttons therefore follow whichever tab is active when SearchSuccess is
            // called.
            GetGameObject("SearchVisitorItem").SetActive(true);
            GetGameObject("SearchVisitorItem").GetComponent<VisitorItem>().InitData(friendInfo, m_FriendType);
        }
        else
        {
            // A null result hides any earlier result row before the Friend_10027 notice is posted.
            GetGameObject("SearchVisitorItem").SetActive(false);
            GUIData.AddNotifyData_Attr(GameManager.Instance.GetLanguageByString("Friend_10027"), 3f, false);
        }
    }

    private void OnClickCloseBtn(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.ClickButtonSFX();
        UIManager.CloseUIWindow<FriendWindow>(true, delegate (UIWindowBase UI, object[] objs)
        {
            UIManager.DestroyUI(this);
        });
    }
    #endregion

    /// <summary>
    /// Runs when either close path destroys the window, and detaches the close listeners and the
    /// CloseGameUI handler.
    /// </summary>
    private void OnDestroy()
    {
        RemoveEvent();
    }

    #region 清除监听
    private void RemoveEvent()
    {
        RemoveOnClickListener("CloseBtn", OnClickCloseBtn);
        RemoveOnClickListener("BG", OnClickCloseBtn);
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
    }
    #endregion

    public void InitItem()
    {
        // Hides every pooled row, then shows one row per entry, reusing rows by index and cloning
        // only past the end of the pool. Example: with 3 pooled rows and 5 entries, rows 0 to 2
        // are reactivated and rows 3 and 4 are created. With 2 entries, the third row simply stays
        // hidden.
        HideItem();
        List<FriendInfo> tempList = GameManager.Instance.friendData.GetFriendList((int)m_FriendType);
        for (int i = 0; i < tempList.Count; i++)
        {
            FriendInfo info = tempList[i];
            // i + 1 > VisitorList.Count means there is no pooled row at index i yet.
            if (i + 1 > VisitorList.Count)
            {
                // Clones the VisitorItem template under VisitorContent. The new row is initialised
                // and added to the pool so later calls reuse it.
                GameObject obj = GameObjectManager.CreateGameObject(GetGameObject("VisitorItem"), GetGameObject("VisitorContent"));
                obj.GetComponent<RectTransform>().localScale = Vector3.one;
                VisitorItem item = obj.GetComponent<VisitorItem>();
                item.InitData(info, m_FriendType);
                VisitorList.Add(item);
            }
            else
            {
                VisitorList[i].gameObject.SetActive(true);
                VisitorList[i].InitData(info, m_FriendType);
            }
        }
    }

    /// <summary>
    /// 隐藏动态创建的物体
    /// </summary>
    private void HideItem()
    {
        for (int i = 0; i < VisitorList.Count; i++)
        {
            VisitorList[i].gameObject.SetActive(false);
        }
    }

    #region 分页

    /// <summary>
    /// 请求访客列表
    /// </summary>
    public void OnClickVisitorToggle()
    {
        GameManager.Instance.ClickButtonSFX();
        m_FriendType = FriendType.Visitor;
        // The panels are swapped only when coming back from the invitation view, so clicking
        // between list tabs leaves them as they are.
        if (!GetGameObject("VisitorObj").activeSelf)
        {
            GetGameObject("VisitorObj").SetActive(true);
            GetGameObject("InvitationObj").SetActive(false);
        }
        GetGameObject("VisitorCountText").SetActive(true);

        // The count and the empty-list check both read FriendDic for the current type before the
        // page request is sent. They therefore show what friendData holds at the moment of the
        // click.
        GetText("VisitorCountText").text = string.Format(GameManager.Instance.GetLanguageByString("Friend_10005"), GameManager.Instance.friendData.FriendDic[(int)m_FriendType].Count);
        if (GameManager.Instance.friendData.FriendDic[(int)m_FriendType].Count > 0)
        {
            InitItem();
            GetGameObject("ToggleText").SetActive(false);
        }
        else
        {
            HideItem();
            // With no entries, the pooled rows are hidden and ToggleText shows the empty-tab
            // message instead.
            GetGameObject("ToggleText").SetActive(true);
            GetText("ToggleText").text = GameManager.Instance.GetLanguageByEnter("Friend_10006");
        }

        // Stores the current time as an int. The friend and wait tabs keep theirs in
        // lastFriendOpenTime and lastWaitOpenTime.
        GameManager.Instance.friendData.lastVisitorOpenTime = Convert.ToInt32(Utils.GetCurTime());
        Dictionary<string, object> dic = new Dictionary<string, object>();
        // All three list tabs send actionId 10109 and differ only in page: 0 here, 1 for friends
        // and 3 for wait.
        dic["actionId"] = "10109";
        dic["page"] = 0;
        WebworkManager.GetInstance().SendMsg(dic);

        GetGameObject("VisitorRedDot").SetActive(false);
        isHaveNewVisitor = false;
        // Recomputes the shared flag from all three tab flags after clearing this one, then asks
        // MainUiWindow to redraw its dot.
        GameManager.Instance.isHaveNew = isHaveNewVisitor || isHaveNewFriend || isHaveNewWait;

        GameManager.Instance.MainUiWindow.RefreshFriendDot();
    }

    /// <summary>
    /// 刷新访客、好友、待通过的数量显示
    /// </summary>
    public void RefreshFriendCount()
    {
        // Reformats the count for whichever tab m_FriendType names, using the Friend_10005 string.
        GetText("VisitorCountText").text = string.Format(GameManager.Instance.GetLanguageByString("Friend_10005"), GameManager.Instance.friendData.FriendDic[(int)m_FriendType].Count);
    }

    /// <summary>
    /// 请求好友列表
    /// </summary>
    public void OnClickFriendToggle()
    {
        GameManager.Instance.ClickButtonSFX();
        m_FriendType = FriendType.Friend;
        if (!GetGameObject("VisitorObj").activeSelf)
        {
            GetGameObject("VisitorObj").SetActive(true);
            GetGameObject("InvitationObj").SetActive(false);
        }
        GetGameObject("VisitorCountText").SetActive(true);

        // Follows the same flow as the visitor tab, with the friend strings, lastFriendOpenTime
        // and page 1.
        GetText("VisitorCountText").text = string.Format(GameManager.Instance.GetLanguageByString("Friend_10011"), GameManager.Instance.friendData.FriendDic[(int)m_FriendType].Count);
        if (GameManager.Instance.friendData.FriendDic[(int)m_FriendType].Count > 0)
        {
            InitItem();
            GetGameObject("ToggleText").SetActive(false);
        }
        else
        {
            HideItem();
            GetGameObject("ToggleText").SetActive(true);
            GetText("ToggleText").text = GameManager.Instance.GetLanguageByEnter("Friend_10012");
        }

        GameManager.Instance.friendData.lastFriendOpenTime = Convert.ToInt32(Utils.GetCurTime());
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic["actionId"] = "10109";
        dic["page"] = 1;
        WebworkManager.GetInstance().SendMsg(dic);

        GetGameObject("FriendRedDot").SetActive(false);
        isHaveNewFriend = false;
        GameManager.Instance.isHaveNew = isHaveNewVisitor || isHaveNewFriend || isHaveNewWait;

        GameManager.Instance.MainUiWindow.RefreshFriendDot();
    }

    /// <summary>
    /// 显示邀请码界面
    /// </summary>
    public void OnClickInvitationToggle()
    {
        GameManager.Instance.ClickButtonSFX();
        // This tab sends no request and changes no open time or dot. It only swaps to
        // InvitationObj, sets the placeholder and header texts, and hides any earlier search
        // result.
        m_FriendType = FriendType.Invitation;
        GetGameObject("ToggleText").SetActive(false);
        GetText("Placeholder").text = GameManager.Instance.GetLanguageByString("Friend_10025");
        GetText("VisitorCountText").text = GameManager.Instance.GetLanguageByString("Friend_10029");
        if (!GetGameObject("InvitationObj").activeSelf)
        {
            GetGameObject("VisitorObj").SetActive(false);
            GetGameObject("InvitationObj").SetActive(true);
        }
        GetGameObject("SearchVisitorItem").SetActive(false);
    }

    /// <summary>
    /// 请求待通过列表
    /// </summary>
    public void OnClickWaitToggle()
    {
        GameManager.Instance.ClickButtonSFX();
        m_FriendType = FriendType.Wait;
        if (!GetGameObject("VisitorObj").activeSelf)
        {
            GetGameObject("VisitorObj").SetActive(true);
            GetGameObject("InvitationObj").SetActive(false);
        }
        // The wait header shows the fixed Friend_10030 text instead of a count.
        GetText("VisitorCountText").text = GameManager.Instance.GetLanguageByString("Friend_10030");
        if (GameManager.Instance.friendData.FriendDic[(int)m_FriendType].Count > 0)
        {
            InitItem();
            GetGameObject("ToggleText").SetActive(false);
        }
        else
        {
            HideItem();
            GetGameObject("ToggleText").SetActive(true);
            GetText("ToggleText").text = GameManager.Instance.GetLanguageByEnter("Friend_10020");
        }

        // Follows the same flow as the other list tabs, with lastWaitOpenTime and page 3.
        GameManager.Instance.friendData.lastWaitOpenTime = Convert.ToInt32(Utils.GetCurTime());
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic["actionId"] = "10109";
        dic["page"] = 3;
        WebworkManager.GetInstance().SendMsg(dic);

        GetGameObject("WaitRedDot").SetActive(false);
        isHaveNewWait = false;
        GameManager.Instance.isHaveNew = isHaveNewVisitor || isHaveNewFriend || isHaveNewWait;

        GameManager.Instance.MainUiWindow.RefreshFriendDot();
    }
    #endregion
}
