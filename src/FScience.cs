/// <summary>
/// Plain data record for one science entry, with no behaviour; every field is public and writable.
/// </summary>
public class FScience
{
    public int ID;
    public string ScienceID;
    public int State;
    public int Upgrade;
    public int Classify;
    public string PreId;
    public int PreType;
    /// <summary>
    /// 如果整数，经过多少秒没有使用会被替换，负数经过多少秒没有使用会消失。0一直存在
    /// </summary>
    public int Lifetime;
}
