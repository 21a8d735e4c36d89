using UnityEngine;

/// <summary>
/// Base of the creatures the player fights (Monster, FightMonster). Holds the per-monster state;
/// Init fills it from the MonsterTable row named by m_nMonsterID.
/// </summary>
public class Actor : MonoBehaviour
{
    #region 身份
    [HideInInspector]
    public long UUID;
    /// <summary>
    /// MonsterTable key; must be set before Init.
    /// </summary>
    [HideInInspector]
    public string m_nMonsterID;
    /// <summary>
    /// Display name in the current language.
    /// </summary>
    [HideInInspector]
    public string m_nMonsterName;
    /// <summary>
    /// Prefab name, also the prefix of every Spine animation name, e.g. "{0}_Idle".
    /// </summary>
    [HideInInspector]
    public string m_PrefabName;
    /// <summary>
    /// Land the monster belongs to; picks the clips of the land-dependent monster.
    /// </summary>
    [HideInInspector]
    public string m_LandID;
    [HideInInspector]
    public int m_Type;
    [HideInInspector]
    public MonsterState currentState;
    #endregion

    #region 属性
    [HideInInspector]
    public int m_Hp;
    [HideInInspector]
    public int m_MaxHp;
    [HideInInspector]
    public int m_Attack;
    [HideInInspector]
    public int m_Defense;
    /// <summary>
    /// Seconds left before the next strike; refilled from m_MaxAtkSpeed.
    /// </summary>
    [HideInInspector]
    public float m_AtkSpeed;
    [HideInInspector]
    public float m_MaxAtkSpeed;
    [HideInInspector]
    public float m_MoveSpeed;
    [HideInInspector]
    public float m_WaringRange;
    [HideInInspector]
    public float m_PursuitRange;
    [HideInInspector]
    public float m_WarderRange;
    /// <summary>
    /// When the monster attacks, cast to MonsterType.
    /// </summary>
    [HideInInspector]
    public int m_AttackType;
    /// <summary>
    /// 0 never flees, 1 always, 2 by day, 3 at night.
    /// </summary>
    [HideInInspector]
    public int m_EscapeTye;
    /// <summary>
    /// A safe-area monster is not pushed back by buildings.
    /// </summary>
    [HideInInspector]
    public bool m_IsSafeArea;
    #endregion

    #region 掉落与刷新
    /// <summary>
    /// Parallel to m_DropGroupIdArr: the day state each drop group applies to ("1" = always when
    /// single).
    /// </summary>
    [HideInInspector]
    public string[] m_DropTypeArr;
    [HideInInspector]
    public string[] m_DropGroupIdArr;
    /// <summary>
    /// Seconds left before a dead monster respawns; reset from m_NorMalRefreshTime.
    /// </summary>
    [HideInInspector]
    public float m_RefreshTime;
    [HideInInspector]
    public float m_NorMalRefreshTime;
    #endregion

    #region 战斗状态
    /// <summary>
    /// DialogTable keys of the lines shown while fighting and on death.
    /// </summary>
    [HideInInspector]
    public string atkDialog;
    [HideInInspector]
    public string dieDialog;
    [HideInInspector]
    public bool isDie;
    /// <summary>
    /// Set while the player is fighting this monster; its name and health bar are then shown.
    /// </summary>
    [HideInInspector]
    public bool isPlayerTarget;
    /// <summary>
    /// Seconds left before the monster counts as out of the fight.
    /// </summary>
    [HideInInspector]
    public float NoFightTime;
    #endregion

    /// <summary>
    /// Copies the MonsterTable row of m_nMonsterID and resets the fight state, so a pooled monster
    /// starts afresh at full health.
    /// </summary>
    public void Init()
    {
        MonsterTableGenerate table = DataGenerateManager<MonsterTableGenerate>.GetData(m_nMonsterID);
        m_nMonsterName = GameManager.Instance.GetLanguageByString(table.m_TId);
        m_PrefabName = table.m_PrefabName;
        m_Type = table.m_Type;
        m_MaxHp = table.m_HP;
        m_Hp = table.m_HP;
        m_Attack = table.m_ATK;
        m_Defense = table.m_DEF;
        m_MaxAtkSpeed = table.m_ATKSpeed;
        m_AtkSpeed = table.m_ATKSpeed;
        m_MoveSpeed = table.m_MoveSpeed;
        m_WaringRange = table.m_waringRange;
        m_PursuitRange = table.m_PursuitRange;
        m_WarderRange = table.m_WanderRange;
        m_AttackType = table.m_AttackType;
        m_EscapeTye = table.m_EscapeType;
        // The table stores the flag as 0/1.
        m_IsSafeArea = table.m_IsSafeArea != 0;
        m_DropTypeArr = table.m_DropType;
        m_DropGroupIdArr = table.m_DropGroupId;
        m_NorMalRefreshTime = table.m_RefreshTime;
        m_RefreshTime = table.m_RefreshTime;
        atkDialog = table.m_AttackDialogue;
        dieDialog = table.m_DeadDialogue;

        isDie = false;
        isPlayerTarget = false;
        NoFightTime = 0;
    }

    /// <summary>
    /// A hit of the given attack: attack minus defence, at least 1, never below zero health.
    /// Monster and FightMonster apply hits their own way.
    /// </summary>
    public virtual void TakeDamage(int attack)
    {
        int damage = attack > m_Defense ? attack - m_Defense : 1;
        m_Hp = m_Hp > damage ? m_Hp - damage : 0;
    }
}
