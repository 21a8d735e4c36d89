/*
 * Runs one monster on a NavMesh as a state machine that advances once per frame. Update does the
 * one-time setup for the current MonsterState when is_Normal is false, then calls that state's
 * check method. The check measures the distance to the player or building and to the home point,
 * and picks the next state. TrunDir swaps between a front and a back Spine skeleton, and each
 * animation call uses whichever view is active. TakeDamage, TrapBuffer and the trap tick all lower
 * m_Hp and end in MonsterDie, which enters Die and rolls drops; Update then destroys or respawns
 * the monster.
 */
using Spine.Unity;
using Spine;
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using PathologicalGames;
/// <summary>
/// m_Hp, m_Type, currentState, the range values and the other m_ fields are not declared here; this
/// class reads and writes them as inherited state.
/// </summary>
public class Monster : Actor
{
    /// <summary>
    /// 目标的方向
    /// </summary>
    private enum TurnDiatance
    {
        /// <summary>
        /// Selects where ResetRotation sends the agent: NONE returns to resting behaviour at a
        /// random point, PLAYER heads for playerUnit and TOLNITIAL heads back to initialPosition.
        /// </summary>
        NONE,
        /// <summary>
        /// 玩家
        /// </summary>
        PLAYER,
        /// <summary>
        /// 初始位置
        /// </summary>
        TOLNITIAL
    }

    /// <summary>
    /// Distance within which the checks switch to Attack; most checks compare distanceToPlayer to
    /// it with a strict less-than.
    /// </summary>
    public float attackRange = 1.5f;

    #region 组件
    /// <summary>
    /// Looked up again on every active frame in Update: a "Build" tagged object when the resident
    /// station has one, otherwise the "Player" tagged object. Every distance check and the damage
    /// step read it.
    /// </summary>
    private GameObject playerUnit; // 玩家
    /// <summary>
    /// Front-view skeleton on normalObj; TrunDir sets its ScaleX to 1 or -1 to mirror left and
    /// right, and Active writes its alpha.
    /// </summary>
    private SkeletonAnimation SkeletonAnimation; // 怪物的动画组件
    /// <summary>
    /// Cached in Start; clips are looked up by name as "&lt;m_PrefabName&gt;_&lt;clip&gt;", so each
    /// name must match the Spine data exactly.
    /// </summary>
    private Spine.AnimationState m_spineAnimationState;

    /// <summary>
    /// Back-view skeleton on backObj, shown only when TrunDir turns the monster away along positive
    /// z.
    /// </summary>
    private SkeletonAnimation m_BackskeletonAnimation; // 怪物的动画组件
    private Spine.AnimationState m_BackspineAnimationState;

    /// <summary>
    /// Home point for patrol, return and respawn; Update overwrites it with the current position
    /// each time the agent is re-enabled after activeTime runs out.
    /// </summary>
    public Vector3 initialPosition;
    #endregion

    #region 状态判定
    /// <summary>
    /// Cached by each check method; the Stay case compares the value left by the previous frame's
    /// check.
    /// </summary>
    private float distanceToPlayer; // 与玩家的距离
    /// <summary>
    /// Refreshed by the Wander, Chase and Return checks only; RetreatRadiusCheck reads whatever
    /// value they last stored.
    /// </summary>
    private float distanceToInitial; // 与初始位置的距离
    /// <summary>
    /// Last destination given to the agent, also used to work out the facing direction.
    /// </summary>
    private Vector3 target; // 目标位置
    /// <summary>
    /// Fetched in OnEnable, which Unity runs before Start, so Start and Update can use it.
    /// </summary>
    private NavMeshAgent agent;
    /// <summary>
    /// Entry guard for the current state: false means the state's one-time setup (animation,
    /// destination) still has to run. Every state change sets it back to false so the next frame
    /// runs that setup.
    /// </summary>
    public bool is_Normal;
    /// <summary>
    /// Set once the patrol has switched to the idle clip on arrival, so MonsterIdle is not
    /// restarted every frame; it is cleared when PatrolTime runs out.
    /// </summary>
    public bool is_Idle;
    /// <summary>
    /// Seconds until the patrol picks a new point. It starts at a random whole number from 3 to 6,
    /// because the int overload of Random.Range excludes 7, and is reset to 5 afterwards.
    /// </summary>
    private float PatrolTime;
    /// <summary>
    /// Counts only the frames that pass the visibility and Begin checks.
    /// </summary>
    private int curUpdate;
    #endregion
    #region 其他属性
    /// <summary>
    /// Anchor for the dialog bubbles, which appear 0.5 units above it.
    /// </summary>
    public GameObject toggle;
    /// <summary>
    /// Hidden on death and shown again on respawn.
    /// </summary>
    public GameObject shadow;
    /// <summary>
    /// Seconds left to show the death or attack dialog; set to 1 in Start, in the Die case while
    /// isDie is false, and on respawn.
    /// </summary>
    private float showtime;
    /// <summary>
    /// The "Monster" pool from PoolManager; HiddleObj despawns into it only when it spawned this
    /// transform.
    /// </summary>
    private SpawnPool monsterPool;
    /// <summary>
    /// Delay before the NavMeshAgent is turned back on; OnEnable and HiddleObj set it to 0.5 and
    /// Update counts it down.
    /// </summary>
    private float activeTime;
    #endregion

    #region UI
    /// <summary>
    /// Front view; TrunDir, MonsterIdle and MonsterDie keep exactly one of normalObj and backObj
    /// active.
    /// </summary>
    public GameObject normalObj;
    public GameObject backObj;
    public GameObject BarBG;
    public GameObject Canvas;
    /// <summary>
    /// Played with the "Hit" state on every TakeDamage call.
    /// </summary>
    public Animator Hit;
    public Text MonsterName;
    public Image BarAmount;
    #endregion

    /// <summary>
    /// Its isVisible flag lets Update skip monsters that no camera renders.
    /// </summary>
    private MeshRenderer meshRenderer;
    /// <summary>
    /// 新手引导
    /// </summary>
    public GameObject m_NoviceGuide;

    /// <summary>
    /// Remaining seconds of the trap effect, counted down in Update while isTrap is set.
    /// </summary>
    private float bufftime;
    /// <summary>
    /// True while a "Buff10011" trap is active; Update then deals periodic damage from buffTable.
    /// </summary>
    private bool isTrap;
    /// <summary>
    /// Seconds to the next trap damage tick; refilled from buffTable.m_DeltaTime after each tick.
    /// </summary>
    private float intervalTime;
    /// <summary>
    /// Buff row most recently loaded by TrapBuffer; the trap tick in Update reads its interval and
    /// damage from it.
    /// </summary>
    private BuffTableGenerate buffTable;
    /// <summary>
    /// Percent chance that a dropped stack is doubled, compared with Random.Range(0, 100); 0 never
    /// doubles and 100 always does.
    /// </summary>
    private int doubleProbaility;


    /// <summary>
    /// Caches both Spine animation states, hides all health and name UI and shows the front view. A
    /// monster with m_WarderRange 0 has no patrol circle, so it starts in Stay. Buff type 10
    /// shrinks the pursuit range by its percent: 10 with 20 becomes 10 * (1 - 0.2) = 8. Buff type
    /// 13 sets the double-drop percent. Each buff is applied only when Utils.GetCurBuffIndexByType
    /// returns something other than -1 or 0. Later changes arrive through RefreshMonsterRange and
    /// RefreshMonsterDropRate.
    /// </summary>
    public void Start()
    {
        monsterPool = PoolManager.Pools["Monster"];
        showtime = 1;
        meshRenderer = this.GetComponent<MeshRenderer>();
        PatrolTime = UnityEngine.Random.Range(3,7);
        if (m_WarderRange == 0)
        {
            currentState = MonsterState.Stay;
        }
        SkeletonAnimation = normalObj.GetComponent<SkeletonAnimation>();
        m_spineAnimationState = SkeletonAnimation.state;
        m_BackskeletonAnimation = backObj.GetComponent<SkeletonAnimation>();
        m_BackspineAnimationState = m_BackskeletonAnimation.state;
        BarBG.SetActive(false);
        Canvas.SetActive(false);
        MonsterName.gameObject.SetActive(false);
        normalObj.SetActive(true);
        backObj.SetActive(false);
        Hit.gameObject.SetActive(false);
        //是否降低追击范围
        if (Utils.GetCurBuffIndexByType(10) != -1 && Utils.GetCurBuffIndexByType(10) != 0)
        {
            this.m_PursuitRange *= (1 - (Convert.ToInt32(GameManager.Instance.player.curBuff.effectParam[Utils.GetCurBuffIndexByType(10)]) / 100.0f));
        }
        //是否双倍掉落物
        if (Utils.GetCurBuffIndexByType(13) != -1 && Utils.GetCurBuffIndexByType(13) != 0)
        {
            this.doubleProbaility = Convert.ToInt32(GameManager.Instance.player.curBuff.effectParam[Utils.GetCurBuffIndexByType(13)]);
        }
    }


    /// <summary>
    /// 重置怪物的方向
    /// </summary>
    private void ResetRotation(TurnDiatance turn = TurnDiatance.NONE)
    {
        // Sets target from the requested kind, sends the agent there and turns to face it. With
        // NONE it also picks the resting state: Stay for type 11, Patrol for other types. It then
        // draws x and z each between 0 and the monster's own coordinate plus half the warning
        // range. A monster at x = 6 with m_WaringRange 4 gets x between 0 and 8.
        if (turn == TurnDiatance.TOLNITIAL)
        {
            target = initialPosition;
        }
        else if (turn == TurnDiatance.PLAYER)
        {
            target = playerUnit.transform.position;
        }
        else
        {
            if (m_Type == 11 )
            {
                currentState = MonsterState.Stay;
            } else
            {
                currentState = MonsterState.Patrol;
            }
            
            target = new Vector3(UnityEngine.Random.Range(0, this.transform.position.x + m_WaringRange * 0.5f), 0, UnityEngine.Random.Range(0, this.transform.position.z + m_WaringRange * 0.5f));
        }
        this.agent.SetDestination(target);
        TrunDir(target - this.transform.position);
    }

    /// <summary>
    /// 转换方向
    /// </summary>
    /// <param name="dir"></param>
    private void TrunDir(Vector3 dir)
    {
        // Chooses the view from a raw world-space vector, so the 0.55 thresholds are in world
        // units. Any direction with z of at least 0.55 shows the back view. Otherwise the front
        // view is shown, with ScaleX 1 for negative x and -1 for zero or positive x. Examples: (2,
        // 0, 1) gives the back view; (-2, 0, 0.3) gives the front view with ScaleX 1; (0.1, 0, -1)
        // gives the front view with ScaleX -1.
        if (dir.x >= -0.55f || dir.x <= 0.55f)
        {
            //前
            if (dir.z >= 0.55f)
            {
                normalObj.SetActive(false);
                backObj.SetActive(true);
                return;
            }
        }
        if (dir.x <= -0.55f)
        {
            //左前
            if (dir.z >= -0.55f || dir.z <= 0.55f)
            {
                normalObj.SetActive(true);
                backObj.SetActive(false);
                SkeletonAnimation.skeleton.ScaleX = 1;
                return;
            }
        }
        if (dir.x >= 0.55f)
        {
            //右前
            if (dir.z >= -0.55f || dir.z <= 0.55f)
            {
                normalObj.SetActive(true);
                backObj.SetActive(false);
                SkeletonAnimation.skeleton.ScaleX = -1;
                return;
            }
        }
        if (dir.x<0)
        {
            normalObj.SetActive(true);
            backObj.SetActive(false);
            SkeletonAnimation.skeleton.ScaleX = 1;
        }else
        {
            normalObj.SetActive(true);
            backObj.SetActive(false);
            SkeletonAnimation.skeleton.ScaleX = -1;
        }
    }

    /// <summary>
    /// 怪物待机动画
    /// </summary>
    private void MonsterIdle()
    {
        // Forces the front view, because idle clips are only set on the front skeleton. Type 11
        // monsters use clips chosen by name, and a type 11 name not listed keeps its current
        // animation. AMM100105 uses SpecialIdle. All other monsters loop "<prefab>_Idle".
        if (!normalObj.activeSelf)
        {
            normalObj.SetActive(true);
            backObj.SetActive(false);
        }
        if (m_Type == 11)
        {
            switch (this.name)
            {
                case "AMM100047":
                case "AMM100048":
                    m_spineAnimationState.SetAnimation(0, string.Format("{0}_Idle02", m_PrefabName), true);
                    break;
                case "AMM100059":
                    m_spineAnimationState.SetAnimation(0, string.Format("{0}_Idle_3", m_PrefabName), true);
                    break;
                case "AMM100084":
                    m_spineAnimationState.SetAnimation(0, string.Format("{0}_Idle", m_PrefabName), true);
                    break;
            }
        }
        else
        {
            if (this.name=="AMM100105")
            {
                SpecialIdle();
            }
            else
            {
                m_spineAnimationState.SetAnimation(0, string.Format("{0}_Idle", m_PrefabName), true);
            }
           
        }
    }

    /// <summary>
    /// Per-frame driver. It holds the tilt, skips off-screen or not-yet-started frames, waits out
    /// the agent delay and refreshes playerUnit. It then applies trap damage and runs the current
    /// state. The state cases call into the check methods, which set currentState and clear
    /// is_Normal. Those changes take effect on the next frame.
    /// </summary>
    protected void Update()
    {
        // Forces the 45 degree x tilt every frame, before any early return, so the rotation stays
        // fixed even while the monster is off screen.
        this.transform.localEulerAngles = new Vector3(45, 0, 0);
        // Off-screen monsters freeze, except dying ones, so death and respawn timers keep running
        // out of view.
        if (this.meshRenderer.isVisible==false && currentState != MonsterState.Die)
        {
            return;
        }
        if (GameManager.Instance.Begin == false)
        {
            return;
        }
        curUpdate += 1;
        // While the agent is off, only this countdown runs. When it ends, the agent is re-enabled
        // at m_MoveSpeed and the current position becomes the new home point.
        if (!this.agent.enabled)
        {
            activeTime -= Time.deltaTime;
            if (activeTime <= 0)
            {
                this.agent.enabled = true;
                this.agent.speed = m_MoveSpeed;
                this.initialPosition = this.transform.position;
            }
            return;
        }
        if (GameManager.Instance.Begin == false && curUpdate / 5 != 0)
        {
            return;
        }
        // Searches by tag every frame; a Length of 0 means no building exists, and the Player
        // object is used instead.
        if (GameManager.Instance.IsResidentStation && GameObject.FindGameObjectsWithTag("Build").Length!=0)
        {
            playerUnit = GameObject.FindGameObjectWithTag("Build");
        }else
        {
            playerUnit = GameObject.FindGameObjectWithTag("Player"); //保险起见则每帧都获取一次玩家依然
        }
        
        // Every intervalTime seconds the trap deals the buff's first effect parameter straight to
        // m_Hp, with no defense. MonsterDie then decides whether that hit killed the monster. The
        // effect stops once bufftime drops below zero. With m_DeltaTime 1 and m_PersistTime 3 that
        // gives about three ticks.
        if (isTrap)
        {
            intervalTime -= Time.deltaTime;
            bufftime -= Time.deltaTime;
            if (intervalTime <= 0)
            {
                intervalTime = buffTable.m_DeltaTime;  
                //造成伤害
                this.m_Hp -= buffTable.m_effectParam1[0];
                MonsterDie();
            }
            if (bufftime < 0)
            {
                isTrap = false;
            }
           
        }
        // Each case except Attack/BeAttack first calls IsOutFight to age the health bar. It then
        // does its setup when is_Normal is false and calls its check method. Escape has no check
        // method, so the monster stays in Escape until something else changes the state, such as
        // TakeDamage or MonsterDie.
        switch (this.currentState)
        {
            // 停留
            case MonsterState.Stay:
                {
                    IsOutFight();
                    // 待机动画
                    if (!is_Normal)
                    {
                        // On the first Stay frame the idle clip starts; later frames only test the
                        // light band.
                        MonsterIdle();
                        is_Normal = true;
                    } else if(is_Normal&&
                        this.distanceToPlayer>= GameManager.Instance.PlayerData.LightDis - 0.25&& 
                        this.distanceToPlayer <= GameManager.Instance.PlayerData.LightDis + 0.25)
                    {
                        // Inside the band of LightDis ± 0.25 from the player the agent halts and
                        // drops its path. With LightDis 3, a distance between 2.75 and 3.25 stops
                        // it.
                        this.agent.isStopped = true;
                        this.agent.ResetPath();
                        this.agent.path.ClearCorners();
                    }

                    // 判断范围
                    StayRadiusCheck();
                }
                break;
            //退后
            case MonsterState.Retreat:
                {
                    IsOutFight();
                    if (!is_Normal)
                    {
                        // Retreat picks a point just outside the player's light with GetRangePos,
                        // faces it and walks there once. RetreatRadiusCheck then watches for the
                        // band, for leaving the area or for straying past the pursuit range.
                        this.agent.isStopped = false;
                        target = GetRangePos();
                        TrunDir(target - this.transform.position);
                        if (this.name == "AMM100105")
                        {
                            SpecialWalk();
                        }else
                        {
                            if (normalObj.activeSelf)
                            {
                                m_spineAnimationState.SetAnimation(0, string.Format("{0}_Walk", m_PrefabName), true);
                            }
                            else
                            {
                                m_BackspineAnimationState.SetAnimation(0, string.Format("{0}_Back_Walk", m_PrefabName), true);
                            }
                        }
                        is_Normal = true;
                        if (this.gameObject.activeSelf)
                        {
                            agent.SetDestination(target);
                        }
                    }
                    RetreatRadiusCheck();
                }
                break;
            // 游走
            case MonsterState.Patrol:
                {
                    IsOutFight();
                    // Counts down to the next patrol point.
                    PatrolTime -= UnityEngine.Time.deltaTime;
                    if (this.agent!=null&&this.agent.isOnNavMesh)
                    {
                        // Within 0.2 of the destination counts as arrived, and the idle clip plays
                        // once. remainingDistance is read only when the agent exists and is on the
                        // NavMesh.
                        if (this.agent.remainingDistance < 0.2f)
                        {
                            if (!is_Idle)
                            {
                                MonsterIdle();
                                is_Idle = true;
                            }
                        }
                    }
                    // When PatrolTime runs out both flags clear, so the block below picks a new
                    // point and the idle clip can play again on arrival.
                    if (PatrolTime <= 0)
                    {
                        PatrolTime = 5;
                        is_Normal = false;
                        is_Idle = false;
                    }
                    if (is_Normal == false)
                    {
                        // A monster stopped by its death, attack or stay walks again.
                        this.agent.isStopped = false;
                        // 随机选取角度
                        float randomAngle = UnityEngine.Random.Range(-180f, 180f);

                        // 计算在圆周上的坐标
                        var x = m_WarderRange * Mathf.Cos(randomAngle);
                        // Whatever angle is drawn, (x, z) has length m_WarderRange, so the target
                        // lies on a circle of that radius around initialPosition. With radius 3
                        // around (10, 0, 10), every target is 3 units from home.
                        var z = m_WarderRange * Mathf.Sin(randomAngle);


                        // 设置怪物的目标位置
                        target = this.initialPosition + new Vector3(x, 0.0f, z);
                        TrunDir(target - this.transform.position);
                        if (this.name == "AMM100105")
                        {
                            SpecialWalk();
                        }
                        else
                        {
                            if (normalObj.activeSelf)
                            {
                                m_spineAnimationState.SetAnimation(0, string.Format("{0}_Walk", m_PrefabName), true);
                            }
                            else
                            {
                                m_BackspineAnimationState.SetAnimation(0, string.Format("{0}_Back_Walk", m_PrefabName), true);
                            }
                        }
                        is_Normal = true;
                        if (this.gameObject.activeSelf)
                        {
                            agent.SetDestination(target);
                        }
                    }

                    WanderRadiusCheck();
                }
                break;
            // 逃跑
            case MonsterState.Escape:
                {
                    IsOutFight();
                    if (is_Normal == false)
                    {
                        // Setup runs once per entry, so the monster flees to this one point rather
                        // than re-targeting as the player moves.
                        is_Normal = true;
                        // The flee target is the away-from-target vector scaled by the warning
                        // range, taken from the monster's position.
                        target = this.transform.position + (this.transform.position - this.playerUnit.transform.position) * m_WaringRange;
                        TrunDir(target - this.transform.position);
                        if (this.name == "AMM100105")
                        {
                            SpecialWalk();
                        }
                        else
                        {
                            if (normalObj.activeSelf)
                            {
                                m_spineAnimationState.SetAnimation(0, string.Format("{0}_Walk", m_PrefabName), true);
                            }
                            else
                            {
                                m_BackspineAnimationState.SetAnimation(0, string.Format("{0}_Back_Walk", m_PrefabName), true);
                            }
                        }
                         
                        agent.isStopped = false;
                        agent.speed = m_MoveSpeed;
                        if (this.gameObject.activeSelf)
                        {
                            agent.SetDestination(target);
                        }
                        
                        is_Normal = true;
                    }
                }

                break;
            // 追击
            case MonsterState.Chase:
                {
                    IsOutFight();
                    // Unlike the other states, Chase re-targets the player's current position and
                    // re-faces every frame; only the walk clip is gated by is_Normal.
                    target = playerUnit.transform.position;
                    if (this.gameObject.activeSelf)
                    {
                        agent.SetDestination(target);
                    }
                    agent.isStopped = false;
                    TrunDir(target - this.transform.position);

                    if (!is_Normal)
                    {
                        if (this.name == "AMM100105")
                        {
                            SpecialWalk();
                        }
                        else
                        {
                            if (normalObj.activeSelf)
                            {
                                m_spineAnimationState.SetAnimation(0, string.Format("{0}_Walk", m_PrefabName), true);
                            }
                            else
                            {
                                m_BackspineAnimationState.SetAnimation(0, string.Format("{0}_Back_Walk", m_PrefabName), true);
                            }
                        }
                        is_Normal = true;
                    }
                        ChaseRadiusCheck();
                }

                break;
            // 普通攻击
            case MonsterState.Attack:
            case MonsterState.BeAttack:
                {
                    // While the player targets this monster, each attack frame refills the three
                    // second out-of-fight timer and keeps the bar and name shown.
                    if (isPlayerTarget)
                    {
                        NoFightTime = 3;
                        Canvas.SetActive(true);
                        BarBG.SetActive(true);
                        MonsterName.gameObject.SetActive(true);
                    }

                    //进入攻击动画状态下
                    m_AtkSpeed -= Time.deltaTime;
                    // The agent halts and its path clears on every frame here, so the monster
                    // stands still while turning to face the player.
                    agent.isStopped = true;
                    agent.ResetPath();
                    agent.path.ClearCorners();
                    TrunDir(playerUnit.transform.position - this.transform.position);
                    // m_AtkSpeed works as a countdown. It falls by frame time, and when it reaches
                    // zero in Attack one swing plays and it refills to m_MaxAtkSpeed. With
                    // m_MaxAtkSpeed 1.5 the monster hits every 1.5 seconds while in range. In
                    // BeAttack it keeps falling but no swing happens, and AttackCheck turns
                    // BeAttack into Attack at the end of the same frame.
                    if (m_AtkSpeed <= 0 && currentState == MonsterState.Attack)
                    {
                        if (this.name == "AMM100105")
                        {
                            SpecialAttack();
                        }
                        else
                        {
                            if (normalObj.activeSelf)
                            {
                                if (this.name == "AMM100069")
                                {
                                    // AMM100069 looks up a clip spelled "_AttacK"; the lookup is
                                    // by exact name.
                                    m_spineAnimationState.SetAnimation(0, string.Format("{0}_AttacK", m_PrefabName), false);
                                }
                                else
                                {
                                    m_spineAnimationState.SetAnimation(0, string.Format("{0}_Attack", m_PrefabName), false);
                                }
                               
                            }
                            else
                            {
                                m_BackspineAnimationState.SetAnimation(0, string.Format("{0}_Back_Attack", m_PrefabName), false);
                            }
                        }
                        
                        is_Normal = false;
                        if (!is_Normal)
                        {
                            // After the swing a follow-up is queued: looping idle on the front
                            // view, back walk on the back view, or SpecialWalk for AMM100105.
                            // AMM100047, 100048 and 100059 run StayRadiusCheck instead, and
                            // AMM100084 queues idle only on the front view.
                            if (this.name == "AMM100105")
                            {
                                SpecialWalk();
                            } else if (this.name == "AMM100084")
                            {
                                if (normalObj.activeSelf)
                                {
                                    m_spineAnimationState.AddAnimation(0, string.Format("{0}_Idle", m_PrefabName), true, 0f);
                                }
                            } else if (this.name == "AMM100047" || this.name == "AMM100048" || this.name == "AMM100059")
                            {
                                StayRadiusCheck();
                            } else
                            {
                                if (normalObj.activeSelf )
                                {
                                    m_spineAnimationState.AddAnimation(0, string.Format("{0}_Idle", m_PrefabName), true, 0f);
                                }
                                else
                                {
                                    m_BackspineAnimationState.AddAnimation(0, string.Format("{0}_Back_Walk", m_PrefabName), true, 0f);
                                }
                            }
                            
                            agent.isStopped = true;
                            agent.ResetPath();
                            agent.path.ClearCorners();
                            is_Normal = true;
                        }
                        m_AtkSpeed = m_MaxAtkSpeed;

                        //判断攻击的目标
                        if(currentState== MonsterState.Attack)
                        {
                            // A building takes the damage when the resident station has one.
                            // Otherwise the Player component takes m_Attack, and the number is
                            // shown on the HUD when a HudText instance exists.
                            if (GameManager.Instance.IsResidentStation && GameObject.FindGameObjectsWithTag("Build").Length != 0 && playerUnit!=null)
                            {
                                playerUnit.GetComponent<BuildInfo>().TakeDamage(m_Attack);
                            }
                            else
                            {

                                playerUnit.GetComponent<Player>().TakeDamage(m_Attack);
                                if (HudText.Instance)
                                {
                                    HudText.Instance.HUD(m_Attack);
                                }
                            }
                        }
                       

                    }
                    AttackCheck();
                }

                break;
            // 返回
            case MonsterState.Return:
                {
                    IsOutFight();
                    // Return re-targets initialPosition every frame, and ReturnCheck decides when
                    // the monster has arrived or should re-engage.
                    target = this.initialPosition;
                    TrunDir(target - this.transform.position);
                    if (this.gameObject.activeSelf)
                    {
                        agent.SetDestination(target);
                    }
                    if (!is_Normal)
                    {
                        is_Normal = true;
                        if (this.name == "AMM100105")
                        {
                            SpecialWalk();
                        }
                        else
                        {
                            if (normalObj.activeSelf)
                            {
                                m_spineAnimationState.SetAnimation(0, string.Format("{0}_Walk", m_PrefabName), true);
                            }
                            else
                            {
                                m_BackspineAnimationState.SetAnimation(0, string.Format("{0}_Back_Walk", m_PrefabName), true);
                            }
                        }
                    }
                    ReturnCheck();
                }

                break;
            // 死亡
            case MonsterState.Die:
                {
                    IsOutFight();
                    // Each Die frame keeps the agent halted at speed 0; respawn restores
                    // m_MoveSpeed.
                    agent.isStopped = true;
                    agent.ResetPath();
                    agent.path.ClearCorners();
                    agent.speed = 0;

                    // While isDie is false the death dialog has not started, so its one second
                    // timer restarts. Once the dialog runs, isDie is set and the timer keeps
                    // falling.
                    if (!isDie)
                    {
                        showtime = 1;
                    }
                    // The death dialog shows above the toggle object until showtime reaches zero.
                    // Then isPlayerTarget clears and a hide event is sent.
                    if (isPlayerTarget )
                    {
                        showtime -= UnityEngine.Time.deltaTime;
                        isDie = true;
                        if (showtime <= 0)
                        {
                            isPlayerTarget = false;
                            GlobalEvent.DispatchEvent(UIEventType.HiddleMonsterDialogue);

                        }
                        else
                        {
                            GlobalEvent.DispatchEvent(UIEventType.ShowMonsterDialogue, toggle.transform.position + new Vector3(0, 0.5f, 0), dieDialog);
                        }
                        Canvas.SetActive(false);
                        BarBG.SetActive(false);
                        MonsterName.gameObject.SetActive(false);
                    }
                    // A monster whose home point lies inside any O2range square is destroyed
                    // instead of respawning.
                    if (IsAtO2Range(initialPosition))
                    {
                        Destroy(this.gameObject);
                    }
                    else
                    {
                        // Otherwise it waits m_RefreshTime and then comes back at home in Patrol
                        // with full m_Hp. Active(1) restores its alpha and the shadow shows again.
                        // The timer refills from m_NorMalRefreshTime for the next death.
                        m_RefreshTime -= UnityEngine.Time.deltaTime;
                        if (m_RefreshTime <= 0)
                        {
                            showtime = 1;
                            isDie = true;
                            m_RefreshTime = m_NorMalRefreshTime;
                            currentState = MonsterState.Patrol;
                            agent.speed = m_MoveSpeed;
                            this.transform.position = initialPosition;
                            m_Hp = m_MaxHp;
                            if (this.name == "AMM100105")
                            {
                                SpecialWalk();
                            }
                            else
                            {
                                if (normalObj.activeSelf)
                                {
                                    m_spineAnimationState.SetAnimation(0, string.Format("{0}_Walk", m_PrefabName), true);
                                }
                                else
                                {
                                    m_BackspineAnimationState.SetAnimation(0, string.Format("{0}_Back_Walk", m_PrefabName), true);
                                }
                            }
                            Active(1);
                            shadow.gameObject.SetActive(true);
                            isPlayerTarget = false;
                        }
                    }
                    
                }
                break;
        }
        // While the player targets the monster, the attack dialog is sent every frame. Once
        // showtime is at or below zero, each frame sends the show event followed by a hide event.
        if (isPlayerTarget)
        {
            showtime -= UnityEngine.Time.deltaTime;
            GlobalEvent.DispatchEvent(UIEventType.ShowMonsterDialogue, toggle.transform.position + new Vector3(0, 0.5f, 0), atkDialog);

            if (showtime <= 0)
            {
                GlobalEvent.DispatchEvent(UIEventType.HiddleMonsterDialogue);
            }

        }
    }

    /// <summary>
    /// 怪物待机动画
    /// </summary>
    private void SpecialIdle()
    {
        // Variant idle clips for AMM100105, chosen by m_LandID: Land10000 and 10001 use suffix 1,
        // 10002 suffix 4, 10003 suffix 3, and 10004 and 10005 suffix 2. Any other land ID leaves
        // the animation unchanged. There is no back-view idle, so nothing is set while the back
        // view shows.
        switch (m_LandID)
        {
            case "Land10000":
            case "Land10001":
                if (normalObj.activeSelf)
                {
                    m_spineAnimationState.SetAnimation(0, string.Format("{0}_Idle1", m_PrefabName), true);
                }
                break;
            case "Land10002":
                if (normalObj.activeSelf)
                {
                    m_spineAnimationState.SetAnimation(0, string.Format("{0}_Idle4", m_PrefabName), true);
                }
                break;
            case "Land10003":
                if (normalObj.activeSelf)
                {
                    m_spineAnimationState.SetAnimation(0, string.Format("{0}_Idle3", m_PrefabName), true);
                }
                break;
            case "Land10004":
            case "Land10005":
                if (normalObj.activeSelf)
                {
                    m_spineAnimationState.SetAnimation(0, string.Format("{0}_Idle2", m_PrefabName), true);
                }
                break;
        }
    }
    /// <summary>
    /// 特殊怪物
    /// </summary>
    private void SpecialAttack()
    {
        // Uses the same land-to-suffix mapping as SpecialIdle and plays the clip once. A
        // "_Back_Attack" clip is used when the back view is active.
        switch (m_LandID)
        {
            case "Land10000":
            case "Land10001":
                if (normalObj.activeSelf)
                {
                    m_spineAnimationState.SetAnimation(0, string.Format("{0}_Attack1", m_PrefabName), false);
                }
                else
                {
                    m_BackspineAnimationState.SetAnimation(0, string.Format("{0}_Back_Attack1", m_PrefabName), false);
                }
                break;
            case "Land10002":
                if (normalObj.activeSelf)
                {
                    m_spineAnimationState.SetAnimation(0, string.Format("{0}_Attack4", m_PrefabName), false);
                }
                else
                {
                    m_BackspineAnimationState.SetAnimation(0, string.Format("{0}_Back_Attack4", m_PrefabName), false);
                }
                break;
            case "Land10003":
                if (normalObj.activeSelf)
                {
                    m_spineAnimationState.SetAnimation(0, string.Format("{0}_Attack3", m_PrefabName), false);
                }
                else
                {
                    m_BackspineAnimationState.SetAnimation(0, string.Format("{0}_Back_Attack3", m_PrefabName), false);
                }
                break;
            case "Land10004":
            case "Land10005":
                if (normalObj.activeSelf)
                {
                    m_spineAnimationState.SetAnimation(0, string.Format("{0}_Attack2", m_PrefabName), false);
                }
                else
                {
                    m_BackspineAnimationState.SetAnimation(0, string.Format("{0}_Back_Attack2", m_PrefabName), false);
                }
                break;
        }
    }
    /// <summary>
    /// 特殊怪物
    /// </summary>
    private void SpecialWalk()
    {
        // Uses the same mapping with looping walk clips for either view. Every movement state
        // calls this for AMM100105 in place of the shared "_Walk" clip.
        switch (m_LandID)
        {
            case "Land10000":
            case "Land10001":
                if (normalObj.activeSelf)
                {
                    m_spineAnimationState.SetAnimation(0, string.Format("{0}_Walk1", m_PrefabName), true);
                }
                else
                {
                    m_BackspineAnimationState.SetAnimation(0, string.Format("{0}_Back_Walk1", m_PrefabName), true);
                }
                break;
            case "Land10002":
                if (normalObj.activeSelf)
                {
                    m_spineAnimationState.SetAnimation(0, string.Format("{0}_Walk4", m_PrefabName), true);
                }
                else
                {
                    m_BackspineAnimationState.SetAnimation(0, string.Format("{0}_Back_Walk4", m_PrefabName), true);
                }
                break;
            case "Land10003":
                if (normalObj.activeSelf)
                {
                    m_spineAnimationState.SetAnimation(0, string.Format("{0}_Walk3", m_PrefabName), true);
                }
                else
                {
                    m_BackspineAnimationState.SetAnimation(0, string.Format("{0}_Back_Walk3", m_PrefabName), true);
                }
                break;
            case "Land10004":
            case "Land10005":
                if (normalObj.activeSelf)
                {
                    m_spineAnimationState.SetAnimation(0, string.Format("{0}_Walk2", m_PrefabName), true);
                }
                else
                {
                    m_BackspineAnimationState.SetAnimation(0, string.Format("{0}_Back_Walk2", m_PrefabName), true);
                }
                break;
        }
    }
    /// <summary>
    /// 特殊怪物
    /// </summary>
    private void SpecialDied()
    {
        // Uses the same mapping for the death clip. Unlike the shared "_Died" clip in MonsterDie,
        // this one loops. MonsterDie shows the front view before calling it, so the activeSelf
        // test passes.
        switch (m_LandID)
        {
            case "Land10000":
            case "Land10001":
                if (normalObj.activeSelf)
                {
                    m_spineAnimationState.SetAnimation(0, string.Format("{0}_Died1", m_PrefabName), true);
                }
                break;
            case "Land10002":
                if (normalObj.activeSelf)
                {
                    m_spineAnimationState.SetAnimation(0, string.Format("{0}_Died4", m_PrefabName), true);
                }
                break;
            case "Land10003":
                if (normalObj.activeSelf)
                {
                    m_spineAnimationState.SetAnimation(0, string.Format("{0}_Died3", m_PrefabName), true);
                }
                break;
            case "Land10004":
            case "Land10005":
                if (normalObj.activeSelf)
                {
                    m_spineAnimationState.SetAnimation(0, string.Format("{0}_Died2", m_PrefabName), true);
                }
                break;
        }
    }

    /// <summary>
    /// 脱战时间
    /// </summary>
    private void IsOutFight()
    {
        // Ages the out-of-fight timer. TakeDamage and each attack frame refill NoFightTime to 3.
        // After about three seconds with neither, the monster stops being the player's target and
        // its bar and name hide; until then they stay shown.
        if (isPlayerTarget)
        {
            NoFightTime -= UnityEngine.Time.deltaTime;
            if (NoFightTime < 0)
            {
                isPlayerTarget = false;
                Canvas.SetActive(false);
                BarBG.SetActive(false);
                MonsterName.gameObject.SetActive(false);
            }
            else
            {
                Canvas.SetActive(true);
                BarBG.SetActive(true);
                MonsterName.gameObject.SetActive(true); 
            }
        }
    }
  

    /// <summary>
    /// Only distanceToPlayer is refreshed here; the final test uses the distanceToInitial stored by
    /// the last Wander, Chase or Return check. Inside the player's area, reaching the LightDis ±
    /// 0.25 band ends the retreat in Stay; outside the area the monster chases. The pursuit test
    /// runs last, so Return overrides both.
    /// </summary>
    private void RetreatRadiusCheck()
    {
        this.distanceToPlayer = Vector3.Distance(playerUnit.transform.position, this.transform.position); // 与玩家的距离
        if (GameManager.Instance.PlayerData.IsAtArea())
        {
            if (this.distanceToPlayer >= GameManager.Instance.PlayerData.LightDis - 0.25&& this.distanceToPlayer <= GameManager.Instance.PlayerData.LightDis + 0.25)
            {
                currentState = MonsterState.Stay;
                is_Normal = false;
            }
        }
        else
        {
            currentState = MonsterState.Chase;
            is_Normal = false;
        }
        if (distanceToInitial > this.m_PursuitRange)
        {
            is_Normal = false;
            currentState = MonsterState.Return;
        }
    }
    /// <summary>
    /// Called each Stay frame, and after a swing for AMM100047, 100048 and 100059.
    /// </summary>
    private void StayRadiusCheck()
    {
        this.distanceToPlayer = Vector3.Distance(playerUnit.transform.position, this.transform.position); // 与玩家的距离
        // Type 11 monsters react only by name. AMM100047, 100048 and 100059 queue their wake clip,
        // then attack within attackRange or chase within m_WaringRange. AMM100084 only attacks
        // when close. Other type 11 names never leave Stay from here.
        if (m_Type == 11)
        {
            switch (this.name)
            {
                case "AMM100047":
                case "AMM100048":
                    {
                        if (this.distanceToPlayer < attackRange)
                        {
                            m_spineAnimationState.AddAnimation(0, string.Format("{0}_Idle03", m_PrefabName), false, 0);
                            currentState = MonsterState.Attack;
                            is_Normal = false;
                        }
                        else if (this.distanceToPlayer < m_WaringRange)
                        {
                            m_spineAnimationState.AddAnimation(0, string.Format("{0}_Idle03", m_PrefabName), false, 0);
                            currentState = MonsterState.Chase;
                            is_Normal = false;
                        }
                    }
                    break;
                case "AMM100059":
                    {
                        if (this.distanceToPlayer < attackRange)
                        {
                            m_spineAnimationState.AddAnimation(0, string.Format("{0}_Idle_2", m_PrefabName), false, 0);
                            currentState = MonsterState.Attack;
                            is_Normal = false;
                        }
                        else if (this.distanceToPlayer < m_WaringRange)
                        {
                            m_spineAnimationState.AddAnimation(0, string.Format("{0}_Idle_2", m_PrefabName), false, 0);
                            currentState = MonsterState.Chase;
                            is_Normal = false;
                        }
                    }
                    break;
                case "AMM100084":
                    {
                        if (this.distanceToPlayer < attackRange)
                        {
                            currentState = MonsterState.Attack;
                            is_Normal = false;
                        }
                    }
                    break;
            }

        }
        else
        {
            // With LightDis 3 inside the area: 2.75 or less retreats, 3.25 or more chases, and
            // anything between stays. Outside the area the monster always chases.
            if (GameManager.Instance.PlayerData.IsAtArea())
            {
                if (this.distanceToPlayer <= GameManager.Instance.PlayerData.LightDis - 0.25)
                {
                    currentState = MonsterState.Retreat;
                    is_Normal = false;
                }
                else if (this.distanceToPlayer >= GameManager.Instance.PlayerData.LightDis + 0.25)
                {
                    currentState = MonsterState.Chase;
                    is_Normal = false;
                }
            }
            else
            {
                currentState = MonsterState.Chase;
                is_Normal = false;
            }
        }
    }
    /// <summary>
    /// Runs at the end of each Patrol frame; it is the only place a patrolling monster notices the
    /// player. It switches on m_AttackType cast to MonsterType. Each branch may set Attack or Chase
    /// and then call EscapeByType, which can replace that with Escape. A pursuit-range overshoot
    /// afterwards calls ResetRotation toward home without changing the state.
    /// </summary>
    private void WanderRadiusCheck()
    {
        if (playerUnit == null)
        {
            return;
        }
        this.distanceToPlayer = Vector3.Distance(playerUnit.transform.position, this.transform.position); // 与玩家的距离
        this.distanceToInitial = Vector3.Distance(this.transform.position, this.initialPosition); // 与初始位置的距离
        // With the player dead, the only reaction is heading home after straying past
        // m_PursuitRange.
        if (!GameManager.Instance.PlayerData.IsAlive)
        {
            if (distanceToInitial > this.m_PursuitRange)
            {
                ResetRotation(TurnDiatance.TOLNITIAL);
                is_Normal = false;
            }
        }
        else
        {
            
            switch ((MonsterType)this.m_AttackType)
            {
                case MonsterType.NoHaveFight:
                    {
                        // NoHaveFight monsters never attack here; they only flee, and the test
                        // uses the player's distance from the home point rather than from the
                        // monster.
                        if (Vector3.Distance(playerUnit.transform.position, this.initialPosition) < m_WaringRange)
                        {
                            EscapeByType();
                        }
                    }
                    break;
                case MonsterType.AllDay:
                    {
                        if (this.distanceToPlayer < attackRange)
                        {
                            currentState = MonsterState.Attack;
                            is_Normal = false;
                            EscapeByType();
                        }
                        else if (this.distanceToPlayer < m_WaringRange)
                        {
                            currentState = MonsterState.Chase;
                            is_Normal = false;
                            EscapeByType();
                        }
                        if (distanceToInitial > this.m_PursuitRange )
                        {
                            ResetRotation(TurnDiatance.TOLNITIAL);
                            is_Normal = false;
                        }
                    }
                    break;
                case MonsterType.Day:
                    {
                        // This branch acts only when the current day state's integer equals
                        // m_AttackType, which in this case is the Day type value.
                        if (m_AttackType == (int)GameManager.Instance.PlayerData.CurrGameDayState)
                        {
                            if (this.distanceToPlayer < attackRange)
                            {
                                currentState = MonsterState.Attack;
                                is_Normal = false;
                                EscapeByType();
                            }
                            else if (this.distanceToPlayer < m_WaringRange)
                            {
                                currentState = MonsterState.Chase;
                                is_Normal = false;
                                EscapeByType();
                            }
                            if (distanceToInitial > this.m_PursuitRange)
                            {
                                ResetRotation(TurnDiatance.TOLNITIAL);
                                is_Normal = false;
                            }
                        }
                    }
                    break;
                case MonsterType.LateNight:
                    {
                        if (GameManager.Instance.PlayerData.CurrGameDayState == GameDayState.Night)
                        {
                            // With the player's light on, the band sets Stay first. The attack and
                            // chase tests run afterwards and the later assignment wins, so Stay
                            // holds only when the distance is also at least m_WaringRange. Outside
                            // night this type does nothing here.
                            if (GameManager.Instance.PlayerData.LightTime > 0)
                            {
                                if (this.distanceToPlayer <= GameManager.Instance.PlayerData.LightDis + 0.25 && this.distanceToPlayer >= GameManager.Instance.PlayerData.LightDis - 0.25)
                                {
                                    currentState = MonsterState.Stay;
                                    is_Normal = false;
                                    EscapeByType();
                                }
                                if (this.distanceToPlayer < attackRange)
                                {
                                    currentState = MonsterState.Attack;
                                    is_Normal = false;
                                    EscapeByType();
                                }
                                else if (this.distanceToPlayer < m_WaringRange)
                                {
                                    currentState = MonsterState.Chase;
                                    is_Normal = false;
                                    EscapeByType();
                                }
                                if (distanceToInitial > this.m_PursuitRange )
                                {
                                    ResetRotation(TurnDiatance.TOLNITIAL);
                                    is_Normal = false;
                                }
                            }
                            else
                            {
                                if (this.distanceToPlayer < attackRange)
                                {
                                    currentState = MonsterState.Attack;
                                    is_Normal = false;
                                    EscapeByType();
                                }
                                else if (this.distanceToPlayer < m_WaringRange)
                                {
                                    currentState = MonsterState.Chase;
                                    is_Normal = false;
                                    EscapeByType();
                                }
                                if (distanceToInitial > this.m_PursuitRange)
                                {
                                    ResetRotation(TurnDiatance.TOLNITIAL);
                                    is_Normal = false;
                                }
                            }
                        }
                    }
                    break;
            }

           
        }
    }
    /// <summary>
    /// A dead player sends the monster back to Patrol with the agent running. Otherwise it attacks
    /// within attackRange, or, for LateNight at night with light, stops in Stay inside LightDis.
    /// Day-type monsters have no branch and keep chasing. The pursuit test is last, so beyond
    /// m_PursuitRange from home Return overrides Attack or Stay.
    /// </summary>
    private void ChaseRadiusCheck()
    {
        if (!GameManager.Instance.PlayerData.IsAlive)
        {
            currentState = MonsterState.Patrol;
            agent.isStopped = false;
            is_Normal = false;
            return;
        }
        this.distanceToPlayer = Vector3.Distance(playerUnit.transform.position, this.transform.position); // 与玩家的距离
        this.distanceToInitial = Vector3.Distance(this.transform.position, this.initialPosition); // 与初始位置的距离

        if (m_Type == 11)
        {
            switch (this.name)
            {
                case "AMM100047":
                case "AMM100048":
                case "AMM100059":
                    if (this.distanceToPlayer < attackRange)
                    {
                        currentState = MonsterState.Attack;
                        is_Normal = false;
                    }
                    break;
            }
            
        }
        else
        {
            switch ((MonsterType)this.m_AttackType)
            {
                case MonsterType.NoHaveFight:
                case MonsterType.AllDay:
                    {
                        if (this.distanceToPlayer < attackRange)
                        {
                            currentState = MonsterState.Attack;
                            is_Normal = false;
                            EscapeByType();
                        }
                    }
                    break;
                case MonsterType.LateNight:
                    {
                        if (GameManager.Instance.PlayerData.CurrGameDayState == GameDayState.Night)
                        {
                            if (GameManager.Instance.PlayerData.LightTime > 0)
                            {
                                if (this.distanceToPlayer <= GameManager.Instance.PlayerData.LightDis)
                                {
                                    currentState = MonsterState.Stay;
                                    is_Normal = false;
                                    EscapeByType();
                                }
                            }
                            else
                            {
                                if (this.distanceToPlayer < attackRange)
                                {
                                    currentState = MonsterState.Attack;
                                    is_Normal = false;
                                    EscapeByType();
                                }
                            }

                        }
                    }
                    break;
            }
        }

        if (distanceToInitial > this.m_PursuitRange)
        {
            is_Normal = false;
            currentState = MonsterState.Return;
        }
            
    }
   
    /// <summary>
    /// A dead player sends type 11 monsters to Stay and others to Patrol, with the agent running.
    /// BeAttack becomes Attack here, so a hit monster swings on later frames. Out of range, other
    /// types chase within m_WaringRange or else patrol. Listed type 11 names chase or return, and
    /// AMM100084 goes back to Stay.
    /// </summary>
    private void AttackCheck()
    {
        if (!GameManager.Instance.PlayerData.IsAlive)
        {
            if (m_Type == 11)
            {
                currentState = MonsterState.Stay;
            }
            else
            {
                currentState = MonsterState.Patrol;
            }
            agent.isStopped = false;
            is_Normal = false;
            return;
        }
        this.distanceToPlayer = Vector3.Distance(playerUnit.transform.position, this.transform.position); // 与玩家的距离
        if (currentState == MonsterState.BeAttack)
        {
            currentState = MonsterState.Attack;
        }
        if (m_Type == 11)
        {
            switch (this.name)
            {
                case "AMM100047":
                case "AMM100048":
                case "AMM100059":
                    if (this.distanceToPlayer > attackRange)
                    {
                        if (this.distanceToPlayer < m_WaringRange)
                        {
                            currentState = MonsterState.Chase;
                        }
                        else
                        {
                            currentState = MonsterState.Return;
                        }
                    }
                    break;
                case "AMM100084":
                    if (this.distanceToPlayer > attackRange)
                    {
                        currentState = MonsterState.Stay;
                        is_Normal = false;
                    }
                    break;
            }
            
        }
        else
        {
            if (this.distanceToPlayer > attackRange)
            {
                if (this.distanceToPlayer < m_WaringRange)
                {
                    currentState = MonsterState.Chase;
                }
                else
                {
                    currentState = MonsterState.Patrol;
                }
            }
        }
      
    }
    /// <summary>
    /// 返回前置状态
    /// </summary>
    private void ReturnCheck()
    {
        // Type 11 monsters finish within 0.5 of home, switching to Stay and queuing their resting
        // idle clip.
        this.distanceToInitial = Vector3.Distance(this.transform.position, this.initialPosition); // 与初始位置的距离
        this.distanceToPlayer = Vector3.Distance(playerUnit.transform.position, this.transform.position); // 与玩家的距离
        if (m_Type == 11)
        {
            if (this.distanceToInitial < 0.5f)
            {
                currentState = MonsterState.Stay;
                switch (this.name)
                {
                    case "AMM100047":
                    case "AMM100048":
                        m_spineAnimationState.AddAnimation(0, string.Format("{0}_Idle01", m_PrefabName), true, 0f);
                        break;
                    case "AMM100059":
                        m_spineAnimationState.AddAnimation(0, string.Format("{0}_Idle_1", m_PrefabName), true, 0f);
                        break;
                }
                is_Normal = false;
            }
        }
        else
        {
            switch ((MonsterType)this.m_AttackType)
            {
                case MonsterType.NoHaveFight:
                case MonsterType.AllDay:
                    {
                        // NoHaveFight and AllDay attack when close. They chase when the player is
                        // within m_PursuitRange of home and outside the area. On arriving home,
                        // ResetRotation(NONE) puts them in Patrol toward a random point.
                        if (distanceToPlayer < attackRange)
                        {
                            currentState = MonsterState.Attack;
                            is_Normal = false;
                            EscapeByType();
                        }
                        else if (Vector3.Distance(playerUnit.transform.position, this.initialPosition) < m_PursuitRange && !GameManager.Instance.PlayerData.IsAtArea())
                        {
                            currentState = MonsterState.Chase;
                            is_Normal = false;
                            EscapeByType();
                        }
                        else if (this.distanceToInitial < 0.5f)
                        {
                            ResetRotation(TurnDiatance.NONE);
                            is_Normal = false;
                        }
                    }
                    break;
                case MonsterType.LateNight:
                    // LateNight monsters stay in Return at night under light until the player is
                    // within LightDis, where only EscapeByType can change the state. Outside
                    // night, ResetRotation(NONE) switches them to Patrol at once, even before they
                    // reach home.
                    if (GameManager.Instance.PlayerData.CurrGameDayState == GameDayState.Night)
                    {
                        if (GameManager.Instance.PlayerData.LightTime > 0)
                        {
                            if (this.distanceToPlayer <= GameManager.Instance.PlayerData.LightDis)
                            {
                                is_Normal = false;
                                EscapeByType();
                            }
                            else
                            {
                                ResetRotation(TurnDiatance.NONE);
                                is_Normal = false;
                            }
                        }
                        else
                        {
                            if (this.distanceToPlayer < attackRange)
                            {
                                currentState = MonsterState.Attack;
                                is_Normal = false;
                                EscapeByType();
                            }
                            else if (Vector3.Distance(playerUnit.transform.position, this.initialPosition) < m_WaringRange)
                            {
                                currentState = MonsterState.Chase;
                                is_Normal = false;
                                EscapeByType();
                            }
                            else if (this.distanceToInitial < 0.5f)
                            {
                                ResetRotation(TurnDiatance.NONE);
                                is_Normal = false;
                            }
                        }

                    }
                    else
                    {
                        ResetRotation(TurnDiatance.NONE);
                        is_Normal = false;
                    }
                    break;
            }
        } 
    }
    /// <summary>
    /// 逃跑
    /// </summary>
    private void EscapeByType()
    {

        // m_EscapeTye decides when fleeing replaces the state just chosen: 0 never, 1 always, 2
        // only by day, 3 only at night. Other values do nothing.
        switch (m_EscapeTye)
        {
            case 0:
                break;
            case 1:
                currentState = MonsterState.Escape;
                is_Normal = false;
                break;
            case 2:
                if (GameManager.Instance.PlayerData.CurrGameDayState == GameDayState.Day)
                {
                    currentState = MonsterState.Escape;
                    is_Normal = false;
                }
                break;
            case 3:
                if (GameManager.Instance.PlayerData.CurrGameDayState == GameDayState.Night)
                {
                    currentState = MonsterState.Escape;
                    is_Normal = false;
                }
                break;
        }
    }


    /// <summary>
    /// Records the hit in manualData under m_nMonsterID, then reacts. AMM100084 of type 11 goes to
    /// Stay; others go to BeAttack within attackRange or to Chase otherwise. Damage is attack minus
    /// m_Defense, with a floor of 1 only when attack is below defense. Attack 12 against 5 removes
    /// 7, attack 3 against 5 removes 1, and attack 5 against 5 removes 0.
    /// </summary>
    public override void TakeDamage(int attack)
    {
        GameManager.Instance.manualData.UpdateValue(m_nMonsterID);
        if (m_Type == 11 && this.name == "AMM100084")
        {
            currentState = MonsterState.Stay;
        }else
        {
            if (Vector3.Distance(this.transform.position, playerUnit.transform.position) < attackRange)
            {
                currentState = MonsterState.BeAttack;
            }
            else
            {
                currentState = MonsterState.Chase;
            }
        }
        
        Hit.gameObject.SetActive(true);
        Hit.Play("Hit");
        is_Normal = false;
        if (this.m_Hp > 0)
        {
            if (attack >= m_Defense)
            {
                this.m_Hp -= (attack - m_Defense);
            }
            else
            {
                this.m_Hp -= 1;
            }
            NoFightTime = 3;
            Canvas.SetActive(true);
            BarBG.SetActive(true);
            MonsterName.gameObject.SetActive(true);
            // The bar shows the remaining fraction: 30 of 120 hp gives 0.25.
            BarAmount.fillAmount = Convert.ToSingle(this.m_Hp) / Convert.ToUInt32(this.m_MaxHp);
            MonsterName.text = m_nMonsterName;
        }

        MonsterDie();
    }

    /// <summary>
    /// Does nothing while m_Hp is above 0. Otherwise it shows the front view, plays the death clip,
    /// hides the health UI, stops the agent, enters Die and rolls drops. TakeDamage, TrapBuffer and
    /// the trap tick in Update all call it.
    /// </summary>
    private void MonsterDie()
    {
        if (this.m_Hp <= 0)
        {
            backObj.gameObject.SetActive(false);
            normalObj.gameObject.SetActive(true);

            if (this.name == "AMM100105")
            {
                SpecialDied();
            }else
            {
                this.m_spineAnimationState.SetAnimation(0, string.Format("{0}_Died", m_PrefabName), false);
            }
            Canvas.SetActive(false);
            BarBG.SetActive(false);
            MonsterName.gameObject.SetActive(false);
            agent.isStopped = true;
            agent.ResetPath();
            agent.path.ClearCorners();
            agent.speed = 0;
            
            currentState = MonsterState.Die;
            // Death ends a trap's poison, whose next tick would die (and drop) again.
            isTrap = false;
            GlobalEvent.DispatchEvent(UIEventType.HiddleMonsterDialogue);
            // Active writes the skeleton alpha; AnimSystem gets it with 1, 0 and 5, and respawn
            // calls Active(1) to restore full alpha.
            AnimSystem.CustomMethodToFloat(Active, 1, 0, 5);
            shadow.gameObject.SetActive(false);

            
            #region 掉落物掉落
            string dropGroupID = "";
            // With several drop types, the first entry equal to the current day state's integer
            // picks the group at the same index of m_DropGroupIdArr. With one entry, "1" drops at
            // any time, and any other value must match the day state.
            if (m_DropTypeArr.Length > 1)
            {
                for (int i = 0; i < m_DropTypeArr.Length; i++)
                {
                    if ((int)GameManager.Instance.PlayerData.CurrGameDayState == int.Parse(m_DropTypeArr[i]))
                    {
                        dropGroupID = m_DropGroupIdArr[i];
                        break;
                    }
                }

            }
            else
            {
                if (m_DropTypeArr[0] == "1" || int.Parse(m_DropTypeArr[0]) == (int)GameManager.Instance.PlayerData.CurrGameDayState)
                {
                    dropGroupID = m_DropGroupIdArr[0];
                }
            }
            // An empty group ID means nothing drops for this time of day.
            if (!string.IsNullOrEmpty(dropGroupID))
            {
                DropTableGenerate dropTable = DataGenerateManager<DropTableGenerate>.GetData(dropGroupID);
                for (int i = 0; i < dropTable.m_DropItem.Length; i++)
                {
                    // Random.Range(0, 10000) returns 0 to 9999, so m_DropPro is a chance out of
                    // 10000, and 9999 or more always drops. Each row is rolled separately.
                    if (UnityEngine.Random.Range(0, 10000) <= dropTable.m_DropPro[i])
                    {
                        ItemTableGenerate itemTable = DataGenerateManager<ItemTableGenerate>.GetData(dropTable.m_DropItem[i]);
                        // A carrier item whose carried item the player already owns is skipped.
                        // The tutorial step below still advances on the roll.
                        if (!IsCarrier(itemTable))
                        {
                            int num = 0;
                            if (itemTable.m_UseType== "202")
                            {
                                // m_DropNum holds "min_max", and the +1 makes max inclusive: "2_4"
                                // gives 2, 3 or 4. Use type 202 items are never doubled.
                                num = UnityEngine.Random.Range(int.Parse(dropTable.m_DropNum[i].Split('_')[0]), int.Parse(dropTable.m_DropNum[i].Split('_')[1]) + 1);
                            }
                            else
                            {
                                num = UnityEngine.Random.Range(int.Parse(dropTable.m_DropNum[i].Split('_')[0]), int.Parse(dropTable.m_DropNum[i].Split('_')[1]) + 1);
                                if (UnityEngine.Random.Range(0, 100) < doubleProbaility)
                                {
                                    num *= 2;
                                }
                            }
                            Debug.Log(num + " " + doubleProbaility);
                            GameManager.Instance.CreateItem(dropTable.m_DropItem[i], GetItemPos(2), num);
                        }
                        // Before the tutorial is finished, a successful roll during guide step
                        // Task00602 or Task00605 moves the guide to its next entry.
                        if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
                        {
                            FGuideData gData = GameManager.Instance.GuideData.Task;
                            if (gData != null && ((gData.CurGuideID == "Task00602" || gData.CurGuideID == "Task00605")))
                            {
                                
                                ListGuildGenerate listGuildGenerate = DataGenerateManager<ListGuildGenerate>.GetData(gData.NextGuideID);
                                gData.CurGuideID = listGuildGenerate.m_key;
                                gData.NextGuideID = listGuildGenerate.m_NextID;
                                GameManager.Instance.GuideData.SetNewGuideData(gData);
                            }
                        }
                        
                    }
                }
            }
            #endregion
            #region 圣诞节掉落
            if (GameManager.Instance.isChristmas)
            {
                // The note of constant Con0042 is split on ";" into a chance out of 10000 and a
                // "min-max" range. Here max gets no +1, so "1-3" gives 1 or 2. The count is drawn
                // even when the roll fails.
                string[] num = DataGenerateManager<ConstTableGenerate>.GetData("Con0042").m_Note.Split(';');
                bool isHavePro = UnityEngine.Random.Range(0, 10000) <= int.Parse(num[0]);
                int Num = UnityEngine.Random.Range(int.Parse(num[1].Split('-')[0]), int.Parse(num[1].Split('-')[1]));
                if (isHavePro)
                {
                    GameManager.Instance.CreateItem("Amg101014", GetItemPos(2), Num);
                }
            }

            #endregion
            // This monster ID is also hidden and parented under mantisParent. The object is
            // deactivated at once, so Update's Die case never runs for it.
            if (this.m_nMonsterID =="AMM109104")
            {
                Canvas.SetActive(false);
                BarBG.SetActive(false);
                MonsterName.gameObject.SetActive(false);
                this.gameObject.SetActive(false);
                this.gameObject.transform.parent = GameManager.Instance.mantisParent.transform;
            }
            
        }
    }
    /// <summary>
    /// 判断道具是否是载体
    /// </summary>
    /// <param name="itemTable"></param>
    /// <returns></returns>
    private bool IsCarrier(ItemTableGenerate itemTable)
    {
        // Only use type 202 items count. The result is true only when the item named by m_UseNum
        // is in the warehouse or the backpack; any other use type gives false.
        bool isCarrier = false;
        if (itemTable.m_UseType == "202")
        {
            if (GameManager.Instance.WarehouseData.GetItemNum(itemTable.m_UseNum) > 0||GameManager.Instance.BackpackData.GetItemCount(itemTable.m_UseNum)>0)
            {
                isCarrier = true;
            }
        }
        return isCarrier;
    }
    /// <summary>
    /// Returns a point on the ground plane (y 0) within a square of half-size value around the
    /// monster. GetItemPos(2) at (5, 1, 5) gives x and z each between 3 and 7.
    /// </summary>
    public Vector3 GetItemPos(float value)
    {
        Vector3 pos = new Vector3(this.transform.position.x + UnityEngine.Random.Range(-value, value), 0, this.transform.position.z + UnityEngine.Random.Range(-value, value));
        return pos;
    }

    /// <summary>
    /// Picks a point near the player at a distance between LightDis and LightDis + 1. The angle is
    /// drawn within 30 degrees either side of the signed angle from the x axis to the
    /// player-to-monster direction. Retreat uses this point to fall back to the edge of the light.
    /// </summary>
    private Vector3 GetRangePos()
    {
        // Example: monster at (4, 0, 0), player at the origin, LightDis 3. The base angle is 0,
        // the drawn angle lies between -30 and 30, and the point lies 3 to 4 units from the player
        // on the monster's side.
        Vector3 pos;
        Vector2 dir;
        dir.x = this.transform.position.x - playerUnit.transform.position.x;
        dir.y = this.transform.position.z - playerUnit.transform.position.z;
        float angle = Vector2.SignedAngle(Vector2.right, dir);
        angle = UnityEngine.Random.Range(angle - 30, angle + 30);
        float length = UnityEngine.Random.Range(GameManager.Instance.PlayerData.LightDis, GameManager.Instance.PlayerData.LightDis + 1);
        pos.y = 0;
        pos.x = length * Mathf.Cos(angle * Mathf.Deg2Rad);
        pos.z = length * Mathf.Sin(angle * Mathf.Deg2Rad);
        pos.x += playerUnit.transform.position.x;
        pos.z += playerUnit.transform.position.z;
        return pos;
    }


    /// <summary>
    /// Each O2range object defines a square centered on it, with half-size 5 times its x scale,
    /// used for both x and z; scale 2 at the origin covers -10 to 10. Returns true at the first
    /// square containing pos, and false when no object has the tag.
    /// </summary>
    private bool IsAtO2Range(Vector3 pos)
    {
        bool isHvae = false;
        foreach (var item in GameObject.FindGameObjectsWithTag("O2range"))
        {
            float leftx = item.transform.position.x - 5* item.transform.localScale.x;
            float rightX = item.transform.position.x + 5* item.transform.localScale.x;
            float upy = item.transform.position.z - 5* item.transform.localScale.x;
            float downy = item.transform.position.z + 5* item.transform.localScale.x;

            if (pos.x >= leftx && pos.x <= rightX && pos.z >= upy && pos.z <= downy)
            {
                isHvae = true;
                break;
            }
        }
        return isHvae;
    }
    /// <summary>
    /// Writes the front skeleton's alpha; 1 is fully opaque and 0 is invisible.
    /// </summary>
    private void Active(float value)
    {
        this.SkeletonAnimation.skeleton.A = value;
    }

    /// <summary>
    /// Loads the buff row before branching, so the trap tick uses the newest buff. "Buff10011"
    /// starts the trap and restarts its interval. bufftime is only refilled after it has run out,
    /// so a repeat hit while active does not extend the effect. Any other buff ID deals its first
    /// effect parameter once, ignoring defense, and lets MonsterDie check for death.
    /// </summary>
    public void TrapBuffer(string buffid)
    {
        buffTable = DataGenerateManager<BuffTableGenerate>.GetData(buffid);
        if (buffid == "Buff10011")
        {
            this.isTrap = true;
            if (bufftime<=0)
            {
                this.bufftime = buffTable.m_PersistTime;
            }
          
            this.intervalTime = buffTable.m_DeltaTime;
        }else
        {
            //造成伤害
            this.m_Hp -= buffTable.m_effectParam1[0];
            MonsterDie();
        }
    }

    /// <summary>
    /// Has the same effect as HiddleObj.
    /// </summary>
    public void MonsterChange()
    {
        HiddleObj();
    }

    /// <summary>
    /// Acts only when the Monster pool has this transform spawned. The this != null test also
    /// covers a destroyed Unity object. It turns off the agent and this component, then despawns
    /// the monster into the pool.
    /// </summary>
    public void HiddleObj()
    {
        if (monsterPool != null && this!=null && monsterPool.IsSpawned(this.transform))
        {
            activeTime = 0.5f;
            agent.enabled = false;
            this.enabled = false;
            monsterPool.Despawn(transform);
        }
    }

    /// <summary>
    /// Does nothing for a dead monster. The name colour reflects hits to kill, ceil(m_MaxHp / (ATK
    /// - m_Defense)): no damage gives red, 2 or fewer white, 5 or fewer green, more red. With ATK
    /// 30 and defense 10, 100 hp needs 5 hits (green) and 40 hp needs 2 (white). The health bar
    /// stays hidden.
    /// </summary>
    public void ShowName()
    {
        if (currentState == MonsterState.Die)
        {
            return;
        }
        PlayerData playData = GameManager.Instance.PlayerData;
        if (playData.ATK- m_Defense<=0)
        {
            MonsterName.color = Color.red;
        } else if (Mathf.CeilToInt(m_MaxHp / (playData.ATK - m_Defense))<=2)
        {
            MonsterName.color = Color.white;
        }
        else if (Mathf.CeilToInt(m_MaxHp / (playData.ATK - m_Defense)) <= 5)
        {
            MonsterName.color = Color.green;
        }
        else if (playData.ATK - m_Defense <= 0)
        {
            MonsterName.color = Color.red;
        }
        else
        {
            MonsterName.color = Color.red;
        }
        Canvas.gameObject.SetActive(true);
        MonsterName.gameObject.SetActive(true);
        MonsterName.text = m_nMonsterName;
        BarBG.SetActive(false);
    }


    /// <summary>
    /// Hides the name and bar; the next hit or attack shows them again.
    /// </summary>
    public void HideName()
    {
        Canvas.gameObject.SetActive(false);
        MonsterName.gameObject.SetActive(false);
        BarBG.SetActive(false);
    }

    /// <summary>
    /// Runs on first activation and on each pool respawn. It clears the state guard and turns the
    /// agent off, so Update waits 0.5 seconds before re-enabling it and resetting the home point.
    /// It also subscribes to the two buff events, which OnDisable removes in matching pairs.
    /// </summary>
    void OnEnable()
    {
        is_Normal = false;
        agent = GetComponent<NavMeshAgent>();
        agent.enabled = false;
        activeTime = 0.5f;
        GlobalEvent.AddEvent(BuffType.MonsterRange, RefreshMonsterRange);
        GlobalEvent.AddEvent(BuffType.MonsterDropRate, RefreshMonsterDropRate);
    }

    /// <summary>
    /// Turns the agent off and hides the dialog so a pooled or hidden monster leaves no bubble
    /// behind; it also removes the listeners added in OnEnable.
    /// </summary>
    void OnDisable()
    {
        is_Normal = false;
        agent.enabled = false;
        GlobalEvent.DispatchEvent(UIEventType.HiddleMonsterDialogue);
        GlobalEvent.RemoveEvent(BuffType.MonsterRange, RefreshMonsterRange);
        GlobalEvent.RemoveEvent(BuffType.MonsterDropRate, RefreshMonsterDropRate);

    }
    /// <summary>
    /// 享惜音乐BUFF移动怪物 使怪物追击范围变少
    /// </summary>
    /// <param name="args"></param>
    private void RefreshMonsterRange(params object[] args)
    {
        // args[1] is a percent p. "1" divides the range by (1 - p) and "-1" multiplies by it. With
        // p 20, a range of 10 becomes 8 on "-1" and returns to 10 on "1".
        if(args.Length != 0)
        {
            if (args[0].ToString() == "1")
            {
               this.m_PursuitRange  /= (1-(Convert.ToInt32(args[1]) / 100.0f));
            }
            else if (args[0].ToString() == "-1")
            {
                this.m_PursuitRange *= (1 - (Convert.ToInt32(args[1]) / 100.0f));
            }
            Debug.Log("追击范围 "+m_PursuitRange);
        }
    }

    /// <summary>
    /// Replaces the double-drop percent with args[0]; an empty argument list leaves it unchanged.
    /// </summary>
    private void RefreshMonsterDropRate(object[] args)
    {
        if (args.Length != 0)
        {
            this.doubleProbaility = Convert.ToInt32(args[0]);
            Debug.Log("双倍掉落概率 " + doubleProbaility);
        }
    }


    /// <summary>
    /// Hides the dialog when the monster is destroyed, as happens when the Die case destroys one
    /// whose home lies in an O2range area.
    /// </summary>
    private void OnDestroy()
    {
        GlobalEvent.DispatchEvent(UIEventType.HiddleMonsterDialogue);
    }
}
