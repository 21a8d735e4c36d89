/*
 * Lists every stored death record as a row under Content, sets the column titles from the language
 * table, and wires the Close button. The enter and exit animations scale the window between zero
 * and full size over 0.25 seconds and show or hide the background mask around them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeathRecordWindow : UIWindowBase
{
    public float AnimTime = 0.25f;
    public override void OnOpen()
    {

        InitDeathrecordListItem();
        InitEvent();

    }
    void InitDeathrecordListItem()
    {
        // One DeathRecordInfo row is created for each record, in the order of the stored list.
        foreach (var record in GameManager.Instance.DeathRecordData.DeathRecords)
        {
            GameObject record1 = GameObjectManager.CreateGameObject("DeathRecordInfo", GetGameObject("Content"));
            record1.GetComponent<RectTransform>().localScale = Vector3.one;
            // The day number is formatted as plain text; Model is passed in as the mode argument.
            record1.GetComponent<DeathRecordInfo>().Init(string.Format("{0}",record.DayNumber),record.Death, record.Model);
        }
        GetText("Title").text = GameManager.Instance.GetLanguageByString("DeathRecord_10001");
        GetText("Text (2)").text = GameManager.Instance.GetLanguageByString("DeathRecord_10002");
        GetText("Text (3)").text = GameManager.Instance.GetLanguageByString("DeathRecord_10003");
        GetText("Text (4)").text = GameManager.Instance.GetLanguageByString("DeathRecord_10004");
    }

    void InitEvent()
    {
        AddOnClickListener("Close", OnCloseClick);
    }
    void OnCloseClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.CloseWindowSFX();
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
        // Grows from scale 0 to 1 over 0.25 seconds; the mask and the base enter logic start only
        // in the completion callback.
        AnimSystem.Scale(gameObject, Vector3.zero, Vector3.one, 0.25f, InterpType.Default, false, RepeatType.Once, -1, 0, pg =>
        {
            m_bgMask.SetActive(true);
            StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        }, null);
        yield return new WaitForEndOfFrame();
       
    }

    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        // The mask is hidden first, so it disappears before the window shrinks from 1 to 0.
        m_bgMask.SetActive(false);
        AnimSystem.Scale(gameObject, Vector3.one, Vector3.zero, 0.25f, InterpType.Default, false, RepeatType.Once, -1, 0, pg =>
        {
            StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        }, null);
        yield return new WaitForEndOfFrame();
    }
}
