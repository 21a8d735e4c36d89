/*
 * Drives one fight-scene monster as a small state machine run from Update. Chase walks a
 * NavMeshAgent toward the object tagged Player; Attack and BeAttack hold position and deal damage
 * on a timer; Die hides the health bar UI. Two Spine skeletons, a front one flipped left or right
 * and a back one, are swapped by TrunDir to face the player, and is_Normal and is_Hit make the
 * walk and attack loops start once per state entry rather than every frame. ChaseRadiusCheck and
 * AttackCheck move between Chase and Attack by distance, while TakeDamage, called from outside,
 * forces BeAttack and on death ends the fight as a win and destroys the monster. Start must run
 * before Update or TakeDamage, since it fills the agent and skeleton references they use.
 */
using Spine.Unity;
using Spine;
using UnityEngine;
using UnityEngine.AI;

public class FightMonster : Actor
{
    /// <summary>
    /// Distance in world units under which Chase switches to Attack; AttackCheck returns to Chase
    /// only above it, so at exactly this distance the current state is kept.
    /// </summary>
    public float attackRange = 2; // 攻击范围
    private GameObject playerUnit;
    private SkeletonAnimation SkeletonAnimation = null;
    private SkeletonAnimation m_BackskeletonAnimation = null;
    private Spine.AnimationState m_spineAnimationState;
    private Spine.AnimationState m_BackspineAnimationState;

    private float distanceToPlayer; // 与玩家的距离
    private Vector3 target;//目的地

    private NavMeshAgent agent;

    /// <summary>
    /// Frame counter read by the gate in Update; it only ever grows.
    /// </summary>
    private int curUpdate = 0;//Update计数
    /// <summary>
    /// Set once the walk loop has been started in Chase; cleared on entering Attack or while the
    /// player is dead, so the next Chase starts it again.
    /// </summary>
    private bool is_Normal = false;
    /// <summary>
    /// Same role as is_Normal for the attack loop; AttackCheck clears it when leaving BeAttack, so
    /// the attack loop replaces the pose TakeDamage set.
    /// </summary>
    private bool is_Hit = false;

    private GameObject toggle;

    public GameObject BarBG;
    public GameObject Canvas;
    public UnityEngine.UI.Text MonsterName;
    public UnityEngine.UI.Image BarAmount;
    public GameObject normalObj;
    public GameObject backObj;
    public void Start()
    {
        // Child skeletons are found by this object's own name and that name with _Back;
        // Transform.Find returns null when a child is missing, so .gameObject then throws and the
        // rest of Start is skipped.
        normalObj = transform.Find(name).gameObject;
        backObj = transform.Find(string.Format("{0}_Back",name)).gameObject;
        agent = GetComponent<NavMeshAgent>();
        agent.enabled = true;
        agent.speed = m_MoveSpeed;
        // Starting in Chase makes the monster pursue the player from its first processed frame.
        currentState = MonsterState.Chase;

        toggle = Utils.FindRecursively(transform, "Toggle").gameObject;
        SkeletonAnimation = normalObj.GetComponent<SkeletonAnimation>();
        m_spineAnimationState = SkeletonAnimation.state;

        m_BackskeletonAnimation = backObj.GetComponent<SkeletonAnimation>();
        m_BackspineAnimationState = m_BackskeletonAnimation.state;
    }
    /// <summary>
    /// Shows the back skeleton when the offset's z is at least 0.7. Otherwise it shows the front
    /// one, with ScaleX 1 when x is negative and -1 when x is zero or positive; e.g. (0.3, 0, 2)
    /// faces back, (-4, 0, 0.5) gives ScaleX 1, and (0, 0, 0.5) gives ScaleX -1.
    /// </summary>
    private void TrunDir(Vector3 dir)
    {
        if (dir.x >= -0.7f || dir.x <= 0.7f)
        {
            if (dir.z >= 0.7f)
            {
                normalObj.SetActive(false);
                backObj.SetActive(true);
                return;
            }
        }
        if (dir.x <= -0.7f)
        {
            if (dir.z >= -0.7f || dir.z <= 0.7f)
            {
                normalObj.SetActive(true);
                backObj.SetActive(false);

                SkeletonAnimation.skeleton.ScaleX = 1;
                return;
            }
        }
        if (dir.x >= 0.7f)
        {
            if (dir.z >= -0.7f || dir.z <= 0.7f)
            {
                normalObj.SetActive(true);
                backObj.SetActive(false);

                SkeletonAnimation.skeleton.ScaleX = -1;
                return;
            }
        }
        if (dir.x < 0)
        {
            normalObj.SetActive(true);
            backObj.SetActive(false);

            SkeletonAnimation.skeleton.ScaleX = 1;
            return;
        }
        normalObj.SetActive(true);
        backObj.SetActive(false);

        SkeletonAnimation.skeleton.ScaleX = -1;
    }
    protected void Update()
    {

        // Resets the tilt every frame, so the sprite keeps a fixed 45 degree view whatever
        // rotation the agent or other code applied.
        transform.localEulerAngles = new Vector3(45, 0, 0);

        curUpdate++;

        // This is integer division: while Begin is false, frames with curUpdate 1 to 4 give 0 and
        // run on, and from the fifth frame the method returns here until Begin turns true.
        if (!GameManager.Instance.Begin && curUpdate / 5 != 0)
            return;

        // Looked up again on each processed frame; with no Player-tagged object this is null and
        // the later playerUnit.transform reads throw.
        playerUnit = GameObject.FindGameObjectWithTag("Player");
        switch (currentState)
        {
            case MonsterState.Chase:
                IsOutFight();

                BarBG.SetActive(true);
                Canvas.SetActive(true);
                MonsterName.gameObject.SetActive(true);
                // The walk loop is picked by whichever skeleton TrunDir left active, and it is not
                // switched when the facing changes until is_Normal is cleared.
                if (!is_Normal)
                {
                    if (normalObj.activeSelf)
                    {
                        m_spineAnimationState.SetAnimation(0, string.Format("{0}_Walk", m_PrefabName), true);
                    }
                    else
                    {
                        m_BackspineAnimationState.SetAnimation(0, string.Format("{0}_Back_Walk", m_PrefabName), true);
                    }
                    is_Normal = true;
                }



                //状态切换
                target = playerUnit.transform.position;
                // Each processed Chase frame starts another Wait; each reads the target field only
                // when it resumes after the delay, so it steers to the latest player position.
                StartCoroutine("Wait");

                // Facing uses the raw offset, not a normalized direction, so the 0.7 thresholds in
                // TrunDir compare against world-unit distances.
                TrunDir(target - transform.position);
                ChaseRadiusCheck();
                break;

            case MonsterState.Attack:
            case MonsterState.BeAttack:

                BarBG.SetActive(true);
                Canvas.SetActive(true);
                MonsterName.gameObject.SetActive(true);
                if (!is_Hit)
                {
                    if (normalObj.activeSelf)
                    {
                        m_spineAnimationState.SetAnimation(0, string.Format("{0}_Attack", m_PrefabName), true);
                    }
                    else
                    {
                        m_BackspineAnimationState.SetAnimation(0, string.Format("{0}_Back_Attack", m_PrefabName), true);
                    }
                    is_Hit = true;
                }

                    // m_AtkSpeed serves as a countdown: with m_MaxAtkSpeed 1.5 it drops by each
                    // frame's time and is refilled to 1.5 on reaching 0, giving one hit every 1.5
                    // seconds.
                    m_AtkSpeed -= Time.deltaTime;
                if (m_AtkSpeed <= 0)
                {
                    m_AtkSpeed = m_MaxAtkSpeed;
                    // A countdown that ends in BeAttack refills without damage; AttackCheck just
                    // below turns BeAttack into Attack, so hitting resumes on the next cycle.
                    if (currentState == MonsterState.Attack)
                    {
                        playerUnit.GetComponent<Player>().TakeDamage(m_Attack);
                    }
                }
                AttackCheck();

                // Stopping the agent and clearing its path keeps the monster in place while it
                // attacks; movement resumes only through Wait once Chase runs again.
                agent.isStopped = true;
                agent.ResetPath();
                agent.path.ClearCorners();

                TrunDir(playerUnit.transform.position - transform.position);

                break;

            case MonsterState.Die:
                BarBG.SetActive(false);
                Canvas.SetActive(false);
                MonsterName.gameObject.SetActive(false);
                break;

            case MonsterState.Return:


                break;
        }
    }

    public System.Collections.IEnumerator Wait()
    {
        yield return GameManager.Instance.delay;
        
        agent.isStopped = false;
        agent.SetDestination(target);
        StopCoroutine("Wait");

    }
 

    /// <summary>
    /// NoFightTime counts down by frame time; once it is below zero, the bar, canvas and name are
    /// hidden.
    /// </summary>
    void IsOutFight()
    {
        NoFightTime -= Time.deltaTime;

        if (NoFightTime < 0)
        {
            BarBG.SetActive(false);
            Canvas.SetActive(false);
            MonsterName.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// While the player is dead it leaves the state unchanged but releases the agent and clears
    /// both animation flags; otherwise it switches to Attack once closer than attackRange.
    /// </summary>
    void ChaseRadiusCheck()
    {
        if (!GameManager.Instance.PlayerData.IsAlive)
        {
            agent.isStopped = false;
            is_Hit = false;
            is_Normal = false;
            return;
        }
        distanceToPlayer = Vector3.Distance(playerUnit.transform.position, transform.position);

        if (distanceToPlayer < attackRange)
        {
            currentState = MonsterState.Attack;
            is_Normal = false;
        }
    }

    void AttackCheck()
    {
        if (!GameManager.Instance.PlayerData.IsAlive)
        {
            agent.isStopped = false;
            is_Hit = false;
            is_Normal = false;
            return;
           
        }
        distanceToPlayer = Vector3.Distance(playerUnit.transform.position, transform.position);


        if (currentState == MonsterState.BeAttack)
        {
            currentState = MonsterState.Attack;
            is_Hit = false;
        }
        // Beyond m_PursuitRange neither branch applies and the monster stays in Attack in place;
        // with attackRange 2 and pursuit range 10, distance 5 returns to Chase and 12 does not.
        if (distanceToPlayer > attackRange && distanceToPlayer < m_PursuitRange)
        {
            currentState = MonsterState.Chase;
          is_Hit = false;

        }
        
    }

    /// <summary>
    /// HP is reduced only while positive and may end below zero; 5 HP hit for 8 leaves -3, which
    /// takes the death branch. A surviving hit shows an idle pose picked by type and name, and it
    /// refills the attack countdown, which delays the monster's next hit.
    /// </summary>
    public override void TakeDamage(int attack)
    {
        currentState = MonsterState.BeAttack;
        if (m_Hp > 0)
        {
            m_Hp -= attack;
        }

        if (m_Hp>0)
        {
            // Animations below are set only on the front skeleton, so it is shown and the back one
            // hidden first.
            normalObj.SetActive(true);
            backObj.SetActive(false);
            // For type 11 only the listed names get a pose; any other type-11 name keeps its
            // current animation.
            if (m_Type == 11)
            {
                switch (name)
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
                if (name == "AMM100105")
                {
                    m_spineAnimationState.SetAnimation(0, string.Format("{0}_Idle1", m_PrefabName), true);
                }
                else
                {
                    m_spineAnimationState.SetAnimation(0, string.Format("{0}_Idle", m_PrefabName), true);
                }
            }
            m_AtkSpeed = m_MaxAtkSpeed;
        }
        else
        {
            backObj.gameObject.SetActive(false);
            normalObj.gameObject.SetActive(true);
            if (name == "AMM100105")
            {
                SpecialDied();
            }
            else
            {
                m_spineAnimationState.SetAnimation(0, string.Format("{0}_Died", m_PrefabName), false);
            }

            // Killing this monster ends the whole fight as a win and opens FightWindow; Destroy
            // takes effect after the current frame, and OnDisable then hides the bar UI.
            currentState = MonsterState.Die;
            GameManager.Instance.FightData.isOver = true;
            GameManager.Instance.FightData.isWin = true;
            UIManager.OpenUIWindow<FightWindow>();
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// Picks the special monster's death animation by m_LandID; a land ID not listed here plays no
    /// death animation.
    /// </summary>
    void SpecialDied()
    {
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
    /// Unity calls OnDisable also when the object is destroyed, so the bar, canvas and name are
    /// hidden after death too.
    /// </summary>
    private void OnDisable()
    {
        BarBG.SetActive(false);
        Canvas.SetActive(false);
        MonsterName.gameObject.SetActive(false); ;
    }
}
