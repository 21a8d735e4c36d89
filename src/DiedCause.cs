/// <summary>
/// Why the player died; Normal means alive. Only the first cause of a death is kept.
/// </summary>
public enum DiedCause
{
    Normal,
    Asphyxia,
    Hunger,
    CaseFatality,
    DieBattle,
    Trap,
}
