/*
 * Drives a Spine-animated character that walks on a NavMeshAgent between StartPos and EndPos,
 * swapping between a front-facing and a back-facing skeleton child according to its movement
 * direction. Lai starts the outbound walk to EndPos after a two-second delay, and Tao sends the
 * character back to StartPos and marks it for removal. Each frame, Update reads the agent's
 * desired velocity to choose between walking and idling. When the character stops at EndPos it
 * advances the guide once both characters in GameManager's EngonusDic have stopped; when it stops
 * at StartPos it may advance the guide and then destroys itself. Start must run first, because it
 * finds both skeleton children.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.AI;

public class Engonus : MonoBehaviour
{
    /// <summary>
    /// Start overwrites this public field with the front child's component, and Run and Idle set
    /// the playback speed only on this skeleton.
    /// </summary>
    public SkeletonAnimation SkeletonAnimation;
    Spine.AnimationState m_spineAnimationState;
    SkeletonAnimation m_BackskeletonAnimation;
    Spine.AnimationState m_BackspineAnimationState;
    GameObject normalObj;
    GameObject backObj;
    /// <summary>
    /// Starts true, so the first stop goes through Idle and the arrival handling once; Idle then
    /// sets it false, and that handling is skipped until Run sets it true again.
    /// </summary>
    public bool IsRun = true;
    public Vector3 StartPos = Vector3.zero;
    public Vector3 EndPos = Vector3.zero;
    public NavMeshAgent navMeshAgent;
    public GameObject TipsObj;
    /// <summary>
    /// Set by Tao and cleared by Go; while true, any stop is handled as a return to StartPos rather
    /// than an arrival at EndPos.
    /// </summary>
    bool IsDelete = false;
    public ListGuildGenerate ListGuide;
    public FGuideData fGuide;
    void Start()
    {
        //第一套
        normalObj = transform.Find("ANP100031").gameObject;
        SkeletonAnimation = normalObj.GetComponent<SkeletonAnimation>();
        m_spineAnimationState = SkeletonAnimation.state;
        //第二套
        backObj = transform.Find("ANP100031_Back").gameObject;
        m_BackskeletonAnimation = backObj.GetComponent<SkeletonAnimation>();
        m_BackspineAnimationState = m_BackskeletonAnimation.state;
    }

    public void Lai()
    {
        // Invoke finds the method by its name string, so renaming Go silently stops the outbound
        // walk.
        Invoke("Go", 2f);                                                                                                                                                                                                   
    }

    private void Go()
    {
        // Cleared here so that a walk started after Tao is treated as outbound again.
        IsDelete = false;
        Run() ;
        navMeshAgent.SetDestination(EndPos);
    }

    public void Tao()
    {
        IsDelete = true;
        Run();
        navMeshAgent.SetDestination(StartPos);
    }
    public void Idle()
    {
        IsRun = false;
        if(normalObj.activeSelf)
        m_spineAnimationState.SetAnimation(0, "ANP100031_Idle", true);
        SkeletonAnimation.timeScale = 1f;
        if(navMeshAgent.hasPath)
        navMeshAgent.ResetPath();
    }
    public void Run()
    {
        IsRun = true;
        if (normalObj.activeSelf)
            m_spineAnimationState.SetAnimation(0, "ANP100031_Walk", true);
        else
            m_BackspineAnimationState.SetAnimation(0, "ANP100031_Back_Walk", true);
        SkeletonAnimation.timeScale = 2f;
     }

    // Update is called once per frame
    void Update()
    {
        // Resets the tilt every frame to 45 degrees on X, replacing any other rotation of the
        // transform.
        transform.localEulerAngles = new Vector3(45,0,0);
        if (IsRun)
        {
            TrunDir(navMeshAgent.desiredVelocity);
        }

        // A zero desired velocity is treated as "stopped", which also covers the case where the
        // agent has no path.
        if (navMeshAgent.desiredVelocity == Vector3.zero)
        {
            // For example, stopping 0.5 units from EndPos counts as arrival; while returning, any
            // stop is handled here and the distance to StartPos is checked below.
            if ((transform.position - EndPos).magnitude < 1f||IsDelete)
            {
                if (IsRun)
                {
                    Idle();
                    if (IsDelete)
                    {
                        // The object is destroyed only if it stopped within 1 unit of StartPos.
                        if ((transform.position - StartPos).magnitude < 1f)
                        {

                            // The guide advances from the GameManager's task data only when the
                            // current guide matches this id; in every other case the object is
                            // destroyed without advancing it.
                            if (GameManager.Instance.GuideData.Task.CurGuideID == "Task00106")
                            {
                                ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(GameManager.Instance.GuideData.Task.NextGuideID);
                                fGuide.CurGuideID = ListGuide.m_key;
                                fGuide.NextGuideID = ListGuide.m_NextID;
                                GameManager.Instance.GuideData.SetNewGuideData(fGuide);
                            }

                            Destroy(gameObject);
                        }
                    }
                    else
                    {
                        // The lookup throws if either key is missing; Idle has just cleared this
                        // instance's own IsRun, so the guide advances only when both characters
                        // have stopped.
                        bool A = GameManager.Instance.EngonusDic["土著A"].IsRun;
                        bool B = GameManager.Instance.EngonusDic["土著B"].IsRun;
                        if (!A && !B)
                        {
                            UIManager.CloseUIWindow<NativeDialogueWindow>(true);
                            // Reads the next id from fGuide, whereas the return path reads it from
                            // the GameManager's task data.
                            ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.NextGuideID);
                            fGuide.CurGuideID = ListGuide.m_key;
                            fGuide.NextGuideID = ListGuide.m_NextID;
                            GameManager.Instance.GuideData.SetNewGuideData(fGuide);
                        }
                    }
                }
            }
            else
            {
                // Stopped away from both targets: the walk animation restarts if Idle had switched
                // it off.
                if (!IsRun)
                    Run();
            }
        }
        else
        {
            if (!IsRun)
                Run();
        }
    }

    /// <summary>
    /// desiredVelocity is not normalized, so the 0.7 thresholds apply to raw speed. A z of 0.7 or
    /// more shows the back skeleton and returns without flipping; otherwise the front skeleton
    /// faces left (ScaleX 1) or right (ScaleX -1).
    /// </summary>
    void TrunDir(Vector3 dir)
    {
        if (dir.x >= -0.7f || dir.x <= 0.7f)
        {
            if(dir.z>= 0.7f)
            {
                backObj.gameObject.SetActive(true);
                normalObj.gameObject.SetActive(false);
                return;
            }
            else
            {
                backObj.gameObject.SetActive(false);
                normalObj.gameObject.SetActive(true);
            }
        }
        else
        {
            backObj.gameObject.SetActive(false);
            normalObj.gameObject.SetActive(true);
        }
       
       
        if (dir.x <= -0.7f && dir.z >= -0.7f && dir.z <= 0.7f)
        {
            SkeletonAnimation.skeleton.ScaleX = 1;
        }
        else
        if (dir.x >= 0.7f && dir.z >=- 0.7f && dir.z <= 0.7f)
        {
           SkeletonAnimation.skeleton.ScaleX = -1;
        }
        else
        {
            float x = dir.x;
            if (x < 0)
            {
                SkeletonAnimation.skeleton.ScaleX = 1;
            }
            else
            {
                SkeletonAnimation.skeleton.ScaleX = -1;
            }
        }
    }
}
