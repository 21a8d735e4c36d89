/*
 * Drives a tabbed list of manual entries inside a window. Start loads the tab button atlas, finds
 * the owning window three parents up and selects tab 0. Each tab click restyles every button, then
 * rebuilds the list from the manual table: entries of m_Type 1, narrowed to one subtype unless tab
 * 0 is chosen, sorted by m_Sort. The list is shown through a pool of ResItem objects that are
 * reused first and only created from the prefab when the pool is too small. Disabling the panel
 * hides the two tip objects in the window.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;


public class BaseCon : MonoBehaviour
{
    public List<Button> btnList;
    public GameObject prefab;
    public GameObject parent;
    public UIWindowBase BaseWindow;
    SpriteAtlas BtnAtlas;
    private int inndex;
    List<ManualTableGenerate> manualList= new List<ManualTableGenerate>();
    List<ResItem> resList = new List<ResItem>();
    void Start()
    {
        BtnAtlas = ResourceManager.Load<SpriteAtlas>("WarehouseBtnIcon");
        // Walking three parents up replaces any window set earlier through InitWindow.
        BaseWindow = transform.parent.parent.parent.GetComponent<UIWindowBase>();  
        OnBtnClick(0);

    }
    public void InitWindow(UIWindowBase uIWindow)
    {
        BaseWindow = uIWindow;
    }
    /// <summary>
    /// The index is expected to match a button position; an index outside that range marks every
    /// tab unselected and never rebuilds the list.
    /// </summary>
    public void OnBtnClick(int index)
    {
        GameManager.Instance.ClickButtonSFX();
        for (int i = 0; i < btnList.Count; i++)
        {
            if (index == i)
            {
                var image = btnList[i].GetComponent<Image>();

                btnList[i].transform.GetChild(0).GetComponent<Text>().text= string.Format("<color=#6D5200>{0}</color>", GetType(i));
                image.sprite = BtnAtlas.GetSprite("IHbu1");
                // The list is rebuilt only for the matching button, so it runs once per valid
                // click.
                InitItem(index);
            }
            else
            {
                btnList[i].GetComponent<Image>().sprite = BtnAtlas.GetSprite("IHbu2");
                btnList[i].transform.GetChild(0).GetComponent<Text>().text = string.Format("<color=#E0DBA8>{0}</color>", GetType(i));
            }
        }
    }
    /// <summary>
    /// 获取分页类型
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    private string GetType(int index)
    {
        string type = null;
        // Indices other than 0 to 3 return null, leaving that tab's label empty of text.
        switch (index)
        {
            case 0:
                type = GameManager.Instance.GetLanguageByString("BaseCon_10001");
                break;
            case 1:
                type = GameManager.Instance.GetLanguageByString("BaseCon_10002");
                break;
            case 2:
                type = GameManager.Instance.GetLanguageByString("BaseCon_10003");
                break;
            case 3:
                type = GameManager.Instance.GetLanguageByString("BaseCon_10004");
                break;
        }
        return type;
    }
    private void InitItem(int index)
    {
        manualList.Clear();
        // Every pooled item is hidden first, so when a tab has fewer entries than the last one the
        // extra items stay hidden; for example, after 10 entries and then 4, items 4 to 9 remain
        // inactive.
        for (int i = 0; i < resList.Count; i++)
        {
            resList[i].gameObject.SetActive(false);
        }
        //通过类型从数据库里拿到对应的图鉴
        foreach (var item in DataGenerateManager<ManualTableGenerate>.GetAllData())
        {
            if (item.Value.m_Type == 1)
            {
                // Tab 0 shows every m_Type 1 entry; any other tab matches its index against
                // m_Subtype, so tab 2 shows subtype 2 only.
                if (index == 0 || index == item.Value.m_Subtype)
                {
                    manualList.Add(item.Value);
                }
            }
        }
        //排序
        manualList.Sort((a, b) => a.m_Sort - b.m_Sort);
        ManualTableGenerate manual;
        // manualList is now in ascending m_Sort order, and pool slot i shows entry i.
        for (int i = 0; i < manualList.Count; i++)
        {
            manual = manualList[i];
            // With a pool of 3 and 5 entries, items are created at i = 3 and 4 and added to the
            // pool for later reuse.
            if ((i + 1) > resList.Count)
            {
                var go = GameObjectManager.CreateGameObject(prefab, parent);
                go.GetComponent<RectTransform>().localScale = Vector3.one;
                var item = go.GetComponent<ResItem>();
                // Reused and new items get the same arguments, so both paths show an entry the
                // same way.
                item.InitItem( manual, (ManualType)manual.m_Type, gameObject, BaseWindow, null);
                resList.Add(item);
            }
            else
            {
                resList[i].gameObject.SetActive(true);
                resList[i].InitItem(manual, (ManualType)manual.m_Type, gameObject, BaseWindow, null);
            }
        }
    }
    private void OnDisable()
    {
        // The tips belong to the window, so they are closed here to avoid staying open after this
        // panel is hidden.
        if (BaseWindow != null)
        {
            BaseWindow.GetGameObject("MonsterTips").gameObject.SetActive(false);
            BaseWindow.GetGameObject("BaseTips").gameObject.SetActive(false);
        }
    }

}
