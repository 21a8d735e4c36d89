/*
 * Loading screen: on open it shows one random hint, picks the logo by language and fills a
 * progress bar from 0 to 1 over two seconds. When the fill finishes it opens the main window
 * unless this is the first run, then closes and destroys itself. Its exit animation either opens
 * the joystick and natives windows, starts music and begins the guide comic or spawns a starting
 * item, or, on the first run, seeds the novice guide data and clears IsFirst.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class LoadingWindow : UIWindowBase
{
    public RectTransform ProgressBarRect;
    public override void OnOpen()
    {
        var l_gameSetGenerates = DataGenerateManager<LoadingTextGenerate>.GetAllData();
        // The integer Random.Range excludes the upper bound, so with 3 entries the index is 0, 1
        // or 2.
        var l_randomNumber = Random.Range(0, l_gameSetGenerates.Count);
        var l_data = l_gameSetGenerates.ElementAt(l_randomNumber).Value;
        GetText("HintText").text = GameManager.Instance.GetLanguageByString(l_data.m_TDId);

        // SetAmount receives values from 0 to 1 over 2 seconds; the callback runs once the fill
        // completes.
        AnimSystem.CustomMethodToFloat(SetAmount, 0f, 1f, 2f, 0, InterpType.Default, false, RepeatType.Once, -1, obj =>
        {
            if (!GameManager.Instance.IsFirst)
            {
                UIManager.OpenUIWindow<MainUiWindow>();
            }
            UIManager.CloseUIWindow(this, true, (UIWindowBase UI, object[] objs) =>
            {
                UIManager.DestroyUI(this);
            });
        });

        // Begin stays false while loading; the exit animation sets it again.
        GameManager.Instance.Begin = false;
        GetText("Text (1)").text = GameManager.Instance.GetLanguageByString("Login_10001");
        if (PlayerPrefs.GetInt("LanguageType") == 2)
        {
            GetImage("TitleImg").sprite = ResourceManager.Load<Sprite>("Logo_E");
        }
        else
        {
            GetImage("TitleImg").sprite = ResourceManager.Load<Sprite>("Logo_Z");
        }
        // The two logos can differ in size, so the image takes the loaded sprite's native size.
        GetImage("TitleImg").SetNativeSize();
        GetText("VersionText").text = string.Format("ver：{0}", Application.version);
    }

    private void SetAmount(float var)
    {
        GetImage("ProgressBar").fillAmount = var;
        // Percent is truncated, not rounded: 0.456 shows "45%".
        GetText("Percent").text = string.Format("{0}%", (int)(var * 100));
    }

    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        if (!GameManager.Instance.IsFirst)
        {
            // Opens each window only if UIManager does not already track it, so repeated loads do
            // not create duplicates.
            if (!UIManager.s_UIs.ContainsKey("JoystickWindow"))
            {
                UIManager.OpenUIWindow<JoystickWindow>();
            }

            if (!UIManager.s_UIs.ContainsKey("AboriginalNativesWindow"))
            {
                UIManager.OpenUIWindow<AboriginalNativesWindow>();
            }

            SoundTableGenerate l_data = DataGenerateManager<SoundTableGenerate>.GetData("Sou10001");
            AudioPlayManager.PlayMusic2D(l_data.m_Resource, l_data.m_Type, 1f, true);

            // 播放漫画
            if (GameManager.Instance.ArchiveNameData != null && !GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
            {
                UIManager.OpenUIWindow<ComicInsetWindow>();
            }
            else if (GameManager.Instance.GuideData != null && !GameManager.Instance.GuideData.IsHaveBox)
            {
                GameManager.Instance.CreateItem("Amg401000", new Vector3(10f, 0, 1));
                GameManager.Instance.Begin = true;

            }
        }
        else
        {
            // 初始化新手引导
            GameManager.Instance.GuideData.SetNewGuideData(new FGuideData() { CurGuideID = "Task10101", NextGuideID = "Task10102" });
            GameManager.Instance.Begin = true;
            GameManager.Instance.IsFirst = false;
        }


        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }
}
