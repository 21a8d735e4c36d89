/*
 * Drives the detail panel of the research tree: it lists what a research costs, its prerequisites
 * and its state, and performs the research. SetDetail rebuilds the panel from an FScience record
 * and its ScienceTableGenerate row. OnResearchClick calls Succeed, which records the research,
 * applies its effect through AddBuff, and stores the next level or newly unlocked entries in
 * GameManager.Instance.ScienceData. Succeed then refreshes this panel and asks ScienceWindow to
 * redraw the tree. State is kept from the last SetDetail call, so the button acts on what is
 * currently shown.
 */
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class ScienceDetail : MonoBehaviour
{
    public Text Name;
    public RectTransform ContentRect;
    public GameObject ContentObj;
    public Text Need;
    public Text Word;
    public Button ResearchBtn;
    public Text ResearchText;
    public ScrollRect ParentScroll;

    /// <summary>
    /// The record and table row currently shown; SetDetail keeps the old table row when called
    /// without one.
    /// </summary>
    public FScience ScienceData;
    public ScienceTableGenerate ScienceTable;
    public ScienceWindow ScienceWindow;

    private SpriteAtlas ItemAtlas;
    /// <summary>
    /// Display state from the last SetDetail: 0 locked, 1 researchable, anything else researched.
    /// </summary>
    private int State;

    /// <summary>
    /// Last cost item view created; later cost items are cloned from it.
    /// </summary>
    private GameObject ScienceItem;

    public void SetDetail(FScience scienceData, ScienceTableGenerate scienceTable = null)
    {
        // Loads the icon atlas once and reuses it on later calls.
        if (!ItemAtlas)
        {
            ItemAtlas = ResourceManager.Load<SpriteAtlas>("ItemIcon");
        }

        // Clears the previous cost items; Unity's Destroy takes effect at the end of the frame.
        foreach (Transform item in ContentRect)
        {
            Destroy(item.gameObject);
        }

        // Reset so the first cost item below is created fresh rather than cloned from an object
        // being destroyed.
        ScienceItem = null;

        this.ScienceData = scienceData;
        if (scienceTable != null)
        {
            ScienceTable = scienceTable;
        }

        Name.text = ScienceTable.m_Name;
        // Strips quotes and turns each space into a line break.
        Word.text = ScienceTable.m_Des.Replace("\"", "").Replace(" ", "\n");
        for (int i = 0; i < ScienceTable.m_UseProps.Length; i++)
        {
            // "0" marks an empty cost slot; others are "itemId,count", possibly quoted.
            if (ScienceTable.m_UseProps[i] != "0")
            {
                string[] use = ScienceTable.m_UseProps[i].Replace("\"", "").Split(',');
                var goods = DataGenerateManager<ItemTableGenerate>.GetData(use[0]);
                // The first item comes from GameObjectManager under ContentObj; each further one
                // is a clone of the previous one, placed in ContentRect.
                if (!ScienceItem)
                {
                    ScienceItem = GameObjectManager.CreateGameObject("ScienceItem", ContentObj);
                }
                else
                {
                    ScienceItem = Instantiate(ScienceItem, ContentRect);
                }
                ScienceItem.GetComponent<RectTransform>().localScale = Vector3.one;
                ScienceItem.GetComponent<ScienceItem>().Info(ParentScroll,goods, ScienceWindow, ItemAtlas.GetSprite(goods.m_Icon), use[0], int.Parse(use[1]));

            }
        }

        // Entry 1 of the requirement list is always the survival days; prerequisites follow,
        // numbered from 2.
        string strtitle = string.Format("1: 需要存活{0}天\n", ScienceTable.m_Lifetime);
        for (int i = 0; i < ScienceTable.m_PreId.Length; i++)
        {
            // The prerequisite list ends at the first "0".
            if (ScienceTable.m_PreId[i] == "0")
            {
                break;
            }
            // m_PreType sets the kind of every entry: 1 another research shown with name and
            // level, 2 "buildingId,count", 3 "itemId,count", where Amg101001 is shown as a
            // population target.
            if (ScienceTable.m_PreType == 1)
            {
                var script = DataGenerateManager<ScienceTableGenerate>.GetData(ScienceTable.m_PreId[i]);
                strtitle += string.Format("{0}: 需要解锁{1}{2}\n", i + 2, script.m_Name, script.m_LV);
            }
            else if (ScienceTable.m_PreType == 2)
            {
                var use = ScienceTable.m_PreId[i].Replace("\"", "").Split(',');
                var script = DataGenerateManager<BuildTableGenerate>.GetData(use[0]);
                strtitle += string.Format("{0}: 需要建造{1}{2}个\n", i + 2, script.m_Name, use[1]);
            }
            else if (ScienceTable.m_PreType == 3)
            {
                var use = ScienceTable.m_PreId[i].Replace("\"", "").Split(',');
                if (use[0] == "Amg101001")
                {
                    strtitle += string.Format("{0}: 需要人口达到{1}\n", i + 2, use[1]);
                }
                else
                {
                    var script = DataGenerateManager<ItemTableGenerate>.GetData(use[0]);
                    strtitle += string.Format("{0}: 需要解锁{1}{2}\n", i + 2, script.m_Name, use[1]);
                }
            }
        }

        Need.text = strtitle;
        // The lifetime check below only changes the local display state; ScienceData.State is left
        // as is.
        State = this.ScienceData.State;

        // GameTime / 480 is compared with m_Lifetime, e.g. m_Lifetime 3 with GameTime 1440 gives
        // 3, so the research stays researchable.
        if (State == 1 && ScienceTable.m_Lifetime > GameManager.Instance.PlayerData.GameTime / 480)
        {
            State = 0;
        }

        if (State == 0)
        {
            ResearchBtn.interactable = false;
            ResearchText.text = "不可研究";
        }
        else if (State == 1)
        {
            ResearchBtn.interactable = true;
            ResearchText.text = "研究";
        }
        else
        {
            ResearchBtn.interactable = false;
            ResearchText.text = "已研究";
        }


        gameObject.SetActive(true);
    }

    /// <summary>
    /// Does nothing unless the shown state is 1, so locked, lifetime-blocked and finished entries
    /// ignore clicks.
    /// </summary>
    public void OnResearchClick()
    {
        if (State == 1)
        {
            Succeed();
            return;
        }
    }
    /// <summary>
    /// 研究成功
    /// </summary>
    private void Succeed()
    {
        // Records the research and applies its effect before any state below is changed.
        GameManager.Instance.ScienceData.SetStudyScienceValue(ScienceData.ScienceID);
        AddBuff(ScienceData.ScienceID);

        string[] canUnlockID = ScienceTable.m_CanUnlockID;
        // With m_Upgrade 0 the entry is stored as researched (State 2) and the panel is redrawn.
        if (ScienceTable.m_Upgrade == 0)
        {
            ScienceData.State = 2;
            ScienceData.Upgrade = 0;
            GameManager.Instance.ScienceData.SetFScienceValue(ScienceData);
            SetDetail(ScienceData);
        }
        // Each id in m_CanUnlockID other than "0" becomes a new FScience built from its table row.
        foreach (string CanUnlockID in canUnlockID)
        {
            if (CanUnlockID == "0")
                continue;

            ScienceTableGenerate newTable = DataGenerateManager<ScienceTableGenerate>.GetData(CanUnlockID);
            string pre = "";
            // Joins the prerequisites with '|', e.g. {"a","b"} becomes "a|b".
            foreach (string s in newTable.m_PreId)
            {
                pre += string.Format("{0}|", s);
            }
            if (pre.Length > 0)
            {
                pre = pre.Remove(pre.Length - 1);
            }

            FScience newScience = new FScience()
            {
                Classify = newTable.m_Classify,
                ID = newTable.m_Classify1,
                ScienceID = newTable.m_key,
                Upgrade = newTable.m_Upgrade,
                State = 0,
                PreId = pre,
                PreType = newTable.m_PreType,
                Lifetime = newTable.m_Lifetime,
            };

            // The new record takes the state already stored for its category and ID, so storing it
            // does not reset that progress.
            int state =0;
            switch (newScience.Classify)
            {
                case ScienceClassify.Survival:
                    {
                        state = GameManager.Instance.ScienceData.Survivals[newScience.ID].State;
                        break;
                    }
                case ScienceClassify.Manage:
                    {
                        state = GameManager.Instance.ScienceData.Manages[newScience.ID].State;
                        break;
                    }
                case ScienceClassify.Livelihood:
                    {
                        state = GameManager.Instance.ScienceData.Livelihoods[newScience.ID].State;
                        break;
                    }
                case ScienceClassify.Technology:
                    {
                        state = GameManager.Instance.ScienceData.Technologys[newScience.ID].State;
                        break;
                    }
            }
            newScience.State = state;
                GameManager.Instance.ScienceData.SetFScienceValue(newScience);
                // When the unlocked entry occupies the same category and ID slot as the shown one,
                // the panel switches to it.
                if (ScienceData.ID == newTable.m_Classify1 && ScienceData.Classify== newTable.m_Classify)
                {
                    ScienceTable = newTable;
                    ScienceData = newScience;
                    SetDetail(ScienceData);
                }
        }

        // Redraws the tree so the node icons reflect the new states.
        ScienceWindow.InitScience(); 

    }

    /// <summary>
    /// Applies a research's effect according to m_SType of the table row for ScienceData.ScienceID;
    /// m_Type1 to m_Type4 are string arrays read per case.
    /// </summary>
    private void AddBuff(string ScienceID)
    {


        ScienceTableGenerate data = DataGenerateManager<ScienceTableGenerate>.GetData(ScienceData.ScienceID);
        string type = data.m_SType;
        switch (type)
        {
            case "1":
                //资源 采集区
                FBuildListData buildList;
                // Type 1 raises MaxNumber of each building in m_Type1 by the matching m_Type2
                // value, e.g. {"B1"} with {"2"} adds 2; skipped when the arrays differ in length.
                if (data.m_Type1.Length == data.m_Type2.Length)
                {
                    for (int i = 0; i < data.m_Type1.Length; i++)
                    {
                        buildList = GameManager.Instance.BuildListData.BuildList[data.m_Type1[i]];

                        buildList.MaxNumber += int.Parse(data.m_Type2[i]);
                        GameManager.Instance.BuildListData.SetValue(buildList);
                    }
                }
                break;
            case "2":
                //资源 仓库
                foreach (string id in data.m_Type1)
                {
                    GameManager.Instance.BuildListData.SetValue(GameManager.Instance.BuildListData.BuildList[id]);
                }
                break;
            case "3":
                //基地
                if (data.m_Type1.Length != 0 && data.m_Type2.Length != 0 && data.m_Type3.Length != 0)
                {
                    if (data.m_Type2[0] == "2")
                    {
                        float value = float.Parse(data.m_Type3[0]) / 10000;
                    }
                }
                break;
            case "4":
                //防御
                if (data.m_Type1.Length != 0 && data.m_Type2.Length != 0 && data.m_Type3.Length != 0 && data.m_Type4.Length != 0)
                {
                    // Type 4 writes the first listed building entry back through SetValue.
                    FBuildListData value = GameManager.Instance.BuildListData.BuildList[data.m_Type1[0]];
                    if (data.m_Type3[0] == "1")
                    {
                        float num = float.Parse(data.m_Type4[0]);
                    }
                    else
                    {
                        float num = float.Parse(data.m_Type4[0]) / 10000;
                    }
                    GameManager.Instance.BuildListData.SetValue(value);
                }
                break;
            case "5":
                //商店
                if (data.m_Type1.Length == data.m_Type2.Length)
                {
                    for (int i = 0; i < data.m_Type1.Length; i++)
                    {
                        if (GameManager.Instance.GoodsData.GoodsDic.ContainsKey(data.m_Type1[i]))
                        {
                            FGoodsData value = GameManager.Instance.GoodsData.GoodsDic[data.m_Type1[i]];
                            value.Multiple = int.Parse(data.m_Type2[i]);
                            GameManager.Instance.GoodsData.SetValue(value);
                        }
                        else
                        {
                            GameManager.Instance.GoodsData.SetValue(new FGoodsData()
                            {
                                GoodsID = data.m_Type1[i],
                                Type = data.m_SType,
                                Multiple = int.Parse(data.m_Type2[i])
                            });
                        }
                    }
                }
                break;
            case "10":
                // Type 10 works like type 5 but sets Number, and runs only when all four arrays
                // are non-empty.
                if (data.m_Type1.Length != 0 && data.m_Type2.Length != 0 && data.m_Type3.Length != 0 && data.m_Type4.Length != 0)
                {
                    for (int i = 0; i < data.m_Type1.Length; i++)
                    {
                        if (GameManager.Instance.GoodsData.GoodsDic.ContainsKey(data.m_Type1[i]))
                        {
                            FGoodsData value = GameManager.Instance.GoodsData.GoodsDic[data.m_Type1[i]];
                            value.Number = int.Parse(data.m_Type2[i]);
                            GameManager.Instance.GoodsData.SetValue(value);
                        }
                        else
                        {
                            GameManager.Instance.GoodsData.SetValue(new FGoodsData()
                            {
                                GoodsID = data.m_Type1[i],
                                Type = data.m_SType,
                                Number = int.Parse(data.m_Type2[i])
                            });
                        }
                    }
                }
                break;
            default:
                break;
        }
    }

}
