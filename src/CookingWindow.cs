/*
 * Builds the cooking window for the current GameManager WindowType, with one CookingInfo row per
 * recipe of that type, and sets the title and icon to match that type. OnOpen loads the sprite
 * atlas before InitPageName reads from it, and it registers the event handlers that ExitAnim later
 * removes. Rows call ShowTips and HideTips, which move a shared tips panel and show or hide it by
 * scale. GuideCooking answers guide events by showing hint markers on the row keyed "Mic10109",
 * and the close and tip paths move the stored guide step forward. ExitAnim saves a workstation
 * flag from the rows' state, then closes and clears every row.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class CookingWindow : UIWindowBase
{
    /// <summary>
    /// Rows made by InitItem; RefreshCookingInfo, GuideCooking and ExitAnim walk this list, and
    /// ExitAnim empties it.
    /// </summary>
    List<CookingInfo> CookingInfos = new List<CookingInfo>();

    public SpriteAtlas CookAtlas;
    public GameObject Original;

    ListGuildGenerate ListGuide;
    FGuideData fGuide;

    /// <summary>
    /// Guide marker transforms taken from the "Mic10109" row; InitItem stores them, and
    /// GuideCooking looks them up again if they are still null.
    /// </summary>
    private Transform ChongKe;
    private Transform DaKai;
    public override void OnOpen()
	{
        GameManager.Instance.ClickButtonSFX();
		CookAtlas = ResourceManager.Load<SpriteAtlas>("CookIcon");
        // The scroll view loses its vertical scrollbar link, and the scrollbar object is hidden.
        GetGameObject("ScrollView").GetComponent<ScrollRect>().verticalScrollbar = null;
        GetGameObject("Scrollbar").SetActive(false);
		InitEvent();
		InitItem();
        InitPageName();
	}
	void InitItem()
    {
        // The WindowType enum is cast to int to select recipes; each entry's key goes to the row,
        // and Value.Unlock sets its unlocked state.
        foreach (var keyValue in GameManager.Instance.CookData.GetDataByType((int)(GameManager.Instance.WindowType)))
        {
            GameObject cook = Instantiate(Original, GetRectTransform("Content"));
            // Scale is reset to 1 after parenting under Content, so the row keeps its prefab size.
            cook.GetComponent<RectTransform>().localScale = new Vector3(1f,1f,1f);
            CookingInfo CookInfo = cook.GetComponent<CookingInfo>();
            if (keyValue.Key == "Mic10109")
            {
                DaKai = CookInfo.ONGuide;
                ChongKe = CookInfo.ScrollViewGuide;
            }
            // Init receives this window, so the row can call ShowTips and HideTips on it later.
            CookInfo.Init(this,keyValue.Key, keyValue.Value.Unlock);
            CookingInfos.Add(CookInfo);
        }
    }

    /// <summary>
    /// Runs Init again on every row with its recipe's stored unlock state.
    /// </summary>
    public void RefreshCookingInfo()
    {
        foreach (var keyValue in CookingInfos)
        {
            // Unlock state is read fresh from CookData.Cooks by the row's recipe key, so it
            // reflects unlocks made since the window opened.
            keyValue.Init(keyValue.CookingWindow,keyValue.CookTable.m_key, GameManager.Instance.CookData.Cooks[keyValue.CookTable.m_key].Unlock);
        }
    }

    void InitEvent()
	{
		AddOnClickListener ("Close", OnCloseClick);
        GlobalEvent.AddEvent(GuideWindowName.CookingWindow, GuideCooking);
        GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI);
    }
    /// <summary>
    /// Answers the global close-UI event the same way the Close button does: the window is closed,
    /// then destroyed in the close callback.
    /// </summary>
    void CloseGameUI( params object[] args)
    {
        UIManager.CloseUIWindow(this, true, (UIWindowBase UI, object[] objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }
	void OnCloseClick(InputUIOnClickEvent e)
	{
        GameManager.Instance.CloseWindowSFX();
        // Guide handling runs only while the novice guide flag for the current archive is false.
        if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
        {
            FGuideData fGuide = GameManager.Instance.GuideData.Task;
            if (fGuide != null && fGuide.CurGuideID == "Task00504")
            {
                // The close-button hint is hidden by scaling it to zero.
                GetRectTransform("CloseGuide").localScale = new Vector3(0f, 0f, 0f);
                ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.CurGuideID);

                UIManager.OpenUIWindow("NativeDialogueWindow", (UIWindowBase UI, object[] objs) =>
                {
                    NativeDialogueWindow nativeDialogue = UI as NativeDialogueWindow;
                    if (nativeDialogue)
                    {
                        nativeDialogue.TipsObj = GameManager.Instance.player.TipsObj;
                        nativeDialogue.ListGuide = ListGuide;
                        nativeDialogue.fGuide = fGuide;
                        nativeDialogue.m_bgMask.SetActive(false);
                        nativeDialogue.OnOpen();
                    }
                });
                // Each entry other than "0" has its quotes removed and is split on commas into an
                // item id and a count; for example, "A,3" creates three A items, each near (10, 0,
                // 1) with x and z offset by random values between 0 and 2.
                foreach (string item in ListGuide.m_GetItem)
                {
                    if (item != "0")
                    {
                        string[] Todo = item.Replace("\"", "").Split(',');
                        for (int i = 0; i < int.Parse(Todo[1]); i++)
                        {
                            GameManager.Instance.CreateItem(Todo[0], new Vector3(10f, 0f, 1f) + new Vector3(Random.Range(0f,2f),0f,Random.Range(0f,2f)), 1);
                        }
                    }
                }
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task00610")
            {
                // The guide moves on one step: the next step's key becomes the current id, its
                // m_NextID becomes the next id, and the result is saved.
                ListGuildGenerate NextGuildData = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.NextGuideID);
                fGuide.CurGuideID = NextGuildData.m_key;
                fGuide.NextGuideID = NextGuildData.m_NextID;
                GameManager.Instance.GuideData.SetNewGuideData(fGuide);
            }
        }
        // The window closes whether or not a guide step matched.
        UIManager.CloseUIWindow(this, true, (UIWindowBase UI, object[] objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }

    public void InitPageName()
    {
        // YLFSS sets only the title and keeps the prefab's icon; a WindowType with no case leaves
        // both title and icon unchanged.
        switch (GameManager.Instance.WindowType)
        {
            case WindowType.DL:
                GetText("Title").text = GameManager.Instance.GetLanguageByString("Cooking_10006");
                GetImage("Icon").sprite = CookAtlas.GetSprite("DL");
                GetImage("Icon").SetNativeSize();
                break;
            case WindowType.LRXW:
                GetText("Title").text = GameManager.Instance.GetLanguageByString("Cooking_10007");
                GetImage("Icon").sprite = CookAtlas.GetSprite("LRXW");
                GetImage("Icon").SetNativeSize();
                break;
            case WindowType.GJT:
                GetText("Title").text = GameManager.Instance.GetLanguageByString("Cooking_10008");
                GetImage("Icon").sprite = CookAtlas.GetSprite("GJT");
                GetImage("Icon").SetNativeSize();
                break;
            case WindowType.YWS:
                GetText("Title").text = GameManager.Instance.GetLanguageByString("Cooking_10009");
                GetImage("Icon").sprite = CookAtlas.GetSprite("YWS");
                GetImage("Icon").SetNativeSize();
                break;
            case WindowType.YLFSS:
                GetText("Title").text = GameManager.Instance.GetLanguageByString("Cooking_10010");
                break;
            case WindowType.PRT:
                GetText("Title").text = GameManager.Instance.GetLanguageByString("Cooking_10011");
                GetImage("Icon").sprite = CookAtlas.GetSprite("PRT");
                GetImage("Icon").SetNativeSize();
                break;
            case WindowType.ZZH:
                GetText("Title").text = GameManager.Instance.GetLanguageByString("Cooking_10012");
                GetImage("Icon").sprite = CookAtlas.GetSprite("ZZH");
                GetImage("Icon").SetNativeSize();
                break;
            case WindowType.PYS:
                GetText("Title").text = GameManager.Instance.GetLanguageByString("Cooking_10013");
                GetImage("Icon").sprite = CookAtlas.GetSprite("PYS");
                GetImage("Icon").SetNativeSize();
                break;
            case WindowType.WQK:
                GetText("Title").text = GameManager.Instance.GetLanguageByString("Cooking_10014");
                GetImage("Icon").sprite = CookAtlas.GetSprite("WQK");
                GetImage("Icon").SetNativeSize();
                break;
            case WindowType.ZBK:
                GetText("Title").text = GameManager.Instance.GetLanguageByString("Cooking_10015");
                GetImage("Icon").sprite = CookAtlas.GetSprite("ZBK");
                GetImage("Icon").SetNativeSize();
                break;  
            case WindowType.XLY:
                GetText("Title").text = GameManager.Instance.GetLanguageByString("Cooking_10016");
                GetImage("Icon").sprite = CookAtlas.GetSprite("XLY");
                GetImage("Icon").SetNativeSize();
                break;
        }
    }


    public void ShowTips(Vector3 ver, ItemTableGenerate itemTable)
    {
        // The header line always ends in a newline, so Tips is never empty when the trailing
        // character is cut later.
        string Tips = GameManager.Instance.GetLanguageByString("Cooking_10000") + "\n";
        if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
        {
            FGuideData fGuide = GameManager.Instance.GuideData.Task;
            if (fGuide != null && fGuide.CurGuideID == "Task00502")
            {
                // This hides the ChongKe marker and moves the guide from this step to the next
                // one, the same way OnCloseClick does for its step.
                ChongKe.localScale = new Vector3(0f,0f,0f);
                ListGuildGenerate NextGuildData = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.NextGuideID);
                fGuide.CurGuideID = NextGuildData.m_key;
                fGuide.NextGuideID = NextGuildData.m_NextID;
                GameManager.Instance.GuideData.SetNewGuideData(fGuide);
            }
        }

        // Skipped when the array is empty or its first entry is "0"; each entry holds "type,id",
        // and types 1 to 4 choose which table gives the source name. For example, "2,B" adds a
        // Cooking_10002 line naming collection B; any other type adds nothing.
        if (itemTable.m_ByBuild.Length != 0 && itemTable.m_ByBuild[0] != "0")
        {
            for (int i = 0; i < itemTable.m_ByBuild.Length; i++)
            {
                string type = itemTable.m_ByBuild[i].Replace("\"","").Split(',')[0];
                string Id = itemTable.m_ByBuild[i].Replace("\"", "").Split(',')[1];
                switch (type)
                {
                    case "1":
                        Tips += string.Format(GameManager.Instance.GetLanguageByEnter("Cooking_10001"), GameManager.Instance.GetLanguageByString(DataGenerateManager<BuildTableGenerate>.GetData(Id).m_TID)) + "\n";
                        break;
                    case "2":
                        Tips += string.Format(GameManager.Instance.GetLanguageByEnter("Cooking_10002"), GameManager.Instance.GetLanguageByString(DataGenerateManager<CollectionTableGenerate>.GetData(Id).m_NameId))+"\n";
                        break;
                    case "3":
                        Tips += string.Format(GameManager.Instance.GetLanguageByEnter("Cooking_10003"), GameManager.Instance.GetLanguageByString(DataGenerateManager<MonsterTableGenerate>.GetData(Id).m_TId)) + "\n";
                        break;
                    case "4":
                        Tips += string.Format(GameManager.Instance.GetLanguageByEnter("Cooking_10004"), GameManager.Instance.GetLanguageByString(DataGenerateManager<NPCTableGenerate>.GetData(Id).m_TNId))+"\n";
                        break;
                }
            }
        }

        GetText("TipsName").text = string.Format(GameManager.Instance.GetLanguageByString("Cooking_10005"),GameManager.Instance.GetLanguageByString(itemTable.m_Tid));
        // Removes the last newline added by the header or by the final source line.
        GetText("TipsMode").text = Tips.Substring(0, Tips.Length - 1);
        // The panel goes to the world point passed in by the pressed slot and is shown by setting
        // its scale to 1; HideTips sets it to 0.
        GetRectTransform("Tips").position = ver;
        GetRectTransform("Tips").localScale = new Vector3(1f, 1f, 1f);
    }
    public void HideTips()
    {
        GetRectTransform("Tips").localScale = new Vector3(0f, 0f, 0f);
    }

    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        // The base enter animation runs as its own coroutine, and this one ends after one
        // end-of-frame wait.
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }
    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        // The flag becomes true at the first row whose workIsComplete is 1; with no such row, or
        // no rows at all, workStation is saved as 0.
        bool isComplete = false;
        foreach (var cookingInfo in CookingInfos)
        {
            isComplete = cookingInfo.workIsComplete == 1;
            if (isComplete)
                break;
        }
        GameManager.Instance.Buildinfo.BuildData.workStation = isComplete ? 1 : 0;
        GameManager.Instance.BuildData.UpDataValue(GameManager.Instance.Buildinfo.BuildData);
        // Rows are closed before the list is cleared, and the removed handlers are the same ones
        // InitEvent added.
        foreach (var cookingInfo in CookingInfos)
        {
            cookingInfo.CloseCooking();
            cookingInfo.CloseSelfCooking();
        }
        CookingInfos.Clear();
        GlobalEvent.RemoveEvent(GuideWindowName.CookingWindow, GuideCooking);
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        GameManager.Instance.Begin = true;
        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    void GuideCooking(params object[] args)
    {
        // Expects the guide row data and the guide state as exactly two arguments; any other count
        // is ignored, and a wrong type becomes null through as.
        if (args.Length == 2)
        {
            ListGuide = args[0] as ListGuildGenerate;
            fGuide = args[1] as FGuideData;
            if (DaKai == null)
            {
                foreach (var Cook in CookingInfos)
                {
                    if (Cook.CookTable.m_key == "Mic10109")
                    {
                        DaKai = Cook.ONGuide;
                        break;
                    }
                }
            }
            if (ChongKe == null)
            {
                foreach (var Cook in CookingInfos)
                {
                    if (Cook.CookTable.m_key == "Mic10109")
                    {
                        ChongKe = Cook.ScrollViewGuide;
                        break;
                    }
                }
            }
            // Each guide id shows a different hint: a scaled DaKai marker, ChongKe with the tip
            // text, the close-button hint, or the execute marker on the "Mic10109" row.
            if (fGuide != null && fGuide.CurGuideID == "Task00501")
            {
                DaKai.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                DaKai.gameObject.SetActive(true);
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task00502")
            {
                GetText("TiShiText").text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                GetRectTransform("TiShiText").parent.localScale = new Vector3(1f, 1f, 1f);

                ChongKe.localScale = new Vector3(0.4f, 0.4f, 0.4f);
                ChongKe.gameObject.SetActive(true);
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task00504")
            {
                GetRectTransform("CloseGuide").localScale = new Vector3(1f, 1f, 1f);
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task00609")
            {
                foreach (var Cook in CookingInfos)
                {
                    if (Cook.CookTable.m_key == "Mic10109")
                    {
                        Cook.ExecuteGuide.localScale = new Vector3(0.9f, 1f, 1f);
                        Cook.ExecuteGuide.gameObject.SetActive(true);
                        break;
                    }
                }
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task00610")
            {
                // The same as Task00609, with the guide's tip text also shown.
                foreach (var Cook in CookingInfos)
                {
                    if (Cook.CookTable.m_key == "Mic10109")
                    {
                        Cook.ExecuteGuide.localScale = new Vector3(0.9f, 1f, 1f);
                        Cook.ExecuteGuide.gameObject.SetActive(true);
                        GetText("TiShiText").text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                        GetRectTransform("TiShiText").parent.localScale = new Vector3(1f, 1f, 1f);
                        break;
                    }
                }
            }
        }
    }
}
