/*
 * One character entry in the backpack window. Init fills the name, count and icon from the item
 * table and keeps the slot index and the owning window. A click highlights the entry and closes
 * the window's Command object, and for slot 1 or 2 it may assign the character and apply its
 * buffs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class ManInfo : MonoBehaviour, IPointerClickHandler
{
    
    public Image BG;
    public Text ManCount;
    public Text ManName;
    public Image Icon;

    private BackpackWindow backpackWindow;
    private UnityEngine.U2D.SpriteAtlas BackpackAtlas;
    private ItemTableGenerate itemTable;
    private int index;
    private int count;
    private void Awake()
    {
        BackpackAtlas = ResourceManager.Load<UnityEngine.U2D.SpriteAtlas>("BackPackUI");  
    }
    /// <summary>
    /// BG is reset to adbg2 on every Init; a click switches it to adbg1.
    /// </summary>
    public void Init(string itemId, int count, BackpackWindow backpackWindow,int index, bool isChoose = false)
    {
        this.backpackWindow = backpackWindow;
        this.index = index;
        this.count = count;
        itemTable = DataGenerateManager<ItemTableGenerate>.GetData(itemId);
        ManName.text =GameManager.Instance.GetLanguageByString(itemTable.m_Tid);
        ManCount.text = count.ToString();
        Icon.sprite =BackpackAtlas.GetSprite(itemTable.m_Icon);
        BG.sprite = BackpackAtlas.GetSprite("adbg2");
   
    }
    /// <summary>
    /// Only index 1 or 2 with a positive count assigns the character and spends one; the buffs
    /// below are added only when a character was assigned.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        // The highlight and closing Command happen on every click, even when nothing is assigned.
        BG.sprite = BackpackAtlas.GetSprite("adbg1");
        backpackWindow.GetGameObject("Command").SetActive(false);
        if (count > 0)
        {
            if (index == 1)
            {
                GameManager.Instance.PlayerData.man1Key = itemTable.m_key;
                GameManager.Instance.ManData.SetValue(itemTable.m_key, -1);
            }
            else if (index == 2)
            {
                GameManager.Instance.PlayerData.man2Key = itemTable.m_key;
                GameManager.Instance.ManData.SetValue(itemTable.m_key, -1);
            }

        }
        if (count > 0 && (index == 1 || index == 2))
        {
            // count is this entry's own copy from Init. Once it reaches 0, further clicks assign
            // nothing and add no buffs.
            count--;
            BuffTableGenerate BuffTable = DataGenerateManager<BuffTableGenerate>.GetData(itemTable.m_UseNum);
            // m_EffectType and m_effectParam1 are read side by side by index, and each effect type
            // is passed as a string key. A buff row with two effects makes two AddPerproty calls.
            for (int i = 0; i < BuffTable.m_EffectType.Length; i++)
            {

                GameManager.Instance.BackpackData.AddPerproty(BuffTable.m_EffectType[i].ToString(), BuffTable.m_effectParam1[i]);
            }
        }
    }
   
}
