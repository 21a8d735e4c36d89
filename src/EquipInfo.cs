/*
 * Shows one equipment item's name, icon and its current and strengthened attack and defense
 * values. Start wires the strengthen button and fills the localized labels. InitEquipInfo must be
 * called with a goods item to fill the item fields, reading the item and equip table rows by an id
 * taken from the goods id.
 */
using System;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class EquipInfo : MonoBehaviour
{

    public Text nameText;
    public Image icon;
    public Text curPropertyText;
    public Text strengPropertyText;

    public Text attackText;
    public Text defText;
    public Text curAttackText;
    public Text curDefText;
    public Text strengAttackText;
    public Text strengDefText;
    public Button strengButton;

    public Text strengButtonText;

    public SpriteAtlas equipAtlas;

    private void Start()
    {

        strengButton.onClick.AddListener(OnClickStrengButton);
        Translate();
    }

   
          private void Translate()
    {
        curPropertyText.text = GameManager.Instance.GetLanguageByString("EquipInfo_10001");
        attackText.text = GameManager.Instance.GetLanguageByString("EquipInfo_10003");
        strengPropertyText.text = GameManager.Instance.GetLanguageByString("EquipInfo_10002");
        strengButtonText.text = GameManager.Instance.GetLanguageByString("EquipInfo_10005");
        defText.text = GameManager.Instance.GetLanguageByString("EquipInfo_10004");
    }

    public void InitEquipInfo(GoodItem goodItem)
    {
        // The table id is the part before the first underscore, so "1001_3" looks up "1001"; an id
        // without an underscore is used whole.
        string id = goodItem.goodsId.Split('_')[0];
        var item = DataGenerateManager<ItemTableGenerate>.GetData(id);
        icon.sprite = equipAtlas.GetSprite(item.m_Icon);
        var equip = DataGenerateManager<EquipTableGenerate>.GetData(id);

        nameText.text =GameManager.Instance.GetLanguageByString( item.m_Tid);




        // Base types and base numbers are parallel arrays: an entry "3" fills the attack texts and
        // "4" the defense texts, and a repeated type overwrites the earlier one. The strengthened
        // value adds strengCount, so base 12 with 2 gives 14.
        var baseType = equip.m_BaseType;
        for (int i = 0; i < baseType.Length; i++)
        {
            if (baseType[i] == "3")
            {
                int a = int.Parse(equip.m_BaseNum[i]);
                curAttackText.text = a.ToString();
                strengAttackText.text = (a + goodItem.strengCount).ToString();
            }

            if (baseType[i] == "4")
            {
                int d = int.Parse(equip.m_BaseNum[i]);
                curDefText.text = d.ToString();
                strengDefText.text = (d + goodItem.strengCount).ToString();

            }
        }


    }

    void OnClickStrengButton()
    {
        GameManager.Instance.ClickButtonSFX();

    }





}
