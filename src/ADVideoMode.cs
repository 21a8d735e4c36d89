/// <summary>
/// Reward of a Vivo rewarded video, set before the ad is requested.
/// </summary>
public enum ADVideoMode
{
    Revive,
    Box,
    Light,
    Gold,
}
