/// <summary>
/// When a spawned monster is shown, from MonsterTable.LifeTimeType: the GameDayState number, or
/// Forever for both, numbered 0 like CollectionTable's "every season".
/// </summary>
public enum LifeTimeType
{
    Forever = 0,
}
