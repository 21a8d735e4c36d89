/*
 * Displays one skin entry. The label, cost icon and price come from the skin's cost type and from
 * whether SkinDic lists it as owned. A click stores the entry's table row on the linked SkinWindow
 * as the clicked skin.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SkinItem : MonoBehaviour, IPointerClickHandler
{
    public Image m_Choose;
    public Image m_Icon;
    public Text m_Des;
    public Image m_MoneyIcon;
    public Text m_Num;
    private UnityEngine.U2D.SpriteAtlas ItemAtlas;

    public SkinWindow skinWindow;

    private SkinTableGenerate skinTable;

    /// <summary>
    /// Sets the parameters, then reloads the ItemIcon atlas on each call. For cost type 0, a fixed
    /// Skin_10005 label is shown. For types 1 and 2, a true SkinDic value shows Notice_10003, and a
    /// false value shows the cost icon and m_CostCount.
    /// </summary>
    public void InitSkinItem(SkinTableGenerate skinTable,bool isChoose)
    {
        this.skinTable = skinTable;
        ItemAtlas = ResourceManager.Load<UnityEngine.U2D.SpriteAtlas>("ItemIcon");
        switch (skinTable.m_CostType)
        {
            case 0:
                m_Des.gameObject.SetActive(true);
                m_Des.text = GameManager.Instance.GetLanguageByString("Skin_10005");
                m_MoneyIcon.gameObject.SetActive(false);
                m_Num.gameObject.SetActive(false);
                break;
            case 1:
                // If the key is missing from SkinDic, none of the label, cost icon or price is
                // touched, so they keep whatever state the item already had.
                if (GameManager.Instance.skinData.SkinDic.ContainsKey(skinTable.m_key))
                {
                    if(GameManager.Instance.skinData.SkinDic[skinTable.m_key])
                    {
                        m_Des.gameObject.SetActive(true);
                        m_Des.text = GameManager.Instance.GetLanguageByString("Notice_10003");
                        m_MoneyIcon.gameObject.SetActive(false);
                        m_Num.gameObject.SetActive(false);
                    }
                    else
                    {
                        m_Des.gameObject.SetActive(false);
                        m_MoneyIcon.gameObject.SetActive(true);
                        // Type 1 shows the item101012 sprite as its cost icon, and type 2 shows
                        // item101013.
                        m_MoneyIcon.sprite = ItemAtlas.GetSprite("item101012");
                        m_Num.gameObject.SetActive(true);
                        m_Num.text = skinTable.m_CostCount.ToString();
                    }
                }
                break;
            case 2:
                if (GameManager.Instance.skinData.SkinDic.ContainsKey(skinTable.m_key))
                {
                    if (GameManager.Instance.skinData.SkinDic[skinTable.m_key])
                    {
                        m_Des.gameObject.SetActive(true);
                        m_Des.text = GameManager.Instance.GetLanguageByString("Notice_10003");
                        m_MoneyIcon.gameObject.SetActive(false);
                        m_Num.gameObject.SetActive(false);
                    }
                    else
                    {
                        m_Des.gameObject.SetActive(false);
                        m_MoneyIcon.gameObject.SetActive(true);
                        m_MoneyIcon.sprite = ItemAtlas.GetSprite("item101013");
                        m_Num.gameObject.SetActive(true);
                        m_Num.text = skinTable.m_CostCount.ToString();
                    }
                }
                break;
        }
        // The skin icon is set for every cost type, including ones no case handles.
        m_Icon.sprite = ItemAtlas.GetSprite(skinTable.m_Icon);
    }

    /// <summary>
    /// Requires skinWindow to be assigned. The click only records the selection and does nothing
    /// else here.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        skinWindow.curClickSkinTable = skinTable;
    }
}
