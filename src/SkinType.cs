/// <summary>
/// Skin slot, compared with SkinTable.m_Type; the airship tab of SkinWindow lists type 0.
/// </summary>
public enum SkinType
{
    Airship = 0,
    Head,
    Player,
}
