/// <summary>
/// Point types reported with WebworkProtocol.acquireScore. The code sends point types 2, 4, 6, 7
/// and 8 as plain numbers; these take the free numbers between them.
/// </summary>
public enum ScorePointType
{
    PlayerDead = 1,
    PlayerRevive = 3,
    AdvertisementClick = 5,
}
