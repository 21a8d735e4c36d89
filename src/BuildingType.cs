/// <summary>
/// BuildTable.m_Type values passed to BuildData.IsHaveTypeBuild. A Dormitory is the Home type 12.
/// </summary>
public static class BuildingType
{
    public const int Dormitory = 12;
}
