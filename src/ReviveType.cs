/// <summary>
/// How the player chose to revive in the death window.
/// </summary>
public enum ReviveType
{
    CountDownRevive,
    PropRevive,
    DiamondRevive,
}
