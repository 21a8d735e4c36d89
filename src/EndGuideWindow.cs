/*
 * Closes out the guide. Opening it freezes game time; its OK button sets the current slot's novice
 * and guide flags, saves and uploads, deletes the Record folder under persistentDataPath and
 * closes. The exit animation then restores time and resets the world for normal play, from
 * reloading PlayerData to setting the next guide task and turning Begin back on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class EndGuideWindow : UIWindowBase
{
    public override void OnOpen()
    {
        GetText("Text").text = GameManager.Instance.GetLanguageByString("ListC_00901");
        GetText("OKText").text = GameManager.Instance.GetLanguageByString("Warehouse_10004");
        AddOnClickListener("OK", OnCloseClick);
        // timeScale stays 0 until ExitAnim sets it back to 1.
        Time.timeScale = 0;
    }

    void OnCloseClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.ArchiveNameData.SetNoviceGuideValue(GameManager.Instance.ArchiveName);
        GameManager.Instance.ArchiveNameData.SetGuideValue(GameManager.Instance.ArchiveName);
        GameManager.Instance.SaveData();
        GameManager.Instance.SendSaveData(true);

        //禁用录像
        if (Directory.Exists(Application.persistentDataPath + "/Record"))
        {
            FileTool.DeleteDirectory(Application.persistentDataPath + "/Record");
        }

        UIManager.CloseUIWindow(this, true, (UIWindowBase UI, object[] objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }

    /// <summary>
    /// The base animation runs as its own coroutine; this one only waits for the end of the frame,
    /// which does not depend on timeScale.
    /// </summary>
    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        Time.timeScale = 1;
        GameManager.Instance.PlayerData.LoadData();
        // Resets the slot's day counter; DeathWindow shows this value plus one, so it reads as day
        // 1.
        PlayerPrefs.SetInt(GameManager.Instance.ArchiveName, 0);
        GameManager.Instance.collectionParent.SetActive(true);
        GameManager.Instance.mantisParent.SetActive(true);
        GameManager.Instance.player.transform.position = GameManager.Instance.PlayerData.MapPos;
        GameManager.Instance.MainUiWindow.GetRectTransform("AdVideoAwardBtn").localScale = Vector3.one;
        // ADLightBtn is shown only if the novice flag set on OK reads true and the GameManager
        // field checked here is nonzero.
        if (GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName) && GameManager.Instance.VivoProb != 0)
        {
            GameManager.Instance.MainUiWindow.GetRectTransform("ADLightBtn").localScale = Vector3.one;
        }

        if (GameManager.Instance.BuildTipsParent)
        {
            UIManager.CloseUIWindow<BuildTipsWindow>();
        }
        UIManager.CloseUIWindow<CookingWindow>(true, (UIWindowBase UI, object[] Null) =>
        {
            UIManager.DestroyUI(UI);
        });

        GameManager.Instance.PlayerData.GameTime = 0;
        GameManager.Instance.PlayerData.InO2Range = 0;
        GlobalEvent.DispatchEvent(UIEventType.HiddleNativeDialogue);

        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));

        // The new-guide state is set to Task10101 with Task10102 next.
        GameManager.Instance.GuideData.SetNewGuideData(new FGuideData() { CurGuideID = "Task10101", NextGuideID = "Task10102" });//修改新手任务引导的问题

        GameManager.Instance.Begin = true;
        GameManager.Instance.IsFirst = false;
        yield return new WaitForEndOfFrame();
    }
}
