/*
 * Wraps one property row inside a given GameObject. It finds the row's Icon, Name and Num children
 * and fills them for a property type code using the Condition atlas.
 */
using UnityEngine;
using UnityEngine.UI;
public class PropertyItem
{
    UnityEngine.GameObject gameobject;
    Image Icon;
    Text Name;
    Text Value;
    /// <summary>
    /// Field initializer, so each instance loads the atlas before the constructor body runs.
    /// </summary>
    UnityEngine.U2D.SpriteAtlas UpGradeAtlas =ResourceManager.Load<UnityEngine.U2D.SpriteAtlas>("Condition");
    public PropertyItem(UnityEngine.GameObject obj)
    {

        gameobject = obj;
        Icon = Utils.FindBehaviour<Image>(gameobject.transform, "Icon");
        Name = Utils.FindBehaviour<Text>(gameobject.transform, "Name");
        Value = Utils.FindBehaviour<Text>(gameobject.transform, "Num");
    }
    public void InitData(string type, string upGradeNum)
    {
        // Only the codes "3" to "6" fill the row. Any other code leaves the sprite and texts as
        // they are, but still resizes the icon.
        switch (type)
        {
            case "3":
                Icon.sprite = UpGradeAtlas.GetSprite("Wt");
                Name.text = GameManager.Instance.GetLanguageByString("ItemTips_10009"); 
                Value.text=upGradeNum;
                break;
            case "4":
                Icon.sprite = UpGradeAtlas.GetSprite("Wd");
                Name.text =GameManager.Instance.GetLanguageByString("ItemTips_10010"); 
                Value.text=upGradeNum;
                break;
            case "5":
                Icon.sprite = UpGradeAtlas.GetSprite("Wc");
                Name.text = GameManager.Instance.GetLanguageByString("ItemTips_10011");
                // Codes 5 and 6 carry hundredths of a percent: "1250" shows as 12.5%. int.Parse
                // throws on text that is not an integer.
                Value.text = $"{int.Parse(upGradeNum) / 100f}%";
                break;
            case "6":
                Icon.sprite = UpGradeAtlas.GetSprite("Wc");
                Name.text = GameManager.Instance.GetLanguageByString("ItemTips_10012");
                Value.text = $"{int.Parse(upGradeNum) / 100f}%";
                break;
        }
        Icon.SetNativeSize();
    }
}
