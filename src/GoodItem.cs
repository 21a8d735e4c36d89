/// <summary>
/// One held item entry; table lookups use the part of goodsId before '_', and goodsCount starts at
/// 1.
/// </summary>
public class GoodItem
{
    public string goodsId;
    public int goodsType;
    public bool useType;
    public int itemType;
    public int persistence;
    public int time;
    public int persistenceTime;
    public int persistenceReduce;
    public bool isNew;
    public int strengCount;
    public int goodsCount = 1;
}
