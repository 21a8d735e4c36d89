/*
 * Runs a debug command console: clicking OK splits the "Text" field on '+' and acts on how many
 * fields result, and the outcome is written to the "TiShi" text. Three or more fields grant an
 * item found in ItemTableGenerate by key or by m_Name. Items with m_Type -1 go to special
 * resources, and the others go to the backpack or the warehouse. Two fields set a player stat or
 * raise its maximum. A single field sets the player's navigation speed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GMWindow : UIWindowBase
{
    public override void OnOpen()
    {
        //关闭按钮
        AddOnClickListener("Close", (e) => {
            // The destroy call and the close sound run in the completion callback, so they happen
            // only after the close animation has finished.
            UIManager.CloseUIWindow(this, true, (UI, objs) => {
                UIManager.DestroyUI(this);
                GameManager.Instance.CloseWindowSFX();
            });
        });
        AddOnClickListener("OK", OnWorkClick);
    }

    /// <summary>
    /// A non-numeric amount makes int.Parse throw, so the handler stops at that point and sets no
    /// result text.
    /// </summary>
    private void OnWorkClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        string[] strs = GetText("Text").text.Split('+');
        if (strs.Length > 2)
        {
            bool IsHave = false;
            // The loop does not stop at the first match, so every table entry whose key or m_Name
            // equals the first field is granted the amount.
            foreach(var data in DataGenerateManager<ItemTableGenerate>.GetAllData())
            {
                if (data.Key == strs[0] || data.Value.m_Name == strs[0])
                {
                    IsHave = true;
                    // Example: "Amg101001+5+1" matches by key. If its m_Type is -1, 5 is added as
                    // a special resource, and MaxPopulation, Population and IdlerNumber each rise
                    // by 5; the third field is not read. Otherwise the "1" sends the item to the
                    // backpack.
                    if (data.Value.m_Type == -1)
                    {
                        GameManager.Instance.SpecialResourceData.AddSpecialResource(data.Key, int.Parse(strs[1]), 101);
#region 人口增加，作用外加
                        if (data.Key == "Amg101001")
                        {
                            GameManager.Instance.PlayerData.MaxPopulation += int.Parse(strs[1]);
                            GameManager.Instance.PlayerData.Population += int.Parse(strs[1]);
                            GameManager.Instance.PlayerData.IdlerNumber += int.Parse(strs[1]);
                        }
#endregion 
#region 采购外加人口式
                        else if (data.Key == "Amg101013")
                        {
                            // For this key the amount is also reported to the server as action
                            // "10013" with type 2.
                            Dictionary<string, object> js = new Dictionary<string, object>()
                        {
                            { "actionId", "10013" },
                            { "type", 2 },
                            { "num", int.Parse(strs[1])}
                        };
                            WebworkManager.GetInstance().SendMsg(js);
                        }
#endregion 
                    }
                    else if (strs[2] == "1")//背包
                    {
                        GameManager.Instance.BackpackData.AddItem(data.Key, int.Parse(strs[1]));
                    }
                    else if (strs[2] == "2")//仓库
                    {
                        // Unlike the backpack, the warehouse also receives the item's m_Type along
                        // with its key and count.
                        GameManager.Instance.WarehouseData.AddItem(data.Key, data.Value.m_Type, int.Parse(strs[1]));
                    }
                    else
                    {
                        GetText("TiShi").text = "格式不对";
                    }
                }
            }
            if(!IsHave)
                GetText("TiShi").text = "没有该物品";
            else
                GetText("TiShi").text = "成功";

        }
        else if(strs.Length > 1)
        {
            if (strs[0] == "血")
            {
                // This assigns HP directly and does not add to it, so "血+80" leaves HP at exactly
                // 80.
                GameManager.Instance.PlayerData.HP = int.Parse(strs[1]);
                GetText("TiShi").text = "+ 血: " + int.Parse(strs[1]);
                GlobalEvent.DispatchEvent(UIEventType.RefreshHP);
            }
            else if (strs[0] == "扩血")
            {
                // The "扩" commands add to the maximum and then refill the current value to it.
                // With MaxHP 100, "扩血+20" gives MaxHP 120 and HP 120.
                GameManager.Instance.PlayerData.MaxHP += int.Parse(strs[1]);
                GameManager.Instance.PlayerData.HP = GameManager.Instance.PlayerData.MaxHP;
                GetText("TiShi").text = "扩血: " + int.Parse(strs[1]);
                GlobalEvent.DispatchEvent(UIEventType.RefreshHP);
            }
            else if (strs[0] == "饥饿")
            {
                GameManager.Instance.PlayerData.HungerValue = int.Parse(strs[1]);
                GetText("TiShi").text = "+ 饥饿: " + int.Parse(strs[1]);
            }
            else if (strs[0] == "扩饥饿")
            {
                GameManager.Instance.PlayerData.MaxHungerValue += int.Parse(strs[1]);
                GameManager.Instance.PlayerData.HungerValue = GameManager.Instance.PlayerData.MaxHungerValue;
                GetText("TiShi").text = "扩饥饿: " + int.Parse(strs[1]);
                GlobalEvent.DispatchEvent(UIEventType.RefreshHP);
            }
            else if (strs[0] == "免疫")
            {
                GameManager.Instance.PlayerData.Immunity = int.Parse(strs[1]);
                GetText("TiShi").text = "+ 免疫: " + int.Parse(strs[1]);
            }
            else if (strs[0] == "扩免疫")
            {
                GameManager.Instance.PlayerData.MaxImmunity += int.Parse(strs[1]);
                GameManager.Instance.PlayerData.Immunity = GameManager.Instance.PlayerData.MaxImmunity;
                GetText("TiShi").text = "扩免疫: " + int.Parse(strs[1]);
                GlobalEvent.DispatchEvent(UIEventType.RefreshHP);
            }
            else
            {
                GetText("TiShi").text = "格式不对";
            }
        }
        else if(strs.Length == 1)
        {
            // System.Convert.ToSingle parses the whole input as a float, so text that is not a
            // number throws and the speed stays unchanged.
            GameManager.Instance.player.navMeshAgent.speed = System.Convert.ToSingle(strs[0]);
        }
        else
        {
            GameManager.Instance.PlayerData.curReviveEnergy = 1000;
            GetText("TiShi").text = "格式不对";
        }
        
    }

    /// <summary>
    /// The base animation is started as its own coroutine, so this iterator ends after one
    /// end-of-frame wait and does not wait for the base animation to finish.
    /// </summary>
    public override System.Collections.IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    public override System.Collections.IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

}
