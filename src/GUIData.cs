/*
 * Keeps four static queues of on-screen notices: general, attribute, experience and wish value.
 * Any code can use them without an instance. Producers append through the Add methods, a display
 * side pulls the oldest message with the matching Get method, and NoticeTick ages queued entries
 * so those not pulled in time drop out. Each entry carries its own lifetime, and an optional
 * filter skips a message equal to the one queued last.
 */
using System.Collections.Generic;

public class GUIData
{
    /// <summary>
    /// One queued notice: its text and its remaining lifetime in seconds, which NoticeTick lowers.
    /// </summary>
    public class NoticeInfo
    {
        public string msg;
        public float fLife = 3.0f;
    }
    static List<NoticeInfo> NotifyDataList = new List<NoticeInfo>();
    /// <summary>
    /// Removes and returns the oldest general message, or null when the queue is empty; the other
    /// three Get methods follow the same pattern.
    /// </summary>
    public static string GetNotifyData()
    {
        string data = null;

        if (NotifyDataList.Count > 0)
        {
            data = NotifyDataList[0].msg;
            NotifyDataList.RemoveAt(0);
        }
        return data;
    }
    
    static List<NoticeInfo> NotifyData_AttrList = new List<NoticeInfo>();
    public static string GetNotifyData_Attr()
    {
        string data = null;
        if (NotifyData_AttrList.Count > 0)
        {
            data = NotifyData_AttrList[0].msg;
            NotifyData_AttrList.RemoveAt(0);
        }
        return data;
    }
    static List<NoticeInfo> NotifyData_ExpList = new List<NoticeInfo>();
    public static string GetNotifyData_Exp()
    {
        string data = null;
        if (NotifyData_ExpList.Count > 0)
        {
            data = NotifyData_ExpList[0].msg;
            NotifyData_ExpList.RemoveAt(0);
        }
        return data;
    }
    static List<NoticeInfo> NotifyData_AddWishValueList = new List<NoticeInfo>();
    public static string GetNotifyData_AddWishValue()
    {
        string data = null;
        if (NotifyData_AddWishValueList.Count > 0)
        {
            data = NotifyData_AddWishValueList[0].msg;
            NotifyData_AddWishValueList.RemoveAt(0);
        }
        return data;
    }
    /// <summary>
    /// Null or empty input is queued as an empty string, not skipped.
    /// </summary>
    public static void AddNotifyData(string data, float fLife = 1.8f, bool IsFilterRepeat = false)
    {
        string dest_msg = "";
        if (!string.IsNullOrEmpty(data))
        {
            if (data[0] != '#')
            {
                dest_msg = data;
            }
            else
            {
                dest_msg = data;
            }

        }
        NoticeInfo nInfo = new NoticeInfo();
        nInfo.msg = dest_msg;
        nInfo.fLife = fLife;
        // With IsFilterRepeat, a message equal to the last queued one is dropped. Only the tail is
        // compared, so "A", "B", "A" all stay, and an empty queue always takes the message.
        if (NotifyDataList.Count > 0 & IsFilterRepeat)
        {          
            if(NotifyDataList[NotifyDataList.Count - 1].msg != dest_msg)
            {
                NotifyDataList.Add(nInfo);
            }
        }
        else
        {
            NotifyDataList.Add(nInfo);
        }
    }
    /// <summary>
    /// Stores data as given, so null is queued as null.
    /// </summary>
    public static void AddNotifyData_Attr(string data, float fLife = 3.0f, bool IsFilterRepeat = false)
    {
        NoticeInfo nInfo = new NoticeInfo();
        nInfo.msg = data;
        nInfo.fLife = fLife;
        if (NotifyData_AttrList.Count > 0 & IsFilterRepeat)
        {
            if (NotifyData_AttrList[NotifyData_AttrList.Count - 1].msg != data)
            {
                NotifyData_AttrList.Add(nInfo);
            }
        }
        else
        {
            NotifyData_AttrList.Add(nInfo);
        }
    }

    public static void AddNotifyData_Exp(string data, float fLife = 2.5f, bool IsFilterRepeat = false)
    {
        NoticeInfo nInfo = new NoticeInfo();
        nInfo.msg = data;
        nInfo.fLife = fLife;
        if (NotifyData_ExpList.Count > 0 & IsFilterRepeat)
        {
            if (NotifyData_ExpList[NotifyData_ExpList.Count - 1].msg != data)
            {
                NotifyData_ExpList.Add(nInfo);
            }
        }
        else
        {
            NotifyData_ExpList.Add(nInfo);
        }
    }
    public static void AddNotifyData_WishValue(string data, float fLife = 3.0f, bool IsFilterRepeat = false)
    {
        NoticeInfo nInfo = new NoticeInfo();
        nInfo.msg = data;
        nInfo.fLife = fLife;
        if (NotifyData_AddWishValueList.Count > 0 & IsFilterRepeat)
        {
            if (NotifyData_AddWishValueList[NotifyData_AddWishValueList.Count - 1].msg != data)
            {
                NotifyData_AddWishValueList.Add(nInfo);
            }
        }
        else
        {
            NotifyData_AddWishValueList.Add(nInfo);
        }
    }

    /// <summary>
    /// Subtracts the elapsed time from each entry in the general, attribute and experience queues
    /// and removes those at or below zero. Walking from the end keeps RemoveAt from shifting
    /// entries not yet visited. E.g. an entry at 1.8 with fTime 0.5 survives three ticks and is
    /// removed on the fourth.
    /// </summary>
    public static void NoticeTick(float fTime)
    {
        for (int i = NotifyDataList.Count -1; i >= 0; i--)
        {
            NotifyDataList[i].fLife -= fTime;
            if (NotifyDataList[i].fLife <= 0)
            {
                NotifyDataList.RemoveAt(i);
            }
        }
        for (int i = NotifyData_AttrList.Count - 1; i >= 0; i--)
        {
            NotifyData_AttrList[i].fLife -= fTime;
            if (NotifyData_AttrList[i].fLife <= 0)
            {
                NotifyData_AttrList.RemoveAt(i);
            }
        }
        for (int i = NotifyData_ExpList.Count - 1; i >= 0; i--)
        {
            NotifyData_ExpList[i].fLife -= fTime;
            if (NotifyData_ExpList[i].fLife <= 0)
            {
                NotifyData_ExpList.RemoveAt(i);
            }
        }
    }
    /// <summary>
    /// Looks the text up through Utils.GetTextById using the id's decimal string and queues it like
    /// the string overload. Its default lifetime is 3 seconds instead of 1.8.
    /// </summary>
    public static void AddNotifyData(int langugeId, float fLife = 3.0f, bool IsFilterRepeat = false)
    {
        string dest_msg = "";
        string msg = Utils.GetTextById(langugeId.ToString());
        if (!string.IsNullOrEmpty(msg))
        {
            if (msg[0] != '#')
            {
                dest_msg = msg;
            }
            else
            {
                dest_msg = msg;
            }

        }
        NoticeInfo nInfo = new NoticeInfo();
        nInfo.msg = dest_msg;
        nInfo.fLife = fLife;
        if (NotifyDataList.Count > 0 & IsFilterRepeat)
        {
            if (NotifyDataList[NotifyDataList.Count - 1].msg != dest_msg)
            {
                NotifyDataList.Add(nInfo);
            }
        }
        else
        {
            NotifyDataList.Add(nInfo);
        }
    }
}
