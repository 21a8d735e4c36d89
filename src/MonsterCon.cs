/*
 * Builds the monster panel's list. It takes the manual entries of type 2, orders them by sort
 * value and fills a pool of ResItem cells, reusing existing cells and creating only the missing
 * ones.
 */
using System.Collections.Generic;
using UnityEngine;

public class MonsterCon : MonoBehaviour
{
    public GameObject prefab;
    public GameObject parent;
    public UIWindowBase BaseWindow;

    List<ManualTableGenerate> manualList = new List<ManualTableGenerate>();

    List<ResItem> resList = new List<ResItem>();

    // Start is called before the first frame update
    void Start()
    {
        // Start runs once per component, so the list is built on the first enable; BaseWindow must
        // already be set for the cells to receive it.
        InitItem();
    }

    public void InitWindow(UIWindowBase uIWindow)
    {
        BaseWindow = uIWindow;
    }

    private void InitItem()
    {
        manualList.Clear();
        for (int i = 0; i < resList.Count; i++)
        {
            resList[i].gameObject.SetActive(false);
        }
        foreach (var item in DataGenerateManager<ManualTableGenerate>.GetAllData())
        {
            // Type 2 is ManualType.Monster, the value each cell receives through the cast below.
            if (item.Value.m_Type==2)
            {
                manualList.Add(item.Value);
            }
        }
        // Ascending by m_Sort: for sort values 3 and 1 the comparer returns 2, so the entry with 1
        // comes first.
        manualList.Sort((a, b) => a.m_Sort - b.m_Sort);
        for (int i = 0; i < manualList.Count; i++)
        {
            var data = manualList[i];
            // Pool example: with 5 cells and 7 entries, cells 0 to 4 are reused and two new ones
            // are created; with 3 entries, cells 3 and 4 stay hidden.
            if (i+1 > resList.Count)
            {
                var obj = GameObjectManager.CreateGameObject(prefab, parent);
                obj.GetComponent<RectTransform>().localScale = Vector3.one;
                var item = obj.GetComponent<ResItem>();
                item.InitItem(data, (ManualType)data.m_Type,gameObject,BaseWindow);
                resList.Add(item);
            }
            else
            {
                resList[i].gameObject.SetActive(true);
                resList[i].InitItem(data, (ManualType)data.m_Type, gameObject, BaseWindow);
            }
        }
    }

    private void OnDisable()
    {
        // Hides both tips panels when the panel is disabled, so no tip stays open over another
        // tab.
        if (BaseWindow != null)
        {
            BaseWindow.GetGameObject("MonsterTips").gameObject.SetActive(false);
            BaseWindow.GetGameObject("BaseTips").gameObject.SetActive(false);
        }
    }
}
