/// <summary>
/// Reward of a rewarded video played by the native host; V_Main pays it when the host reports the
/// video finished (message 7).
/// </summary>
public enum GoogleVideoType
{
    Box,
    Revive,
    ExpandBackpack,
    Light,
    Coin,
    Diamond,
}
