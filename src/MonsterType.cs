/// <summary>
/// When a monster fights, cast from MonsterTable.m_AttackType. Day must equal GameDayState.Day,
/// because Monster compares m_AttackType with the day state. NewMonster is compared with
/// NPCTable.m_NpcType by the guide and names the recruitable native (NPCType.Aboriginal).
/// </summary>
public enum MonsterType
{
    NoHaveFight = 0,
    Day = 1,
    LateNight = 2,
    AllDay = 3,
    NewMonster = 3,
}
