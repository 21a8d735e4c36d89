/*
 * Shows a save progress bar, saves the game while it fills, and closes itself when the bar's
 * animation completes. OnOpen pauses play through Begin, and ExitAnim resumes it.
 */
using System.Collections;
using UnityEngine;

public class SaveWindow : UIWindowBase
{
    public override void OnOpen()
    {
        GetText("Percent").text = GameManager.Instance.GetLanguageByString("Save_10001");
        GameManager.Instance.Begin = false;
        System.GC.Collect();
        // SetAmount receives the animated value on each step; the completion callback closes and
        // destroys the window.
        AnimSystem.CustomMethodToFloat(SetAmount, 0, 1, 2, 0, InterpType.Default, false, RepeatType.Once, -1, obj =>
        {
            UIManager.CloseUIWindow(this, true,
                delegate (UIWindowBase UI, object[] objs)
                {
                    UIManager.DestroyUI(this);
                });
        });
        
        // Saves only for isSelfStar with the guide or novice-guide flag set; visitor logins save
        // locally but skip the two server uploads.
        if (GameManager.Instance.isSelfStar)
        {
            if(GameManager.Instance.ArchiveNameData.GetGuideValue(GameManager.Instance.ArchiveName)  || GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
            {
                Debug.Log("保存数据");
                GameManager.Instance.player.SetPos();
                GameManager.Instance.SaveData();
                if(!GameManager.Instance.isVisitorsLogIn)
                {
                    GameManager.Instance.SendSaveData(true);
                    GameManager.Instance.SendSaveData(false);
                }
            }
            
        }
    }

    /// <summary>
    /// Fills the ProgressBar image; Unity clamps fillAmount to the 0 to 1 range.
    /// </summary>
    private void SetAmount(float var)
    {
        GetImage("ProgressBar").fillAmount = var;
    }

    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        GameManager.Instance.Begin = true;
        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }
}
