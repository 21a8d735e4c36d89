/*
 * Monster detail popup. InitTips fills the name, icon and description from a manual table entry
 * and shows one slot per related item. OnDisable hides every slot, so the next entry starts from
 * none.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;
public class MonsterTips : MonoBehaviour
{
    public Text Name;
    public Image Icon;
    public Text des;

    public Text delectText;

    public List<GameObject> MainItems;
    private SpriteAtlas ItemAtlas;
    public Button Button;

    private void Awake()
    {
        ItemAtlas = ResourceManager.Load<SpriteAtlas>("ItemIcon");
        Button.onClick.AddListener(OnBtnClick);
        delectText.text = GameManager.Instance.GetLanguageByString("MonsterTips_10001");
    }
    void OnBtnClick()
    {
        gameObject.SetActive(false);
    }

    public void InitTips(string manualKey,SpriteAtlas atlas)
    {
        var data = DataGenerateManager<ManualTableGenerate>.GetData(manualKey);
        Name.text =GameManager.Instance.GetLanguageByString( data.m_TNId);
        Icon.sprite = atlas.GetSprite(data.m_Icon);
        string s = null;
        // The localized string is split on '|' and its first m_key1.Length parts are joined, each
        // after a space. For example, "a|b|c" with two keys gives " a b", since null plus a string
        // yields that string.
        string[] key = GameManager.Instance.GetLanguageByString(data.m_TK1Id).Split('|');
        for (int i = 0; i < data.m_key1.Length; i++)
        {
            s = s + " "+key[i];
        }
        des.text= string.Format(GameManager.Instance.GetLanguageByEnter("MonsterTips_10002"), s, GameManager.Instance.GetLanguageByString(data.m_TK2Id));

        // Only the first m_key3.Length slots are turned on; the rest stay hidden from OnDisable.
        for (int i = 0; i < data.m_key3.Length; i++)
        {
            MainItems[i].SetActive(true);
            var Itemdata= DataGenerateManager<ItemTableGenerate>.GetData(data.m_key3[i]);
            // The slot's first child carries the item icon, taken from this popup's own item atlas
            // rather than the passed one.
            MainItems[i].transform.GetChild(0).GetComponent<Image>().sprite = ItemAtlas.GetSprite(Itemdata.m_Icon);
        }
    }

    private void OnDisable()
    {
        for (int i = 0; i < MainItems.Count; i++)
        {
            MainItems[i].gameObject.SetActive(false);
        }
    }
}
