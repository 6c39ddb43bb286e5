using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The saved data, over PlayerPrefs; each save is written at once.
/// </summary>
public class GamePlayerPrefsManager
{
    public int GetIntData(string key)
    {
        return PlayerPrefs.GetInt(key, 0);
    }

    /// <summary>An empty string when unset.</summary>
    public string GetStringData(string key)
    {
        return PlayerPrefs.GetString(key, string.Empty);
    }

    public void SaveData(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }

    public void SaveData(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }

    /// <summary>The owned roles' indexes, comma separated under "PlayerRoles".</summary>
    public void SaveRolesData(List<int> roles)
    {
        SaveData("PlayerRoles", string.Join(",", roles));
    }

    public List<int> GetRolesData()
    {
        return GetStringData("PlayerRoles").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
    }

    /// <summary>When the daily reward was last claimed, and the sign-in day count it was claimed for.</summary>
    public void GetSignInData(out string time, out int day)
    {
        time = GetStringData("SignInTime");
        day = GetIntData("SignInDay");
    }

    public void SaveSignInData(string time, int day)
    {
        SaveData("SignInTime", time);
        SaveData("SignInDay", day);
    }

    /// <summary>The sign-in days that count toward a role unlocked by days: the saved day count.</summary>
    public int GetSingleSignInData(string roleIndex)
    {
        return GetIntData("SignInDay");
    }
}
