/*
 * One selectable row in the language list: LanguageWindow creates it and calls Init, and a click
 * moves the checked mark to this row, saves its language type and refreshes the text shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageInfo : MonoBehaviour
{
    public int Type;
    public Image BGImg;
    public Text Name;

    /// <summary>
    /// Owning window, which holds the atlas and the currently checked row.
    /// </summary>
    LanguageWindow Super;
    public void Init(int type, string name, LanguageWindow super, Sprite img)
    {
        Type = type;
        Name.text = name;
        Super = super;
        BGImg.sprite = img;
    }

    public void OnClick()
    {
        GameManager.Instance.ClickButtonSFX();
        // Needs the owner's OldlanguageInfo, which InitLanguageItem sets only for the row matching
        // the saved LanguageType.
        Super.OldlanguageInfo.BGImg.sprite = Super.LanguageAtlas.GetSprite("Unchecked");
        BGImg.sprite = Super.LanguageAtlas.GetSprite("Checked");
        Super.OldlanguageInfo = this;
        PlayerPrefs.SetInt("LanguageType", Type);
        GlobalEvent.DispatchEvent(UIEventType.RefreshLogin);
        // Reads the title again after the save, so it shows in the newly chosen language.
        Super.GetText("Text").text = GameManager.Instance.GetLanguageByString("Language_10001");
    }
}
