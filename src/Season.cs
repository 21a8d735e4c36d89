/// <summary>
/// Seasons, 1 to 4; 0 in CollectionTable.SeasonType means every season. MainUiWindow.RefreshDay
/// cycles them as (Season)(i % 4 + 1) after a first Monsoon period, so Monsoon is 1. The rest follow
/// the order of their texts MainUi_10002 to MainUi_10005.
/// </summary>
public enum Season
{
    Monsoon = 1,
    RainySeason = 2,
    PolarDay = 3,
    PolarNight = 4,
}
