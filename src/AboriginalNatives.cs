/*
 * Drives a wandering native or visiting NPC that walks on a NavMesh, shows either a front or a
 * back Spine skeleton depending on its heading, periodically drops items, and in the end walks off
 * and is destroyed. Start wires up the two skeletons and the toggle, then EnableAngnt runs one
 * second later to enable the agent, load the NPC table row when key is set, and start the
 * RefreshState coroutine. RefreshState counts down the wander and drop timers on each GameManager
 * delay tick. Update handles arrival, pausing, wandering again, the leave-and-destroy sequence,
 * clicks and facing every frame. The shared fields target, istarget, isReadyDestory and isDestory
 * carry state between these two loops.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using Spine;

public class AboriginalNatives : MonoBehaviour
{
    /// <summary>
    /// Front skeleton. TrunDir flips its ScaleX and Active sets its alpha; the back skeleton is
    /// never flipped or faded.
    /// </summary>
    private SkeletonAnimation SkeletonAnimation;
    private Spine.AnimationState m_spineAnimationState;
    private SkeletonAnimation m_BackskeletonAnimation;
    private Spine.AnimationState m_BackspineAnimationState;
    /// <summary>
    /// Null until EnableAngnt runs one second after Start, which is why Stand and Update check it.
    /// </summary>
    private NavMeshAgent agent;
    /// <summary>
    /// Spawn position, recorded only on the keyed path of EnableAngnt; ResetPosition walks back
    /// here when leaving.
    /// </summary>
    private Vector3 InitPosition;
    private bool IsRecruit;
    /// <summary>
    /// Current NavMesh destination. Update also measures the distance to it to decide arrival.
    /// </summary>
    Vector3 target;
    /// <summary>
    /// Id from IdGenerater. It also becomes the GameObject name and pairs CreateNativeToggle with
    /// DestoryNativeToggle.
    /// </summary>
    private long UUID;
    public GameObject NativeToggle;

    /// <summary>
    /// Table row key. When it is empty, EnableAngnt skips the table and npcTable stays null, which
    /// every table-based branch checks for.
    /// </summary>
    public string key;
    public NPCTableGenerate npcTable;

    /// <summary>
    /// Number of RefreshState ticks until the next drop, seeded from the table's m_DropCD.
    /// </summary>
    private int m_DropCD;

    /// <summary>
    /// Number of ticks before SetStateByType sends the NPC away; it is only counted down while a
    /// guide flag is set.
    /// </summary>
    private int wanderTime;
    /// <summary>
    /// One-shot wander trigger, set to 1 only on the unkeyed path, so the first tick reaches 0 and
    /// calls RandomPosition. Keyed NPCs start at 0, drop to -1 on the first tick and never hit 0
    /// again.
    /// </summary>
    private int radomTime;

    /// <summary>
    /// Set by SetStateByType once the NPC should leave; Update, ResetPosition and RandomPosition
    /// all read it.
    /// </summary>
    public bool isReadyDestory;

    /// <summary>
    /// Set by Update when the leave sequence starts, so its ResetPosition call and the DesObj
    /// invoke run only once.
    /// </summary>
    private bool isDestory=false;

    public GameObject normalObj;
    private GameObject backObj;
    private void Start()
    {
        // Camp NPCs choose between two fixed pairs of child skeletons by object name. Other NPCs
        // expect children named after the GameObject and "<name>_Back". This lookup must run
        // before EnableAngnt renames the object to its UUID.
        if (gameObject.CompareTag("CampNPC"))
        {
            if (name == "Camp-natives")
            {
                normalObj = transform.Find("ANP100030").gameObject;
                backObj = transform.Find("ANP100030_Back").gameObject;
            }
            else
            {
                normalObj = transform.Find("ANP100031").gameObject;
                backObj = transform.Find("ANP100031_Back").gameObject;
            }
        }
        else
        {
            normalObj = transform.Find(name).gameObject;
            backObj = transform.Find(string.Format("{0}_Back", name)).gameObject;
        }
        SkeletonAnimation = normalObj.GetComponent<SkeletonAnimation>();
        m_spineAnimationState = SkeletonAnimation.state;
        m_BackskeletonAnimation = backObj.GetComponent<SkeletonAnimation>();
        m_BackspineAnimationState = m_BackskeletonAnimation.state;

        // Its position later anchors the dialogue bubble in Update.
        NativeToggle = Utils.FindRecursively(transform, "toggle").gameObject;
        // Gives the front skeleton full alpha and shows it alone; DesObj fades it out later.
        Active(1);
        normalObj.SetActive(true);
        backObj.SetActive(false);
        Invoke("EnableAngnt", 1);
    }

    /// <summary>
    /// Enables the agent at speed 1, then branches on key. A keyed NPC loads its table row, seeds
    /// the wander and drop countdowns, records its spawn position, takes a fresh UUID as its name
    /// and starts its type-specific behaviour. An unkeyed NPC picks a building target and caches
    /// its MeshRenderer, which Update uses to skip work while the NPC is off screen. Both paths
    /// start RefreshState last, so the countdowns exist before the first tick.
    /// </summary>
    public void EnableAngnt()
    {
        agent = gameObject.GetComponent<NavMeshAgent>();
        agent.enabled = true;
        agent.speed = 1;

        if (!string.IsNullOrEmpty(key))
        {
            npcTable = DataGenerateManager<NPCTableGenerate>.GetData(key);
            wanderTime = npcTable.m_WanderTime;
            m_DropCD = npcTable.m_DropCD;

            InitPosition = transform.position;
            UUID = IdGenerater.GenerateId();
            name = UUID.ToString();
            agent.isStopped = false;
            GetAnimaByType();
        }
        else
        {
            radomTime = 1;
            GetTargrt();
  
            meshRenender = GetComponent<MeshRenderer>();
        }

        StartCoroutine(RefreshState());
    }

    /// <summary>
    /// Shopkeepers and preachers start walking and count as a received guest in PlayerData.
    /// Aboriginals walk to an O2range object and ask the UI for their toggle. Any other type gets
    /// no initial movement here.
    /// </summary>
    private void GetAnimaByType()
    {
        switch ((NPCType)npcTable.m_NpcType)
        {
            case NPCType.Shopkeeper:
            case NPCType.Preachers:
                RandomPosition();
                GameManager.Instance.PlayerData.ReceiveGuest += 1;
                break;
            case NPCType.Aboriginal:
                TowardsO2();
                InitToggle();
                
                break;
        }

    }

    /// <summary>
    /// Pairs with the DestoryNativeToggle dispatch in DesObj through the same UUID.
    /// </summary>
    public void InitToggle()
    {
        GlobalEvent.DispatchEvent(UIEventType.CreateNativeToggle, UUID,(NPCType)npcTable.m_NpcType);
    }

    /// <summary>
    /// Picks a random object tagged O2range as the destination; with none in the scene, nothing
    /// changes. The walk is started on whichever skeleton is shown, and TrunDir may swap the two on
    /// the next frame.
    /// </summary>
    void TowardsO2()
    {
        GameObject[] objs = GameObject.FindGameObjectsWithTag("O2range");
        if (objs.Length != 0)
        {
            // The int overload of Random.Range excludes its upper bound, so three objects give
            // index 0, 1 or 2.
            GameObject obj = objs[Random.Range(0, objs.Length)];

            if (normalObj.activeSelf)
            {
                m_spineAnimationState.SetAnimation(0, string.Format("{0}_Walk", normalObj.name), true);
            }
            else
            {
                // Key ANP100028 plays the ANP100025 back walk animation instead of one named after
                // its own back object.
                if (npcTable != null && npcTable.m_key == "ANP100028")
                {
                    m_BackspineAnimationState.SetAnimation(0, "ANP100025_Back_Walk", true);
                }
                else
                {
                    m_BackspineAnimationState.SetAnimation(0, string.Format("{0}_Walk", backObj.name), true);
                }
            }

            target = obj.transform.position;
            agent.SetDestination(target);
            TrunDir((target - transform.position).normalized);
        }
    }

    /// <summary>
    /// Halts in place by showing the front skeleton idling. Once the agent exists, it also stops it
    /// and clears its path, so a later isStopped = false alone does not move it.
    /// </summary>
    public void Stand()
    {
        normalObj.gameObject.SetActive(true);
        backObj.SetActive(false);
        m_spineAnimationState.SetAnimation(0, string.Format("{0}_Idle", normalObj.name), true);
        if (agent != null)
        {
            agent.isStopped = true;
            agent.ResetPath();
        }

    }

    /// <summary>
    /// Chooses the next wander destination and walks there. Shopkeepers and preachers go to one of
    /// two fixed points on their first call (isJustLand) or while leaving. Everything else asks
    /// BuildData for a building position.
    /// </summary>
    public void RandomPosition()
    {

        agent.isStopped = false;

      
        if (npcTable != null && (npcTable.m_NpcType == (int)NPCType.Shopkeeper || npcTable.m_NpcType == (int)NPCType.Preachers) && (isJustLand || isReadyDestory))
        {
            GetNPCTarget();
            isJustLand = false;
        }
        else
        {
            GetTargrt();
        }

        agent.SetDestination(target);
        TrunDir((target - transform.position).normalized);
        if (normalObj.activeSelf)
        {
            // AddAnimation with delay 0 queues the walk loop after the current track entry, so a
            // running idle or skill animation is not cut off.
            m_spineAnimationState.AddAnimation(0, string.Format("{0}_Walk", normalObj.name), true,0);
        }
        else
        {
            if (npcTable != null && npcTable.m_key == "ANP100028")
            {
                m_BackspineAnimationState.AddAnimation(0, "ANP100025_Back_Walk", true,0);
            }
            else
            {
                m_BackspineAnimationState.AddAnimation(0, string.Format("{0}_Walk", backObj.name), true,0);
            }
        }

    }

    void GetNPCTarget()
    {
        // Random.Range(0, 2) yields 0 or 1, so each point has equal odds.
        Vector3[] pos = new Vector3[2] { new Vector3(-19.199f, 0.0f, 11.578f), new Vector3(-16.941f, 0.0f, 11.578f) };
        target = pos[Random.Range(0, 2)];
    }

    /// <summary>
    /// When GetBuildPos returns null, target keeps its previous value, which is Vector3.zero before
    /// anything has been set.
    /// </summary>
    void GetTargrt()
    {
        FBuildData buildAlog = GameManager.Instance.BuildData.GetBuildPos();

        if (buildAlog != null)
        {
            Vector3 pos = buildAlog.Pos;
            target =  pos;
           
        }
    }

    /// <summary>
    /// Picks the exit destination. A shopkeeper or preacher that is leaving, but whose leave
    /// sequence has not started, goes to a fixed point; everything else returns to InitPosition.
    /// Example: SetStateByType sets isReadyDestory while isDestory is still false, so a shopkeeper
    /// heads to a fixed point. On arrival, Update sets isDestory first, so the second call sends it
    /// to InitPosition.
    /// </summary>
    public void ResetPosition()
    {
        agent.isStopped = false;
        if(npcTable!=null)
        {
            if (npcTable.m_NpcType!=(int)NPCType.Aboriginal&&isReadyDestory&&!isDestory)
            {
                GetNPCTarget();
            }
            else
            {
                target = InitPosition;
            }
        }
        else
        {
            target = InitPosition;
        }

       
        TrunDir((target - transform.position).normalized);
        agent.SetDestination(target);

        // Walk is set on both skeletons because TrunDir decides which one is visible.
        m_spineAnimationState.SetAnimation(0, string.Format("{0}_Walk", normalObj.name), true);
        
        if(npcTable!=null&& npcTable.m_key== "ANP100028")
        {
            m_BackspineAnimationState.SetAnimation(0, "ANP100025_Back_Walk", true);
        }
        else
        {
            m_BackspineAnimationState.SetAnimation(0, string.Format("{0}_Walk", backObj.name), true);
        }
 
    }

    /// <summary>
    /// Chooses the front or back skeleton from a heading and mirrors only the front one. Traced
    /// through the branches: (0.2, 0, 0.9) shows the back skeleton; (-0.8, 0, 0.3) shows the front
    /// with ScaleX 1; (0.8, 0, 0.3) shows the front with ScaleX -1. A zero vector falls through to
    /// the last branch and gets ScaleX -1.
    /// </summary>
    void TrunDir(Vector3 dir)
    {
      
        if ((dir.x >= -0.6f || dir.x <= 0.6f) && dir.z >= 0.6f)
        {
            normalObj.SetActive(false);
            backObj.SetActive(true);
        }      
        else if (dir.x <= -0.6f && (dir.z >= -0.6f || dir.z <= 0.6f))
        {
            normalObj.SetActive(true);
            backObj.SetActive(false);
            SkeletonAnimation.skeleton.ScaleX = 1;
        }
        else if (dir.x >= 0.6f && (dir.z >= -0.6f || dir.z <= 0.6f))
        {
            normalObj.SetActive(true);
            backObj.SetActive(false);
            SkeletonAnimation.skeleton.ScaleX = -1;
        }
        else if (dir.x < 0)
        {
            normalObj.SetActive(true);
            backObj.SetActive(false);
            SkeletonAnimation.skeleton.ScaleX = 1;
        }
        else
        {
            normalObj.SetActive(true);
            backObj.SetActive(false);
            SkeletonAnimation.skeleton.ScaleX = -1;
        }
    }

    /// <summary>
    /// Tick loop paced by GameManager.Instance.delay that runs while the object is active. Each
    /// tick it fires the one-shot wander, counts down wanderTime, drains the shared NPCTime and
    /// handles drops.
    /// </summary>
    IEnumerator RefreshState()
    {
        while (gameObject.activeSelf)
        {
            yield return GameManager.Instance.delay;
            if (!isReadyDestory|| !isDestory)
            {
                radomTime--;
                if (radomTime == 0)
                {
                    agent.isStopped = false;
                    RandomPosition();
                }



                // wanderTime only drains while either guide flag for the current archive is set.
                // Example: with m_WanderTime 3, it reaches 0 on the third such tick and
                // SetStateByType runs.
                if (GameManager.Instance.ArchiveNameData.GetGuideValue(GameManager.Instance.ArchiveName) ||
                    GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
                {
                    wanderTime--;
                }
                if (npcTable != null)
                {
                    if (npcTable.m_NpcType == (int)NPCType.Preachers || npcTable.m_NpcType == (int)NPCType.Shopkeeper)
                    {
                        // Each shopkeeper or preacher decrements PlayerData.NPCTime once per tick,
                        // and it never goes below 0.
                        if (GameManager.Instance.PlayerData.NPCTime > 0)
                        {
                            GameManager.Instance.PlayerData.NPCTime -= 1;
                        }
                    }
                }
                if (wanderTime == 0)
                {
                    SetStateByType();
                }

                if (npcTable != null)
                {
                    // A DropID of "0" means this NPC never drops.
                    if (npcTable.m_DropID != "0")
                    {
                        m_DropCD--;
                        // With both guide flags false, drops happen once m_DropCD falls below 15
                        // and land at the NPC's own x/z. This branch does not reset m_DropCD,
                        // except through the guide step below.
                        if (!GameManager.Instance.ArchiveNameData.GetGuideValue(GameManager.Instance.ArchiveName) &&
                            !GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
                        {
                            if (m_DropCD < 15)
                            {
                                normalObj.SetActive(true);
                                backObj.SetActive(false);

                                if (npcTable.m_key != "ANP100019")
                                {
                                    m_spineAnimationState.SetAnimation(0, string.Format("{0}_Skill", normalObj.name), true);
                                    m_spineAnimationState.AddAnimation(0, string.Format("{0}_Idle", normalObj.name), true,0);
                                }

                                DropTableGenerate table = DataGenerateManager<DropTableGenerate>.GetData(npcTable.m_DropID);
                                // m_DropItem, m_DropPro and m_DropNum are parallel arrays indexed
                                // by i. The roll runs from 0 to 9999 and succeeds when it is not
                                // above m_DropPro[i], so m_DropPro 2500 passes on 2501 of 10000
                                // values.
                                for (int i = 0; i < table.m_DropItem.Length; i++)
                                {
                                    int rander = Random.Range(0, 10000);
                                    if (rander <= table.m_DropPro[i])
                                    {
                                        // m_DropNum holds "min_max". The max gets +1 because the
                                        // int overload excludes it, so "2_5" gives 2 to 5 items.
                                        int _num = Random.Range(int.Parse(table.m_DropNum[i].Split('_')[0]), int.Parse(table.m_DropNum[i].Split('_')[1]) + 1);
                                        GameManager.Instance.CreateItem(table.m_DropItem[i], new Vector3(transform.position.x, 0, transform.position.z), _num);
                                        if (!GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName))
                                        {
                                            //判断触发引导
                                            FGuideData data = GameManager.Instance.GuideData.Task;
                                            // At guide step Task00809, a drop advances the guide
                                            // to its next table entry and sets m_DropCD to 100000,
                                            // which keeps the < 15 test false for roughly that
                                            // many ticks.
                                            if (data != null && data.CurGuideID == "Task00809")
                                            {
                                                m_DropCD = 100000;
                                                ListGuildGenerate next = DataGenerateManager<ListGuildGenerate>.GetData(data.NextGuideID);
                                                data.CurGuideID = next.m_key;
                                                data.NextGuideID = next.m_NextID;
                                                GameManager.Instance.GuideData.SetNewGuideData(data);
                                            }
                                        }
                                    }
                                }

                                // Resets the one-second timer for a work line. Update only shows
                                // the line if isclick was already set by a click.
                                dialogueKey = npcTable.m_WorkDialogue[Random.Range(0, npcTable.m_WorkDialogue.Length)];
                                timer = 1;
                            }
                        }
                        else
                        {
                            // While a guide flag is set, drops wait for m_DropCD to go below 0,
                            // then reset it from the table and land at the fixed point (-5.5, 0,
                            // -3) rather than at the NPC.
                            if (m_DropCD < 0)
                            {
                                normalObj.SetActive(true);
                                backObj.SetActive(false);
                                if (npcTable.m_key != "ANP100019") {
                                    m_spineAnimationState.SetAnimation(0, string.Format("{0}_Skill", normalObj.name), true);
                                    // A leaving NPC goes straight to ResetPosition, whose walk
                                    // animation replaces the skill animation just set.
                                    if (isReadyDestory)
                                    {
                                        ResetPosition();
                                    }
                                    else
                                    {
                                        m_spineAnimationState.AddAnimation(0, string.Format("{0}_Idle", normalObj.name), true, 0);
                                    }
                                }

                                m_DropCD = npcTable.m_DropCD;
                                DropTableGenerate table = DataGenerateManager<DropTableGenerate>.GetData(npcTable.m_DropID);
                                for (int i = 0; i < table.m_DropItem.Length; i++)
                                {
                                    int rander = Random.Range(0, 10000);
                                    if (rander <= table.m_DropPro[i])
                                    {
                                        int _num = Random.Range(int.Parse(table.m_DropNum[i].Split('_')[0]), int.Parse(table.m_DropNum[i].Split('_')[1]) + 1);
                                        GameManager.Instance.CreateItem(table.m_DropItem[i], new Vector3(-5.5f, 0, -3), _num);

                                    }

                                }

                                //做完后随机出一个台词
                                dialogueKey = npcTable.m_WorkDialogue[Random.Range(0, npcTable.m_WorkDialogue.Length)];
                                timer = 1;

                            }
                        }
                    }
                }
            }

        }
        StopCoroutine(RefreshState());
    }
    /// <summary>
    /// Sets the alpha of the front skeleton only; DesObj uses it for the fade-out.
    /// </summary>
    void Active(float value)
    {
        SkeletonAnimation.skeleton.A = value;
    }

    /// <summary>
    /// Starts the leave sequence. Clearing istarget makes Update check arrival again, and
    /// isReadyDestory marks the NPC as leaving. Recruited aboriginals stay. Other aboriginals and
    /// all shopkeepers or preachers clear their PlayerData flags, notify the UI and head to their
    /// exit via ResetPosition. With a null npcTable, only the two flags are set.
    /// </summary>
    public void SetStateByType()
    {
        istarget = false;
        isReadyDestory = true;
        if (npcTable != null)
        {
            switch ((NPCType)npcTable.m_NpcType)
            {
                case NPCType.Aboriginal:
                    if (!IsRecruit)
                    {
                        GameManager.Instance.PlayerData.isHaveNatives = false;
                        GlobalEvent.DispatchEvent(UIEventType.RefreshIsCreateNative);
                        ResetPosition();
                    }
                    break;
                case NPCType.Shopkeeper:
                case NPCType.Preachers:
                    GameManager.Instance.PlayerData.NPCBuffID = "";
                    GameManager.Instance.PlayerData.NPCID = "";
                    GameManager.Instance.PlayerData.NPCTime = 0;
                    GlobalEvent.DispatchEvent(UIEventType.HiddleNativeDialogue);
                    GameManager.Instance.PlayerData.isHaveNatives = false;
                    GlobalEvent.DispatchEvent(UIEventType.RefreshIsCreateNPC);
                    ResetPosition();
                    break;
            }


        }
    }

    /// <summary>
    /// Recruits the native. If population is at or above its maximum, it shows a warning and
    /// returns false. Otherwise it records the front skeleton's name, adds one to Population and
    /// IdlerNumber, grants one Amg101001 special resource, destroys the object at once and returns
    /// true.
    /// </summary>
    public bool DestoryObj()
    {
        if (GameManager.Instance.PlayerData.Population >= GameManager.Instance.PlayerData.MaxPopulation)
        {
            UIManager.OpenUIWindow("WarningWindow", (UI, objs) =>
            {
                var window = UI as WarningWindow;
                if (window) window.Content.text = GameManager.Instance.GetLanguageByString("Warning_10006");
            });
            return false;
        }

        GameManager.Instance.PlayerData.native = normalObj.name;
        GameManager.Instance.PlayerData.Population += 1;
        GameManager.Instance.PlayerData.IdlerNumber += 1;
        GameManager.Instance.SpecialResourceData.AddSpecialResource("Amg101001", 1, 101);
        Destroy(this.gameObject);
        return true;

    }

    /// <summary>
    /// True until the first RandomPosition of a shopkeeper or preacher consumes it, which sends
    /// that first walk to a fixed point.
    /// </summary>
    bool isJustLand = true;
    /// <summary>
    /// Seconds left in the pause after arriving; Update counts it down with Time.deltaTime.
    /// </summary>
    float protolTime;

    /// <summary>
    /// True once Update sees the NPC within 0.7 units of target; arrival is not checked again until
    /// it is cleared.
    /// </summary>
    bool istarget;
   
    /// <summary>
    /// Set only for unkeyed NPCs. It stays null for keyed ones, so the visibility early-out never
    /// applies to them.
    /// </summary>
    private MeshRenderer meshRenender;
    private void Update()
    {
        // Forces the rotation to 45 degrees around x every frame, undoing any turning applied
        // before this line.
        transform.eulerAngles = new Vector3(45, 0, 0);
        // Skips all remaining per-frame work, including clicks and facing, while a cached renderer
        // is off screen.
        if (meshRenender != null && !meshRenender.isVisible) return;

         if (!istarget)
         {
             // On arrival within 0.7 units, the NPC stops, idles on the front skeleton and pauses
             // for 1 or 2 seconds, since the int Random.Range excludes 3.
             if (Vector3.Distance(transform.position, target) < 0.7f)
            {
                istarget = true;
                protolTime = Random.Range(1, 3);
                if (agent != null)
                {
                    agent.isStopped = true;
                
                }
                normalObj.gameObject.SetActive(true);
                backObj.gameObject.SetActive(false);
                m_spineAnimationState.SetAnimation(0, string.Format("{0}_Idle", normalObj.name), true);
            }
         }
         else if (isReadyDestory && isDestory == false)
         {
            // Runs once, after a leaving NPC reaches its first exit target. It marks the sequence
            // as started, walks to the exit via ResetPosition, and sets a 999-second pause so the
            // wander branch cannot fire. DesObj is scheduled five seconds later, whether or not
            // the NPC has arrived.
            isDestory = true;
            ResetPosition();
            protolTime = 999;

            Invoke("DesObj", 5);
         }
         else
         {
             protolTime -= Time.deltaTime;

             if (protolTime <= 0)
             {
                // After the pause, only objects tagged NPC or CampNPC pick a new destination; any
                // other tag stays idle.
                if (gameObject.CompareTag("NPC")|| gameObject.CompareTag("CampNPC"))
                {
                    istarget = false;
        
                    RandomPosition();
                }
                

             }


         }
        // A press is tested against every collider along the ray. Any NPC-tagged hit that is this
        // object or its child opens a one-second wander line.
        if (Input.GetMouseButtonDown(0))
        {
            foreach (var item in RaycastAll())
            {

                if (item.transform.CompareTag("NPC") && item.transform.IsChildOf(transform))
                {
                    isclick = true;
                    timer = 1;

                    //获取对话界面Key
                    if (npcTable != null)
                    {
                        dialogueKey = npcTable.m_WanderDialogue[Random.Range(0, npcTable.m_WanderDialogue.Length)];
                    }
                }
            }

        }
        // While the timer runs, the show event is sent every frame with the toggle's current
        // position, so the bubble follows the NPC. Because isclick stays set, the hide event is
        // sent every frame afterwards. A key of "0" or empty shows nothing.
        if (isclick)
        {
            timer -= Time.deltaTime;
            if (timer > 0)
            {
                if (dialogueKey != "0" && !string.IsNullOrEmpty(dialogueKey))
                {
                    GlobalEvent.DispatchEvent(UIEventType.ShowNativeDialogue, NativeToggle.transform.position, dialogueKey);
                }
            }
            else
            {
                GlobalEvent.DispatchEvent(UIEventType.HiddleNativeDialogue);
            }
        }
        if (agent != null)
        {
            // Facing follows the agent's desired velocity each frame, overriding any front or back
            // choice made earlier in the frame.
            TrunDir(agent.desiredVelocity);
        }

   }

    /// <summary>
    /// Removes the toggle using the same UUID as at creation and destroys the object after three
    /// seconds. During that time, AnimSystem drives Active for the fade.
    /// </summary>
    void DesObj()
    {
        AnimSystem.CustomMethodToFloat(Active, 1, 0, 3, 0, InterpType.Default, false, RepeatType.Once);
        GlobalEvent.DispatchEvent(UIEventType.DestoryNativeToggle, UUID);
        Destroy(gameObject,3);
    }
    private float timer;
    private bool isclick;
    private string dialogueKey;
    /// <summary>
    /// Reads touch 0 when a touch exists, otherwise the mouse position.
    /// </summary>
    private UnityEngine.RaycastHit[] RaycastAll()
    {
        Vector2 vector2 = Input.touchCount > 0 ? Input.GetTouch(0).position : (Vector2)Input.mousePosition;
        Vector3 point = new Vector3(vector2.x, vector2.y, 0.0f);
        Ray ray = UnityEngine.Camera.main.ScreenPointToRay(point);
        // RaycastAll returns every hit on the ray, not only the nearest, so a collider in front
        // does not hide the NPC from the click test.
        return Physics.RaycastAll(ray);
    }

    private UnityEngine.RaycastHit Raycast()
    {
        Vector2 vector2 = Input.GetTouch(0).position;
        Vector3 point = new Vector3(vector2.x, vector2.y, 0.0f);
        Ray ray = UnityEngine.Camera.main.ScreenPointToRay(point);
        RaycastHit hitInfo;
        Physics.Raycast(ray, out hitInfo);
        return hitInfo;
    }

    bool isOnUI;
    private bool CheckUiObject()
    {
        isOnUI = false;
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || (Input.touchCount > 0 && (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began)))
        {
            if (Input.touchCount > 0)
            {
                if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                { isOnUI = true; }
            }
            else { isOnUI = false; }
        }
        UnityEngine.RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
        if (hit.collider != null)
        {
            if (hit.collider.gameObject.tag == "Build")
            {
                isOnUI = true;
            }
        }
        return isOnUI;
    }
}
