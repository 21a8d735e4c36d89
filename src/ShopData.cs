/*
 * Builds a purchase-limit table from the item table: every item with m_IsBuy 1 and m_ItemType
 * other than 401, mapped to its m_BuyNum. InitDic then subtracts the bought amounts found in a
 * list. Nothing in this class is saved.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 商店
/// </summary>
public class ShopData
{
    public Dictionary<string,int> ShopDic { get; private set; }

    public ShopData(bool isClean = false)
    {
        ShopDic = SetDic();
    }

    private Dictionary<string,int> SetDic()
    {
        Dictionary<string, int> dic = new Dictionary<string, int>();
        foreach (var item in DataGenerateManager<ItemTableGenerate>.GetAllData())
        {
            if (item.Value.m_IsBuy == 1 && item.Value.m_ItemType != 401)
            {
                dic.Add(item.Key, item.Value.m_BuyNum);
            }
        }
        return dic;
    }

    public void InitDic(IList list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            // Each element must be a Dictionary<string, object> with "shopId" and "buyNum".
            // Unknown shop IDs are ignored, and results are not clamped, so a limit of 5 minus 7
            // gives -2.
            Dictionary<string, object> info = (Dictionary<string, object>)list[i];
            string shopId = info["shopId"].ToString();
            int num = Convert.ToInt32(info["buyNum"]);
            if (ShopDic.ContainsKey(shopId))
            {
                ShopDic[shopId] -= num;
            }
        }
    }
}
