using System.Collections;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using Spine.Unity.Modules.AttachmentTools;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;

/// <summary>
/// The player character. Moves on the NavMesh by joystick, keys or the arrow buttons, fights and
/// gathers what is within reach, rides the carrier, carries the food buff and the timed buffs, and
/// shows its Spine body dressed in the worn armour and weapon.
/// </summary>
public class Player : MonoBehaviour
{
    /// <summary>
    /// What the body is doing; PlayerStatus says whether the player is riding or dead.
    /// </summary>
    private enum PlayerAction
    {
        Idle,
        Move,
        Attack,
        Collect,
        Syncope,
    }

    #region 组件
    [HideInInspector]
    public NavMeshAgent navMeshAgent;
    /// <summary>
    /// Node above the head where guide dialogues and tips are anchored.
    /// </summary>
    [HideInInspector]
    public GameObject TipsObj;
    /// <summary>
    /// The player's own light, on while the light is switched on or a light buff is active.
    /// </summary>
    [HideInInspector]
    public Light OwnLight;
    /// <summary>
    /// Engine loop played while riding; its volume follows the music setting.
    /// </summary>
    [HideInInspector]
    public AudioSource carAudioSource;
    /// <summary>
    /// Land tile the player last entered.
    /// </summary>
    [HideInInspector]
    public Land PlayerLand;

    private GameObject normalObj;
    private SkeletonAnimation skeletonAnimation;
    private Spine.AnimationState m_spineAnimationState;
    private string curAnimName;
    #endregion

    #region 状态
    [HideInInspector]
    public PlayerStatusType PlayerStatus = PlayerStatusType.Normal;
    private PlayerAction action = PlayerAction.Idle;
    /// <summary>
    /// Whether keys and the arrow buttons move the player; the guide turns it off while it waits
    /// for a given control.
    /// </summary>
    [HideInInspector]
    public bool isKeyCodeActive = true;
    /// <summary>
    /// Set while the player is moving by keys or arrow buttons.
    /// </summary>
    [HideInInspector]
    public bool isKeyCodeMove;
    /// <summary>
    /// Set back by the mail window when it closes.
    /// </summary>
    [HideInInspector]
    public bool isOpenEmail = true;
    /// <summary>
    /// Set while a gather or pickup is under way; cleared when the backpack is full.
    /// </summary>
    [HideInInspector]
    public bool IsPickup;
    /// <summary>
    /// Whether the carrier menu is open; a tap on the carrier toggles it and its buttons clear it.
    /// </summary>
    [HideInInspector]
    public bool IsClickCarrier;
    private bool isCarrierMenuShown;
    /// <summary>
    /// A walk to a set destination (the airship, the carrier) rather than by input.
    /// </summary>
    private bool isAutoMove;
    private bool isCarrierTravel;
    /// <summary>
    /// Seconds the worn weapon and armour have been worn since they last lost durability.
    /// </summary>
    private float weaponWearTime;
    private float armourWearTime;
    private Actor fightTarget;
    private CollectionItem collectTarget;
    private ItemInfo pickupTarget;
    #endregion

    #region 增益
    /// <summary>
    /// Timed buffs from items and traps; MainUiWindow ticks them.
    /// </summary>
    [HideInInspector]
    public List<buff> buffList = new List<buff>();
    /// <summary>
    /// The food buff, or null. Effect 0 is its stat effect (ticked by MainUiWindow); the others are
    /// the special effects 10 to 14 read through Utils.GetCurBuffIndexByType.
    /// </summary>
    [HideInInspector]
    public buff curBuff;
    #endregion

    /// <summary>
    /// Armour resource path → whether the upper arm, lower arm, head, foot and leg wear the armour's
    /// art; the body always does. Other paths leave the body as it is.
    /// </summary>
    private static readonly Dictionary<string, string> armourParts = new Dictionary<string, string>
    {
        { "1", "11000" },
        { "2", "11001" },
        { "3", "11111" },
        { "4", "00000" },
        { "5", "00100" },
        { "6", "11100" },
        { "7", "10000" },
        { "8", "10000" },
        { "9", "00100" },
        { "10", "11011" },
        { "11", "11101" },
    };
    private static readonly string[][] partSlots =
    {
        new[] { "shou 1a-1", "shoubi 1-2", "shoubi 2-2" },
        new[] { "shoubi 2-1", "shoubi 1-1" },
        new[] { "tou" },
        new[] { "tui 1-2", "tui 2-2" },
        new[] { "tui 1-1", "tui 2-1" },
    };

    private void Awake()
    {
        normalObj = transform.Find("Player").gameObject;
        skeletonAnimation = normalObj.GetComponent<SkeletonAnimation>();
        m_spineAnimationState = skeletonAnimation.state;
        navMeshAgent = GetComponent<NavMeshAgent>();
        carAudioSource = GetComponent<AudioSource>();
        TipsObj = transform.Find("Tips").gameObject;
        OwnLight = transform.Find("Point Light").GetComponent<Light>();
        GlobalEvent.AddEvent(UIEventType.RefreshBuff, RefreshBuff);
    }

    private void Start()
    {
        navMeshAgent.enabled = true;
        SetNavMeshSpeed();
        // The body is tilted toward the camera; the root keeps the agent's rotation.
        normalObj.transform.localEulerAngles = new Vector3(45, 0, 0);
        // The skin must exist before RefreshWeapon writes the armour clones into it.
        skeletonAnimation.Skeleton.SetSkin("default");
        RefreshWeapon();
        OwnLight.gameObject.SetActive(GameManager.Instance.PlayerData.IsOpenLight);
        RestoreCarrier();
        if (GameManager.Instance.PlayerData.HP <= 0)
        {
            PlayerDie();
        }
        else if (PlayerStatus != PlayerStatusType.Ride)
        {
            PlayIdleAnim();
        }
    }

    private void OnDestroy()
    {
        GlobalEvent.RemoveEvent(UIEventType.RefreshBuff, RefreshBuff);
    }

    private void Update()
    {
        PlayerData playerData = GameManager.Instance.PlayerData;
        if (playerData == null)
        {
            return;
        }
        // Death from any cause (fight, hunger, oxygen, trap) is seen here.
        if (PlayerStatus != PlayerStatusType.Die && playerData.HP <= 0)
        {
            PlayerDie();
        }
        RefreshCarrierMenu();
        MarkTap();
        if (PlayerStatus == PlayerStatusType.Die || action == PlayerAction.Syncope)
        {
            return;
        }
        Wear(playerData.CurWeaponItem, ref weaponWearTime, UIEventType.RefreshATK);
        Wear(playerData.CurEquipItem, ref armourWearTime, UIEventType.RefreshDEF);
        // The guide's food step ends once the player reaches the mushroom it pointed at.
        if (IsGuideStep("Task00301") && System.Array.Exists(Object.FindObjectsOfType<CollectionItem>(), item => item.Info.UUID == "1" && InReach(item.transform)))
        {
            NextGuideStep();
        }

        bool byKeys;
        Vector3 dir = GetMoveDir(out byKeys);
        if (dir != Vector3.zero)
        {
            Move(dir, byKeys);
        }
        else if (isKeyCodeMove)
        {
            // Keys released; a released joystick calls PlayerIdle itself.
            PlayerIdle();
        }
        else if (isAutoMove)
        {
            TurnDir(navMeshAgent.desiredVelocity);
            if (!navMeshAgent.hasPath || navMeshAgent.remainingDistance < 0.2f)
            {
                // Arrived; boarding the carrier is done by its trigger on contact.
                isAutoMove = false;
                action = PlayerAction.Idle;
                PlayIdleAnim();
            }
        }
    }

    /// <summary>
    /// Sets PlayerLand when the player walks onto a land tile; an oxygen station's range raises
    /// the count of ranges the player stands in.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        Land land = other.GetComponent<Land>();
        if (land != null)
        {
            PlayerLand = land;
        }
        if (other.transform.CompareTag("O2range"))
        {
            GameManager.Instance.PlayerData.InO2Range++;
        }
    }

    /// <summary>
    /// Leaving an oxygen station's range lowers the count again.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (other.transform.CompareTag("O2range"))
        {
            GameManager.Instance.PlayerData.InO2Range--;
        }
    }

    /// <summary>
    /// Worn gear loses persistenceReduce durability every persistenceTime seconds (EquipTable
    /// DurDecay) until it is worn out at 0.
    /// </summary>
    private void Wear(GoodItem item, ref float wearTime, UIEventType refresh)
    {
        if (string.IsNullOrEmpty(item.goodsId) || item.persistence <= 0)
        {
            return;
        }
        wearTime += Time.deltaTime;
        if (wearTime >= item.persistenceTime)
        {
            wearTime -= item.persistenceTime;
            item.persistence = Mathf.Max(0, item.persistence - item.persistenceReduce);
            GlobalEvent.DispatchEvent(refresh);
        }
    }

    #region 移动
    /// <summary>
    /// Direction on the ground from the dragged joystick, else from W/A/S/D or the arrow buttons
    /// while isKeyCodeActive.
    /// </summary>
    private Vector3 GetMoveDir(out bool byKeys)
    {
        byKeys = false;
        ETCJoystick joystick = GameManager.Instance.Joystick;
        if (joystick != null && joystick.isOnDrag)
        {
            Vector2 thumb = joystick.thumb.anchoredPosition;
            if (thumb != Vector2.zero)
            {
                return new Vector3(thumb.x, 0, thumb.y).normalized;
            }
        }
        if (!isKeyCodeActive)
        {
            return Vector3.zero;
        }
        Vector3 dir = Vector3.zero;
        if (Input.GetKey(KeyCode.W) || GameManager.Instance.isUpBtn)
        {
            dir.z += 1;
        }
        if (Input.GetKey(KeyCode.S) || GameManager.Instance.isDownBtn)
        {
            dir.z -= 1;
        }
        if (Input.GetKey(KeyCode.A) || GameManager.Instance.isLeftBtn)
        {
            dir.x -= 1;
        }
        if (Input.GetKey(KeyCode.D) || GameManager.Instance.isRightBtn)
        {
            dir.x += 1;
        }
        byKeys = dir != Vector3.zero;
        return dir.normalized;
    }

    /// <summary>
    /// One frame of walking: the agent is sent a short way ahead, so it stops soon after the input
    /// does. Any fight or gather is dropped.
    /// </summary>
    private void Move(Vector3 dir, bool byKeys)
    {
        if (!navMeshAgent.isOnNavMesh)
        {
            return;
        }
        if (action == PlayerAction.Attack || action == PlayerAction.Collect)
        {
            StopActions();
        }
        isAutoMove = false;
        isKeyCodeMove = byKeys;
        action = PlayerAction.Move;
        navMeshAgent.isStopped = false;
        navMeshAgent.SetDestination(transform.position + dir);
        TurnDir(dir);
        if (IsRiding())
        {
            Carrier carrier = GameManager.Instance.carrierObj;
            carrier.CarrierChangeDir(GetCarrierDir(dir));
            if (!isCarrierTravel)
            {
                carrier.CarrierTravel();
                isCarrierTravel = true;
            }
        }
        else
        {
            // Walking cancels a walk toward the carrier.
            PlayerStatus = PlayerStatusType.Normal;
            PlayAnim(WalkAnimName(), true);
        }
    }

    /// <summary>
    /// Sends the player walking to a point, e.g. the airship or the carrier.
    /// </summary>
    private void AutoMoveTo(Vector3 target)
    {
        StopActions();
        if (!navMeshAgent.isOnNavMesh)
        {
            return;
        }
        isAutoMove = true;
        action = PlayerAction.Move;
        navMeshAgent.isStopped = false;
        navMeshAgent.SetDestination(target);
        TurnDir(target - transform.position);
        PlayAnim(WalkAnimName(), true);
    }

    /// <summary>
    /// Walks to the airship (guide steps that send the player back to it).
    /// </summary>
    public void MoveFeiChuan()
    {
        if (GameManager.Instance.m_AirShipObj == null || PlayerStatus == PlayerStatusType.Die)
        {
            return;
        }
        AutoMoveTo(GameManager.Instance.m_AirShipObj.transform.position);
    }

    /// <summary>
    /// Agent speed: the table move speed, raised while riding by the carrier's speed bonus in
    /// percent (20 makes 5 into 6).
    /// </summary>
    public void SetNavMeshSpeed()
    {
        float speed = GameManager.Instance.PlayerData.MoveSpeed;
        CarrierData carrierData = GameManager.Instance.carrierData;
        if (carrierData.isRide && !string.IsNullOrEmpty(carrierData.CurCarrier))
        {
            speed *= 1 + DataGenerateManager<VehicleTableGenerate>.GetData(carrierData.CurCarrier).m_speedAdd / 100f;
        }
        navMeshAgent.speed = speed;
    }

    /// <summary>
    /// Keeps the current position as the map position that is saved and returned to.
    /// </summary>
    public void SetPos()
    {
        GameManager.Instance.PlayerData.MapPos = transform.position;
    }

    /// <summary>
    /// Faces the body left or right: ScaleX 1 faces negative x, -1 positive x.
    /// </summary>
    private void TurnDir(Vector3 dir)
    {
        if (dir.x < -0.01f)
        {
            skeletonAnimation.skeleton.ScaleX = 1;
        }
        else if (dir.x > 0.01f)
        {
            skeletonAnimation.skeleton.ScaleX = -1;
        }
    }
    #endregion

    #region 状态切换
    /// <summary>
    /// Stops whatever the player is doing and stands still. A dead player stays dead, and a rider
    /// stays on the carrier.
    /// </summary>
    public void PlayerIdle()
    {
        StopActions();
        Stand();
    }

    /// <summary>
    /// The standing part of PlayerIdle; a finished fight or gather ends here.
    /// </summary>
    private void Stand()
    {
        isKeyCodeMove = false;
        isAutoMove = false;
        if (navMeshAgent.isOnNavMesh)
        {
            navMeshAgent.ResetPath();
        }
        if (PlayerStatus == PlayerStatusType.Die)
        {
            return;
        }
        action = PlayerAction.Idle;
        if (IsRiding())
        {
            if (isCarrierTravel)
            {
                GameManager.Instance.carrierObj.CarrierIdle();
                isCarrierTravel = false;
            }
        }
        else
        {
            PlayerStatus = PlayerStatusType.Normal;
        }
        PlayIdleAnim();
    }

    /// <summary>
    /// Attacks the nearest living monster within reach, and keeps striking it, a blow every
    /// ATKSpeed seconds, while it stays alive and within reach.
    /// </summary>
    public void PlayerAttack()
    {
        if (!CanAct())
        {
            return;
        }
        StopActions();
        fightTarget = FindFightTarget();
        if (fightTarget == null)
        {
            return;
        }
        // A targeted monster shows its name, coloured by the hits it takes to kill.
        if (fightTarget is Monster)
        {
            ((Monster)fightTarget).ShowName();
        }
        StartCoroutine("AutoFight");
    }

    private IEnumerator AutoFight()
    {
        action = PlayerAction.Attack;
        navMeshAgent.ResetPath();
        PlayAnim(AttackAnimName(), true);
        while (fightTarget != null && IsFightTarget(fightTarget))
        {
            TurnDir(fightTarget.transform.position - transform.position);
            fightTarget.isPlayerTarget = true;
            // Each blow lands at the end of its swing.
            yield return new WaitForSeconds(GameManager.Instance.PlayerData.ATKSpeed);
            if (fightTarget == null || !IsFightTarget(fightTarget))
            {
                break;
            }
            fightTarget.TakeDamage((int)GameManager.Instance.PlayerData.ATK);
        }
        fightTarget = null;
        Stand();
    }

    /// <summary>
    /// Picks up the nearest dropped item within reach, or else gathers the nearest collection once;
    /// the result lands after one swing (ATKSpeed seconds).
    /// </summary>
    public void PlayerCollect()
    {
        if (!CanAct())
        {
            return;
        }
        StopActions();
        pickupTarget = FindNearest(Object.FindObjectsOfType<ItemInfo>(), item => true);
        if (pickupTarget == null)
        {
            collectTarget = FindNearest(Object.FindObjectsOfType<CollectionItem>(), CanCollect);
            if (collectTarget == null)
            {
                return;
            }
        }
        StartCoroutine("Collect");
    }

    private IEnumerator Collect()
    {
        action = PlayerAction.Collect;
        IsPickup = true;
        navMeshAgent.ResetPath();
        Component target = pickupTarget != null ? (Component)pickupTarget : collectTarget;
        TurnDir(target.transform.position - transform.position);
        PlayAnim(AttackAnimName(), true);
        yield return new WaitForSeconds(GameManager.Instance.PlayerData.ATKSpeed);
        // A full backpack stops the gather on the way (PlayerIdle clears the targets and IsPickup).
        if (pickupTarget != null)
        {
            if (GameManager.Instance.BackpackData.AddItem(pickupTarget.ItemId, pickupTarget.count))
            {
                Destroy(pickupTarget.gameObject);
            }
        }
        else if (collectTarget != null && collectTarget.gameObject.activeInHierarchy)
        {
            collectTarget.SetDataByState();
            // Gathering the guide's collection ends its gather step.
            if (collectTarget != null && collectTarget.Info.UUID == "1" && (IsGuideStep("Task00302") || IsGuideStep("Task00702")))
            {
                NextGuideStep();
            }
        }
        pickupTarget = null;
        collectTarget = null;
        IsPickup = false;
        Stand();
    }

    /// <summary>
    /// Lies unconscious (opening of the guide) until PlayerIdle.
    /// </summary>
    public void PlayerSyncope()
    {
        StopActions();
        isKeyCodeMove = false;
        isAutoMove = false;
        if (navMeshAgent.isOnNavMesh)
        {
            navMeshAgent.ResetPath();
        }
        action = PlayerAction.Syncope;
        PlayAnim("PLAYER_Die", false);
    }

    /// <summary>
    /// Death: the player stops, falls and counts as not alive until PlayerRevive.
    /// </summary>
    private void PlayerDie()
    {
        StopActions();
        isKeyCodeMove = false;
        isAutoMove = false;
        if (navMeshAgent.isOnNavMesh)
        {
            navMeshAgent.ResetPath();
        }
        PlayerStatus = PlayerStatusType.Die;
        action = PlayerAction.Idle;
        GameManager.Instance.PlayerData.IsAlive = false;
        PlayAnim("PLAYER_Die", false);
        // Falling in the arena loses the fight: FightWindow opens on its settlement (FightMonster
        // marks the win the same way).
        FightData fight = GameManager.Instance.FightData;
        if (fight != null && fight.isStartFight && !fight.isOver)
        {
            fight.isOver = true;
            fight.isWin = false;
            UIManager.OpenUIWindow<FightWindow>();
        }
    }

    /// <summary>
    /// Gets up where the player fell; callers refill health first.
    /// </summary>
    public void PlayerRevive()
    {
        StopActions();
        GameManager.Instance.PlayerData.IsAlive = true;
        // A rider who fell is still on the carrier.
        bool onCarrier = GameManager.Instance.carrierData.isRide && GameManager.Instance.carrierObj != null;
        PlayerStatus = onCarrier ? PlayerStatusType.Ride : PlayerStatusType.Normal;
        action = PlayerAction.Idle;
        navMeshAgent.enabled = true;
        SetNavMeshSpeed();
        PlayIdleAnim();
    }

    /// <summary>
    /// Hit by a monster: attack minus defence, at least 1.
    /// </summary>
    public void TakeDamage(int attack)
    {
        if (PlayerStatus == PlayerStatusType.Die)
        {
            return;
        }
        PlayerData playerData = GameManager.Instance.PlayerData;
        float damage = attack - playerData.DEF;
        if (damage < 1)
        {
            damage = 1;
        }
        playerData.HP -= damage;
        // A single argument marks damage and names the cause in case it kills.
        GlobalEvent.DispatchEvent(UIEventType.RefreshHP, DiedCause.DieBattle);
        if (playerData.HP <= 0)
        {
            PlayerDie();
        }
    }

    /// <summary>
    /// A trap's buff (the collectable's first GetItem) takes its effect at once. A lasting one,
    /// e.g. Buff10011 "lose 5 health a second", also joins the timed buffs, whose ticks apply it
    /// and whose end gives that first effect back (RemoveBuff), and is not renewed while active.
    /// </summary>
    public void TrapBuffer(string buffId)
    {
        BuffTableGenerate buffTable = DataGenerateManager<BuffTableGenerate>.GetData(buffId);
        if (buffTable.m_PersistTime > 0)
        {
            if (GameManager.Instance.BackpackData.IsHaveBuff(buffId))
            {
                return;
            }
            buffList.Add(new buff(buffTable));
        }
        // As item buffs: a negative buff lowers the stat, e.g. type 7 takes health with Trap as
        // the cause.
        int value = buffTable.m_IsNative == 0 ? buffTable.m_effectParam1[0] : -buffTable.m_effectParam1[0];
        GameManager.Instance.BackpackData.AddPerproty(buffTable.m_EffectType[0].ToString(), value);
    }

    private bool CanAct()
    {
        return GameManager.Instance.PlayerData.IsAlive && PlayerStatus != PlayerStatusType.Die && action != PlayerAction.Syncope;
    }

    private static bool IsGuideStep(string stepId)
    {
        FGuideData task = GameManager.Instance.GuideData == null ? null : GameManager.Instance.GuideData.Task;
        return task != null && task.CurGuideID == stepId && !GameManager.Instance.ArchiveNameData.GetNoviceGuideValue(GameManager.Instance.ArchiveName);
    }

    /// <summary>
    /// The guide moves on to its next row.
    /// </summary>
    private static void NextGuideStep()
    {
        FGuideData task = GameManager.Instance.GuideData.Task;
        ListGuildGenerate next = DataGenerateManager<ListGuildGenerate>.GetData(task.NextGuideID);
        task.CurGuideID = next.m_key;
        task.NextGuideID = next.m_NextID;
        GameManager.Instance.GuideData.SetNewGuideData(task);
    }

    private void StopActions()
    {
        StopCoroutine("AutoFight");
        StopCoroutine("Collect");
        fightTarget = null;
        collectTarget = null;
        pickupTarget = null;
    }
    #endregion

    #region 目标
    private Actor FindFightTarget()
    {
        return FindNearest(Object.FindObjectsOfType<Actor>(), IsFightTarget);
    }

    private bool IsFightTarget(Actor actor)
    {
        return actor != null && actor.gameObject.activeInHierarchy && actor.currentState != MonsterState.Die && InReach(actor.transform);
    }

    /// <summary>
    /// Gatherable: not a trap, and with gathers left or removable.
    /// </summary>
    private bool CanCollect(CollectionItem item)
    {
        return item.table != null && item.table.m_Type != 6 && (item.Info.GHP > 0 || item.table.m_IsRemove == 1);
    }

    private bool InReach(Transform target)
    {
        return Vector3.Distance(transform.position, target.position) <= GameManager.Instance.PlayerData.AttackDis;
    }

    /// <summary>
    /// The nearest of the candidates within reach that pass the test, or null.
    /// </summary>
    private T FindNearest<T>(T[] candidates, System.Func<T, bool> test) where T : Component
    {
        T nearest = null;
        float best = float.MaxValue;
        foreach (T candidate in candidates)
        {
            if (!InReach(candidate.transform) || !test(candidate))
            {
                continue;
            }
            float distance = Vector3.Distance(transform.position, candidate.transform.position);
            if (distance < best)
            {
                best = distance;
                nearest = candidate;
            }
        }
        return nearest;
    }
    #endregion

    #region 载具
    private bool IsRiding()
    {
        return PlayerStatus == PlayerStatusType.Ride && GameManager.Instance.carrierData.isRide && GameManager.Instance.carrierObj != null;
    }

    /// <summary>
    /// Walks to the carrier to board it; its trigger calls RideCarrier on contact.
    /// </summary>
    public void PlayerRide()
    {
        Carrier carrier = GameManager.Instance.carrierObj;
        if (carrier == null || !CanAct())
        {
            return;
        }
        AutoMoveTo(carrier.transform.position);
        PlayerStatus = PlayerStatusType.Ride;
    }

    /// <summary>
    /// Boards the carrier: it is carried along under the player, and the engine sound starts when
    /// playSound.
    /// </summary>
    public void RideCarrier(bool playSound)
    {
        Carrier carrier = GameManager.Instance.carrierObj;
        if (carrier == null)
        {
            return;
        }
        StopActions();
        isAutoMove = false;
        if (navMeshAgent.isOnNavMesh)
        {
            navMeshAgent.ResetPath();
        }
        PlayerStatus = PlayerStatusType.Ride;
        action = PlayerAction.Idle;
        carrier.transform.SetParent(transform);
        carrier.transform.localPosition = Vector3.zero;
        carrier.CarrierIdle();
        isCarrierTravel = false;
        PlayIdleAnim();
        if (playSound)
        {
            // Music off mutes it, as for the rain loop.
            carAudioSource.volume = PlayerPrefs.HasKey("Music") && PlayerPrefs.GetInt("Music") == 0 ? 0 : 0.6f;
            carAudioSource.Play();
        }
    }

    /// <summary>
    /// Gets off after the carrier was set down; the engine sound stops when stopSound.
    /// </summary>
    public void CancelCarrier(bool stopSound)
    {
        if (PlayerStatus != PlayerStatusType.Die)
        {
            PlayerStatus = PlayerStatusType.Normal;
        }
        if (GameManager.Instance.carrierObj != null)
        {
            GameManager.Instance.carrierObj.CarrierStalling();
        }
        isCarrierTravel = false;
        if (stopSound)
        {
            carAudioSource.Stop();
        }
        PlayerIdle();
    }

    /// <summary>
    /// Rebuilds the carrier kept in the save, and boards it again if the player was riding.
    /// </summary>
    private void RestoreCarrier()
    {
        CarrierData carrierData = GameManager.Instance.carrierData;
        if (string.IsNullOrEmpty(carrierData.CurCarrier) || GameManager.Instance.carrierObj != null)
        {
            return;
        }
        GameManager.Instance.CreateCarrier(DataGenerateManager<VehicleTableGenerate>.GetData(carrierData.CurCarrier).m_Res);
        if (carrierData.isRide)
        {
            RideCarrier(true);
            SetNavMeshSpeed();
        }
    }

    /// <summary>
    /// A tap on the carrier opens or closes its menu; the menu follows IsClickCarrier, which its
    /// buttons clear.
    /// </summary>
    private void RefreshCarrierMenu()
    {
        Carrier carrier = GameManager.Instance.carrierObj;
        if (carrier == null)
        {
            IsClickCarrier = false;
        }
        else if (Input.GetMouseButtonDown(0) && Camera.main != null && !EventSystem.current.IsPointerOverGameObject(0))
        {
            RaycastHit hit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit) && IsPartOf(hit.transform, carrier.transform))
            {
                IsClickCarrier = !IsClickCarrier;
            }
        }
        if (IsClickCarrier != isCarrierMenuShown)
        {
            isCarrierMenuShown = IsClickCarrier;
            GlobalEvent.DispatchEvent(IsClickCarrier ? UIEventType.ShowCarrier : UIEventType.HideCarrier);
        }
    }

    /// <summary>
    /// A tap on the world, off the UI, is marked by the scene's ClickCursor where it landed.
    /// </summary>
    private void MarkTap()
    {
        RaycastHit hit;
        if (ClickCursor.Instance != null && Input.GetMouseButtonDown(0) && Camera.main != null && !EventSystem.current.IsPointerOverGameObject(0)
            && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
        {
            ClickCursor.Instance.UpClickCursorPos(hit.point);
        }
    }

    private bool IsPartOf(Transform child, Transform root)
    {
        for (Transform t = child; t != null; t = t.parent)
        {
            if (t == root)
            {
                return true;
            }
        }
        return false;
    }

    private CarrierDirType GetCarrierDir(Vector3 dir)
    {
        if (Mathf.Abs(dir.z) > Mathf.Abs(dir.x))
        {
            return dir.z > 0 ? CarrierDirType.Back : CarrierDirType.Positive;
        }
        return dir.x < 0 ? CarrierDirType.Left : CarrierDirType.Right;
    }
    #endregion

    #region 增益
    /// <summary>
    /// RefreshBuff with a buff key starts that food buff in place of the current one; with 0 the
    /// food buff ends.
    /// </summary>
    private void RefreshBuff(params object[] args)
    {
        if (args.Length == 0)
        {
            return;
        }
        if (curBuff != null)
        {
            SetBuffEffects(curBuff, false);
            curBuff = null;
        }
        string buffId = args[0] as string;
        if (!string.IsNullOrEmpty(buffId))
        {
            curBuff = new buff(DataGenerateManager<BuffTableGenerate>.GetData(buffId));
            SetBuffEffects(curBuff, true);
        }
    }

    /// <summary>
    /// Starts or ends the special effects of a food buff: 10 shrinks the monsters' pursuit range,
    /// 11 lights the player, 12 and 13 double gathered and dropped items by a chance. Effect 14
    /// (cooking time) is read when cooking.
    /// </summary>
    private void SetBuffEffects(buff foodBuff, bool isOn)
    {
        for (int i = 1; i < foodBuff.perprotyType.Length && i < foodBuff.effectParam.Length; i++)
        {
            int param = foodBuff.effectParam[i];
            switch (foodBuff.perprotyType[i])
            {
                case 10:
                    // -1 applies the reduction to live monsters, 1 undoes it.
                    GlobalEvent.DispatchEvent(BuffType.MonsterRange, isOn ? -1 : 1, param);
                    break;
                case 11:
                    OwnLight.gameObject.SetActive(isOn || GameManager.Instance.PlayerData.IsOpenLight);
                    break;
                case 12:
                    GlobalEvent.DispatchEvent(BuffType.CollectDropRate, isOn ? param : 0);
                    break;
                case 13:
                    GlobalEvent.DispatchEvent(BuffType.MonsterDropRate, isOn ? param : 0);
                    break;
            }
        }
    }
    #endregion

    #region 外观
    private void PlayAnim(string animName, bool loop)
    {
        if (loop && animName == curAnimName)
        {
            return;
        }
        curAnimName = animName;
        m_spineAnimationState.TimeScale = 1;
        m_spineAnimationState.SetAnimation(0, animName, loop);
    }

    /// <summary>
    /// A weapon other than equip type 11 is a firearm, with its own stance, walk and shot.
    /// </summary>
    private bool HasFirearm()
    {
        string weaponId = GameManager.Instance.PlayerData.CurWeaponItem.goodsId;
        return weaponId != null && DataGenerateManager<EquipTableGenerate>.GetData(weaponId.Split('_')[0]).m_EquipType != 11;
    }

    private void PlayIdleAnim()
    {
        // PLAYER_Idle1 to PLAYER_Idle5 are picked at random.
        PlayAnim(HasFirearm() ? "PLAYER_Combat Idle" : "PLAYER_Idle" + Random.Range(1, 6), true);
    }

    private string WalkAnimName()
    {
        return HasFirearm() ? "PLAYER_Walk_q1" : "PLAYER_Walk";
    }

    private string AttackAnimName()
    {
        return HasFirearm() ? "PLAYER_Shoot" : "PLAYER_Attack";
    }

    /// <summary>
    /// Dresses the body in the worn armour and weapon, then replays the current activity with the
    /// matching clips.
    /// </summary>
    public void RefreshWeapon(object[] args = null)
    {
        PlayerData playerData = GameManager.Instance.PlayerData;
        string equipId = playerData.CurEquipItem.goodsId == null ? null : playerData.CurEquipItem.goodsId.Split('_')[0];
        string weaponId = playerData.CurWeaponItem.goodsId == null ? null : playerData.CurWeaponItem.goodsId.Split('_')[0];
        EquipTableGenerate equipTable = equipId == null ? null : DataGenerateManager<EquipTableGenerate>.GetData(equipId);
        EquipTableGenerate weaponTable = weaponId == null ? null : DataGenerateManager<EquipTableGenerate>.GetData(weaponId);

        // Armour parts use sprites named after the armour id plus the slot, e.g. "Amg302001tou".
        string parts;
        if (equipTable == null)
        {
            DressBody("00000", false, null);
        }
        else if (armourParts.TryGetValue(equipTable.m_ResourcePath, out parts))
        {
            DressBody(parts, true, equipId);
        }

        // Hands: bare or armoured when unarmed; with a weapon, type 11 holds it in "shou 2a-2" and
        // firearms in "shou 1-1", and the unused hands show the blank sprite.
        if (weaponTable == null)
        {
            bool armourHand = equipTable != null && equipId != "Amg302014" && equipId != "Amg302022" && equipId != "Amg302009";
            SwapSlot("shou 2a-1", armourHand ? equipId + "shou 2a-1" : "shou 2a-1");
            SwapSlot("shou 2a-2", "Share_BG1");
            SwapSlot("shou 1-1", "Share_BG1");
        }
        else
        {
            SwapSlot("shou 2a-1", "Share_BG1");
            if (weaponTable.m_EquipType == 11)
            {
                SwapSlot("shou 2a-2", ColdWeaponSprite(weaponTable, equipTable, equipId));
                SwapSlot("shou 1-1", "Share_BG1");
            }
            else
            {
                SwapSlot("shou 2a-2", "Share_BG1");
                SwapSlot("shou 1-1", weaponTable.m_ResourcePath);
            }
        }

        curAnimName = null;
        switch (action)
        {
            case PlayerAction.Move:
                PlayAnim(WalkAnimName(), true);
                break;
            case PlayerAction.Attack:
            case PlayerAction.Collect:
                PlayAnim(AttackAnimName(), true);
                break;
            case PlayerAction.Syncope:
                break;
            default:
                if (PlayerStatus != PlayerStatusType.Die)
                {
                    PlayIdleAnim();
                }
                break;
        }
    }

    /// <summary>
    /// Sprite of a type 11 weapon in hand: its own art with no armour or armour paths 4, 5, 9, 14,
    /// 22; otherwise the armour's combined art, " 2" for Amg301001 and " 1" for the rest.
    /// </summary>
    private string ColdWeaponSprite(EquipTableGenerate weaponTable, EquipTableGenerate equipTable, string equipId)
    {
        if (equipTable == null)
        {
            return weaponTable.m_ResourcePath;
        }
        switch (equipTable.m_ResourcePath)
        {
            case "4":
            case "5":
            case "9":
            case "14":
            case "22":
                return weaponTable.m_ResourcePath;
        }
        return equipId + (weaponTable.m_key == "Amg301001" ? " 2" : " 1");
    }

    /// <summary>
    /// Dresses upper arm, lower arm, head, foot and leg after the flags in parts, and the body.
    /// </summary>
    private void DressBody(string parts, bool hasArmour, string equipId)
    {
        for (int i = 0; i < partSlots.Length; i++)
        {
            bool armoured = hasArmour && parts[i] == '1';
            foreach (string slotName in partSlots[i])
            {
                SwapSlot(slotName, armoured ? equipId + slotName : slotName);
            }
        }
        SwapSlot("qugan", hasArmour ? equipId + "qugan" : "qugan");
    }

    /// <summary>
    /// Shows the sprite of that name in a slot, through a clone of the slot's attachment put into
    /// the skin under the same name.
    /// </summary>
    private void SwapSlot(string slotName, string spriteName)
    {
        Slot slot = skeletonAnimation.skeleton.FindSlot(slotName);
        if (slot == null || slot.Attachment == null)
        {
            return;
        }
        Attachment originalAttachment = slot.Attachment;
        Sprite sprite = ResourceManager.Load<Sprite>(spriteName);
        Attachment newAttachment = originalAttachment.GetRemappedClone(sprite, skeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial);
        SkinUtilities.SetAttachment(skeletonAnimation.skeleton.Skin, slot.Data.Index, originalAttachment.Name, newAttachment);
        skeletonAnimation.skeleton.SetAttachment(slotName, originalAttachment.Name);
    }
    #endregion
}
