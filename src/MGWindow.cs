/*
 * Fades the window's UI alpha in on open and out on close, and runs the base class's enter or exit
 * routine only after that fade completes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MGWindow : UIWindowBase
{
    #region 调用父类的方法
    public override void OnOpen()
    {
        
    }
    public override void OnRefresh()
    {
       
    }
    #endregion
    #region 重写进入动画和退出动画
    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        // The fade goes from 0 to 1 over 0.5 seconds, and the base enter routine starts in its
        // completion callback.
        AnimSystem.UguiAlpha(gameObject, 0, 1, 0.5f, 0, InterpType.Default, true, false, RepeatType.Once, -1, obj =>
        {
            StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        });
        // This coroutine ends after one frame and does not wait for the fade.
        yield return new WaitForEndOfFrame();
    }

    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        // The start value is null and the end value is 0, and the base exit routine starts only
        // when this fade completes.
        AnimSystem.UguiAlpha(gameObject, null, 0, 0.5f, 0, InterpType.Default, true, false, RepeatType.Once, -1, obj =>
        {
            StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        });
        yield return new WaitForEndOfFrame();
    }
    #endregion
}
