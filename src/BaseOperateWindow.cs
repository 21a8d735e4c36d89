/*
 * Shows one image whose sprite is picked by the stored LanguageType, pauses the game while open,
 * and on close moves the guide to its next step before closing and destroying itself.
 * Time.timeScale is set to 0 in OnOpen and set back to 1 in ExitAnim, so the pause lasts from
 * opening until the exit animation begins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BaseOperateWindow : UIWindowBase
{

    public override void OnOpen()
    {
        AddOnClickListener("Close", OnCloseClick);
        // Only the values 0, 1 and 2 load a sprite; any other stored value leaves the image's
        // current sprite as it is. A missing key reads as 0.
        if (PlayerPrefs.GetInt("LanguageType") == 0)
        {
            this.GetImage("IMG").sprite = ResourceManager.Load<Sprite>("CZJS0_0");
        }
        else if (PlayerPrefs.GetInt("LanguageType") == 1)
        {
            this.GetImage("IMG").sprite = ResourceManager.Load<Sprite>("CZJS0_1");
        }
        else if (PlayerPrefs.GetInt("LanguageType") == 2)
        {
            this.GetImage("IMG").sprite = ResourceManager.Load<Sprite>("CZJS0_2");
        }
        Time.timeScale = 0;
    }
    void OnCloseClick(InputUIOnClickEvent e)
    {
        // The guide step is written before the close is requested, so it is recorded however the
        // close callback proceeds.
        GameManager.Instance.GuideData.SetNewGuideData(new FGuideData
        {
            CurGuideID = "Task10101",
            NextGuideID = "Task10102",
        });
        UIManager.CloseUIWindow(this, true, (UIWindowBase UI, object[] objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }
    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
       
    }
    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        // Restoring the time scale here undoes the pause set in OnOpen. The base exit animation
        // runs as its own coroutine, so this one only waits a single frame.
        Time.timeScale = 1f;
        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
   
    }
}
