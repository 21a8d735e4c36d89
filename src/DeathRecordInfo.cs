/*
 * Fills one death-record row with the day, a fixed mode label from the language table, and a
 * localized cause of death. The cause comes from matching the death string against five fixed
 * values.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeathRecordInfo : MonoBehaviour
{
    public Text DayText;
    public Text DeathText;
    public Text ModeText;
    public void Init(string day,string death ,string mode)
    {
        DayText.text = day;
        ModeText.text = GameManager.Instance.GetLanguageByString("Death_10007");
        // A death string matching none of the five cases leaves DeathText as it was in the prefab.
        switch (death)
        {
            case "窒息":
                DeathText.text = GameManager.Instance.GetLanguageByString("Death_10002");
                break;
            case "饥饿":
                DeathText.text = GameManager.Instance.GetLanguageByString("Death_10003");
                break;
            case "病死":
                DeathText.text = GameManager.Instance.GetLanguageByString("Death_10004");
                break;
            case "战死":
                DeathText.text = GameManager.Instance.GetLanguageByString("Death_10005");
                break;
            case "意外":
                DeathText.text = GameManager.Instance.GetLanguageByString("Death_10006");
                break;
        }
    }
}
