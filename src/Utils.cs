using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Shared helpers: time and text formatting, child lookup, weighted random picks, list sorting
/// and the HTTP upload of the cloud save.
/// </summary>
public static class Utils
{
    private static readonly HttpClient httpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

    #region 时间
    /// <summary>
    /// Current Unix time in seconds.
    /// </summary>
    public static long GetCurTime()
    {
        return TimeHelper.NowSeconds();
    }

    /// <summary>
    /// Seconds as "mm:ss", or "hh:mm:ss" with showHour. Minutes are not capped without hours, e.g.
    /// 3725 gives "62:05" or "01:02:05".
    /// </summary>
    public static string ChageSecondsbyMinutes(int seconds, bool showHour = false)
    {
        if (seconds < 0)
        {
            seconds = 0;
        }
        if (showHour)
        {
            return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds % 3600 / 60, seconds % 60);
        }
        return string.Format("{0:D2}:{1:D2}", seconds / 60, seconds % 60);
    }

    /// <summary>
    /// A server time as local time. The server sends either a Unix time (seconds, or milliseconds
    /// when longer than 11 digits) or a date text such as "2020-06-15 08:30:00".
    /// </summary>
    public static DateTime GetDateTime(string time)
    {
        long stamp;
        if (long.TryParse(time, NumberStyles.None, CultureInfo.InvariantCulture, out stamp))
        {
            DateTimeOffset utc = time.Length > 11 ? DateTimeOffset.FromUnixTimeMilliseconds(stamp) : DateTimeOffset.FromUnixTimeSeconds(stamp);
            return utc.LocalDateTime;
        }
        return DateTime.Parse(time, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Seconds left until the free revive: the death time kept from the server is the Unix time at
    /// which it unlocks. Never below zero.
    /// </summary>
    public static int GetSurplusReviveTime(int deathTime)
    {
        long left = deathTime - GetCurTime();
        return left > 0 ? (int)left : 0;
    }

    /// <summary>
    /// The day number reached by a survival time in game seconds, counted from 1 like the day
    /// shown in the main screen (a day lasts Con0021 minutes).
    /// </summary>
    public static int GetLifeDay(int survival)
    {
        int daySecond = int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0021").m_Note) * 60;
        return survival / daySecond + 1;
    }

    /// <summary>
    /// A visit's Unix time (seconds) as local "yyyy-MM-dd HH:mm".
    /// </summary>
    public static string GetVisitTime(int visitorTime)
    {
        return DateTimeOffset.FromUnixTimeSeconds(visitorTime).LocalDateTime.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
    }
    #endregion

    #region 文本
    /// <summary>
    /// Text of a TranslateTable key in the current language.
    /// </summary>
    public static string GetTextById(string id)
    {
        return GameManager.Instance.GetLanguageByString(id);
    }

    /// <summary>
    /// True when a name holds anything other than Chinese characters, Latin letters and digits
    /// (spaces, punctuation, symbols, emoji), which a player name may not contain.
    /// </summary>
    public static bool Get(string name)
    {
        return Regex.IsMatch(name, "[^\u4e00-\u9fa5A-Za-z0-9]");
    }
    #endregion

    #region 查找
    /// <summary>
    /// The first descendant of root with that name, depth first, or null.
    /// </summary>
    public static Transform FindRecursively(Transform root, string name)
    {
        Transform found = FindChild(root, name);
        // Last resort: a direct lookup by name, which finds nothing more in Unity.
        return found != null ? found : root.Find(name);
    }

    private static Transform FindChild(Transform parent, string name)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            if (child.name == name)
            {
                return child;
            }
            Transform found = FindChild(child, name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// The component T on the descendant of root with that name, or null.
    /// </summary>
    public static T FindBehaviour<T>(Transform root, string name) where T : Component
    {
        Transform child = FindRecursively(root, name);
        return child != null ? child.GetComponent<T>() : null;
    }
    #endregion

    #region 表现
    /// <summary>
    /// Press feedback: the object shrinks slightly until UpAnim.
    /// </summary>
    public static void DownAnim(GameObject go)
    {
        go.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
    }

    /// <summary>
    /// Release feedback: the object returns to its normal size.
    /// </summary>
    public static void UpAnim(GameObject go)
    {
        go.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// A random ground point (y 0) within radius on x and z of center, where a drop is placed.
    /// </summary>
    public static Vector3 GetItemPos(Vector3 center, float radius = 3f)
    {
        return new Vector3(center.x + UnityEngine.Random.Range(-radius, radius), 0, center.z + UnityEngine.Random.Range(-radius, radius));
    }
    #endregion

    #region 存档
    /// <summary>
    /// Adds the default entries that a loaded record lacks, e.g. table rows added after the save.
    /// </summary>
    public static void AddMissing<TKey, TValue>(Dictionary<TKey, TValue> loaded, Dictionary<TKey, TValue> defaults)
    {
        foreach (var item in defaults)
        {
            if (!loaded.ContainsKey(item.Key))
            {
                loaded.Add(item.Key, item.Value);
            }
        }
    }
    #endregion

    #region 增益
    /// <summary>
    /// Index in the player's food buff of the effect of that type, or -1 when there is no food buff
    /// or it has no such effect. Index 0 is the buff's own stat effect, so callers treat 0 like -1.
    /// </summary>
    public static int GetCurBuffIndexByType(int type)
    {
        Player player = GameManager.Instance.player;
        if (player == null || player.curBuff == null || player.curBuff.perprotyType == null)
        {
            return -1;
        }
        return Array.IndexOf(player.curBuff.perprotyType, type);
    }
    #endregion

    #region 随机
    /// <summary>
    /// Index of an entry picked with probability proportional to its weight; uniform when every
    /// weight is 0.
    /// </summary>
    public static int RandomItemByWeight(List<int> weights)
    {
        int total = 0;
        foreach (int weight in weights)
        {
            total += weight;
        }
        if (total <= 0)
        {
            return UnityEngine.Random.Range(0, weights.Count);
        }
        int roll = UnityEngine.Random.Range(0, total);
        for (int i = 0; i < weights.Count; i++)
        {
            roll -= weights[i];
            if (roll < 0)
            {
                return i;
            }
        }
        return weights.Count - 1;
    }

    /// <summary>
    /// Index of an NPC picked with probability proportional to its weight.
    /// </summary>
    public static int RandomByWeight(List<NpcWeight> list)
    {
        return RandomItemByWeight(list.Select(npc => npc.weight).ToList());
    }
    #endregion

    #region 排序
    /// <summary>
    /// A new list sorted by the named fields or properties in turn, each ascending where its flag
    /// is true and descending otherwise; equal items keep their order.
    /// </summary>
    public static List<T> MultySortByFields<T>(List<T> list, string[] rank, bool[] ascending)
    {
        IOrderedEnumerable<T> sorted = null;
        for (int i = 0; i < rank.Length; i++)
        {
            Func<T, object> key = GetMemberReader<T>(rank[i]);
            bool up = i >= ascending.Length || ascending[i];
            if (sorted == null)
            {
                sorted = up ? list.OrderBy(key) : list.OrderByDescending(key);
            }
            else
            {
                sorted = up ? sorted.ThenBy(key) : sorted.ThenByDescending(key);
            }
        }
        return sorted == null ? new List<T>(list) : sorted.ToList();
    }

    private static Func<T, object> GetMemberReader<T>(string name)
    {
        FieldInfo field = typeof(T).GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        if (field != null)
        {
            return item => field.GetValue(item);
        }
        PropertyInfo property = typeof(T).GetProperty(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        if (property != null)
        {
            return item => property.GetValue(item);
        }
        throw new ArgumentException(typeof(T).Name + " has no field or property " + name);
    }
    #endregion

    #region 网络
    /// <summary>
    /// Posts the parameters as JSON to the save server and returns the reply body, or null when
    /// the request fails. The server is the SaveServer setting: the url's scheme, host and port
    /// are replaced by it, its path is kept.
    /// </summary>
    public static string HttpPost(string url, Dictionary<string, object> parms)
    {
        try
        {
            Uri server = new Uri(WebworkManager.SaveServerUrl);
            UriBuilder address = new UriBuilder(url);
            address.Scheme = server.Scheme;
            address.Host = server.Host;
            address.Port = server.Port;
            url = address.Uri.ToString();
            StringContent content = new StringContent(JsonConvert.SerializeObject(parms), Encoding.UTF8, "application/json");
            HttpResponseMessage response = httpClient.PostAsync(url, content).GetAwaiter().GetResult();
            string body = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
            Debug.Log("HttpPost " + url + " " + (int)response.StatusCode);
            return body;
        }
        catch (Exception e)
        {
            Debug.LogError("HttpPost " + url + " failed: " + e.Message);
            return null;
        }
    }
    #endregion
}
