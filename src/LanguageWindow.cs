/*
 * Popup for choosing the game language: on open it loads the checkbox atlas, builds one
 * LanguageInfo row per language table entry and marks the saved choice as checked. Rows then
 * update OldlanguageInfo and the title text through this window. The close button plays a sound
 * and destroys the window once closing finishes, and the enter and exit animations scale it
 * between zero and full size over 0.25 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.U2D;
using UnityEngine.UI;

public class LanguageWindow : UIWindowBase
{
    public float AnimTime = 0.25f;
    public SpriteAtlas LanguageAtlas;
    /// <summary>
    /// Row drawn as checked; each LanguageInfo click replaces it with the clicked row.
    /// </summary>
    public LanguageInfo OldlanguageInfo;
    public override void OnOpen()
    {
        LanguageAtlas = ResourceManager.Load<SpriteAtlas>("LanguageIcon");
        InitLanguageItem();
        InitEvent();
        GetText("Text").text = GameManager.Instance.GetLanguageByString("Language_10001");
    }

    private void InitLanguageItem()
    {
        var infos = DataGenerateManager<LanguageTableGenerate>.GetAllData().Values.ToList();
        for (int i = 0; i < infos.Count; i++)
        {
            GameObject go = GameObjectManager.CreateGameObject("LanguageInfo", GetGameObject("Content"));
            go.GetComponent<RectTransform>().localScale = Vector3.one;
            LanguageInfo info = go.GetComponent<LanguageInfo>();
            // A row matches when its type equals the stored LanguageType (0 if none was saved); if
            // several rows match, the last one becomes OldlanguageInfo.
            if (infos[i].m_Type == PlayerPrefs.GetInt("LanguageType"))
            {
                OldlanguageInfo = info;
                info.Init(infos[i].m_Type, infos[i].m_Name, this, LanguageAtlas.GetSprite("Checked"));
            }
            else
            {
                info.Init(infos[i].m_Type, infos[i].m_Name, this, LanguageAtlas.GetSprite("Unchecked"));
            }
        }
    }
    private void InitEvent()
    {
         AddOnClickListener("Close", OnCloseClick);
    }

    /// <summary>
    /// 退出界面
    /// </summary>
    private void OnCloseClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.CloseWindowSFX();
        // The window is destroyed only in the callback after closing completes.
        UIManager.CloseUIWindow(this, true, (UIWindowBase UI, object[] objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }

    public override void OnRefresh()
    {

    }

    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        // Scales from zero to one over 0.25 seconds; the background mask appears and the base
        // animation starts only after that scaling finishes.
        AnimSystem.Scale(gameObject, Vector3.zero, Vector3.one, 0.25f, InterpType.Default, false, RepeatType.Once, -1, 0f, obj =>
        {
            m_bgMask.SetActive(true);
            StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        });
        yield return new WaitForEndOfFrame();
    }

    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        // The mask is hidden first, then the window scales back down to zero over 0.25 seconds.
        m_bgMask.SetActive(false);
        AnimSystem.Scale(gameObject, Vector3.one, Vector3.zero, 0.25f, InterpType.Default, false, RepeatType.Once, -1, 0f, obj =>
        {
            StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        });
        yield return new WaitForEndOfFrame();
    }

}
