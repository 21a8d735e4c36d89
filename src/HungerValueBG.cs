/*
 * Builds one line of hunger or effect text: the type code picks a language string, and the value
 * is added after it. Types 5 and 6 show the value divided by 100 as a percent, and type 405 adds a
 * seconds suffix.
 */
using UnityEngine;
using UnityEngine.UI;

public class HungerValueBG : MonoBehaviour
{
    [SerializeField]
    private Text HungerValue;
    public void Info(string UseNumType,string num)
    {
        string TipStr = "";
        // Type codes are compared as strings; a code with no branch sets the label to an empty
        // string.
        if (UseNumType == "1")
        {
            TipStr = GameManager.Instance.GetLanguageByString("HungerValue_10001") + num;
        }
        else if(UseNumType == "2")
        {
            TipStr = GameManager.Instance.GetLanguageByString("HungerValue_10002") + num;
        }
        else if (UseNumType == "3")
        {
            TipStr = GameManager.Instance.GetLanguageByString("HungerValue_10003") + num;
        }
        else if (UseNumType == "4")
        {
            TipStr = GameManager.Instance.GetLanguageByString("HungerValue_10004") + num;
        }
        else if (UseNumType == "5")
        {
            // For example, "250" shows as 2.5%; float.Parse throws if num is not numeric.
            TipStr = GameManager.Instance.GetLanguageByString("HungerValue_10005") + (float.Parse(num)/100) + "%";
        }
        else if (UseNumType == "6")
        {
            TipStr = GameManager.Instance.GetLanguageByString("HungerValue_10006") + (float.Parse(num) / 100) + "%";
        }
        else if (UseNumType == "7")
        {
            TipStr = GameManager.Instance.GetLanguageByString("HungerValue_10007") + num;
        }
        else if (UseNumType == "404")
        {
            TipStr = GameManager.Instance.GetLanguageByString("HungerValue_10008") + num;
        }
        else if (UseNumType == "405")
        {
            // The value is appended as given, followed by "s".
            TipStr = GameManager.Instance.GetLanguageByString("HungerValue_10009") + num+"s";
        }
        HungerValue.text = TipStr;
    }
}
