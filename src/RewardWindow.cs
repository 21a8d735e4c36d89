/*
 * Shows the contents of an opened box and pays them out. OnOpen rolls the rewards from the drop
 * table of the box held by ItemTips.Instance and fills one GoodsItem slot per reward. The confirm
 * button then grants each reward and removes one box from the backpack if any reward was
 * delivered. While enabled, the window also closes on the global CloseGameUI event.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class RewardWindow : UIWindowBase
{
    /// <summary>
    /// Display slots, filled in order; there must be at least as many as rolled rewards.
    /// </summary>
    public List<GoodsItem> RewardItems;
    public Button sureBtn;
    /// <summary>
    /// Running total of backpack item counts granted in OnSureClick, reset on each open.
    /// </summary>
    int num = 0;
    private List<GoodItem> Rewards = new List<GoodItem>();
    public override void OnOpen()
    {
        num = 0;
        Translate();
        InitItem();
    }

    private void Start()
    {
        sureBtn.onClick.AddListener(OnSureClick);
    }

    void InitItem()
    {
        if(ItemTips.Instance!=null && ItemTips.Instance.boxId != null)
        {
            // The part of boxId before the first '_' names the box item, and that item's m_UseNum
            // is the key of its drop table.
            DropTableGenerate dropItem = DataGenerateManager<DropTableGenerate>.GetData(DataGenerateManager<ItemTableGenerate>.GetData(ItemTips.Instance.boxId.Split('_')[0]).m_UseNum);

            //掉落类型1是概率掉落
            if (dropItem.m_DropType == 1)
            {
                // Picks one row by weight, e.g. weights {70,30} choose row 0 about 70% of the
                // time.
                List<int> rewardPro = dropItem.m_DropPro.ToList();
                int tableNum = Utils.RandomItemByWeight(rewardPro);

                // m_DropNum holds "min_max"; Unity's integer Random.Range excludes the max, so
                // "5_10" gives 5 to 9, doubled to 10 to 18 during Halloween.
                string[] rewardNum = dropItem.m_DropNum[tableNum].Split('_');
                string item = dropItem.m_DropItem[tableNum];
                int count = UnityEngine.Random.Range(int.Parse(rewardNum[0]), int.Parse(rewardNum[1]));
                if(GameManager.Instance.isHalloween)
                {
                    count *= 2;
                }
                GoodItem a = new GoodItem();
                a.goodsId = item;
                a.goodsCount = count;
                Rewards.Add(a);
            }

            if (GameManager.Instance.isChristmas)
            {
                // The Con0043 note is split on ';': the first part is the roll threshold, the
                // second a "min-max" count; the roll passes when a value from 0 to 9999 is at most
                // the threshold, so 2500 passes 2501 times in 10000.
                string[] rewardChrisrmasIntegra = DataGenerateManager<ConstTableGenerate>.GetData("Con0043").m_Note.Split(';');
                if (UnityEngine.Random.Range(0,10000) <= int.Parse(rewardChrisrmasIntegra[0]))
                {
                    GoodItem a = new GoodItem();
                    a.goodsId = "Amg101014";
                    a.goodsCount = UnityEngine.Random.Range(int.Parse(rewardChrisrmasIntegra[1].Split('-')[0]), int.Parse(rewardChrisrmasIntegra[1].Split('-')[1])); ;
                    Rewards.Add(a);
                }

            }


            for (int i = 0; i < Rewards.Count; i++)
            {
                RewardItems[i].gameObject.SetActive(true);
                RewardItems[i].Init(Rewards[i]);
            }
        }
    }

    private void Translate()
    {
        GetText("TitleName").text = GameManager.Instance.GetLanguageByString("Reward_10001");
        GetText("SureText").text = GameManager.Instance.GetLanguageByString("Reward_10002");
    }
    /// <summary>
    /// Registered while enabled and removed in OnDisable, so only an enabled window reacts to
    /// CloseGameUI.
    /// </summary>
    private void OnEnable()
    {
        GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI);
    }

    private void OnSureClick()
    {
        bool needRemoveItem = false;
        // Each reward goes its own way: gold is added locally, diamonds are granted by a server
        // message, and other ids go into the backpack.
        for (int i = 0; i < Rewards.Count; i++)
        {
            if (Rewards[i].goodsId == "Amg101012")
            {
                //增加金币
                GameManager.Instance.PlayerData.Gold += Rewards[i].goodsCount;
                needRemoveItem = true;
                continue;
            }
            else if (Rewards[i].goodsId == "Amg101013")
            {
                //增加钻石
                var a = new Dictionary<string, object>()
                {
                { "actionId", "10013" },
                { "type", 2 },
                { "num", Rewards[i].goodsCount },
                { "cause", "宝箱" },
                };
                WebworkManager.GetInstance().SendMsg(a);
                needRemoveItem = true;
                continue;
            }
            else if (Rewards[i].goodsId == "Amg101014")
            {
                // Amg101014 comes last: it is paid, and uses up the box, when it is the only reward
                // or the reward before it was handed out; a box whose item did not fit stays.
                if (i == 0 || needRemoveItem)
                {
                    GameManager.Instance.PlayerData.SpecialMoney += Rewards[i].goodsCount;
                    needRemoveItem = true;
                }
                continue;
            }
            else
            {
                num += Rewards[i].goodsCount;
                //增加道具
                needRemoveItem = GameManager.Instance.BackpackData.AddItem(Rewards[i].goodsId, Rewards[i].goodsCount);
            }
        }

        //判断是否有道具能增加
        if (needRemoveItem)
        {
            // Consumes exactly one box, whatever the number of rewards.
            GameManager.Instance.BackpackData.RemoveItem(ItemTips.Instance.boxId, 1);
        }


        UIManager.CloseUIWindow(this, true,
            delegate (UIWindowBase UI, object[] objs)
            {
                UIManager.DestroyUI(this);
            });
    }

    private void OnDisable()
    {
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
    }

    private void CloseGameUI(params object[] args)
    {
        UIManager.CloseUIWindow(this, true,
            delegate (UIWindowBase UI, object[] objs)
            {
                UIManager.DestroyUI(this);
            });
    }
}
