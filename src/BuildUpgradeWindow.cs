/*
 * Shows the selected building's current-level stats and, when a next level exists, the next
 * level's stats plus one row per required material, then spends those materials to upgrade the
 * building. OnOpen reads the selected building's data and table from GameManager's Buildinfo,
 * resolves the next-level table and advances a novice-guide step. It then calls Init, which fills
 * the UI and computes IsOk, and InitEvent, which wires the buttons. OnUpgradeClick depends on IsOk
 * and NextbuildTable as Init left them: it takes materials from the backpack first and the
 * warehouse second, writes the new ID and level, rebuilds the building and closes through
 * OnCloseClick. The CloseGameUI listener added on open is removed in ExitAnim.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

public class BuildUpgradeWindow : UIWindowBase
{
    // param
    private bool IsOk = true;
    private FBuildData fBuildData;
    private BuildTableGenerate buildTable;
    /// <summary>
    /// Stays null when the current table's m_NextID is "0"; Init and OnUpgradeClick both branch on
    /// that null.
    /// </summary>
    private BuildTableGenerate NextbuildTable;

    private SpriteAtlas BuildAtlas;

    private SpriteAtlas ItemAtlas;

    public override void OnOpen()
    {
        GameManager.Instance.ClickButtonSFX();
        BuildAtlas = ResourceManager.Load<SpriteAtlas>("BuildIcon");
        ItemAtlas = ResourceManager.Load<SpriteAtlas>("ItemIcon");
        fBuildData = GameManager.Instance.Buildinfo.BuildData;
        buildTable = GameManager.Instance.Buildinfo.BuildTable;
        // A next ID of "0" marks the top level, so there is no next table to look up.
        if (buildTable.m_NextID != "0")
        {
            NextbuildTable = DataGenerateManager<BuildTableGenerate>.GetData(buildTable.m_NextID);
        }
        GetText("GuideText").text = GameManager.Instance.GetLanguageByString("BuildIcon_10004");

        // While the novice guide is unfinished and the current step is Task00213, the guide scroll
        // view is shown and the step advances: the row named by NextGuideID becomes current, and
        // that row's m_NextID becomes the next step.
        if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
        {
            FGuideData GuideData;
            GuideData = GameManager.Instance.GuideData.Task;
            if (GuideData != null && GuideData.CurGuideID == "Task00213")
            {
                GetGameObject("ScrollViewGuide").SetActive(true);
                ListGuildGenerate guildGenerate = DataGenerateManager<ListGuildGenerate>.GetData(GuideData.NextGuideID);
                GuideData.CurGuideID = guildGenerate.m_key;
                GuideData.NextGuideID = guildGenerate.m_NextID;
                GameManager.Instance.GuideData.SetNewGuideData(GuideData);
            }
        }

        // Init runs after the tables are loaded, because it reads buildTable and NextbuildTable.
        Init();
        InitEvent();
    }

    private void Init()
    {
        GetText("TitleText").text = GameManager.Instance.GetLanguageByString("BuildUpgrade_10011");
        GetText("TipsText").text = GameManager.Instance.GetLanguageByString("BuildUpgrade_10010");
        GetText("Text").text = GameManager.Instance.GetLanguageByString("WarehouseUpgrade_10001");
        GetImage("Icon").sprite = BuildAtlas.GetSprite(buildTable.m_IconImg);
        GetText("Name").text = GameManager.Instance.GetLanguageByString(buildTable.m_TID);
        // CurNumber is read from the build list entry keyed by this building's m_MainID.
        GetText("NumberText").text = string.Format(GameManager.Instance.GetLanguageByString("BuildUpgrade_10001"), GameManager.Instance.BuildListData.BuildList[buildTable.m_MainID].CurNumber);
        GetText("LVText").text = string.Format(GameManager.Instance.GetLanguageByString("BuildUpgrade_10002"), fBuildData.LV);
        // m_Type selects the property line shown; any type other than 1, 2, 4 or 12 leaves
        // CurPropertyTextL unchanged.
        if (buildTable.m_Type == 1)
        {
            // Quotes and the item prefix are stripped from the first output entry, so
            // "\"Amg101002,5\"" is shown as "5".
            GetText("CurPropertyTextL").text = string.Format(GameManager.Instance.GetLanguageByString("BuildUpgrade_10003"), buildTable.m_RangeNum, buildTable.m_Output[0].Replace("\"", "").Replace("Amg101002,", ""));
        }
        else if (buildTable.m_Type == 2)
        {
            GetText("CurPropertyTextL").text = string.Format(GameManager.Instance.GetLanguageByString("BuildUpgrade_10004"), buildTable.m_Output[0].Replace("\"", "").Replace("Amg101003,", ""));
        }
        else if (buildTable.m_Type == 4)
        {
            GetText("CurPropertyTextL").text = string.Format(GameManager.Instance.GetLanguageByString("BuildUpgrade_10005"), GameManager.Instance.GetLanguageByString( buildTable.m_TDID));
        }
        else if (buildTable.m_Type == 12)
        {
            GetText("CurPropertyTextL").text = string.Format(GameManager.Instance.GetLanguageByString("BuildUpgrade_10006"), buildTable.m_Population);
        }

        if (NextbuildTable != null)
        {
            // The first requirement row is created from the BuildUpgradeItem prefab, and each
            // later row is cloned from the previous one before Info fills it in.
            GameObject ItemObj = null;
            // IsOk is reset here, then any row that comes back short clears it.
            IsOk = true;
            GetGameObject("NextInfoObj").SetActive(true);
            GetImage("NextIcon").sprite = BuildAtlas.GetSprite(NextbuildTable.m_IconImg);
            GetText("NextLVText").text = string.Format(GameManager.Instance.GetLanguageByString("BuildUpgrade_10007"), fBuildData.LV + 1);
            if (NextbuildTable.m_Type == 1)
            {
                GetText("NextPropertyTextL").text = string.Format(GameManager.Instance.GetLanguageByString("BuildUpgrade_10003"), NextbuildTable.m_RangeNum, NextbuildTable.m_Output[0].Replace("\"", "").Replace("Amg101002,", ""));
            }
            else if (NextbuildTable.m_Type == 2)
            {
                GetText("NextPropertyTextL").text = string.Format(GameManager.Instance.GetLanguageByString("BuildUpgrade_10004"), NextbuildTable.m_Output[0].Replace("\"", "").Replace("Amg101003,", ""));
            }
            else if (NextbuildTable.m_Type == 4)
            {
                GetText("NextPropertyTextL").text = string.Format(GameManager.Instance.GetLanguageByString("BuildUpgrade_10005"), GameManager.Instance.GetLanguageByString(buildTable.m_TDID));
            }
            else if (NextbuildTable.m_Type == 12)
            {
                GetText("NextPropertyTextL").text = string.Format(GameManager.Instance.GetLanguageByString("BuildUpgrade_10006"), NextbuildTable.m_Population);
            }

            // Each requirement reads as "id,count", possibly wrapped in quotes; entries equal to
            // "0" are skipped and get no row.
            foreach (var item in NextbuildTable.m_Requirement)
            {
                if (item != "0")
                {
                    string[] str = item.Replace("\"", "").Split(',');
                    if (ItemObj == null)
                    {
                        ItemObj = GameObjectManager.CreateGameObject("BuildUpgradeItem", GetGameObject("Content"));
                    }
                    else
                    {
                        ItemObj = GameObject.Instantiate(ItemObj, GetRectTransform("Content"));
                    }
                    ItemObj.name = str[0];
                    ItemObj.GetComponent<RectTransform>().localScale = Vector3.one;
                    ItemTableGenerate itemTable = DataGenerateManager<ItemTableGenerate>.GetData(str[0]);
                    int num = 0;
                    // The Amg101001 requirement is checked against the player's population rather
                    // than against stored items, and OnUpgradeClick never deducts it.
                    if (str[0] == "Amg101001")
                    {
                        num = GameManager.Instance.PlayerData.Population;
                    }
                    else
                    {
                        // The amount held is the backpack count, when the item exists there, plus
                        // the warehouse count.
                        if (GameManager.Instance.BackpackData.GetItem(str[0]) != null)
                        {
                            num += GameManager.Instance.BackpackData.GetItem(str[0]).goodsCount;
                        }
                        num += GameManager.Instance.WarehouseData.GetItemNum(str[0]);
                    }
                    // Any row whose Info returns false marks the whole upgrade as not affordable.
                    if (!ItemObj.GetComponent<BuildUpgradeItem>().Info(GetScrollRect("ScrollView"), itemTable, this, ItemAtlas.GetSprite(itemTable.m_Icon), num, int.Parse(str[1])))
                    {
                        IsOk = false;
                    }
                }
            }
            GetText("UpgradeText").text = GameManager.Instance.GetLanguageByString("BuildUpgrade_10009");
        }
        else
        {

            // At the top level the Upgrade button is disabled and the requirement list is hidden.
            IsOk = false;
            GetButton("Upgrade").interactable = false;
            GetText("UpgradeText").text = GameManager.Instance.GetLanguageByString("BuildUpgrade_10008");
            GetGameObject("ScrollView").SetActive(false);
        }
    }

    private void InitEvent()
    {
        AddOnClickListener("Close", OnCloseClick);
        AddOnClickListener("CloseTips", OnCloseTipsClick);
        AddOnClickListener("Upgrade", OnUpgradeClick);
        // This listener is removed in ExitAnim, so every open adds it and every close removes it.
        GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI);
    }

    private void CloseGameUI(params object[] args)
    {
        // The window is destroyed only in the callback, after the close has run.
        UIManager.CloseUIWindow(this, true, (windows, objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }

    private void OnCloseClick(InputUIOnClickEvent e)
    {
        if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
        {
            FGuideData GuideData;
            GuideData = GameManager.Instance.GuideData.Task;
            // The Task00214 guide step advances here; a successful upgrade also reaches this code
            // through its final call to OnCloseClick.
            if (GuideData != null && GuideData.CurGuideID == "Task00214")
            {
                GetGameObject("ScrollViewGuide").SetActive(false);
                ListGuildGenerate guildGenerate = DataGenerateManager<ListGuildGenerate>.GetData(GuideData.NextGuideID);
                GuideData.CurGuideID = guildGenerate.m_key;
                GuideData.NextGuideID = guildGenerate.m_NextID;
                GameManager.Instance.GuideData.SetNewGuideData(GuideData);
            }
        }

        UIManager.CloseUIWindow(this, true, (windows, objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }

    private void OnCloseTipsClick(InputUIOnClickEvent e)
    {
        GetGameObject("Tips").SetActive(false);
    }

    private void OnUpgradeClick(InputUIOnClickEvent e)
    {
        if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
        {
            FGuideData GuideData;
            GuideData = GameManager.Instance.GuideData.Task;
            // This path only hides the guide view; the step itself advances in OnCloseClick.
            if (GuideData != null && GuideData.CurGuideID == "Task00214")
            {
                GetGameObject("ScrollViewGuide").SetActive(false);
            }
        }

        // IsOk can only be true when NextbuildTable is non-null, because Init clears it in the
        // top-level branch.
        if (IsOk)
        {
            foreach (var item in NextbuildTable.m_Requirement)
            {
                if (item != "0")
                {
                    string[] str = item.Replace("\"", "").Split(',');
                    // Population requirements are checked but never deducted.
                    if (str[0] != "Amg101001")
                    {
                        // Example: if 10 are needed and the backpack holds 4, all 4 are used, num
                        // drops to 6, and the warehouse gives the other 6. If the backpack holds
                        // 12, it gives all 10 and the warehouse is not touched.
                        int num = int.Parse(str[1]);
                        if (GameManager.Instance.BackpackData.GetItem(str[0]) != null)
                        {
                            int num1 = GameManager.Instance.BackpackData.GetItem(str[0]).goodsCount;
                            if (num1 >= num)
                            {
                                GameManager.Instance.BackpackData.UseItem(str[0], num);
                                num = 0;
                            }
                            else
                            {
                                num -= num1;
                                GameManager.Instance.BackpackData.UseItem(str[0], num1);

                            }
                        }
                        if (num != 0)
                        {
                            GameManager.Instance.WarehouseData.SubItem(str[0], num);
                        }
                    }
                }
            }
            // fBuildData is updated before it is saved and before the building is recreated from
            // it.
            fBuildData.BuildID = NextbuildTable.m_key;
            fBuildData.LV += 1;
            GameManager.Instance.BuildData.UpDataValue(fBuildData);
            GameManager.Instance.Buildinfo.ChangeParent();
            if (NextbuildTable.m_Type == 12)
            {
                // Maximum population grows by the difference between the two levels, so going from
                // 20 to 30 adds 10.
                GameManager.Instance.PlayerData.MaxPopulation += (NextbuildTable.m_Population - buildTable.m_Population);
            }
            // The building is recreated from the new table ID, using the updated data.
            GameManager.Instance.CreateBuildFromShop(fBuildData.BuildID, true, fBuildData);
            // A new event object is passed so the upgrade goes through the same close path,
            // including the guide-step advance.
            OnCloseClick(new InputUIOnClickEvent());
        }
        else
        {
            // When materials are short, the Tips panel appears; at the top level nothing happens,
            // and the button is already non-interactable there.
            if (NextbuildTable != null)
            {
                GetGameObject("Tips").SetActive(true);
            }
        }
    }

    /// <summary>
    /// Item rows call this, since they get this window through Info. It moves ItemTips to the given
    /// position and shows the item's localized text.
    /// </summary>
    public void ShowTips(Vector3 ver, ItemTableGenerate itemTable)
    {
        GetText("ItemTipText").text = GameManager.Instance.GetLanguageByString(itemTable.m_Tid);
        GetRectTransform("ItemTips").position = ver;
        GetGameObject("ItemTips").SetActive(true);
    }

    public void HideTips()
    {
        GetGameObject("ItemTips").SetActive(false);
    }

    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        // The base animation runs as its own coroutine, while this one waits only until the end of
        // the frame.
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        GameManager.Instance.CloseWindowSFX();
        // This removal pairs with the AddEvent in InitEvent.
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }
}
