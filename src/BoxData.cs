/*
 * Keeps the list of box items held in the current archive. The list is saved under a record name
 * made of the archive name plus the type name, so each archive has its own list. The constructor
 * either wipes that record or loads it, and SaveData writes the list back. The other methods
 * classify items by item type or id prefix, read a stored box time, and test a fixed count limit.
 */
using System;
using System.Collections.Generic;
public class BoxData
{
    public List<GoodItem> BoxItems {get;set;}
    private readonly string dataName;
    /// <summary>
    /// With isClean the record is wiped and BoxItems stays the empty list created just above.
    /// </summary>
    public BoxData(bool isClean=false)
    {
        dataName = GameManager.Instance.ArchiveName + this.GetType().ToString();
        BoxItems=new List<GoodItem>();
        if (isClean)
        {
            CleanRecord();
        }
        else
        {
            LoadData();
        }
    }

    /// <summary>
    /// 加载数据
    /// </summary>
    private void LoadData()
    {
        BoxItems.Clear();
        BoxItems = RecordManager.GetTRecord(dataName, "BoxItems", new List<GoodItem>());
    }

    /// <summary>
    /// 保存数据
    /// </summary>
    public void SaveData()
    {
        RecordManager.SaveRecord(dataName, "BoxItems", BoxItems);
    }
    
    /// <summary>
    /// 是否是盲盒子
    /// </summary>
    /// <param name="item">物品</param>
    public bool isBox(GoodItem item)
    {
        bool isbox=false;
        if (item.itemType==98 ||item.itemType==99||item.itemType==100)
        {
            isbox = true;
        }
        return isbox;
    }
    /// <summary>
    /// 是否是本年盲盒
    /// </summary>
    public bool isSpecialBox(GoodItem item)
    {
        bool isbox = false;
        // Only the part before the first '_' is compared, so suffixed ids such as those
        // CarrierData generates still match.
        string id = item.goodsId.Split('_')[0];
        if (id == "Amg401012" || id == "Amg401013" || id == "Amg401014" || id == "Amg401015")
        {
            isbox = true;
        }
        return isbox;
    }
    /// <summary>
    /// 是否存在箱子
    /// </summary>
    public bool isCase(string Id)
    {
        // Unlike isBox, this looks up the item table row by the id prefix instead of reading a
        // GoodItem.
        ItemTableGenerate data= DataGenerateManager<ItemTableGenerate>.GetData(Id.Split('_')[0]);
        bool isbox = false;
        if (data.m_ItemType == 98 || data.m_ItemType == 99 || data.m_ItemType == 100)
        {
            isbox = true;
        }
        return isbox;
    }
    /// <summary>
    /// 获取箱子时间
    /// </summary>
    public int getBoxTime(string Id)
    {
        int BoxTime = 0;
        // There is no early exit, so if several entries share the id the last one's time is
        // returned; the result is 0 when none matches.
        for (int i = 0; i < BoxItems.Count; i++)
        {
            if (Id == BoxItems[i].goodsId)
            {
                BoxTime = BoxItems[i].time;
            }
        }
        return BoxTime;
    }
    /// <summary>
    /// 是否达到当年盲盒领取上限
    /// </summary>
    public bool isYeatMax()
    {
        bool ismax = false;
        // Every entry in BoxItems counts toward the limit of 9.
        if (BoxItems.Count >= 9)
        {
            ismax = true;
        }
        return ismax;
    }
    /// <summary>
    /// 清除数据
    /// </summary>
    public void CleanRecord()
    {
        RecordManager.CleanRecord(dataName);
    }
}
