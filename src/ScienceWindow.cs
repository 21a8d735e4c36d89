/*
 * Science tree window. On open it loads the icon atlas and makes sure the player's science data
 * holds an entry per table row. It then binds the four category lists of ScienceInfo views to
 * those entries and registers the close handlers. Four tab methods each show one category body and
 * hide the rest. ScienceItem children call ShowTips and HideTips to place a tooltip stating how an
 * item is obtained. The CloseGameUI listener added on open is removed in ExitAnim.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.U2D;

public class ScienceWindow : UIWindowBase

{

    public ScienceDetail ScienceDetail;
    public GameObject Tips;

    SpriteAtlas ScienceAtlas;
    public override void OnOpen()
    {

        // The atlas must be loaded before InitScience, which hands it to every ScienceInfo.
        ScienceAtlas = ResourceManager.Load<SpriteAtlas>("ScienceIcon");

        InitScience();
        InitEvent();

    }




    private void InitEvent()
    {
        AddOnClickListener("Close", OnCloseClick);
        // This global listener is paired with the RemoveEvent in ExitAnim.
        GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI);


    }

    private void CloseGameUI(params object[] args)
    {
        // Destroy runs in the callback passed to CloseUIWindow rather than right after the call.
        UIManager.CloseUIWindow(this, true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }

    private void OnCloseClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.CloseWindowSFX();
        // Unlike the global close path, the close button also dispatches CloseTechnology.
        GlobalEvent.DispatchEvent(UIEventType.CloseTechnology);
        UIManager.CloseUIWindow(this, true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }

    private void Update()
    {
        // Any left mouse press hides the Tips object, whether or not the press lands on an item.
        if (Input.GetMouseButtonDown(0))
        {
            Tips.SetActive(false);

        }
    }


    /// <summary>
    /// Each tab handler activates its own body and deactivates the other three, so one body is
    /// visible after any of them runs.
    /// </summary>
    public void OnSurvivalClick()
    {

        GetGameObject("SurvivalBody").SetActive(true);
        GetGameObject("ManageBody").SetActive(false);
        GetGameObject("LivelihoodBody").SetActive(false);
        GetGameObject("TechnologyBody").SetActive(false);


    }

    public void OnManageClick()
    {

        GetGameObject("ManageBody").SetActive(true);
        GetGameObject("SurvivalBody").SetActive(false);
        GetGameObject("LivelihoodBody").SetActive(false);
        GetGameObject("TechnologyBody").SetActive(false);
    }

    public void OnLivelihoodClick()
    {

        GetGameObject("LivelihoodBody").SetActive(true);
        GetGameObject("SurvivalBody").SetActive(false);
        GetGameObject("ManageBody").SetActive(false);
        GetGameObject("TechnologyBody").SetActive(false);
    }

    public void OnTechnologyClick()
    {
        GetGameObject("TechnologyBody").SetActive(true);
        GetGameObject("SurvivalBody").SetActive(false);
        GetGameObject("ManageBody").SetActive(false);
        GetGameObject("LivelihoodBody").SetActive(false);

    }
    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        // The base animation runs as a separate coroutine, so this one ends after a single
        // end-of-frame wait without waiting for it.
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        // Removed on exit to balance the AddEvent in InitEvent.
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }





    public void ShowTips(Vector3 ver, ItemTableGenerate itemTable)
    {

        string mode = "";

        // The first m_ByBuild entry, with quotes stripped, is read as "type,id": for "2,105" the
        // type 2 selects the collection table and row 105 supplies the name. An empty array, an
        // entry of "0" or an unknown type leaves the mode line empty. An entry without a comma
        // throws when index 1 is read.
        if (itemTable.m_ByBuild.Length > 0)
        {

            if (itemTable.m_ByBuild[0] != "0")
            {
                string typeId = itemTable.m_ByBuild[0].Replace("\"", "").Split(',')[1];
                switch (itemTable.m_ByBuild[0].Replace("\"", "").Split(',')[0])
                {
                    case "1"://建造
                        mode = string.Format("获取方式 :  通过<color=#FF0000>{0}</color>制作", DataGenerateManager<BuildTableGenerate>.GetData(typeId).m_Name);

                        break;

                    case "2"://采集
                        mode = string.Format("获取方式 :  通过采集<color=#FF0000>{0}</color>", DataGenerateManager<CollectionTableGenerate>.GetData(typeId).m_Name);

                        break;

                    case "3"://战败掉落
                        // Monster rows supply m_TId rather than a name.
                        mode = string.Format("获取方式 :  通过战死<color=#FF0000>{0}</color>掉落", DataGenerateManager<MonsterTableGenerate>.GetData(typeId).m_TId);

                        break;

                    case "4"://NPC赠送
                        mode = string.Format("获取方式 :  通过NPC<color=#FF0000>{0}</color>赠送", DataGenerateManager<NPCTableGenerate>.GetData(typeId).m_Name);

                        break;


                }
            }
        }

        GetText("TipsName").text = string.Format("名称 :  {0}", itemTable.m_Name);
        GetText("TipsMode").text = mode;
        // The tooltip is moved to the world point computed by the pressed item before it is shown.
        GetRectTransform("ItemTips").position = ver;
        GetGameObject("ItemTips").SetActive(true);


    }
    public void HideTips()
    {
        GetGameObject("ItemTips").SetActive(false);

    }


    /// <summary>
    /// Nothing here adds to these view lists; InitScience binds a list only when its count equals
    /// the matching data dictionary's count.
    /// </summary>
    public List<ScienceInfo> SurvivalBodys = new List<ScienceInfo>();
    public List<ScienceInfo> ManageBodys = new List<ScienceInfo>();
    public List<ScienceInfo> LivelihoodBodys = new List<ScienceInfo>();
    public List<ScienceInfo> TechnologyBodys = new List<ScienceInfo>();

    public void InitScience()
    {
        // An empty survival dictionary is the only test for missing science data, and then every
        // table row becomes a new entry. Otherwise each stored entry is passed back through
        // SetFScienceValue.
        if (GameManager.Instance.ScienceData.Survivals.Count == 0)
        {
            foreach (var item in DataGenerateManager<ScienceTableGenerate>.GetAllData().Values.ToList())
            {

                // Rows whose classify value is not 1 to 4 are ignored.
                switch (item.m_Classify)//大分类
                {
                    case 1:

                        InitSurvival(item);
                        break;

                    case 2:

                        InitManage(item);
                        break;

                    case 3:

                        InitLivelihood(item);
                        break;

                    case 4:

                        InitTechnology(item);
                        break;
                }
            }
        }
        else
        {
            for (int i = 0; i < GameManager.Instance.ScienceData.Survivals.Count; i++)
            {
                GameManager.Instance.ScienceData.SetFScienceValue(GameManager.Instance.ScienceData.Survivals.ElementAt(i).Value);

            }

            for (int i = 0; i < GameManager.Instance.ScienceData.Manages.Count; i++)
            {
                GameManager.Instance.ScienceData.SetFScienceValue(GameManager.Instance.ScienceData.Manages.ElementAt(i).Value);

            }

            for (int i = 0; i < GameManager.Instance.ScienceData.Livelihoods.Count; i++)
            {
                GameManager.Instance.ScienceData.SetFScienceValue(GameManager.Instance.ScienceData.Livelihoods.ElementAt(i).Value);

            }

            for (int i = 0; i < GameManager.Instance.ScienceData.Technologys.Count; i++)
            {
                GameManager.Instance.ScienceData.SetFScienceValue(GameManager.Instance.ScienceData.Technologys.ElementAt(i).Value);

            }
        }
        // View i-1 is paired with the entry under key i, so every key from 1 to Count must exist.
        // A count mismatch binds nothing for that category and only logs a message.
        if (GameManager.Instance.ScienceData.Survivals.Count==SurvivalBodys.Count)
        {
            //赋值科技信息
            for (int i = 1; i <= GameManager.Instance.ScienceData.Survivals.Count; i++)
            {
                SurvivalBodys[i-1].InitInfo(GameManager.Instance.ScienceData.Survivals[i], ScienceAtlas, this);
            }
        }
        else
        {
            Debug.Log("生存分类科技有问题!!!!");

        }
        // Same binding rule as the survival category.
        if (GameManager.Instance.ScienceData.Manages.Count == ManageBodys.Count)
        {
            //赋值科技信息
            for (int i = 1; i <= GameManager.Instance.ScienceData.Manages.Count; i++)
            {
                ManageBodys[i - 1].InitInfo(GameManager.Instance.ScienceData.Manages[i], ScienceAtlas, this);
            }
        }
        else
        {
            Debug.Log("经营分类科技有问题!!!!");

        }
        // Same binding rule as the survival category.
        if (GameManager.Instance.ScienceData.Livelihoods.Count == LivelihoodBodys.Count)
        {
            //赋值科技信息
            for (int i = 1; i <= GameManager.Instance.ScienceData.Livelihoods.Count; i++)
            {
                LivelihoodBodys[i - 1].InitInfo(GameManager.Instance.ScienceData.Livelihoods[i], ScienceAtlas, this);
            }
        }
        else
        {
            Debug.Log("民生分类科技有问题!!!!");

        }
        // Same binding rule as the survival category.
        if (GameManager.Instance.ScienceData.Technologys.Count == TechnologyBodys.Count)
        {
            //赋值科技信息
            for (int i = 1; i <= GameManager.Instance.ScienceData.Technologys.Count; i++)
            {
                TechnologyBodys[i - 1].InitInfo(GameManager.Instance.ScienceData.Technologys[i], ScienceAtlas, this);
            }
        }
        else
        {
            Debug.Log("科技分类科技有问题!!!!");

        }
    }

    /// <summary>
    /// Skips rows whose m_Classify1 is already a survival key, so duplicate rows or existing data
    /// keep the first entry; new entries start with State 0.
    /// </summary>
    void InitSurvival(ScienceTableGenerate other)
    {
        if (GameManager.Instance.ScienceData.Survivals.ContainsKey(other.m_Classify1))
        {
            return;
        }


        // Prerequisite ids are joined with a trailing separator: ["a","b"] becomes "a|b|", and an
        // empty list gives an empty string.
        string arrayStr = "";



        foreach (var item in other.m_PreId)
        {
            arrayStr += string.Format("{0}|", item);

        }



        GameManager.Instance.ScienceData.SetFScienceValue(new FScience()
        {
            Classify = other.m_Classify,
            ID = other.m_Classify1,
            ScienceID = other.m_key,
            Upgrade = other.m_Upgrade,
            State = 0,
            PreId = arrayStr,
            PreType = other.m_PreType,
            Lifetime=other.m_Lifetime,
        }) ;

    }





    /// <summary>
    /// Same as InitSurvival, but the existing-key check uses the manage dictionary.
    /// </summary>
    void InitManage(ScienceTableGenerate other)
    {
        if (GameManager.Instance.ScienceData.Manages.ContainsKey(other.m_Classify1))
        {
            return;
        }
        string arrayStr = "";



        foreach (var item in other.m_PreId)
        {
            arrayStr += string.Format("{0}|", item);

        }



        GameManager.Instance.ScienceData.SetFScienceValue(new FScience()
        {
            Classify = other.m_Classify,
            ID = other.m_Classify1,
            ScienceID = other.m_key,
            Upgrade = other.m_Upgrade,
            State = 0,
            PreId = arrayStr,
            PreType = other.m_PreType,
            Lifetime = other.m_Lifetime,

        });
    }

    /// <summary>
    /// Same as InitSurvival, but the existing-key check uses the livelihood dictionary.
    /// </summary>
    void InitLivelihood(ScienceTableGenerate other)
    {
        if (GameManager.Instance.ScienceData.Livelihoods.ContainsKey(other.m_Classify1))
        {
            return;


        }

        string arrayStr = "";



        foreach (var item in other.m_PreId)
        {
            arrayStr += string.Format("{0}|", item);

        }



        GameManager.Instance.ScienceData.SetFScienceValue(new FScience()
        {
            Classify = other.m_Classify,
            ID = other.m_Classify1,
            ScienceID = other.m_key,
            Upgrade = other.m_Upgrade,
            State = 0,
            PreId = arrayStr,
            PreType = other.m_PreType,
            Lifetime = other.m_Lifetime,


        }) ;
    }

    /// <summary>
    /// Same as InitSurvival, but the existing-key check uses the technology dictionary.
    /// </summary>
    void InitTechnology(ScienceTableGenerate other)
    {
        if (GameManager.Instance.ScienceData.Technologys.ContainsKey(other.m_Classify1))
        {
            return;
        }


        string arrayStr = "";

        foreach (var item in other.m_PreId)
        {
            arrayStr += string.Format("{0}|", item);

        }

        GameManager.Instance.ScienceData.SetFScienceValue(new FScience()
        {
            Classify = other.m_Classify,
            ID = other.m_Classify1,
            ScienceID = other.m_key,
            Upgrade = other.m_Upgrade,
            State = 0,
            PreId = arrayStr,
            PreType = other.m_PreType,
            Lifetime = other.m_Lifetime,

        }) ;
    }
}
