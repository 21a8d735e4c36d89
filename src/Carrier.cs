/*
 * Drives a vehicle's Spine animations across three facings. The side view uses normalObj and
 * xiaObj together, the back view uses backObj alone, and the front view uses positiveObj with
 * positiveXiaObj. CarrierChangeDir shows one group and hides the rest. Start caches each object's
 * SkeletonAnimation and AnimationState, so it must run before any animation call. CarrierTravel,
 * CarrierIdle and CarrierStalling find the active group and set track 0 to an animation named
 * after that object plus the suffix _kaidong, _tingzhu or _xihuo.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using AnimationState = Spine.AnimationState;

public class Carrier : MonoBehaviour
{
    public GameObject normalObj;
    public GameObject xiaObj;
    public GameObject backObj;
    public GameObject positiveObj;
    public GameObject positiveXiaObj;

    [HideInInspector]
    public SkeletonAnimation m_SkeletonAnimation;
    [HideInInspector]
    public AnimationState m_SpineAnimationState;

    [HideInInspector]
    public SkeletonAnimation m_XiaSkeletonAnimation;
    [HideInInspector]
    public AnimationState m_XiaSpineAnimationState;

    [HideInInspector]
    public SkeletonAnimation m_BackSkeletonAnimation;
    [HideInInspector]
    public AnimationState m_BackSpineAnimationState;

    [HideInInspector]
    public SkeletonAnimation m_PositiveSkeletonAnimation;
    [HideInInspector]
    public AnimationState m_PositiveSpineAnimationState;

    [HideInInspector]
    public SkeletonAnimation m_PositiveXiaSkeletonAnimation;
    [HideInInspector]
    public AnimationState m_PositiveXiaSpineAnimationState;

    // Start is called before the first frame update
    void Start()
    {
        // The side group starts visible, and the back and front groups start hidden.
        normalObj.SetActive(true);
        xiaObj.SetActive(true);
        backObj.SetActive(false);
        positiveObj.SetActive(false);
        positiveXiaObj.SetActive(false);

        // GetComponent also finds components on inactive objects, so every group is looked up here
        // whatever its visibility.
        m_SkeletonAnimation = normalObj.GetComponent<SkeletonAnimation>();
        m_SpineAnimationState = m_SkeletonAnimation.AnimationState;

        m_XiaSkeletonAnimation = xiaObj.GetComponent<SkeletonAnimation>();
        m_XiaSpineAnimationState = m_XiaSkeletonAnimation.AnimationState;

        m_BackSkeletonAnimation = backObj.GetComponent<SkeletonAnimation>();
        m_BackSpineAnimationState = m_BackSkeletonAnimation.AnimationState;

        m_PositiveSkeletonAnimation = positiveObj.GetComponent<SkeletonAnimation>();
        m_PositiveSpineAnimationState = m_PositiveSkeletonAnimation.AnimationState;

        m_PositiveXiaSkeletonAnimation = positiveXiaObj.GetComponent<SkeletonAnimation>();
        m_PositiveXiaSpineAnimationState = m_PositiveXiaSkeletonAnimation.AnimationState;

        // Only the side view gets an opening idle loop, and only its main state is null-checked
        // before both of its states are used.
        if (m_SpineAnimationState != null)
        {
            m_SpineAnimationState.SetAnimation(0, $"{normalObj.name}_tingzhu", true);
            m_XiaSpineAnimationState.SetAnimation(0, $"{xiaObj.name}_tingzhu", true);
        }
    }

    /// <summary>
    /// Left and Right share the side group, and no flip is applied here. A switch is skipped when
    /// the target group's main object is already active, so repeated calls change nothing.
    /// </summary>
    public void CarrierChangeDir(CarrierDirType carrierAnimType)
    {
        if (carrierAnimType == CarrierDirType.Left || carrierAnimType == CarrierDirType.Right)
        {
            if (!normalObj.activeSelf)
            {
                normalObj.SetActive(true);
                xiaObj.SetActive(true);
                backObj.SetActive(false);
                positiveObj.SetActive(false);
                positiveXiaObj.SetActive(false);
            }
        }
        else if (carrierAnimType == CarrierDirType.Back)
        {
            if (!backObj.activeSelf)
            {
                backObj.SetActive(true);
                normalObj.SetActive(false);
                xiaObj.SetActive(false);
                positiveObj.SetActive(false);
                positiveXiaObj.SetActive(false);
            }
        }
        else if (carrierAnimType == CarrierDirType.Positive)
        {
            if (!positiveObj.activeSelf)
            {
                positiveObj.SetActive(true);
                positiveXiaObj.SetActive(true);
                normalObj.SetActive(false);
                xiaObj.SetActive(false);
                backObj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 启动
    /// </summary>
    public void CarrierTravel()
    {
        // Groups are checked in the order side, back, front; the first active group with a cached
        // state plays, and if none qualifies nothing changes.
        if (normalObj.activeSelf && m_SpineAnimationState != null)
        {
            m_SpineAnimationState.SetAnimation(0, $"{normalObj.name}_kaidong", true);
            m_XiaSpineAnimationState.SetAnimation(0, $"{xiaObj.name}_kaidong", true);
        }
        else if (backObj.activeSelf && m_BackSpineAnimationState != null)
        {
            m_BackSpineAnimationState.SetAnimation(0, $"{backObj.name}_kaidong", true);
        }
        else if (positiveObj.activeSelf && m_PositiveSpineAnimationState != null)
        {
            m_PositiveSpineAnimationState.SetAnimation(0, $"{positiveObj.name}_kaidong", true);
            m_PositiveXiaSpineAnimationState.SetAnimation(0, $"{positiveXiaObj.name}_kaidong", true);
        }
    }
    /// <summary>
    /// 怠速
    /// </summary>
    public void CarrierIdle()
    {
        if (normalObj.activeSelf && m_SpineAnimationState != null)
        {
            m_SpineAnimationState.SetAnimation(0, $"{normalObj.name}_tingzhu", true);
            m_XiaSpineAnimationState.SetAnimation(0, $"{xiaObj.name}_tingzhu", true);
        }
        else if (backObj.activeSelf && m_BackSpineAnimationState != null)
        {
            m_BackSpineAnimationState.SetAnimation(0, $"{backObj.name}_tingzhu", true);
        }
        else if (positiveObj.activeSelf && m_PositiveSpineAnimationState != null)
        {
            m_PositiveSpineAnimationState.SetAnimation(0, $"{positiveObj.name}_tingzhu", true);
            m_PositiveXiaSpineAnimationState.SetAnimation(0, $"{positiveXiaObj.name}_tingzhu", true);
        }
    }

    /// <summary>
    /// 熄火停驶
    /// </summary>
    public void CarrierStalling()
    {
        // The side stall plays _xihuo once and then queues the idle loop with zero delay, so the
        // idle follows when the stall ends.
        if (normalObj.activeSelf && m_SpineAnimationState != null)
        {
            m_SpineAnimationState.SetAnimation(0, $"{normalObj.name}_xihuo", false);
            m_XiaSpineAnimationState.SetAnimation(0, $"{xiaObj.name}_xihuo", false);

            m_SpineAnimationState.AddAnimation(0, $"{normalObj.name}_tingzhu", true, 0);
            m_XiaSpineAnimationState.AddAnimation(0, $"{xiaObj.name}_tingzhu", true, 0);
        }
        else if (backObj.activeSelf && m_BackSpineAnimationState != null)
        {
            // The back and front views loop _xihuo instead of queueing an idle, while the front's
            // lower part switches straight to _tingzhu.
            m_BackSpineAnimationState.SetAnimation(0, $"{backObj.name}_xihuo", true);
        }
        else if (positiveObj.activeSelf && m_PositiveSpineAnimationState != null)
        {
            m_PositiveSpineAnimationState.SetAnimation(0, $"{positiveObj.name}_xihuo", true);
            m_PositiveXiaSpineAnimationState.SetAnimation(0, $"{positiveXiaObj.name}_tingzhu", true);
        }
    }
}
