/*
 * Plays the game-over sequence and then returns to the login status. OnOpen chains UI tweens
 * through nested callbacks and ends by enabling the listed Animators.
 * GameOverAnimationEvent.AnimationEventEnd, which Unity can call by name from an animation event,
 * then runs Close to play the closing tweens. A click on CloseBG takes effect only after the last
 * closing tween sets b_mClose, and b_mClick lets just one such click run the teardown in
 * OnEndClick.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameOverAnimationEvent : MonoBehaviour
{
    public GameOverWindow gameOverWindow;
    private void AnimationEventEnd()
    {
        gameOverWindow.Close();
    }
}

public class GameOverWindow : UIWindowBase
{
    [Header("List")]
    public List<Animator> Animators = new List<Animator>();

    [Header("End Rect")]
    /// <summary>
    /// 结尾背景
    /// </summary>
    public RectTransform EndBGRect;
    /// <summary>
    /// 结尾文本
    /// </summary>
    public RectTransform EndTextRect;
    /// <summary>
    /// 背景
    /// </summary>
    public RectTransform BGRect;

    /// <summary>
    /// 关闭背景
    /// </summary>
    public RectTransform CloseBGRect;

    /// <summary>
    /// 墓碑 鸠山字
    /// </summary>
    public RectTransform GoHomeRect;

    /// <summary>
    /// 爬 字
    /// </summary>
    public RectTransform PaRect;
    /// <summary>
    /// 红
    /// </summary>
    public RectTransform HongRect;
    /// <summary>
    /// 大火
    /// </summary>
    public RectTransform DaHuoRect;

    [Header("Audio Source")]

    public AudioSource FeiChuanAudio;
    public AudioSource DianHuoAudio;

    /// <summary>
    /// Starts false and becomes true only in Close's final callback, so clicks during the intro and
    /// outro are ignored.
    /// </summary>
    private bool b_mClose = false;
    /// <summary>
    /// Cleared by the first accepted click, so OnEndClick's teardown runs once.
    /// </summary>
    private bool b_mClick = true;
    public override void OnOpen()
    {
        DianHuoAudio.enabled = true;
        // Each step starts inside the previous step's callback. The order is the BG fade, then the
        // GoHome scale, then SkyBG and FeiChuan shown with the Pa fade. Only then do the Hong and
        // DaHuo fades start together and all Animators get enabled.
        AnimSystem.UguiAlpha(BGRect.gameObject, 0, 1f, 5f, 0f, InterpType.Default, true, false, RepeatType.Once, -1, (obj1) =>
        {
            AnimSystem.Scale(GoHomeRect.gameObject, Vector3.one, Vector3.zero, 0.5f, InterpType.Default, false, RepeatType.Once, -1, 0f, (obj) =>
             {
                 GetGameObject("SkyBG").SetActive(true);
                 GetGameObject("FeiChuan").SetActive(true);
                 AnimSystem.UguiAlpha(PaRect.gameObject, 0, 1f, 1f, 0f, InterpType.Default, true, false, RepeatType.Once, -1, (obj12) =>
                 {
                     AnimSystem.UguiAlpha(HongRect.gameObject, 0, 1f, 1f, 0f, InterpType.Default, true, false, RepeatType.Once, -1, (obj11) =>
                     {

                     });
                     AnimSystem.UguiAlpha(DaHuoRect.gameObject, 0, 1f, 1f, 0f, InterpType.Default, true, false, RepeatType.Once, -1, (obj11) =>
                     {

                     });
                     foreach (Animator animator in Animators)
                     {
                         animator.enabled = true;
                     }

                 });

             });
        });
        // The listener is added at once, but OnEndClick returns early until b_mClose is set.
        AddOnClickListener("CloseBG", OnEndClick);
    }

    private void OnEndClick(InputUIOnClickEvent inputEvent)
    {
        if (!b_mClick)
            return;
        if (!b_mClose)
            return;
        b_mClick = false;
        GameManager.Instance.ClickButtonSFX();
        GameManager.Instance.IsOpenArchiveWindow = false;
        ApplicationStatusManager.EnterStatus<LoginStatus>(true);
        // The joystick window is closed only when GameManager.Instance.Joystick is set.
        // BackpackWindow is closed only when UIManager.s_UIs holds at least one instance of it.
        if (GameManager.Instance.Joystick)
        {
            UIManager.CloseUIWindow<JoystickWindow>(true, null);
        }
        UIManager.CloseUIWindow<MainUiWindow>(true, null);
        UIManager.CloseUIWindow<AboriginalNativesWindow>(true, null);
        if (UIManager.s_UIs.ContainsKey("BackpackWindow") && UIManager.s_UIs["BackpackWindow"].Count > 0)
        {
            UIManager.CloseUIWindow<BackpackWindow>(true, null);
        }
        GameManager.Instance.Begin = false;
        GameManager.Instance.CleanRecord(false);
        // After CleanRecord(false), stores -1 under the current ArchiveName key.
        PlayerPrefs.SetInt(GameManager.Instance.ArchiveName, -1);
        // This window is closed and destroyed only in the callback of the CloseBG fade.
        AnimSystem.UguiAlpha(CloseBGRect.gameObject, 0, 1f, 0.5f, 0f, InterpType.Default, true, false, RepeatType.Once, -1, (obj1) =>
        {
            UIManager.CloseUIWindow(this, true, (UIWindowBase UI, object[] objs) =>
            {
                UIManager.DestroyUI(this);
            });
        });
    }

    public void Close()
    {
        // Stops the animators and the FeiChuan sound, then chains the GoHome scale, the EndBG fade
        // and the EndText fade. The last callback hides SkyBG and FeiChuan and sets b_mClose,
        // which unlocks OnEndClick.
        foreach (Animator animator in Animators)
        {
            animator.enabled = false;
        }
        FeiChuanAudio.enabled = false;

        AnimSystem.Scale(GoHomeRect.gameObject, Vector3.zero, Vector3.one, 1.25f, InterpType.Default, false, RepeatType.Once, -1, 0f, (obj) =>
        {
            AnimSystem.UguiAlpha(EndBGRect.gameObject, 0, 1f, 1.25f, 0f, InterpType.Default, true, false, RepeatType.Once, -1, (obj11) =>
            {
                AnimSystem.UguiAlpha(EndTextRect.gameObject, 0f, 1f, 2.5f, 0f, InterpType.Default, true, false, RepeatType.Once, -1, (obj1) =>
                {
                    GetGameObject("SkyBG").SetActive(false);
                    GetGameObject("FeiChuan").SetActive(false);
                    b_mClose = true;
                });
            });
        });

        // The FeiChuan rotate and scale start together with the chain above and have empty
        // callbacks.
        AnimSystem.Rotate(GetGameObject("FeiChuan"), Vector3.zero, new Vector3(50, 0, 0), 1.25f, 0f, true, InterpType.Default, false, RepeatType.Once, -1,  (obj) =>
        {
        });
        AnimSystem.Scale(GetGameObject("FeiChuan"), Vector3.one * 0.8f, Vector3.zero, 1.25f, InterpType.Default, false, RepeatType.Once, -1, 0f, (obj) =>
        {
        });
    }

    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        // Runs the base animation as its own coroutine and returns after one end-of-frame wait, so
        // this override finishes without waiting for the base animation. ExitAnim below does the
        // same.
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }
}
