using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The game's static data, read once at start from the tab-separated files in Resources/Data: a
/// header line of field names, then one row per record.
/// </summary>
public static class GameStaticDataManager
{
    public static Dictionary<int, GameDailyReward> dailyRewardDataDic;

    public static StaticData staticData;

    private static List<RoleData> roleDatas;

    public static void LoadData()
    {
        roleDatas = Read<RoleData>("RoleData");
        dailyRewardDataDic = Read<GameDailyReward>("GameDailyReward").ToDictionary(reward => reward.ID);
        staticData = Read<StaticData>("StaticData")[0];
    }

    public static RoleData GetRoleDataBaseIndex(int index)
    {
        return roleDatas.Find(role => role.Index == index);
    }

    public static RoleData GetRoleDataBaseID(int id)
    {
        return roleDatas.Find(role => role.ID == id);
    }

    public static GameDailyReward GetDailyRewardBaseDays(int days)
    {
        return dailyRewardDataDic.Values.FirstOrDefault(reward => reward.Days == days);
    }

    private static List<T> Read<T>(string name) where T : new()
    {
        string[] lines = Resources.Load<TextAsset>("Data/" + name).text
            .Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        string[] fields = lines[0].Split('\t');
        return lines.Skip(1).Select(line =>
        {
            string[] cells = line.Split('\t');
            T row = new T();
            for (int i = 0; i < fields.Length; i++)
            {
                var field = typeof(T).GetField(fields[i]);
                field.SetValue(row, Convert.ChangeType(cells[i], field.FieldType, CultureInfo.InvariantCulture));
            }
            return row;
        }).ToList();
    }
}

/// <summary>A role; BuyMod 1 buys it with Price coins, BuyMod 7 unlocks it after Price sign-in days.</summary>
public class RoleData
{
    public int ID;
    public int Index;
    public string Name;
    public string Description;
    public float Price;
    public int BuyMod;
    public int Life;
}

public class GameDailyReward
{
    public int ID;
    public int Days;
    public int GetGoldCoins;
}

public class StaticData
{
    /// <summary>Seconds the revive offer waits.</summary>
    public float Resurrection_WaitingTime;
}
