/*
 * Shows a tip panel for a building manual entry: name, icon, text and needed items come from the
 * manual row. The owned label depends on whether the player's build data has the building named by
 * the first relation id. Each needed item key has quotes removed and is split on commas, and its
 * first part is the item id. OnDisable hides every slot that InitTips turned on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;
public class BuildTips : MonoBehaviour
{
    public Text Name;
    public Image Icon;
    public Text HaveLab;
    public Text Content;
    public Text LaiyuanText;
    public List<GameObject> NeedItems;
    SpriteAtlas ItemAtlas;

    public Button Button;
    private void Awake()
    {
        ItemAtlas = ResourceManager.Load<SpriteAtlas>("ItemIcon");
        Button.onClick.AddListener(OnBtnClick);
        LaiyuanText.text = GameManager.Instance.GetLanguageByString("BaseTips_10007");
    }

    private void OnBtnClick()
    {
        GameManager.Instance.ClickButtonSFX();
        gameObject.SetActive(false);
    }

    public void InitTips(string manualKey, SpriteAtlas atlas)
    {
        var manualData = DataGenerateManager<ManualTableGenerate>.GetData(manualKey);
        Name.text = GameManager.Instance.GetLanguageByString(manualData.m_TNId);
        Icon.sprite = atlas.GetSprite(manualData.m_Icon);
        if (GameManager.Instance.BuildData.IsHaveBuild(manualData.m_RelationId[0]))
        {
            HaveLab.text = GameManager.Instance.GetLanguageByString("BaseTips_10005");
        }
        else
        {
            HaveLab.text = GameManager.Instance.GetLanguageByString("BaseTips_10006");
        }
        Content.text = GameManager.Instance.GetLanguageByString(manualData.m_TK2Id);
        // A first key of "0" means nothing is needed, so no slot is shown for any key.
        for (int i = 0; i < manualData.m_key1.Length; i++)
        {
            if (manualData.m_key1[0] != "0")
            {
                NeedItems[i].SetActive(true);
                // For a key such as "\"101,5\"", the quotes are removed and "101" is looked up in
                // the item table.
                var main = DataGenerateManager<ItemTableGenerate>.GetData(manualData.m_key1[i].Replace("\"", "").Split(',')[0]);
                NeedItems[i].GetComponent<Image>().sprite = ItemAtlas.GetSprite(main.m_Icon);
            }

        }
    }

    private void OnDisable()
    {
        for (int i = 0; i < NeedItems.Count; i++)
        {
            NeedItems[i].gameObject.SetActive(false);

        }

    }
}
