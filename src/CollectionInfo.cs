using UnityEngine;

/// <summary>
/// One gatherable object; GHP is its remaining durability out of DHP, and seasonType -1 means it
/// exists in every season.
/// </summary>
public class CollectionInfo
{
    /// <summary>
    /// 采集物UUID
    /// </summary>
    public string UUID;
    /// <summary>
    /// 道具Id
    /// </summary>
    public string ItemId;
    /// <summary>
    /// 当前耐久
    /// </summary>
    public int GHP;
    /// <summary>
    /// 总耐久
    /// </summary>
    public int DHP;
    /// <summary>
    /// 采集物绑定位置
    /// </summary>
    public Vector3 Pos;
    /// <summary>
    /// 采集物隶属季节  -1表示永久，0春天，1夏天，2秋天，3冬天
    /// </summary>
    public int seasonType;
}
