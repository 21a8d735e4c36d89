/*
 * Tracks death history, play time and three daily counters. The record name is only the class
 * name, so these values are shared by all archives. The constructor loads everything and resets
 * the counters when the stored day is older than today. Each Set method changes one field and
 * writes it at once, while SaveData rewrites the fields in bulk.
 */
using System;
using System.Collections.Generic;

public class DeathRecord
{
    /// <summary>
    /// 第几天
    /// </summary>
    public int DayNumber;

    /// <summary>
    /// 死亡原因
    /// </summary>
    public string Death;

    /// <summary>
    /// 扮演的角色
    /// </summary>
    public string Model;
}

public class DeathRecordData
{
    /// <summary>
    /// Records are appended and written through SetValue; the list is always saved whole.
    /// </summary>
    public List<DeathRecord> DeathRecords { get; private set; }

    /// <summary>
    /// 游玩总时长
    /// </summary>
    public int gameTime = 0;

    /// <summary>
    /// 当天金币数量
    /// </summary>
    public int GoldNum = 0;

    /// <summary>
    /// 当天复活药水数量
    /// </summary>
    public int ReviveNum = 0;

    /// <summary>
    /// 当天野炊卷数量
    /// </summary>
    public int LightNum = 0;

    /// <summary>
    /// 记录当天时间 防止跨天刷新
    /// </summary>
    public int TodayTime = 0;

    /// <summary>
    /// 标识当前是否有存档
    /// </summary>
    public bool isDeath = false;

    /// <summary>
    /// 标识是否已经钻石复活过
    /// </summary>
    public bool isSpendDiamond = false;


    /// <summary>
    /// 记录是否首次退出游戏
    /// </summary>
    public bool isFirstSignOutGame = false;

    private readonly string dataName;

    /// <summary>
    /// Loading happens on construction, so the daily reset check runs every time an instance is
    /// made.
    /// </summary>
    public DeathRecordData()
    {
        dataName = this.GetType().ToString();
        LoadData();
    }

    public void LoadData()
    {
        DeathRecords = RecordManager.GetTRecord(dataName, "DeathRecords", new List<DeathRecord>());
        // The field's initial value of zero serves as the default when nothing is stored.
        gameTime = RecordManager.GetTRecord(dataName, "gameTime", gameTime);
        GoldNum = RecordManager.GetIntRecord(dataName, "GoldNum", 10);
        ReviveNum = RecordManager.GetIntRecord(dataName, "ReviveNum", 3);
        LightNum = RecordManager.GetIntRecord(dataName, "LightNum", 3);
        TodayTime = RecordManager.GetIntRecord(dataName, "TodayTime", 0);
        isDeath = RecordManager.GetBoolRecord(dataName, "isDeath", false);
        isSpendDiamond = RecordManager.GetBoolRecord(dataName, "isSpendDiamond", false);
        isFirstSignOutGame = RecordManager.GetBoolRecord(dataName, "isFirstSignOutGame", false);
        // Joins the year with a two-digit month and a two-digit day. Parsed as an integer, it
        // grows with each calendar day and compares directly with TodayTime.
        string _time = string.Format("{0}{1:D2}{2:D2}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        // On the first load of a new day the counters return to 10 gold, 3 revive potions and 3
        // cookout tickets, and the new day is saved at once. A later load on the same day sees
        // TodayTime equal to today and keeps the stored counters.
        if (TodayTime < int.Parse(_time))
        {
            TodayTime = int.Parse(_time);
            ReviveNum = 3;
            GoldNum = 10;
            LightNum = 3;
            RecordManager.SaveRecord(dataName, "TodayTime", TodayTime);
            RecordManager.SaveRecord(dataName, "ReviveNum", ReviveNum);
            RecordManager.SaveRecord(dataName, "GoldNum", GoldNum);
            RecordManager.SaveRecord(dataName, "LightNum", LightNum);
        }
    }

    /// <summary>
    /// 设置当天野炊劵数量
    /// </summary>
    public void SetLightNum(int num)
    {
        LightNum = num;
        RecordManager.SaveRecord(dataName, "LightNum", LightNum);
    }

    /// <summary>
    /// 设置当天金币数量
    /// </summary>
    public void SetGoldNum(int num)
    {
        GoldNum = num;
        RecordManager.SaveRecord(dataName, "GoldNum", GoldNum);
    }

    /// <summary>
    /// 设置当天复活药水数量
    /// </summary>
    public void SetReviveNum(int num)
    {
        ReviveNum = num;
        RecordManager.SaveRecord(dataName, "ReviveNum", ReviveNum);
    }

    /// <summary>
    /// 设置曾经死过
    /// </summary>
    public void SetIsDeath()
    {
        isDeath = true;
        RecordManager.SaveRecord(dataName, "isDeath", isDeath);
    }

    /// <summary>
    /// 设置曾经花钻石复活
    /// </summary>
    public void SetIsSpendDiamond()
    {
        isSpendDiamond = true;
        RecordManager.SaveRecord(dataName, "isSpendDiamond", isSpendDiamond);
    }

    public void SetIsFirstSignOutGame()
    {
        isFirstSignOutGame = true;
        RecordManager.SaveRecord(dataName, "isFirstSignOutGame", isFirstSignOutGame);
    }

    /// <summary>
    /// 设置死亡原因
    /// </summary>
    public void SetValue(DeathRecord other)
    {
        // Overwrites the caller's Model with a fixed string before storing. The passed object
        // itself goes into the list, not a copy.
        other.Model = "生存";
        DeathRecords.Add(other);
        RecordManager.SaveRecord(dataName, "DeathRecords", DeathRecords);
    }

    /// <summary>
    /// 保存时间
    /// </summary>
    public void SaveValue(int time)
    {
        // Only the stored record changes; the gameTime field keeps the value that LoadData read.
        RecordManager.SaveRecord(dataName, "gameTime", time);
    }

    /// <summary>
    /// gameTime is not part of this bulk save; it is written only through SaveValue.
    /// </summary>
    public void SaveData()
    {
        RecordManager.SaveRecord(dataName, "DeathRecords", DeathRecords);
        RecordManager.SaveRecord(dataName, "TodayTime", TodayTime);
        RecordManager.SaveRecord(dataName, "LightNum", LightNum);
        RecordManager.SaveRecord(dataName, "ReviveNum", ReviveNum);
        RecordManager.SaveRecord(dataName, "GoldNum", GoldNum);
        RecordManager.SaveRecord(dataName, "isDeath", isDeath);
        RecordManager.SaveRecord(dataName, "isSpendDiamond", isSpendDiamond);
        RecordManager.SaveRecord(dataName, "isFirstSignOutGame", isFirstSignOutGame);
    }

    public void CleanRecord()
    {
        RecordManager.CleanRecord(dataName);
    }
}
