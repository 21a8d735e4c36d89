/*
 * Lists every mail in GameManager.emailData.EmailDic and shows the selected one with its rewards.
 * List rows and reward slots are pooled: on refresh all are hidden, existing ones are reused by
 * index, and new ones are created only past the pool's size. ShowEmail, called on a row click,
 * sets emailInfo and sums emailRewardCount, which OnClickGetBtn checks against backpack space
 * before sending claim action 10095. Delete sends 10099, asking first when attachments are
 * unclaimed, and MoveToBack animates visible reward slots into the backpack.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class EmailWindow : UIWindowBase
{
    /// <summary>
    /// The mail on display; null until ShowEmail runs, and the Get and Delete handlers read it.
    /// </summary>
    EmailInfo emailInfo;

    List<EmailItem> emails = new List<EmailItem>();
    List<GoodsItem> rewards = new List<GoodsItem>();

    public static EmailWindow Instance;
    /// <summary>
    /// Set by EmailItem when its row is clicked.
    /// </summary>
    public EmailItem curEmailItem;

    //总奖励数量
    int emailRewardCount;

    private void Awake()
    {
        Instance = this;
    }

    public override void OnOpen()
    {
        Translate();

        AddOnClickListener("BG", OnClickBGBtn);
        AddOnClickListener("CloseBtn", OnClickBGBtn);
        AddOnClickListener("DeleteBtn", OnClickDeleteBtn);
        AddOnClickListener("GetBtn", OnClickGetBtn);

        // The detail panel stays hidden until a mail is chosen.
        InitEmailItems();

        GetGameObject("Content").SetActive(false);
    }

    public void Translate()
    {
        GetText("DeleteText").text = GameManager.Instance.GetLanguageByString("Email_10001");
        GetText("GetText").text = GameManager.Instance.GetLanguageByString("Email_10002");

        GetText("EmailFrom").text = GameManager.Instance.GetLanguageByString("Email_10006");
        GetText("EmailTitle").text = GameManager.Instance.GetLanguageByString("Email_10008");

    }

    public void InitEmailItems()
    {
        // j indexes the pool: with 2 pooled rows and 3 mails, rows 0 and 1 are reused and a third
        // is created; with 3 rows and 1 mail, rows 1 and 2 stay hidden by HideEmailItems.
        int j = 0;
        HideEmailItems();
        foreach (KeyValuePair<string, EmailInfo> i in GameManager.Instance.emailData.EmailDic)
        {
            EmailInfo data = i.Value;
            if (j+1 > emails.Count)
            {
                GameObject go = GameObjectManager.CreateGameObject(GetGameObject("EmailItem"), GetGameObject("EmailContent"));
                // Scale is reset to one after the row is created under EmailContent.
                go.GetComponent<RectTransform>().localScale = Vector3.one;
                EmailItem ActorItems = go.GetComponent<EmailItem>();
                ActorItems.InitEmailItem(data);
                emails.Add(ActorItems);
            }
            else
            {
                emails[j].gameObject.SetActive(true);
                emails[j].InitEmailItem(data);

            }
            j++;
        }
    }

    public void HideEmailItems()
    {
        for (int i = 0; i < emails.Count; i++)
        {
            emails[i].gameObject.SetActive(false);
        }
    }

    void OnClickGetBtn(InputUIOnClickEvent inputEvent)
    {
        // Nothing happens for a mail already claimed.
        if (emailInfo.isGet)
        {
            return;
        }
        // The claim is refused if the rewards would overflow the backpack: with 20 used of 24 and
        // 5 rewards, 25 > 24 shows a notice; with 4 rewards, 24 is allowed.
        if(GameManager.Instance.BackpackData.SelfChequerCount + emailRewardCount > GameManager.Instance.BackpackData.AllChequerCount)
        {
            GUIData.AddNotifyData_Attr(GameManager.Instance.GetLanguageByString("MessageBox_10003"), 3.0f);
            return;
        }
        Dictionary<string, object> data = new Dictionary<string, object>()
        {
            { "actionId","10095" },
            { "emailId",emailInfo.emailId },
        };
        // Only the request is sent; isGet and the reward slots are not updated here.
        WebworkManager.GetInstance().SendMsg(data);
    }

    /// <summary>
    /// 移动给背包
    /// </summary>
    public void MoveToBack()
    {
        // Only visible slots move, so pooled slots hidden from an earlier mail are skipped. The
        // first argument to MoveToBackpack is 1 for item Amg101012, 2 for Amg101013 and 0 for any
        // other item.
        for (int i = 0; i < rewards.Count; i++)
        {
            if (rewards[i].gameObject.activeSelf)
            {
                if (rewards[i].Item.goodsId == "Amg101012")
                {
                    rewards[i].MoveToBackpack(1, rewards[i].transform.localPosition);
                }
                else if (rewards[i].Item.goodsId == "Amg101013")
                {
                    rewards[i].MoveToBackpack(2, rewards[i].transform.localPosition);
                }
                else
                {
                    rewards[i].MoveToBackpack(0, rewards[i].transform.localPosition);
                }
            }
        }
    }


    void OnClickDeleteBtn(InputUIOnClickEvent inputEvent)
    {
        Debug.Log("删除");
        // Confirmation is asked only for mail whose attachments are not yet claimed; claimed or
        // attachment-free mail is deleted at once with the same 10099 request.
        if (emailInfo != null && emailInfo.isHaveEnclosure)
        {
            if (!emailInfo.isGet)
            {
                // As in the other handlers, a message box opens only when none is active.
                if (MessageBoxWindow.Instance == null || !MessageBoxWindow.Instance.gameObject.activeSelf)
                {
                    UIManager.OpenUIWindow("MessageBoxWindow", (UIWindowBase UI, object[] objs) =>
                    {
                        MessageBoxWindow.ShowMessagePage(GameManager.Instance.GetLanguageByString("Email_10003"),
                        delegate (object[] a)
                        {
                            Dictionary<string, object> data = new Dictionary<string, object>()
                            {
                                { "actionId", "10099" },
                                { "emailId",emailInfo.emailId },
                            };
                            WebworkManager.GetInstance().SendMsg(data);
                        }, GameManager.Instance.GetLanguageByString("MessageBox_10026"), null, "", true);
                    });
                }
            }
            else
            {
                Dictionary<string, object> data1 = new Dictionary<string, object>()
                {
                    { "actionId", "10099" },
                    { "emailId",emailInfo.emailId },
                };
                WebworkManager.GetInstance().SendMsg(data1);
            }
        }
        else
        {
            Dictionary<string, object> data = new Dictionary<string, object>()
            {
                { "actionId", "10099" },
                { "emailId",emailInfo.emailId },
            };
            WebworkManager.GetInstance().SendMsg(data);
        }
    }

    void OnClickBGBtn(InputUIOnClickEvent inputEvent)
    {
        // Closing marks the player's email as opened and refreshes the new-mail state before the
        // window is destroyed.
        GameManager.Instance.player.isOpenEmail = true;
        GameManager.Instance.emailData.IsHaveNewEmail();
        GameManager.Instance.SetEmailState();
        UIManager.CloseUIWindow<EmailWindow>(true, (UIWindowBase UI, object[] objs)=> {
            UIManager.DestroyUI(this);
            }, null);
    }

    public void ShowEmail(EmailInfo info)
    {
        // Reset before InitRewards adds to it, so the count covers only this mail.
        emailRewardCount = 0;

        if (!GetGameObject("Content").activeSelf)
        {
            GetGameObject("Content").SetActive(true);
        }

        emailInfo = info;
        GetGameObject("Content").SetActive(true);
        if (PlayerPrefs.GetInt("LanguageType") == 2)
        {
            GetText("EmailConText").text = info.emailEnglishContent;
        }
        else
        {
            GetText("EmailConText").text = info.emailContent;
        }

        HideRewards();
        InitRewards(info.rewards);

        // The Get button appears only for mail with rewards; its text becomes Email_10007 once
        // claimed.
        if(info.rewards.Count > 0)
        {
            GetGameObject("GetBtn").SetActive(true);
        }
        else
        {
            GetGameObject("GetBtn").SetActive(false);
        }

        if (info.isGet)
        {
            GetText("GetText").text = GameManager.Instance.GetLanguageByString("Email_10007");
        }
        else
        {
            GetText("GetText").text = GameManager.Instance.GetLanguageByString("Email_10002");
        }
    }

    void InitRewards(List<GoodItem> rewardItems)
    {
        // i+1 > rewards.Count means the pool has no slot i yet, so one is created; new slots are
        // initialised with an extra false argument, reused ones through the two-argument Init.
        for (int i = 0; i < rewardItems.Count; i++)
        {
            if (i+1 > rewards.Count)
            {
                // Rewards whose item type is -1 are not counted, so 3 of a normal item plus 10 of
                // a type -1 item give 3.
                if (DataGenerateManager<ItemTableGenerate>.GetData(rewardItems[i].goodsId).m_Type != -1)
                {
                    emailRewardCount += rewardItems[i].goodsCount;
                }
                GameObject go = GameObjectManager.CreateGameObject(GetGameObject("GoodsInfo"), GetGameObject("RewardContent"));
                go.GetComponent<RectTransform>().localScale = Vector3.one;
                go.GetComponent<GoodsItem>().Init(rewardItems[i],GetScrollRect("RewardScrollView"),false);
                rewards.Add(go.GetComponent<GoodsItem>());
            }
            else
            {
                if (DataGenerateManager<ItemTableGenerate>.GetData(rewardItems[i].goodsId).m_Type != -1)
                {
                    emailRewardCount += rewardItems[i].goodsCount;
                }
                rewards[i].gameObject.SetActive(true);
                rewards[i].Init(rewardItems[i], GetScrollRect("RewardScrollView"));
            }
        }
    }

    void HideRewards()
    {
        for (int i = 0; i < rewards.Count; i++)
        {
            rewards[i].gameObject.SetActive(false);
        }
    }

    private Vector2 touchFirst = Vector2.zero;
    private Vector2 touchSecond = Vector2.zero;
    bool isLeft;
    /// <summary>
    /// Tracks horizontal drag direction between mouse down and up: isLeft becomes true for a
    /// leftward release, false for a rightward one, and keeps its value when x is unchanged.
    /// </summary>
    private void OnGUI()
    {
        if (Event.current.type == EventType.MouseDown)
        {
            touchFirst = Event.current.mousePosition;    

        }

        if (Event.current.type == EventType.MouseUp)
        {
            touchSecond = Event.current.mousePosition;
            if (touchSecond.x < touchFirst.x)
            {
                isLeft = true;
            }
            if (touchSecond.x > touchFirst.x)
            {
                isLeft = false;
            }

            // The release point becomes the start for the next comparison.
            touchFirst = touchSecond;
        }
    }
}
