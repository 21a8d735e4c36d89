/*
 * Shows one recharge-table row as a shop entry and handles clicks on it. Init must run first,
 * because it stores the row, the isStart flag and the icon atlas that the click handler and
 * BuySuccessBack read later. A click usually sends a purchase request through
 * V_Main.Instance.F_SendUWP_TestOtherThread. The exception is the revive row opened with isStart
 * true while the current archive still has a stored count above zero; that case revives the player
 * at once. BuySuccessBack applies a purchase result chosen by command id, reusing the same row and
 * flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class RechargeItem : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// Icon, MoneyText, DiamondText and MoneyIcon are overwritten on each Init call from the stored
    /// table row.
    /// </summary>
    public Image Icon;
    public Text MoneyText;
    public Text DiamondText;
    public Image MoneyIcon;


    private RechargTableGenerate RechargTable;
    private UnityEngine.U2D.SpriteAtlas ItemAtlas;
    /// <summary>
    /// Copied from Init's isStart. For the revive row it decides between reviving now and only
    /// storing a count.
    /// </summary>
    private bool isstart;
    public void OnPointerClick(PointerEventData eventData)
    {
        UIManager.OpenUIWindow<MGWindow>();
        // Records this item on the GameManager before the request is sent.
        GameManager.Instance.CurRechargeItem = this;
        // The last character of the pressed object's name must be a digit or int.Parse throws; a
        // name ending in "3" gives 3.
        int index = int.Parse(eventData.pointerPress.name.Substring(eventData.pointerPress.name.Length - 1));
        // Service type 1 always sends a request, even for the revive key.
        if (RechargTable.m_ServiceType == 1)
        {
            GameManager.IsMG = true;
            // The payload joins product id, user id, player id and IsMGRecharge with commas, in
            // that order.
            V_Main.Instance.F_SendUWP_TestOtherThread(RechargTable.m_ServiceType, string.Format("{0},{1},{2},{3}", RechargTable.m_ProductID1, GameManager.Instance.userId, GameManager.Instance.playerId, GameManager.Instance.IsMGRecharge));
        }
        else
        {
            // For other service types, only the row whose key matches define_Revive_Key gets
            // special handling.
            if (RechargTable.m_key == define_Revive_Key)
            {
                if (isstart)
                {
                    // A value above zero for the current archive lets the player revive without
                    // buying again.
                    if (GameManager.Instance.ArchiveNameData.GetValue(GameManager.Instance.ArchiveName) > 0)
                    {
                        // Enters revive mode, closes the shop and archive windows, switches to
                        // GameStatus, and refills HP, immunity and hunger to their maxima.
                        GameManager.Instance.isReviveMode = true;
                        GlobalEvent.DispatchEvent(UIEventType.RefreshCloseShop);
                        UIManager.CloseUIWindow<ArchiveWindow>();
                        ApplicationStatusManager.EnterStatus<GameStatus>();
                        GameManager.Instance.PlayerData.HP = GameManager.Instance.PlayerData.MaxHP;
                        GameManager.Instance.PlayerData.Immunity = GameManager.Instance.PlayerData.MaxImmunity;
                        GameManager.Instance.PlayerData.HungerValue = GameManager.Instance.PlayerData.MaxHungerValue;
                        GameManager.Instance.PlayerData.DiedCause = DiedCause.Normal;
                        GameManager.Instance.PlayerData.IsAlive = true;
                        // The record is saved with false; the -1 is set only after SaveRecord, so
                        // this save does not include it.
                        GameManager.Instance.ArchiveNameData.SetValue(GameManager.Instance.ArchiveName, false);
                        GameManager.Instance.ArchiveNameData.SaveRecord();
                        GameManager.Instance.PlayerData.SaveData();
                        GameManager.Instance.ArchiveNameData.SetValue(GameManager.Instance.ArchiveName, -1);

                    }
                    else
                    {
                        // With no stored count left, the revive is bought through the normal
                        // request.
                        GameManager.IsMG = true;
                        V_Main.Instance.F_SendUWP_TestOtherThread(RechargTable.m_ServiceType, string.Format("{0},{1},{2},{3}", RechargTable.m_ProductID1, GameManager.Instance.userId, GameManager.Instance.playerId, GameManager.Instance.IsMGRecharge));
                    }

                }
                else
                {
                    GameManager.IsMG = true;
                    V_Main.Instance.F_SendUWP_TestOtherThread(RechargTable.m_ServiceType, string.Format("{0},{1},{2},{3}", RechargTable.m_ProductID1, GameManager.Instance.userId, GameManager.Instance.playerId, GameManager.Instance.IsMGRecharge));
                }

            }
            else
            {
                GameManager.IsMG = true;
                V_Main.Instance.F_SendUWP_TestOtherThread(RechargTable.m_ServiceType, string.Format("{0},{1},{2},{3}", RechargTable.m_ProductID1, GameManager.Instance.userId, GameManager.Instance.playerId, GameManager.Instance.IsMGRecharge));
            }

        }
    }

    public void Init(RechargTableGenerate value,bool isStart)
    {
        ItemAtlas = ResourceManager.Load<UnityEngine.U2D.SpriteAtlas>("ItemIcon");
        RechargTable = value;
        isstart = isStart;
        // Chooses the currency by language, e.g. m_RMB 6 shows "6 CNY" and m_USD 1 shows "1 USD".
        if(GameManager.Instance.IsChinese())
        {
            MoneyText.text = string.Format("{0} CNY", RechargTable.m_RMB);
        }
        else
        {
            MoneyText.text = string.Format("{0} USD", RechargTable.m_USD);
        }
        Icon.sprite = ItemAtlas.GetSprite(RechargTable.m_ShopIcon);
        if (RechargTable.m_ServiceType == 1)
        {
            // Rows of service type 1 use a fixed money icon instead of the row's own.
            MoneyIcon.sprite = ItemAtlas.GetSprite("item101013");
            if (value.m_key == define_Revive_Key )
            {
                // The revive row fills a localized format with the archive's stored count, e.g. a
                // count of 2 fills {0} with 2.
                DiamondText.text = string.Format(GameManager.Instance.GetLanguageByString("MessageBox_10015"), GameManager.Instance.ArchiveNameData.GetValue(GameManager.Instance.ArchiveName));
            }
            else
            {
                DiamondText.text = RechargTable.m_Remark;
            }

        }
        else
        {
            if (value.m_key == define_Revive_Key)
            {
                DiamondText.text = string.Format(GameManager.Instance.GetLanguageByString("MessageBox_10015"), GameManager.Instance.ArchiveNameData.GetValue(GameManager.Instance.ArchiveName));
            }
            else
            {
                // Other rows show the localized remark with " x1" appended, e.g. "Potion x1".
                DiamondText.text = string.Format("{0} x1", GameManager.Instance.GetLanguageByString(RechargTable.m_Remark));
            }
        }
    }

    /// <summary>
    /// The id is cast to InterOpCommand; ids matching neither case do nothing.
    /// </summary>
    public void BuySuccessBack(int messageID)
    {
        switch ((InterOpCommand)messageID)
        {
            case InterOpCommand.BuySpeaqialService:
                if(RechargTable.m_key == define_Revive_Key)
                {
                    // Same revive steps as the click path, but without setting the archive value
                    // to -1 afterwards.
                    if (isstart)
                    {
                        GameManager.Instance.isReviveMode = true;
                        GlobalEvent.DispatchEvent(UIEventType.RefreshCloseShop);
                        UIManager.CloseUIWindow<ArchiveWindow>();
                        ApplicationStatusManager.EnterStatus<GameStatus>();
                        GameManager.Instance.PlayerData.HP = GameManager.Instance.PlayerData.MaxHP;
                        GameManager.Instance.PlayerData.Immunity = GameManager.Instance.PlayerData.MaxImmunity;
                        GameManager.Instance.PlayerData.HungerValue = GameManager.Instance.PlayerData.MaxHungerValue;
                        GameManager.Instance.PlayerData.DiedCause = DiedCause.Normal;
                        GameManager.Instance.PlayerData.IsAlive = true;
                        GameManager.Instance.ArchiveNameData.SetValue(GameManager.Instance.ArchiveName, false);
                        GameManager.Instance.ArchiveNameData.SaveRecord();
                        GameManager.Instance.PlayerData.SaveData();
                    }
                    else
                    {
                        // Stores 1 for the archive, then re-runs Init so the count text shows it,
                        // then shows a tip.
                        GameManager.Instance.ArchiveNameData.SetValue(GameManager.Instance.ArchiveName, 1);
                        Init(RechargTable, isstart);
                        GlobalEvent.DispatchEvent(UIEventType.RefreshShopTips, GameManager.Instance.GetLanguageByString("MessageBox_10017"));
                    }

                }
                else
                {
                   
                    // Non-revive purchases add one unit of m_Gift to the backpack.
                    GameManager.Instance.BackpackData.AddItem(RechargTable.m_Gift,1);
                    GlobalEvent.DispatchEvent(UIEventType.RefreshShopTips, GameManager.Instance.GetLanguageByString("MessageBox_10016"));
                }
  
                break;
            case InterOpCommand.ExpandBackpack:
                // Adds the integer in constant row "Con0049"'s m_Note to the slot count; int.Parse
                // throws if the note is not an integer.
                GameManager.Instance.BackpackData.AllChequerCount += int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0049").m_Note);
                GlobalEvent.DispatchEvent(UIEventType.RefreshBackpackNum);
                break;

        }
    }
    /// <summary>
    /// Key compared against m_key in the click handler, Init and BuySuccessBack.
    /// </summary>
    string define_Revive_Key = "10006";
}
