/*
 * Current UTC time since the Unix epoch: ClientNow and Now in milliseconds, NowSeconds in whole
 * seconds.
 */
using System;

public static class TimeHelper
{
    private static readonly long epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).Ticks;

    public static long ClientNow()
    {
        // DateTime ticks are 100 ns, so dividing by 10000 gives milliseconds.
        return (DateTime.UtcNow.Ticks - epoch) / 10000;
    }

    /// <summary>
    /// 现行时间
    /// </summary>
    /// <returns>返回时间为秒</returns>
    public static int NowSeconds()
    {
        return (int)((DateTime.UtcNow.Ticks - epoch) / 10000000);
    }

    public static long Now()
    {
        return ClientNow();
    }
}
