/*
 * Shows one selectable item in the time-back window: its icon, the player's combined backpack and
 * warehouse count, and a background sprite that marks selection or availability. Clicking
 * highlights the item, restores the previously selected item through Init, and records itself as
 * the window's curTimebackItem. Awake loads both atlases, which Init and the click handler use.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.U2D;
using UnityEngine.UI;

public class TimebackItem : MonoBehaviour, IPointerClickHandler
{
    private SpriteAtlas TimeBackIcon;
    private SpriteAtlas GoodsAtlas;
    public Image Icon;
    public Image BG;
    public Text numText;
    private TimebackWindow timebackWindow;
    public string itemId;

    void Awake()
    {
        TimeBackIcon = ResourceManager.Load<SpriteAtlas>("TimeBackIcon");
        GoodsAtlas = ResourceManager.Load<SpriteAtlas>("ItemIcon");
    }

    /// <summary>
    /// Needs timebackWindow, so Init must have been called with a window before a click. The
    /// previous selection is re-initialised with isChoose false, which picks its background from
    /// its count again.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        BG.sprite = TimeBackIcon.GetSprite("tbg2");
        if (timebackWindow.curTimebackItem != null)
        {
            timebackWindow.curTimebackItem.Init(timebackWindow.curTimebackItem.itemId, timebackWindow);
        }
        timebackWindow.curTimebackItem = this;
    }

    /// <summary>
    /// The count is backpack goodsCount plus warehouse BaseItems, so 2 in the backpack and 3 in the
    /// warehouse show 5. isChoose forces the tbg2 background. Otherwise a count above zero gives
    /// tbg3 and zero gives tbg4.
    /// </summary>
    public void Init(string ItemId,TimebackWindow TimebackWindow = null,bool isChoose = false)
    {
        timebackWindow = TimebackWindow;
        itemId = ItemId;
        var goodData = DataGenerateManager<ItemTableGenerate>.GetData(ItemId);
        Icon.sprite = GoodsAtlas.GetSprite(goodData.m_Icon);
        int itemCount = 0;
        if (GameManager.Instance.BackpackData.GetItem(ItemId) != null)
        {
            itemCount += GameManager.Instance.BackpackData.GetItem(ItemId).goodsCount;
        }
        if (GameManager.Instance.WarehouseData.BaseItems.ContainsKey(ItemId))
        {
            itemCount += GameManager.Instance.WarehouseData.BaseItems[ItemId];
        }
        numText.text = itemCount.ToString();
        if (isChoose)
        {
            BG.sprite = TimeBackIcon.GetSprite("tbg2");
        }
        else
        {
            if (itemCount > 0)
            {
                BG.sprite = TimeBackIcon.GetSprite("tbg3");
            }
            else
            {
                BG.sprite = TimeBackIcon.GetSprite("tbg4");
            }
        }
    }
}
