/*
 * Represents a dropped item lying in the world. InitItemInfo stores the id and count, announces a
 * name label through a CreateItemName event, picks a sprite from the "ItemIcon" atlas and may
 * schedule its own removal. OnDestroy announces DestoryItemName with the same UUID, so listeners
 * can pair the two events.
 */
using UnityEngine;
using UnityEngine.U2D;

public class ItemInfo : MonoBehaviour
{
	public string ItemId = "Amg100007";

    public long UUID;

    public GameObject Toggle;
    SpriteRenderer selfSprite;
    public int count;
    private void Awake()
    {
        selfSprite = GetComponent<SpriteRenderer>();
    }

    /// <summary>
    /// UUID is read for the event here, so it must be assigned before this call.
    /// </summary>
    public void InitItemInfo(string itemId, int count)
    {
        this.ItemId = itemId;
        this.count = count;
        ItemTableGenerate item = DataGenerateManager<ItemTableGenerate>.GetData(itemId);
        GlobalEvent.DispatchEvent(UIEventType.CreateItemName, UUID, GameManager.Instance.GetLanguageByString(item.m_Tid), Toggle.transform.position,item,count);
        // Timed removal after m_CleanTime seconds happens only when the clean time is nonzero and
        // the novice guide value for the current archive is true. Item "Amg401000" is never
        // removed this way.
        if (item.m_CleanTime != 0 && GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName)&& ItemId != "Amg401000" )
        {
            Destroy(gameObject, item.m_CleanTime);
        }
        // Case items use a holiday sprite, named by appending "1" for Halloween or "2" for
        // Christmas to m_Icon; Halloween wins if both flags are set.
        if(GameManager.Instance.boxData.isCase(itemId))
        {
            if (GameManager.Instance.isHalloween)
            {
                selfSprite.sprite = ResourceManager.Load<SpriteAtlas>("ItemIcon").GetSprite(item.m_Icon +"1");
            }
            else if (GameManager.Instance.isChristmas)
            {
                selfSprite.sprite = ResourceManager.Load<SpriteAtlas>("ItemIcon").GetSprite(item.m_Icon + "2");
            }
            else
            {
                selfSprite.sprite = ResourceManager.Load<SpriteAtlas>("ItemIcon").GetSprite(item.m_Icon);
            }

        }
        else
        {
            selfSprite.sprite = ResourceManager.Load<SpriteAtlas>("ItemIcon").GetSprite(item.m_Icon);
        }
    }

    private void OnDestroy()
    {
        GlobalEvent.DispatchEvent(UIEventType.DestoryItemName, UUID, ItemId, transform.position);

    }

}
