/*
 * Holds the player's mail in a dictionary keyed by id, built from server payloads that arrive as
 * string-keyed object dictionaries. InitEmailData and AddEmailData parse payloads into EmailInfo,
 * insert or replace by emailId, and re-sort. UpdateEmailStatus and RemoveEmail apply later server
 * messages to entries already present. IsHaveNewEmail pushes an unread flag into GameManager;
 * nothing here saves the mail.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class EmailInfo
{
    /// <summary>
    /// 唯一标识
    /// </summary>
    public string emailId;

    /// <summary>
    /// 邮件标题
    /// </summary>
    public string emailName;

    /// <summary>
    /// 邮件更新时间
    /// </summary>
    public string emailTime;

    /// <summary>
    /// 英文标题
    /// </summary>
    public string emailEnglishName;

    /// <summary>
    /// 英文文本
    /// </summary>
    public string emailEnglishContent;

    /// <summary>
    /// 是否已经阅读
    /// </summary>
    public bool isRead = false;

    /// <summary>
    /// 是否有附件
    /// </summary>
    public bool isHaveEnclosure = false;

    /// <summary>
    /// 是否领取附件
    /// </summary>
    public bool isGet;

    /// <summary>
    /// 邮件内容
    /// </summary>
    public string emailContent;

    /// <summary>
    /// 赠送物品
    /// </summary>
    public List<GoodItem> rewards = new List<GoodItem>();
}

public class EmailData
{
    /// <summary>
    /// Sort assigns a new dictionary, so a caller holding the old instance stops seeing later
    /// changes.
    /// </summary>
    public Dictionary<string, EmailInfo> EmailDic = new Dictionary<string, EmailInfo>();

    private readonly string dataName;

    /// <summary>
    /// 删除邮件
    /// </summary>
    public void RemoveEmail(string emailId)
    {
        if (EmailDic.ContainsKey(emailId))
        {
            EmailDic.Remove(emailId);
        }
    }


    /// <summary>
    /// 根据网络数据初始化邮件
    /// </summary>
    public void InitEmailData(IList list)
    {
        // Entries already present are replaced and ones missing from the list stay, so this merges
        // into the mailbox rather than resetting it.
        for (int i = 0; i < list.Count; i++)
        {
            Dictionary<string, object> value = (Dictionary<string, object>)list[i];
            EmailInfo result = new EmailInfo();
            result.emailId = value["emailId"].ToString();
            result.emailName = value["emailName"].ToString();
            result.emailContent = value["emailContent"].ToString();
            result.emailEnglishName = value["emailEnName"].ToString();
            result.emailEnglishContent = value["emailEnContent"].ToString();
            //道具
            IList propertyIles = (IList)value["items"];
            // The items list is flat, alternating goods id and count, and ++p consumes the count
            // so each pass reads one pair; the list needs an even length. Example: "a", 2, "b", 5
            // gives two rewards, a×2 and b×5.
            for (int p = 0; p < propertyIles.Count; p++)
            {
                GoodItem info = new GoodItem();
                info.goodsId = propertyIles[p].ToString();
                info.goodsCount = System.Convert.ToInt32(propertyIles[++p]);
                result.rewards.Add(info);
            }
            // The enclosure flag depends only on whether any pair was read.
            result.isHaveEnclosure = result.rewards.Count > 0;
            //已读未读
            result.isRead = System.Convert.ToBoolean(value["readStatus"]);
            //是否领取附加物品
            result.isGet = System.Convert.ToBoolean(value["status"]);

            // 邮件创建时间
            System.DateTime dt = Utils.GetDateTime(value["createTime"].ToString());
            int year = dt.Year;
            int month = dt.Month;
            int day = dt.Day;
            // Only the date part is kept, rendered with the year, month and day characters and no
            // zero padding.
            string emailTime = string.Format("{0}年{1}月{2}日", year, month, day);
            result.emailTime = emailTime;
            if (EmailDic.ContainsKey(result.emailId))
            {
                EmailDic[result.emailId] = result;
            }
            else
            {
                EmailDic.Add(result.emailId, result);
            }
        }

        Sort();
    }

    /// <summary>
    /// 添加邮件
    /// </summary>
    public void AddEmailData(Dictionary<string, object> dic)
    {
        // Parses a single payload exactly as InitEmailData does, then applies the same upsert and
        // re-sort.
        EmailInfo result = new EmailInfo();
        result.emailId = dic["emailId"].ToString();
        result.emailName = dic["emailName"].ToString();
        result.emailContent = dic["emailContent"].ToString();
        result.emailEnglishName = dic["emailEnName"].ToString();
        result.emailEnglishContent = dic["emailEnContent"].ToString();
        //道具
        IList propertyIles = (IList)dic["items"];
        for (int p = 0; p < propertyIles.Count; p++)
        {
            GoodItem info = new GoodItem();
            info.goodsId = propertyIles[p].ToString();
            info.goodsCount = System.Convert.ToInt32(propertyIles[++p]);
            result.rewards.Add(info);
        }
        result.isHaveEnclosure = result.rewards.Count > 0;
        //已读未读
        result.isRead = System.Convert.ToBoolean(dic["readStatus"]);
        //是否领取附加物品
        result.isGet = System.Convert.ToBoolean(dic["status"]);

        // 邮件创建时间
        System.DateTime dt = Utils.GetDateTime(dic["createTime"].ToString());
        int year = dt.Year;
        int month = dt.Month;
        int day = dt.Day;
        string emailTime = string.Format("{0}年{1}月{2}日", year, month, day);
        result.emailTime = emailTime;
        if (EmailDic.ContainsKey(result.emailId))
        {
            EmailDic[result.emailId] = result;
        }
        else
        {
            EmailDic.Add(result.emailId, result);
        }
        Sort();
    }

    /// <summary>
    /// 修改邮件状态
    /// </summary>
    public EmailInfo UpdateEmailStatus(InputNetworkMessageEvent data)
    {
        // Returns null when the id is unknown. Otherwise it updates the read and claim flags and
        // returns the stored instance. It does not re-sort.
        EmailInfo info = null;
        if (EmailDic.ContainsKey(data.Data["emailId"].ToString()))
        {
            EmailDic[data.Data["emailId"].ToString()].isRead = System.Convert.ToBoolean(data.Data["readStatus"]);
            EmailDic[data.Data["emailId"].ToString()].isGet = System.Convert.ToBoolean(data.Data["status"]);
            info = EmailDic[data.Data["emailId"].ToString()];
        }
        return info;
    }

    /// <summary>
    /// 删除邮件
    /// </summary>
    public void RemoveEmail(InputNetworkMessageEvent data)
    {
        if (EmailDic.ContainsKey(data.Data["emailId"].ToString()))
        {
            EmailDic.Remove(data.Data["emailId"].ToString());
        }
    }

    /// <summary>
    /// 排序
    /// </summary>
    public void Sort()
    {
        // OrderByDescending on the already ordered sequence is a stable sort by !isGet. Unclaimed
        // mail comes first, and within each group the earlier isRead ordering keeps unread before
        // read. Example order: unread unclaimed, read unclaimed, unread claimed.
        EmailDic = EmailDic.OrderBy(u => u.Value.isRead).OrderByDescending(u => !u.Value.isGet).ToDictionary(u => u.Key, u => u.Value);
    }

    /// <summary>
    /// 验证是否有未读的邮件
    /// </summary>
    public void IsHaveNewEmail()
    {
        // Stops at the first unread mail; an empty mailbox sets the flag to false.
        bool isNew = false;
        foreach (var item in EmailDic)
        {
            if (!item.Value.isRead)
            {
                isNew = true;
                break;
            }
        }
        GameManager.Instance.isHaveEmail = isNew;
    }
}
