/// <summary>
/// Monster behaviour states.
/// </summary>
public enum MonsterState
{
    Stay,
    Retreat,
    Patrol,
    Escape,
    Chase,
    Attack,
    BeAttack,
    Return,
    Die,
}
