/// <summary>
/// Production station shown by CookingWindow, cast from BuildTable.m_Type1 (0 means no station)
/// and matched against CookTable.m_Type. The order follows the station titles Cooking_10006 to
/// Cooking_10016.
/// </summary>
public enum WindowType
{
    DL = 1,
    LRXW = 2,
    GJT = 3,
    YWS = 4,
    YLFSS = 5,
    PRT = 6,
    ZZH = 7,
    PYS = 8,
    WQK = 9,
    ZBK = 10,
    XLY = 11,
}
