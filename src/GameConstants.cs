using UnityEngine;

/// <summary>
/// Mission records kept in PlayerPrefs: the daily mission status and the count of won Support
/// contracts.
/// </summary>
public class GameConstants
{
    public static void setDailyMission(string status)
    {
        PlayerPrefs.SetString("DailyMission", status);
    }

    public static void setGameContracts()
    {
        PlayerPrefs.SetInt("GameContracts", PlayerPrefs.GetInt("GameContracts") + 1);
    }
}
