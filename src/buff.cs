using System;

/// <summary>
/// BUFF数据
/// </summary>
public class buff
{
    /// <summary>
    /// id
    /// </summary>
    public string buffId;
    /// <summary>
    /// Buff时长
    /// </summary>
    public int buffTime;
    /// <summary>
    /// Buff间隔时间
    /// </summary>
    public int deltaTime;
    /// <summary>
    /// 间隔计数器
    /// </summary>
    public int spaceTime;
    /// <summary>
    /// 效果参数1
    /// </summary>
    public int[] effectParam;
    /// <summary>
    /// 最大层数
    /// </summary>
    public int maxCount;
    /// <summary>
    /// BUFF属性
    /// </summary>
    public int[] perprotyType;
    /// <summary>
    /// 负面buff
    /// </summary>
    public bool isnegativeBuff;

    /// <summary>
    /// Builds the runtime buff from its table row. spaceTime starts equal to deltaTime, so the
    /// interval counter begins full.
    /// </summary>
    public buff(BuffTableGenerate buffTable)
    {
        buffId = buffTable.m_key;
        buffTime = (int)buffTable.m_PersistTime;
        deltaTime=(int)buffTable.m_DeltaTime;
        spaceTime = (int)buffTable.m_DeltaTime;
        effectParam = buffTable.m_effectParam1;
        maxCount = buffTable.m_WarpNum;
        perprotyType = buffTable.m_EffectType;
        // Convert.ToBoolean treats any nonzero value as true.
        isnegativeBuff = Convert.ToBoolean(buffTable.m_IsNative);
    }

}
