/// <summary>
/// Building kinds, compared with BuildTable.m_Type. Destilled collects water (type 3 outputs
/// Amg101004), Home raises MaxPopulation (type 12 shows m_Population), and Kitchen is type 15,
/// which BuildTipsWindow opens as a cooking station.
/// </summary>
public enum BUILD_TYPE
{
    Destilled = 3,
    Home = 12,
    Kitchen = 15,
    Fight,
}
