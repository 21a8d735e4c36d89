/// <summary>
/// Game server action ids. acquireScore carries the same point report (playerId, pointType,
/// parameter1, parameter2) that other code sends as action 11001. revive is answered by 10104,
/// and requests are numbered one below their answers.
/// </summary>
public enum WebworkProtocol
{
    revive = 10103,
    acquireScore = 11001,
}
