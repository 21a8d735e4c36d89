/// <summary>
/// Tutorial events, one per window that shows guide steps.
/// </summary>
public enum GuideWindowName
{
    MainUiWindow,
    JoystickWindow,
    BackpackWindow,
    BackpackPageDot,
    CookingWindow,
    WarehouseWindow,
}
