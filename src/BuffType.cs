/// <summary>
/// Buff effect types that have their own refresh events. The numbers are BuffTable effect types,
/// as read through Utils.GetCurBuffIndexByType (10 monster pursuit range, 12 collection drops,
/// 13 monster drops).
/// </summary>
public enum BuffType
{
    MonsterRange = 10,
    CollectDropRate = 12,
    MonsterDropRate = 13,
}
