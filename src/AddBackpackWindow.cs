using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offers more backpack room in the two ways the game pays for it: buying the RechargTable product
/// of service type ExpandBackpack (through a RechargeItem, whose BuySuccessBack adds Con0049
/// slots), or watching a rewarded video (GoogleVideoType.ExpandBackpack, for which V_Main adds
/// Con0047 slots). Both offers are hidden once the backpack has reached the Con0050 limit.
/// </summary>
public class AddBackpackWindow : UIWindowBase
{
    /// <summary>
    /// Native request that plays a rewarded video; the host answers with message 7 when it ends.
    /// </summary>
    private const int VideoRequest = 7;

    private bool hasProduct;

    public override void OnOpen()
    {
        AddOnClickListener("CloseBtn", OnClickCloseBtn);
        AddOnClickListener("VideoBtn", OnClickVideoBtn);
        GlobalEvent.AddEvent(UIEventType.RefreshBackpackNum, RefreshBackpackNum);

        GetText("BuyAddText").text = "+" + DataGenerateManager<ConstTableGenerate>.GetData("Con0049").m_Note;
        GetText("VideoAddText").text = "+" + DataGenerateManager<ConstTableGenerate>.GetData("Con0047").m_Note;
        InitBuyItem();
        RefreshBackpackNum();
    }

    /// <summary>
    /// The product is shown by a RechargeItem so that its click, price and purchase result go the
    /// same way as in the shop. Its object name ends in a digit, as RechargeItem requires. Without
    /// such a product in the table the buy offer is hidden.
    /// </summary>
    private void InitBuyItem()
    {
        RechargTableGenerate product = null;
        foreach (var item in DataGenerateManager<RechargTableGenerate>.GetAllData())
        {
            if (item.Value.m_ServiceType == (int)InterOpCommand.ExpandBackpack)
            {
                product = item.Value;
                break;
            }
        }
        hasProduct = product != null;
        if (!hasProduct)
        {
            return;
        }
        GameObject buyObj = GetGameObject("RechargeItem1");
        RechargeItem rechargeItem = buyObj.GetComponent<RechargeItem>();
        if (rechargeItem == null)
        {
            rechargeItem = buyObj.AddComponent<RechargeItem>();
        }
        rechargeItem.Init(product, false);
    }

    private void RefreshBackpackNum(params object[] args)
    {
        int maxCount = int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0050").m_Note);
        int allCount = GameManager.Instance.BackpackData.AllChequerCount;
        GetText("CountText").text = allCount + "/" + maxCount;
        bool canAdd = allCount < maxCount;
        GetGameObject("RechargeItem1").SetActive(canAdd && hasProduct);
        GetGameObject("VideoBtn").SetActive(canAdd);
    }

    private void OnClickVideoBtn(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.ClickButtonSFX();
        // The reward is chosen by this type when the host reports the video finished.
        GameManager.Instance.GoogleVideoType = GoogleVideoType.ExpandBackpack;
        V_Main.Instance.F_SendUWP_TestOtherThread(VideoRequest, "Video");
    }

    private void OnClickCloseBtn(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.CloseWindowSFX();
        RemoveOnClickListener("CloseBtn", OnClickCloseBtn);
        RemoveOnClickListener("VideoBtn", OnClickVideoBtn);
        GlobalEvent.RemoveEvent(UIEventType.RefreshBackpackNum, RefreshBackpackNum);
        UIManager.CloseUIWindow<AddBackpackWindow>(true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }
}
