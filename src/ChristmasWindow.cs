/*
 * Exchange window offering two fixed items, one weapon and one equipment entry, in return for the
 * player's SpecialMoney. OnOpen reads both item rows, shows their m_BuyGold costs and hides the
 * success tip by scaling it to zero. An exchange button adds one item to the backpack and deducts
 * the cost when the balance covers it, then shows the tip for one second; otherwise it opens a
 * message box unless one is already active. The public down/up handlers show a stat panel at the
 * pressed item, built from that item's equip table row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class ChristmasWindow : UIWindowBase
{
    private PlayerData playerData;

    private SpriteAtlas itemAtlas;

    ItemTableGenerate weaponItem;
    ItemTableGenerate equipItem;

    public List<GameObject> PropertyList;

    public override void OnOpen()
    {
        playerData = GameManager.Instance.PlayerData;
        itemAtlas = ResourceManager.Load<SpriteAtlas>("ItemIcon");
        weaponItem = DataGenerateManager<ItemTableGenerate>.GetData("Amg301021");
        equipItem = DataGenerateManager<ItemTableGenerate>.GetData("Amg302024");

        GetText("TitleName").text = GameManager.Instance.GetLanguageByString("Prompt_10008");
        GetText("WeaponExchangeText").text = GameManager.Instance.GetLanguageByString("Prompt_10006");
        GetText("WeaponExpend").text = weaponItem.m_BuyGold.ToString();
        GetText("EquipExchangeText").text = GameManager.Instance.GetLanguageByString("Prompt_10006");
        GetText("EquipExpend").text = equipItem.m_BuyGold.ToString();
        // The tip is hidden by zero scale rather than deactivation, so the exchange handlers and
        // HideTips only toggle its scale.
        GetRectTransform("Tips").localScale = Vector3.zero;
        GetText("TipsText").text = GameManager.Instance.GetLanguageByString("Prompt_10007");


        InitEvent();
        GetGameObject("PropertyTips").SetActive(false);
    }

    /// <summary>
    /// Moves the panel to the given world position and turns on one PropertyList entry per base
    /// stat, pairing m_BaseType[i] with m_BaseNum[i]. PropertyList needs at least as many entries
    /// as the item has stats. Entries beyond the stat count are left in whatever state they already
    /// had.
    /// </summary>
    private void InitProperty(string equipId, Vector3 pos)
    {
        GetGameObject("Property").transform.position = pos;
        GetGameObject("PropertyTips").SetActive(true);
        EquipTableGenerate equipData = DataGenerateManager<EquipTableGenerate>.GetData(equipId);
        for (int i = 0; i < equipData.m_BaseType.Length; i++)
        {
            PropertyList[i].gameObject.SetActive(true);
            
            new PropertyItem(PropertyList[i]).InitData(equipData.m_BaseType[i], equipData.m_BaseNum[i]);
        }
    }

    private void InitEvent()
    {
        AddOnClickListener("WeaponExchangeBtn", OnWeaponClick);
        AddOnClickListener("EquipExchangeBtn", OnEquipClick);
        AddOnClickListener("CloseBtn", OnCloseClick);
    }

    private void OnCloseClick(InputUIOnClickEvent inputEvent)
    {
        UIManager.CloseUIWindow<ChristmasWindow>();
    }

    private void OnEquipClick(InputUIOnClickEvent inputEvent)
    {
        // The check is >=, so an exact balance is accepted: 100 money and a cost of 100 leave 0.
        if (playerData.SpecialMoney >= equipItem.m_BuyGold)
        {
            GameManager.Instance.BackpackData.AddItem("Amg302024", 1, false);
            GameManager.Instance.PlayerData.SpecialMoney -= equipItem.m_BuyGold;
            GetRectTransform("Tips").localScale = Vector3.one;
            // Invoke calls HideTips by name after one second, which sets the tip's scale back to
            // zero.
            Invoke("HideTips", 1F);
        }
        else
        {
            // Opens the message box only if none exists or the existing one is inactive, so
            // repeated clicks do not stack boxes.
            if (MessageBoxWindow.Instance == null || !MessageBoxWindow.Instance.gameObject.activeSelf)
            {
                UIManager.OpenUIWindow("MessageBoxWindow", (UI, objs) =>
                {
                    MessageBoxWindow.ShowMessagePage(
                        GameManager.Instance.GetLanguageByString("Prompt_10005"), null, "", null, "",
                        false, false, false);
                });
            }
        }
    }

    private void OnWeaponClick(InputUIOnClickEvent inputEvent)
    {
        if (playerData.SpecialMoney >= weaponItem.m_BuyGold)
        {
            GameManager.Instance.BackpackData.AddItem("Amg301021", 1, false);
            GameManager.Instance.PlayerData.SpecialMoney -= weaponItem.m_BuyGold;
            GetRectTransform("Tips").localScale = Vector3.one;
            Invoke("HideTips", 1F);
        }
        else
        {
            if (MessageBoxWindow.Instance == null || !MessageBoxWindow.Instance.gameObject.activeSelf)
            {
                UIManager.OpenUIWindow("MessageBoxWindow", (UI, objs) =>
                {
                    MessageBoxWindow.ShowMessagePage(
                        GameManager.Instance.GetLanguageByString("Prompt_10005"), null, "", null, "",
                        false, false, false);
                });
            }
        }
    }

    /// <summary>
    /// The item row's m_key is used as the equip table key for the stat panel, which is placed at
    /// the weapon icon's position.
    /// </summary>
    public void OnWeaponDown()
    {
        InitProperty(weaponItem.m_key, GetGameObject("ChristmasWeapon").transform.position);
    }

    public void OnWeaponUp()
    {
        GetGameObject("PropertyTips").SetActive(false);
    }

    public void OnEquipDown()
    {
        InitProperty(equipItem.m_key, GetGameObject("ChristmasEquip").transform.position);
    }

    public void OnEquipUp()
    {
        GetGameObject("PropertyTips").SetActive(false);
    }

    private void HideTips()
    {
        GetRectTransform("Tips").localScale = Vector3.zero;
    }
}
