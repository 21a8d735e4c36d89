/*
 * Shows a tip panel for one manual entry. Awake loads the item atlas, wires the close button and
 * sets a fixed label. InitTips reads the manual row, follows its first relation id into the
 * collection table for name and icon, builds a description, then shows icons in MainItems for
 * m_key3 and in DelectItems for m_key4. InitTips only switches slots on, and OnDisable switches
 * them all off before the next use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;
public class BaseTips:MonoBehaviour
{
    public Text  Name;
    public Image Icon;
    public Text des;
    public Text delectText;
    public Text MainText;
    public List<GameObject> MainItems;
    public List<GameObject> DelectItems;
    SpriteAtlas ItemAtlas;

    public Button Button;
    private void Awake()
    {
        ItemAtlas = ResourceManager.Load<SpriteAtlas>("ItemIcon");
        Button.onClick.AddListener(OnBtnClick);
        MainText.text = GameManager.Instance.GetLanguageByString("BaseTips_10004");
    }

    private void OnBtnClick()
    {
        GameManager.Instance.ClickButtonSFX();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The icon comes from the atlas passed in, while the item slots use this panel's own item
    /// atlas.
    /// </summary>
    public void InitTips(string manualKey, SpriteAtlas atlas)
    {
        var manualData = DataGenerateManager<ManualTableGenerate>.GetData(manualKey);
        var collectdata = DataGenerateManager<CollectionTableGenerate>.GetData(manualData.m_RelationId[0]);
        Name.text = GameManager.Instance.GetLanguageByString(collectdata.m_NameId);
        Icon.sprite = atlas.GetSprite(collectdata.m_SourcesCol);
        string keystr = null;
     
        string[] ss = GameManager.Instance.GetLanguageByString(manualData.m_TK1Id).Split('|');
        // Only the first m_key1.Length parts are used, each with a leading space; with parts A, B,
        // C and two keys, keystr becomes " A B".
        for (int i = 0; i < manualData.m_key1.Length; i++)
        {
            keystr += " " + ss[i];
        }
        des.text = string.Format(GameManager.Instance.GetLanguageByEnter("BaseTips_10001"), keystr, GameManager.Instance.GetLanguageByString(manualData.m_TK2Id));
        for (int i = 0; i < manualData.m_key3.Length; i++)
        {
            // Slot i shows key i, so MainItems needs at least as many slots as m_key3 has keys.
            MainItems[i].SetActive(true);
            var main = DataGenerateManager<ItemTableGenerate>.GetData(manualData.m_key3[i]);
            MainItems[i].transform.GetChild(0).GetComponent<Image>().sprite = ItemAtlas.GetSprite(main.m_Icon);
        }
        for (int i = 0; i < manualData.m_key4.Length; i++)
        {
            // A first key of "0" means no items: the label is set to the empty-state text and no
            // slot is shown.
            if (manualData.m_key4[0] != "0")
            {
                delectText.text = GameManager.Instance.GetLanguageByString("BaseTips_10002");
                DelectItems[i].SetActive(true);
                var delect = DataGenerateManager<ItemTableGenerate>.GetData(manualData.m_key4[i]);
                DelectItems[i].transform.GetChild(0).GetComponent<Image>().sprite = ItemAtlas.GetSprite(delect.m_Icon);

            }
            else
            {
                delectText.text = GameManager.Instance.GetLanguageByString("BaseTips_10003");
            }
        }
    }

    private void OnDisable()
    {
        // All slots are hidden because InitTips only activates the ones it fills.
        for (int i = 0; i < MainItems.Count; i++)
        {
            MainItems[i].gameObject.SetActive(false);

        }
        for (int i = 0; i < DelectItems.Count; i++)
        {
            DelectItems[i].gameObject.SetActive(false);

        }
    }
}
