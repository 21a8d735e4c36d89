/// <summary>
/// Forms ids from Unix seconds shifted left 16 bits plus a wrapping 16-bit counter.
/// </summary>
public static class IdGenerater
{
    static ushort value;
    public static long GenerateId()
    {
        return ((long)TimeHelper.NowSeconds() << 16)  + (++value);
    }
}
