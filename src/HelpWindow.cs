/*
 * Shows help as tabs of image pages. Each tab handler calls SetPage with a prefix and a page
 * count. SetPage loads a localized sprite into each of the first pages of Pages and makes those
 * pages visible. Pre and Next step through the pages by animating the current page's fillAmount.
 * CurIndex, MaxIndex and IsClick are shared by the buttons and the animation callbacks. The active
 * tab label is tracked through CurLab and CurLabText so its highlight color can be swapped.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 帮助系统
/// </summary>
public class HelpWindow : UIWindowBase
{

    //用来访问当前页的相关信息
    public List<Image> Pages = new List<Image>();
    /// <summary>
    /// Holds the plain localized text of each label, keyed by its label name. Recoloring always
    /// wraps these stored values, so color tags never stack on a label's current text.
    /// </summary>
    private Dictionary<string, string> ToggleTexts = new Dictionary<string, string>();
    //每页的最大索引值
    private int MaxIndex;
    //当前页
    private int CurIndex;
    //是否可以操作
    private bool IsClick = true;
    /// <summary>
    /// This is the length in seconds of each page wipe in AnimNext and AnimUp.
    /// </summary>
    private float AnimTime = 0.8f;
    //当前标签
    private Text CurLab;
    /// <summary>
    /// This is the ToggleTexts key for CurLab, used to restore its uncolored text.
    /// </summary>
    private string CurLabText;
    public override void OnOpen()
    {
        // Translate must run first, because it fills ToggleTexts, and SetToggleLableColor reads
        // that dictionary later.
        Translate();
        SetPage("CZJS", 6);
        CurLab = GetText("CZJSLabel");
        CurLabText = "CZJSLabel";

        InitEvent();
    }

    private void Translate()
    {
        GetText("Title").text = GameManager.Instance.GetLanguageByString("Help_10001");
        GetText("CZJSLabel").text = GameManager.Instance.GetLanguageByString("Help_10002");
        GetText("JSSXLabel").text = GameManager.Instance.GetLanguageByString("Help_10003");
        GetText("JZJSLabel").text = GameManager.Instance.GetLanguageByString("Help_10004");
        GetText("DJSYLabel").text = GameManager.Instance.GetLanguageByString("Help_10005");
        GetText("BBCKLabel").text = GameManager.Instance.GetLanguageByString("Help_10006");
        GetText("SJSJLabel").text = GameManager.Instance.GetLanguageByString("Help_10007");
        GetText("ZMTZLabel").text = GameManager.Instance.GetLanguageByString("Help_10008");
        GetText("XJXYZLabel").text = GameManager.Instance.GetLanguageByString("Help_10009");

        ToggleTexts.Add("CZJSLabel", GetText("CZJSLabel").text);
        ToggleTexts.Add("JSSXLabel", GetText("JSSXLabel").text);
        ToggleTexts.Add("JZJSLabel", GetText("JZJSLabel").text);
        ToggleTexts.Add("DJSYLabel", GetText("DJSYLabel").text);
        ToggleTexts.Add("BBCKLabel", GetText("BBCKLabel").text);
        ToggleTexts.Add("SJSJLabel", GetText("SJSJLabel").text);
        ToggleTexts.Add("ZMTZLabel", GetText("ZMTZLabel").text);
        ToggleTexts.Add("XJXYZLabel", GetText("XJXYZLabel").text);
    }

    private void InitEvent()
    {
        AddOnClickListener("Close", OnCloseClick);
        AddOnClickListener("Pre", OnPreClick);
        AddOnClickListener("Next", OnNextClick);
    }

    private void OnNextClick(InputUIOnClickEvent e)
    {
        // The boundary check and the IsClick check block extra clicks. SetAmount reads CurIndex on
        // every tick, so changing the page during an animation would move the wipe onto another
        // page.
        if (CurIndex == (MaxIndex - 1)) { return; }
        if (!IsClick) { return; }
        AnimNext();
    }
    private void OnPreClick(InputUIOnClickEvent e)
    {
        if (CurIndex == 0) { return; }
        if (!IsClick) { return; }
        AnimUp();
    }

    private void OnCloseClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        UIManager.CloseUIWindow(this, true, (UI, objs) => {
            UIManager.DestroyUI(this);
        });
    }

    /// <summary>
    /// 向右切换动画
    /// </summary>
    private void AnimNext()
    {
        IsClick = false;
        // The current page's fillAmount goes from 1 to 0. Only when the wipe ends is the page
        // hidden and CurIndex advanced. Example with MaxIndex 3: Next from 0 leads to 1, with both
        // buttons enabled. Next again leads to 2, and Next is disabled.
        AnimSystem.CustomMethodToFloat(SetAmount, 1, 0, AnimTime, 0, InterpType.Default, false, RepeatType.Once, -1, (obj) =>
        {
            Pages[CurIndex].gameObject.SetActive(false);
            ++CurIndex;
            GetButton("Pre").interactable = true;
            GetButton("Next").interactable = true;
            if (CurIndex == (MaxIndex - 1))
            {
                GetButton("Next").interactable = false;
            }
            IsClick = true;
        });
    }

    /// <summary>
    ///上一页
    /// </summary>
    private void AnimUp()
    {
        IsClick = false;
        // The index is decremented before the animation starts, so SetAmount refills the previous
        // page. AnimNext left that page hidden at fillAmount 0, and this restores it from 0 back
        // to 1.
        --CurIndex;
        Pages[CurIndex].gameObject.SetActive(true);
        AnimSystem.CustomMethodToFloat(SetAmount, 0, 1, AnimTime, 0, InterpType.Default, false, RepeatType.Once, -1, (obj) =>
        {
            GetButton("Pre").interactable = true;
            GetButton("Next").interactable = true;
            if (CurIndex == 0)
            {
                GetButton("Pre").interactable = false;
            }
            IsClick = true;
        });
    }


    private void SetAmount(float var)
    {
        Pages[CurIndex].fillAmount = var;
    }



    /// <summary>
    /// Comparing CurLab with this tab's label makes a second click on the active tab do nothing.
    /// The page count passed to SetPage sets how many images this tab uses.
    /// </summary>
    public void OnCZJSClick()
    {
        if (CurLab != GetText("CZJSLabel"))
        {
            SetPage("CZJS", 6);
            SetToggleLableColor("CZJSLabel");
        }
    }

    public void OnJSSXClick()
    {
        if (CurLab != GetText("JSSXLabel"))
        {
            SetPage("JSSX", 1);
            SetToggleLableColor("JSSXLabel");
        }
    }

    public void OnJZJSClick()
    {
        if (CurLab != GetText("JZJSLabel"))
        {
            SetPage("JZJS", 3);
            SetToggleLableColor("JZJSLabel");
        }
    }

    public void OnDJSYClick()
    {
        if (CurLab != GetText("DJSYLabel"))
        {
            SetPage("DJSY", 2);
            SetToggleLableColor("DJSYLabel");
        }
    }

    public void OnBBCKClick()
    {
        if (CurLab != GetText("BBCKLabel"))
        {
            SetPage("BBCK", 2);
            SetToggleLableColor("BBCKLabel");
        }
    }

    public void OnSJSJClick()
    {
        if (CurLab != GetText("SJSJLabel"))
        {
            SetPage("SJSJ", 1);
            SetToggleLableColor("SJSJLabel");
        }
    }

    public void OnZMTZClick()
    {
        if (CurLab != GetText("ZMTZLabel"))
        {
            SetPage("ZMTZ", 2);
            SetToggleLableColor("ZMTZLabel");
        }
    }

    public void OnXJXYZClick()
    {
        if (CurLab != GetText("XJXYZLabel"))
        {
            SetPage("XJXYZ", 1);
            SetToggleLableColor("XJXYZLabel");
        }
    }

    /// <summary>
    /// 展示图片
    /// </summary>
    public void OnShowPage(int index)
    {
        // The index must be within Pages. The sprite is copied into the separate ShowImg object,
        // which HidePage hides again.
        GetImage("ShowImg").sprite = Pages[index].sprite;
        GetGameObject("ShowImg").SetActive(true);
    }
    /// <summary>
    /// 隐藏图片
    /// </summary>
    public void HidePage()
    {
        GetGameObject("ShowImg").SetActive(false);
    }
    /// <summary>
    /// 设置当前的Toggle标签的颜色
    /// </summary>
    /// <param name="str"></param>
    private void SetToggleLableColor(string str)
    {
        // The previous label is returned to the #D2CFB1 color and the new one is highlighted with
        // #F2FF8E, using rich-text color tags around the stored plain text.
        CurLab.text = string.Format("<color=#D2CFB1>{0}</color>", ToggleTexts[CurLabText]);
        GetText(str).text = string.Format("<color=#F2FF8E>{0}</color>", ToggleTexts[str]);
        CurLab = GetText(str);
        CurLabText = str;
    }
    /// <summary>
    /// 设置显示的帮助界面
    /// </summary>
    /// <param name="str"></param>
    /// <param name="maxIndex"></param>
    private void SetPage(string str, int maxIndex)
    {
        // Every page is hidden first, so images left over from a tab with more pages do not stay
        // visible.
        for (int i = 0; i < Pages.Count; i++)
        {
            Pages[i].gameObject.SetActive(false);
        }
        MaxIndex = maxIndex;
        CurIndex = 0;

        // The Pre and Next bar is shown only for tabs with more than one page. On a fresh tab, Pre
        // starts disabled because CurIndex is 0.
        if (MaxIndex > 1)
        {
            GetGameObject("BtnBody").SetActive(true);
            GetButton("Pre").interactable = false;
            GetButton("Next").interactable = true;
        }
        else
        {
            GetGameObject("BtnBody").SetActive(false);
        }

        // Sprite paths take the form prefix, then page index, then "_" and the LanguageType. For
        // example, the third JZJS page with LanguageType 1 loads "JZJS2_1". Pages must hold at
        // least maxIndex images. A LanguageType other than 0, 1 or 2 loads nothing, and every page
        // stays hidden.
        if (PlayerPrefs.GetInt("LanguageType") == 0)
        {
            for (int i = 0; i < MaxIndex; i++)
            {
                Pages[i].sprite = ResourceManager.Load<Sprite>(string.Format("{0}{1}_0", str, i));
                Pages[i].fillAmount = 1;
                Pages[i].gameObject.SetActive(true);
            }
        }
        else if (PlayerPrefs.GetInt("LanguageType") == 1)
        {
            for (int i = 0; i < MaxIndex; i++)
            {
                Pages[i].sprite = ResourceManager.Load<Sprite>(string.Format("{0}{1}_1", str, i));
                Pages[i].fillAmount = 1;
                Pages[i].gameObject.SetActive(true);
            }
        }
        else if (PlayerPrefs.GetInt("LanguageType") == 2)
        {
            for (int i = 0; i < MaxIndex; i++)
            {
                Pages[i].sprite = ResourceManager.Load<Sprite>(string.Format("{0}{1}_2", str, i));
                Pages[i].fillAmount = 1;
                Pages[i].gameObject.SetActive(true);
            }
        }
    }

    public override System.Collections.IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    public override System.Collections.IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }
}
