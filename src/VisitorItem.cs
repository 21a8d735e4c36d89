/*
 * One row of the friends list, also used as the search result row. InitData stores the FriendInfo,
 * fills the texts and shows only the buttons for the given FriendType. The click handlers are
 * added once in Start and read the stored friendInfo, so a reused row acts on its newest data.
 * Each handler plays the click sound and posts a notice when the player is not alive. Otherwise it
 * sends a WebworkManager message with friendInfo.uuid; deleting first asks for confirmation in
 * MessageBoxWindow.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VisitorItem : MonoBehaviour
{
    public Image VisitorIcon;
    public Image NewVisitorImg;
    public Text VisitorName;
    public Text SurvivalDay;
    public Text VisitorTime;
    public Button VisitorBtn;
    public Text VisitorText;
    public Button DeleteBtn;
    public Text DeleteText;
    public Button SendInvitationBtn;
    public Text SendInvitationText;
    public Button ToBePassedBtn;
    public Text ToBePassedText;
    public Button CancelBtn;
    public Text CancelText;

    /// <summary>
    /// Set by InitData and read by every click handler, so InitData must run before any button is
    /// clicked.
    /// </summary>
    private FriendInfo friendInfo;

    /// <summary>
    /// Listeners are added once, so repeated InitData calls on a pooled row add no duplicates.
    /// CancelBtn may be absent, and InitData null-checks CancelText and NewVisitorImg the same way.
    /// </summary>
    private void Start()
    {
        VisitorBtn.onClick.AddListener(OnClickVisitorBtn);
        DeleteBtn.onClick.AddListener(OnClickDeleteBtn);
        SendInvitationBtn.onClick.AddListener(OnClickSendInvitationBtn);
        ToBePassedBtn.onClick.AddListener(OnClickToBePassedBtn);
        if (CancelBtn != null)
        {
            CancelBtn.onClick.AddListener(OnClickCancelBtn);
        }
    }

    /// <summary>
    /// FriendWindow.InitItem calls this right after cloning, before Unity runs Start. That works
    /// because the listeners read friendInfo only when clicked.
    /// </summary>
    public void InitData(FriendInfo info, FriendType friendType)
    {
        friendInfo = info;

        VisitorName.text = string.Format(GameManager.Instance.GetLanguageByString("Friend_10007"), info.name);
        SurvivalDay.text = string.Format(GameManager.Instance.GetLanguageByString("Friend_10008"), Utils.GetLifeDay(info.survival));
        VisitorTime.text = string.Format(GameManager.Instance.GetLanguageByString("Friend_10009"), Utils.GetVisitTime(info.visitorTime));

        VisitorText.text = GameManager.Instance.GetLanguageByString("Friend_10023");
        DeleteText.text = GameManager.Instance.GetLanguageByString("Friend_10013");
        SendInvitationText.text = GameManager.Instance.GetLanguageByString("Friend_10019");
        ToBePassedText.text = GameManager.Instance.GetLanguageByString("Friend_10021");
        if (CancelText != null)
        {
            CancelText.text = GameManager.Instance.GetLanguageByString("Archive_10003");
        }

        // Every call resets GameManager.Instance.triggerCount to zero, including each row in a
        // list refresh.
        GameManager.Instance.triggerCount = 0;
        if (NewVisitorImg != null)
        {
            // The new badge follows info.isNew on each call, so a reused row does not keep the
            // previous entry's badge.
            if (info.isNew)
            {
                NewVisitorImg.gameObject.SetActive(true);
            }
            else
            {
                NewVisitorImg.gameObject.SetActive(false);
            }
        }

        // Visitor rows show the visit time and visit button, friend rows add delete, invitation
        // rows show only send-invitation, and wait rows show ToBePassed plus Cancel when present.
        // There is no default case, so any other value leaves visibility as the row's previous use
        // set it.
        switch (friendType)
        {
            case FriendType.Visitor:
                VisitorTime.gameObject.SetActive(true);
                VisitorBtn.gameObject.SetActive(true);
                DeleteBtn.gameObject.SetActive(false);
                SendInvitationBtn.gameObject.SetActive(false);
                ToBePassedBtn.gameObject.SetActive(false);
                if (CancelBtn != null)
                {
                    CancelBtn.gameObject.SetActive(false);
                }
                break;
            case FriendType.Friend:
                VisitorTime.gameObject.SetActive(false);
                VisitorBtn.gameObject.SetActive(true);
                DeleteBtn.gameObject.SetActive(true);
                SendInvitationBtn.gameObject.SetActive(false);
                ToBePassedBtn.gameObject.SetActive(false);
                if (CancelBtn != null)
                {
                    CancelBtn.gameObject.SetActive(false);
                }
                break;
            case FriendType.Invitation:
                VisitorTime.gameObject.SetActive(false);
                VisitorBtn.gameObject.SetActive(false);
                DeleteBtn.gameObject.SetActive(false);
                SendInvitationBtn.gameObject.SetActive(true);
                ToBePassedBtn.gameObject.SetActive(false);
                if (CancelBtn != null)
                {
                    CancelBtn.gameObject.SetActive(false);
                }
                break;
            case FriendType.Wait:
                VisitorTime.gameObject.SetActive(false);
                VisitorBtn.gameObject.SetActive(false);
                DeleteBtn.gameObject.SetActive(false);
                SendInvitationBtn.gameObject.SetActive(false);
                ToBePassedBtn.gameObject.SetActive(true);
                if (CancelBtn != null)
                {
                    CancelBtn.gameObject.SetActive(true);
                }
                break;
        }
    }

    private void OnClickVisitorBtn()
    {
        GameManager.Instance.ClickButtonSFX();
        // Checks run in order: alive, then the isSelfStar save, then the IsHaveBox check, then the
        // request.
        if (!GameManager.Instance.PlayerData.IsAlive)
        {
            GUIData.AddNotifyData_Attr(GameManager.Instance.GetLanguageByString("Notice_10010"), 3, false);
            return;
        }
        // The position and game data are saved before the box check, so the save still happens
        // when the visit is then refused.
        if (GameManager.Instance.isSelfStar)
        {
            GameManager.Instance.player.SetPos();
            GameManager.Instance.SaveData();
        }
        if (!GameManager.Instance.GuideData.IsHaveBox)
        {
            GUIData.AddNotifyData(GameManager.Instance.GetLanguageByString("Name_10003"), 1.8f, false);
            return;
        }
        // isSelfStar is cleared only when the request with actionId 10041 is about to be sent.
        GameManager.Instance.isSelfStar = false;
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic["actionId"] = "10041";
        dic["playerId"] = friendInfo.uuid;
        WebworkManager.GetInstance().SendMsg(dic);
    }

    private void OnClickDeleteBtn()
    {
        GameManager.Instance.ClickButtonSFX();
        //死亡状态下无法删除好友
        if (!GameManager.Instance.PlayerData.IsAlive)
        {
            GUIData.AddNotifyData_Attr(GameManager.Instance.GetLanguageByString("Notice_10010"), 3, false);
            return;
        }
        // Opens the dialog only when none is showing, so repeated clicks don't stack dialogs. The
        // first callback given to ShowMessagePage does nothing, and the second sends actionId
        // 10039 with the friend's uuid.
        if (MessageBoxWindow.Instance == null || !MessageBoxWindow.Instance.gameObject.activeSelf)
        {
            UIManager.OpenUIWindow("MessageBoxWindow", delegate (UIWindowBase UI, object[] objs)
            {
                MessageBoxWindow.ShowMessagePage(string.Format(GameManager.Instance.GetLanguageByString("Friend_10014"), friendInfo.name), delegate (object[] a) { }, GameManager.Instance.GetLanguageByString("BuildTips_10005"), delegate (object[] b)
                {
                    Dictionary<string, object> dic = new Dictionary<string, object>();
                    dic["actionId"] = "10039";
                    dic["playerId"] = friendInfo.uuid;
                    WebworkManager.GetInstance().SendMsg(dic);
                }, GameManager.Instance.GetLanguageByString("BuildTips_10004"), true, true);
            });
        }
    }

    private void OnClickSendInvitationBtn()
    {
        GameManager.Instance.ClickButtonSFX();
        //死亡状态下无法邀请
        if (!GameManager.Instance.PlayerData.IsAlive)
        {
            GUIData.AddNotifyData_Attr(GameManager.Instance.GetLanguageByString("Notice_10010"), 3, false);
            return;
        }
        // Sends actionId 10035 for this row's uuid, with no confirmation step.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic["actionId"] = "10035";
        dic["playerId"] = friendInfo.uuid;
        WebworkManager.GetInstance().SendMsg(dic);
    }

    private void OnClickToBePassedBtn()
    {
        Debug.Log("待通过");
        GameManager.Instance.ClickButtonSFX();
        //死亡状态下无法同意
        if (!GameManager.Instance.PlayerData.IsAlive)
        {
            GUIData.AddNotifyData_Attr(GameManager.Instance.GetLanguageByString("Notice_10010"), 3, false);
            return;
        }
        // Sends the same actionId 10037 request as OnClickCancelBtn, with isAgree set to 0 instead
        // of 1.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic["actionId"] = "10037";
        dic["playerId"] = friendInfo.uuid;
        dic["isAgree"] = 0;
        WebworkManager.GetInstance().SendMsg(dic);
    }

    private void OnClickCancelBtn()
    {
        GameManager.Instance.ClickButtonSFX();
        //死亡状态下无法取消请求
        if (!GameManager.Instance.PlayerData.IsAlive)
        {
            GUIData.AddNotifyData_Attr(GameManager.Instance.GetLanguageByString("Notice_10010"), 3, false);
            return;
        }
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic["actionId"] = "10037";
        dic["playerId"] = friendInfo.uuid;
        dic["isAgree"] = 1;
        WebworkManager.GetInstance().SendMsg(dic);
    }
}
