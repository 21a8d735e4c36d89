/*
 * NPC detail popup: InitData fills the icon and name from the NPC table and the description from a
 * language id the caller passes in, and the button hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;
public class NPCTips : MonoBehaviour
{
    public Text nameLab;
    public Image icon;
    public Text des;
    public Button button;
    void Start()
    {
        button.onClick.AddListener(OnCLickClose);
    }

    public void InitData(string key ,SpriteAtlas atlas,string LanguageId)
    {
        var data = DataGenerateManager<NPCTableGenerate>.GetData(key);
        icon.sprite = atlas.GetSprite(data.m_NPCIcon);
        nameLab.text = GameManager.Instance.GetLanguageByString(data.m_TNId);
        // The description key comes from the caller, not the NPC row; ResItem passes the manual
        // entry's m_TK1Id.
        des.text = GameManager.Instance.GetLanguageByString(LanguageId);
    }
    void OnCLickClose()
    {
        gameObject.SetActive(false);
    }
}
