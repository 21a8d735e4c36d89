/// <summary>
/// Pairs a string key with an integer weight; it has no behaviour.
/// </summary>
public class NpcWeight
{
    public string key;
    public int weight;
}
