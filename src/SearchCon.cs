/*
 * Searches the item table for a name typed exactly as stored, then lists every manual entry whose
 * m_key3 array contains that item's id. A found id shows the result list and hides the message
 * text; no match shows the localized not-found text instead. Result cells come from a pool reused
 * across searches. Each cell takes its type from its entry, so results can mix categories.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SearchCon : MonoBehaviour
{
    public InputField ItemNametext;

    public GameObject prefab;//选项
    public GameObject parent;
    public Button SearchBtn;
    public Button ShutButton;//关闭
    public UIWindowBase BaseWindow;

    public Text SearchResultText;
    public GameObject SearchResult;
    List<ManualTableGenerate> manualList = new List<ManualTableGenerate>();

    List<ResItem> resList = new List<ResItem>();

    private void Start()
    {
        SearchBtn.onClick.AddListener(OnSearchClick);
        ShutButton.onClick.AddListener(OnShutClick);
    }

    private void OnShutClick()
    {
        // Only clears the input; the last results stay until the next search.
        ItemNametext.text = "";
    }

    public void InitWindow(UIWindowBase uIWindow)
    {
        BaseWindow = uIWindow;
    }


    void OnSearchClick()
    {
        GameManager.Instance.ClickButtonSFX();
        if (ItemNametext.text != null)
        {
            // A null id means no item name matched, which takes the not-found branch.
            string id = SearchID(ItemNametext.text);
            if (id==null)
            {
                SearchResultText.text = GameManager.Instance.GetLanguageByString("Manual_10004");
                SearchResultText.gameObject.SetActive(true);
                SearchResult.gameObject.SetActive(false);
            }
            else
            {
                SearchResult.gameObject.SetActive(true);
                SearchResultText.gameObject.SetActive(false);
                InitItem(id);
            }
        }
        else
        {
            SearchResultText.text = GameManager.Instance.GetLanguageByString("Manual_10004");
            SearchResultText.gameObject.SetActive(true);
            SearchResult.gameObject.SetActive(false);
        }
       
    }

    /// <summary>
    /// Returns the key of the first item whose name equals the input (ordinal, case-sensitive), or
    /// null. Language type 2 compares English names; any other value, including PlayerPrefs'
    /// default 0 for an unset key, compares m_Name.
    /// </summary>
    private string SearchID(string name)
    {
        string id = null;
        foreach (var item in DataGenerateManager<ItemTableGenerate>.GetAllData())
        {
            if (PlayerPrefs.GetInt("LanguageType") == 2)
            {
                if (name == item.Value.m_EnName)
                {
                    id = item.Value.m_key;
                    break;
                }
            }
            else
            {
                if (name == item.Value.m_Name)
                {
                    id = item.Value.m_key;
                    break;
                }
            }
        }
        return id;
    }

    /// <summary>
    /// Same pool as the monster list. For example, with 4 pooled cells and 2 matches, two cells are
    /// reused and the other two stay hidden by the loop below.
    /// </summary>
    private void InitItem(string ItemId)
    {
        manualList.Clear();
        for (int i = 0; i < resList.Count; i++)
        {
            resList[i].gameObject.SetActive(false);
        }
        foreach (var item in DataGenerateManager<ManualTableGenerate>.GetAllData())
        {
            // Membership in m_key3 alone decides, whatever the entry's type.
            if (isHave(item.Value.m_key3, ItemId))
            {
                manualList.Add(item.Value);
            }
        }
        // Ascending by m_Sort, so result order follows the table's sort values.
        manualList.Sort((a, b) => a.m_Sort - b.m_Sort);
        for (int i = 0; i < manualList.Count; i++)
        {
            var data = manualList[i];
            if (i + 1 > resList.Count)
            {
                var obj = GameObjectManager.CreateGameObject(prefab, parent);
                obj.GetComponent<RectTransform>().localScale = Vector3.one;
                var item = obj.GetComponent<ResItem>();
                // The entry's own m_Type picks the cell's layout and its click behaviour.
                item.InitItem(data, (ManualType)data.m_Type, gameObject, BaseWindow);
                resList.Add(item);
            }
            else
            {
                resList[i].gameObject.SetActive(true);
                resList[i].InitItem(data, (ManualType)data.m_Type, gameObject, BaseWindow);
            }
        }
    }

    /// <summary>
    /// A linear scan that stops at the first equal id; an empty array returns false.
    /// </summary>
    private bool isHave(string[] key ,string itemId)
    {
        bool isHave = false;
        for (int i = 0; i < key.Length; i++)
        {
            if (itemId == key[i])
            {
                isHave = true;
                break;
            }
        }
        return isHave;
    }

    private void OnDisable()
    {
        if (BaseWindow != null)
        {
            // Hides both tips panels when search is left, like the monster panel does.
            BaseWindow.GetGameObject("MonsterTips").gameObject.SetActive(false);
            BaseWindow.GetGameObject("BaseTips").gameObject.SetActive(false);
        }
    }
}
