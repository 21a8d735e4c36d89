/// <summary>
/// Pairs the current guide step id with the id of the next step.
/// </summary>
public class FGuideData
{
    public string CurGuideID;
    public string NextGuideID;
}
