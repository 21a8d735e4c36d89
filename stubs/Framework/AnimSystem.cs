// Replacement for the UI/app framework's AnimSystem (stand-in): tweens of position, rotation, scale, UI alpha/position/size and custom floats.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each call starts a tween run by a hidden object's Update: after delayTime it moves the value
/// from `from` (the current value when null) to `to` over `time` seconds (linearly; unscaled time
/// when IsIgnoreTimeScale), then calls callBack(parameter). A tween whose object is destroyed stops.
/// </summary>
public class AnimSystem : MonoBehaviour
{
    class Tween
    {
        public GameObject Target;
        public float Time;
        public float Delay;
        public float Elapsed;
        public bool IgnoreTimeScale;
        public Action<float> Apply;
        public AnimCallBack CallBack;
        public object[] Parameter;
    }

    static readonly List<Tween> s_tweens = new List<Tween>();
    static AnimSystem s_instance;

    static AnimSystem()
    {
        Engine.OnReset += () =>
        {
            s_tweens.Clear();
            s_instance = null;
        };
    }

    public static void Move(GameObject animObject, Vector3? from, Vector3 to, float time = 0.5f, float delayTime = 0f,
        bool isLocal = true, InterpType interp = InterpType.Default, bool IsIgnoreTimeScale = false,
        RepeatType repeatType = RepeatType.Once, int repeatCount = -1, Transform toTransform = null,
        AnimCallBack callBack = null, object[] parameter = null)
    {
        Transform transform = animObject.transform;
        Vector3 start = from ?? (isLocal ? transform.localPosition : transform.position);
        Start(animObject, time, delayTime, IsIgnoreTimeScale, callBack, parameter, t =>
        {
            Vector3 value = Lerp(start, toTransform != null ? toTransform.position : to, t);
            if (isLocal)
            {
                transform.localPosition = value;
            }
            else
            {
                transform.position = value;
            }
        });
    }

    public static void Rotate(GameObject animObject, Vector3? from, Vector3 to, float time = 0.5f, float delayTime = 0f,
        bool isLocal = true, InterpType interp = InterpType.Default, bool IsIgnoreTimeScale = false,
        RepeatType repeatType = RepeatType.Once, int repeatCount = -1, AnimCallBack callBack = null, object[] parameter = null)
    {
        Transform transform = animObject.transform;
        Vector3 start = from ?? (isLocal ? transform.localEulerAngles : transform.eulerAngles);
        Start(animObject, time, delayTime, IsIgnoreTimeScale, callBack, parameter, t =>
        {
            if (isLocal)
            {
                transform.localEulerAngles = Lerp(start, to, t);
            }
            else
            {
                transform.eulerAngles = Lerp(start, to, t);
            }
        });
    }

    public static void Scale(GameObject animObject, Vector3? from, Vector3 to, float time = 0.5f,
        InterpType interp = InterpType.Default, bool IsIgnoreTimeScale = false, RepeatType repeatType = RepeatType.Once,
        int repeatCount = -1, float delayTime = 0f, AnimCallBack callBack = null, object[] parameter = null)
    {
        Transform transform = animObject.transform;
        Vector3 start = from ?? transform.localScale;
        Start(animObject, time, delayTime, IsIgnoreTimeScale, callBack, parameter, t => transform.localScale = Lerp(start, to, t));
    }

    /// <summary>
    /// The form with the callback after the parameter slot, as MainUiWindow calls it
    /// (..., delayTime, null, callBack).
    /// </summary>
    public static void Scale(GameObject animObject, Vector3? from, Vector3 to, float time, InterpType interp,
        bool IsIgnoreTimeScale, RepeatType repeatType, int repeatCount, float delayTime, object parameter, AnimCallBack callBack)
    {
        Scale(animObject, from, to, time, interp, IsIgnoreTimeScale, repeatType, repeatCount, delayTime, callBack, parameter as object[]);
    }

    /// <summary>
    /// Fades the object's CanvasGroup if it has one, else its Graphics (with its children's when
    /// isChild).
    /// </summary>
    public static void UguiAlpha(GameObject animObject, float? from, float to, float time = 0.5f, float delayTime = 0f,
        InterpType interp = InterpType.Default, bool IsIgnoreTimeScale = false, bool isChild = true,
        RepeatType repeatType = RepeatType.Once, int repeatCount = -1, AnimCallBack callBack = null, object[] parameter = null)
    {
        CanvasGroup[] groups = animObject.GetComponents<CanvasGroup>();
        Graphic[] graphics = isChild ? animObject.GetComponentsInChildren<Graphic>(true) : animObject.GetComponents<Graphic>();
        float start = from ?? (groups.Length > 0 ? groups[0].alpha : graphics.Length > 0 ? graphics[0].color.a : 1f);
        Start(animObject, time, delayTime, IsIgnoreTimeScale, callBack, parameter, t =>
        {
            float alpha = start + (to - start) * t;
            if (groups.Length > 0)
            {
                groups[0].alpha = alpha;
                return;
            }
            foreach (Graphic graphic in graphics)
            {
                if (graphic != null)
                {
                    Color color = graphic.color;
                    color.a = alpha;
                    graphic.color = color;
                }
            }
        });
    }

    /// <summary>Moves the RectTransform's anchoredPosition3D.</summary>
    public static void UguiMove(GameObject animObject, Vector3? from, Vector3 to, float time = 0.5f, float delayTime = 0f,
        InterpType interp = InterpType.Default, bool IsIgnoreTimeScale = false, RepeatType repeatType = RepeatType.Once,
        int repeatCount = -1, AnimCallBack callBack = null, object[] parameter = null)
    {
        RectTransform rect = animObject.GetComponent<RectTransform>();
        Vector3 start = from ?? rect.anchoredPosition3D;
        Start(animObject, time, delayTime, IsIgnoreTimeScale, callBack, parameter, t => rect.anchoredPosition3D = Lerp(start, to, t));
    }

    public static void UguiSizeDelta(GameObject animObject, Vector2? from, Vector2 to, float time = 0.5f, float delayTime = 0f,
        InterpType interp = InterpType.Default, bool IsIgnoreTimeScale = false, RepeatType repeatType = RepeatType.Once,
        int repeatCount = -1, AnimCallBack callBack = null, object[] parameter = null)
    {
        RectTransform rect = animObject.GetComponent<RectTransform>();
        Vector2 start = from ?? rect.sizeDelta;
        Start(animObject, time, delayTime, IsIgnoreTimeScale, callBack, parameter,
            t => rect.sizeDelta = new Vector2(start.x + (to.x - start.x) * t, start.y + (to.y - start.y) * t));
    }

    /// <summary>
    /// Calls method each frame with the value going from `from` to `to` (stopping if the method's
    /// component is destroyed).
    /// </summary>
    public static void CustomMethodToFloat(AnimCustomMethodFloat method, float from, float to, float time = 0.5f,
        float delayTime = 0f, InterpType interp = InterpType.Default, bool IsIgnoreTimeScale = false,
        RepeatType repeatType = RepeatType.Once, int repeatCount = -1, AnimCallBack callBack = null, object[] parameter = null)
    {
        Component owner = method.Target as Component;
        Start(owner == null ? null : owner.gameObject, time, delayTime, IsIgnoreTimeScale, callBack, parameter,
            t => method(from + (to - from) * t));
    }

    static Vector3 Lerp(Vector3 from, Vector3 to, float t)
    {
        return from + (to - from) * t;
    }

    static void Start(GameObject target, float time, float delay, bool ignoreTimeScale, AnimCallBack callBack,
        object[] parameter, Action<float> apply)
    {
        if (s_instance == null)
        {
            s_instance = new GameObject("AnimSystem").AddComponent<AnimSystem>();
        }
        s_tweens.Add(new Tween
        {
            Target = target,
            Time = time,
            Delay = delay,
            IgnoreTimeScale = ignoreTimeScale,
            Apply = apply,
            CallBack = callBack,
            Parameter = parameter,
        });
    }

    void Update()
    {
        foreach (Tween tween in s_tweens.ToArray())
        {
            if (!ReferenceEquals(tween.Target, null) && tween.Target == null)
            {
                s_tweens.Remove(tween);
                continue;
            }
            tween.Elapsed += tween.IgnoreTimeScale ? UnityEngine.Time.unscaledDeltaTime : UnityEngine.Time.deltaTime;
            if (tween.Elapsed < tween.Delay)
            {
                continue;
            }
            float t = tween.Time <= 0f ? 1f : Math.Min(1f, (tween.Elapsed - tween.Delay) / tween.Time);
            tween.Apply(t);
            if (t >= 1f)
            {
                s_tweens.Remove(tween);
                if (tween.CallBack != null)
                {
                    tween.CallBack(tween.Parameter);
                }
            }
        }
    }
}
