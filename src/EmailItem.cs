/*
 * One row in the mail list. InitEmailItem stores the EmailInfo and shows its name, time and an
 * unread marker; a click reports unread mail as read and asks EmailWindow to show it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class EmailItem :MonoBehaviour,IPointerClickHandler
{
    public EmailWindow emailWindow;

    public Image BG;
    public Image EmailImg;
    public Text EmailName;
    public Text EmailTime;
    public GameObject ReadImg;

    EmailInfo emailInfo;

    public void InitEmailItem(EmailInfo info)
    {
        emailInfo = info;
        // LanguageType 2 selects the English name.
        if(PlayerPrefs.GetInt("LanguageType") == 2)
        {
            EmailName.text = info.emailEnglishName;
        }
        else
        {
            EmailName.text = info.emailName;
        }
        EmailTime.text = info.emailTime;
        if (info.isRead)
        {
            ReadImg.gameObject.SetActive(false);
        }
        else
        {
            ReadImg.gameObject.SetActive(true);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Sends action 10097 only for unread mail; isRead is not changed in this method.
        if (!emailInfo.isRead)
        {
            Dictionary<string, object> data = new Dictionary<string, object>()
            {
                { "actionId","10097" },
                { "emailId",emailInfo.emailId },
            };
            WebworkManager.GetInstance().SendMsg(data);
        }
        // curEmailItem is set before ShowEmail so the window knows which row is open.
        emailWindow.curEmailItem = this;
        emailWindow.ShowEmail(emailInfo);
    }
}
