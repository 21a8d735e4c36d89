/*
 * Plays a five-page comic: each Next press fills the next page image from 0 to 1 over AnimTime,
 * and each Previous press empties the current one. The shared Index drives which image is
 * animated, the page counter and the button labels. IsClick blocks both page buttons while a fill
 * animation runs, and the animation callbacks turn it back on. OnOpen pauses the game through
 * GameManager.Begin, and ExitAnim resumes it. Depending on the save's guide flags and GuideData,
 * ExitAnim then either restarts the guide or calls MainUiWindow.OpenContinueGuide before fading
 * the window out.
 */
using UnityEngine.UI;

using UnityEngine;
using System.Collections.Generic;
using System.Collections;
/// <summary>
/// 图纸
/// </summary>
public class ComicInsetWindow : UIWindowBase
{
    //动画计时
    private bool IsClick = true;
    /// <summary>
    /// Seconds each page fill or unfill tween lasts, passed to AnimSystem as its duration.
    /// </summary>
    private float AnimTime = 0.8f;
    /// <summary>
    /// Index of the page image currently shown, from 0 to 4; images are looked up by this number as
    /// their name, and the counter displays Index + 1.
    /// </summary>
    private int Index = 0;
    public override void OnOpen()
    {
        // Begin stays false while the comic is open and is set back to true in ExitAnim.
        GameManager.Instance.Begin = false;
        InitEvent();
        Translate();
    }

    private void Translate()
    {
        GetText("NextPageText").text = GameManager.Instance.GetLanguageByString("ComicInset_10001");
        GetText("PreviousPageText").text = GameManager.Instance.GetLanguageByString("ComicInset_10002");
        GetText("JumpOverText").text = GameManager.Instance.GetLanguageByString("ComicInset_10003");
    }

    private void InitComic()
    {
        for (int i = 1; i < 5; i++)
        {
            GetRectTransform(i.ToString()).anchoredPosition3D =
                new Vector3(Screen.width, 0, 0);
        }
    }

    private void InitEvent()
    {
        AddOnClickListener("NextPage", OnNextClick);
        AddOnClickListener("PreviousPage", OnUpClick);
        AddOnClickListener("JumpOver", OnJumpOverClick);
    }
    
    /// <summary>
    /// 下一张按钮
    /// </summary>
    /// <param name="e"></param>
    private void OnNextClick(InputUIOnClickEvent e)
    {
        // Ignored while a page tween runs; the tween's completion callback sets IsClick back to
        // true.
        if (!IsClick) return;
        GameManager.Instance.ClickButtonSFX();
        // On the last page (Index 4, shown as "5 / 5") Next closes the window instead of turning a
        // page.
        if (Index == 4)
        {
            if (GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
            {
                CloseWindow();
            }
            else
            {
                CloseWindow();
            }
        }
        else
        {
            AnimNext();
        }
    }
    /// <summary>
    /// 上一张按钮
    /// </summary>
    /// <param name="e"></param>
    private void OnUpClick(InputUIOnClickEvent e)
    {
        if (!IsClick) return;
        GameManager.Instance.ClickButtonSFX();
        // AnimUp returns early on page 0, so the click sound still plays there but nothing
        // changes.
        AnimUp();
    }

    /// <summary>
    /// 直接跳过按钮
    /// </summary>
    /// <param name="e"></param>
    private void OnJumpOverClick(InputUIOnClickEvent e)
    {
        // Closes from any page; unlike the page buttons it does not check IsClick.
        if (GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
        {
            CloseWindow();
        }
        else
        {
            CloseWindow();
        }
    }

    /// <summary>
    /// 显示图纸进度
    /// </summary>
    private void SetPages(int index)
    {
        // Shows a 1-based page number against a fixed total of 5, e.g. SetPages(3) shows "3 / 5".
        GetText("Pages").text = string.Format("{0} / 5", index);
    }
    /// <summary>
    /// 播放下一页动画
    /// </summary>
    private void AnimNext()
    {
        if (Index == 4)
        {
            return;
        }
        // Index is raised before the tween because SetAmount reads Index to pick the image; e.g.
        // from Index 1 the tween fills image "2" and the callback shows "3 / 5".
        IsClick = false;
        Index++;
        InitNextPage();
        AnimSystem.CustomMethodToFloat(SetAmount, 0, 1, AnimTime, 0, InterpType.Default,
            false, RepeatType.Once, -1, (obj) =>
            {
                IsClick = true;
                SetPages(Index + 1);
            }, null);
    }
    /// <summary>
    /// 播放上一页动画
    /// </summary>
    private void AnimUp()
    {
        if (Index == 0)
        {
            return;
        }
        IsClick = false;
        // Index stays unchanged during the unfill so SetAmount empties the current image; the
        // callback then shows Index as the page number (Index 3 shows "3 / 5", the number of page
        // Index 2) and lowers Index to 2.
        AnimSystem.CustomMethodToFloat(SetAmount, 1, 0, AnimTime, 0, InterpType.Default,
            false, RepeatType.Once, -1, (obj) =>
            {
                IsClick = true;
                SetPages(Index);
                if (Index > 0)
                {
                    Index--;
                }
                // Runs after the decrement so the Next label and any swapped sprite match the page
                // now shown.
                InitNextPage();
            }, null);
    }

    /// <summary>
    /// 初始化下一张按钮文本
    /// </summary>
    private void InitNextPage()
    {
        // On the last page the Next button shows the ComicInset_10004 text instead of
        // ComicInset_10001.
        if (Index == 4)
        {
            GetText("NextPageText").text = GameManager.Instance.GetLanguageByString("ComicInset_10004");
        }
        else
        {
            GetText("NextPageText").text = GameManager.Instance.GetLanguageByString("ComicInset_10001");
        }

        // When the saved LanguageType is 2, pages 1 and 4 get a sprite loaded through
        // ResourceManager named E plus Index + 1, e.g. Index 1 loads "E2".
        if (PlayerPrefs.GetInt("LanguageType") == 2)
        {
            if (Index == 1 || Index == 4)
            {
                //判断当前图纸的翻译
                GetImage(Index.ToString()).sprite = ResourceManager.Load<Sprite>($"E{Index + 1}");
            }
        }
    }
    /// <summary>
    /// 设置图片显示度
    /// </summary>
    /// <param name="var"></param>
    private void SetAmount(float var)
    {
        // Tween callback that sets the fill of the image named after the current Index, so Index
        // must already point at the animated page.
        GetImage(Index.ToString()).fillAmount = var;
    }

    public void CloseWindow()
    {
        // The close callback destroys this window once it has finished closing.
        UIManager.CloseUIWindow<ComicInsetWindow>(true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }
    public override void OnRefresh()
    {
    }

    /// <summary>
    /// 窗口进入动画
    /// </summary>
    /// <param name="animComplete"></param>
    /// <param name="callBack"></param>
    /// <param name="objs"></param>
    /// <returns></returns>
    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        // The base enter animation runs as its own coroutine; this one only waits for the end of
        // the frame.
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }
    /// <summary>
    /// 窗口退出动画
    /// </summary>
    /// <param name="animComplete"></param>
    /// <param name="callBack"></param>
    /// <param name="objs"></param>
    /// <returns></returns>
    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        // If either guide flag is set for the current archive, the guide restarts from
        // GuideData.Task when GuideData is open, and the collection and mantis parents are made
        // active.
        if (GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName)
            || GameManager.Instance.ArchiveNameData.GetGuideValue(GameManager.Instance.ArchiveName))
        {
            if (GameManager.Instance.GuideData.IsOpen)
            {
                GameManager.Instance.ArchiveNameData.InitNoviceGuideValue();
                GameManager.Instance.GuideData.SetNewGuideData(GameManager.Instance.GuideData.Task);
            }
            GameManager.Instance.collectionParent.SetActive(true);
            GameManager.Instance.mantisParent.SetActive(true);
        }
        else
        {
            if (GameManager.Instance.GuideData.IsOpen)
            {
                // With guide data open, the guide restarts only when the task has both a current
                // and a next ID; otherwise OpenContinueGuide is called, as it also is when guide
                // data is closed.
                if(GameManager.Instance.GuideData.Task.CurGuideID!=null&&GameManager.Instance.GuideData.Task.NextGuideID!=null)
                {
                    GameManager.Instance.ArchiveNameData.InitNoviceGuideValue();
                    GameManager.Instance.GuideData.SetNewGuideData(GameManager.Instance.GuideData.Task);
                }
                else
                {
                    GameManager.Instance.MainUiWindow.OpenContinueGuide();
                }
            }
            else
            {
                GameManager.Instance.MainUiWindow.OpenContinueGuide();
            }
        }

        // Resumes the game paused in OnOpen before the fade starts.
        GameManager.Instance.Begin = true;

        // Fades the window's alpha to 0 over 0.5 seconds and starts the base exit animation only
        // from the fade's completion callback.
        AnimSystem.UguiAlpha(this.gameObject, null, 0, 0.5f, 0, InterpType.Default,
            true, false, RepeatType.Once, -1, (obj) =>
            {
                StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
            }, null);

        yield return new WaitForEndOfFrame();
    }

}
