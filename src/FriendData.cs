/*
 * Caches server visitor, friend and waiting-request lists by FriendType value, each list holding
 * FriendInfo parsed from payload dictionaries. An entry is flagged new when its visitorTime is
 * later than the last open time kept for its type. InitFriendData replaces a whole list, AddFriend
 * and RemoveFriend edit one entry, and GetNewCount and GetFriendList read lists. GetFriendInfo,
 * AddFriend, RemoveFriend and GetFriendList index FriendDic directly, so InitFriendData must have
 * run for that type first.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class FriendInfo
{
    /// <summary>
    /// 邀请UUID
    /// </summary>
    public int uuid;

    /// <summary>
    /// 姓名
    /// </summary>
    public string name;

    /// <summary>
    /// 存活时间
    /// </summary>
    public int survival;

    /// <summary>
    /// 连接时间
    /// </summary>
    public int visitorTime;

    /// <summary>
    /// 是否是新的请求
    /// </summary>
    public bool isNew;

    /// <summary>
    /// 下线时间
    /// </summary>
    public int offlineTime;
}

public class FriendData
{
    /// <summary>
    /// These thresholds are compared with visitorTime to set isNew, and they start at zero.
    /// </summary>
    public int lastVisitorOpenTime;
    public int lastFriendOpenTime;
    public int lastWaitOpenTime;
    public Dictionary<int, List<FriendInfo>> FriendDic = new Dictionary<int, List<FriendInfo>>();

    /// <summary>
    /// 初始化邀请数据
    /// </summary>
    /// <param name="type">邀请类型</param>
    /// <param name="list">数据列表</param>
    public void InitFriendData(int type, IList list)
    {
        //移除当前类型的邀请数据
        if (!FriendDic.ContainsKey(type))
        {
            FriendDic.Add(type, new List<FriendInfo>());
        }
        else
        {
            // Earlier entries of this type, including their isNew flags, are dropped before the
            // new list is read.
            FriendDic[type] = new List<FriendInfo>();
        }

        //刷新缓存数据
        for (int i = 0; i < list.Count; i++)
        {
            Dictionary<string, object> value = (Dictionary<string, object>)list[i];
            FriendInfo result = new FriendInfo();
            result.uuid = Convert.ToInt32(value["uuid"]);
            result.name = Convert.ToString(value["name"]);
            result.survival = Convert.ToInt32(value["lifeTime"]);
            // A missing field leaves zero, so such an entry counts as new only when the matching
            // open time is negative.
            if (value.ContainsKey("visitorTime"))
            {
                result.visitorTime = Convert.ToInt32(value["visitorTime"]);
            }
            if (value.ContainsKey("offlineTime"))
            {
                result.offlineTime = Convert.ToInt32(value["offlineTime"]);
            }

            // The Friend case also compares visitorTime, not offlineTime. Example: with
            // lastVisitorOpenTime at 100, a visitor at 150 is new and one at 100 is not.
            switch ((FriendType)type)
            {
                case FriendType.Visitor:
                    if (result.visitorTime > lastVisitorOpenTime)
                    {
                        result.isNew = true;
                    }
                    break;
                case FriendType.Friend:
                    if (result.visitorTime > lastFriendOpenTime)
                    {
                        result.isNew = true;
                    }
                    break;
                case FriendType.Wait:
                    if (result.visitorTime > lastWaitOpenTime)
                    {
                        result.isNew = true;
                    }
                    break;
                default:
                    break;
            }

            // A uuid the server lists twice replaces its earlier entry.
            if (null != GetFriendInfo(type, result.uuid))
            {
                FriendDic[type][FriendDic[type].IndexOf(GetFriendInfo(type, result.uuid))] = result;
            }
            else
            {
                FriendDic[type].Add(result);
            }
        }
    }

    /// <summary>
    /// 获取当前好友信息
    /// </summary>
    /// <param name="type">好友类型</param>
    public FriendInfo GetFriendInfo(int type, int uuid)
    {
        // Throws KeyNotFoundException if the type has no list yet, and returns null when the uuid
        // is absent.
        FriendInfo info = null;
        List<FriendInfo> list = FriendDic[type];
        for (int i = 0; i < list.Count; i++)
        {
            if (uuid == list[i].uuid)
            {
                info = list[i];
                break;
            }
        }
        return info;
    }

    /// <summary>
    /// Does not check for an existing uuid, so the same person can appear twice. The red-dot
    /// refresh runs only while a FriendWindow instance exists.
    /// </summary>
    public void AddFriend(int type, FriendInfo friendInfo)
    {
        switch ((FriendType)type)
        {
            case FriendType.Visitor:
                if (friendInfo.visitorTime > lastVisitorOpenTime)
                {
                    friendInfo.isNew = true;
                }
                break;
            case FriendType.Friend:
                if (friendInfo.visitorTime > lastFriendOpenTime)
                {
                    friendInfo.isNew = true;
                }
                break;
            case FriendType.Wait:
                if (friendInfo.visitorTime > lastWaitOpenTime)
                {
                    friendInfo.isNew = true;
                }
                break;
            default:
                break;
        }
        FriendDic[type].Add(friendInfo);
        if (null != FriendWindow.Instance)
        {
            FriendWindow.Instance.RefreshRedDot();
        }
    }

    public void RemoveFriend(int type, int uuid)
    {
        FriendInfo info = null;
        List<FriendInfo> list = FriendDic[type];
        for (int i = 0; i < list.Count; i++)
        {
            if (uuid == list[i].uuid)
            {
                info = list[i];
                break;
            }
        }
        // When nothing matched, info is null and Remove finds nothing, so the list is unchanged.
        FriendDic[type].Remove(info);
    }

    /// <summary>
    /// 获取当前界面未查看的条数
    /// </summary>
    public int GetNewCount(int type)
    {
        int count = 0;
        // An unknown type counts as zero instead of throwing.
        if (FriendDic.ContainsKey(type))
        {
            List<FriendInfo> list = FriendDic[type];
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].isNew)
                {
                    count++;
                }
            }
        }
        return count;
    }

    /// <summary>
    /// 获取好友列表
    /// </summary>
    public List<FriendInfo> GetFriendList(int type)
    {
        // Sorts the stored list in place and returns that same list, so the caller can see and
        // change the cached data. Visitors and friends sort newest first by visitorTime or
        // offlineTime; waiting requests sort oldest first. Example of the descending case:
        // a.visitorTime 100 and b.visitorTime 200 give 100, so b sorts before a.
        List<FriendInfo> data = FriendDic[type];
        switch ((FriendType)type)
        {
            case FriendType.Visitor:
                data.Sort((FriendInfo a, FriendInfo b) =>
                {
                    return b.visitorTime - a.visitorTime;
                });
                break;
            case FriendType.Friend:
                data.Sort((FriendInfo a, FriendInfo b) =>
                {
                    return b.offlineTime - a.offlineTime;
                });
                break;
            case FriendType.Wait:
                data.Sort((FriendInfo a, FriendInfo b) =>
                {
                    return a.visitorTime - b.visitorTime;
                });
                break;
            default:
                break;
        }
        return data;
    }
}
