/// <summary>
/// Day or night. The numbers are shared with MonsterTable's AttackType and LifeTimeType columns.
/// </summary>
public enum GameDayState
{
    Day = 1,
    Night = 2,
}
