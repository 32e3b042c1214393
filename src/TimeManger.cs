using System;
using UnityEngine;

/// <summary>
/// Real-time clock for energy refills and the daily reset, kept in PlayerPrefs.
/// </summary>
public class TimeManger : MonoBehaviour
{
    private static TimeManger _inter;

    public static TimeManger inter
    {
        get
        {
            if (_inter == null)
            {
                var g = new GameObject();
                _inter = g.AddComponent<TimeManger>();
                DontDestroyOnLoad(g);
            }
            return _inter;
        }
    }

    private static int now
    {
        get { return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
    }

    /// <summary>
    /// Whole seconds since SaveGetEnergyTime; with nothing kept, since the clock's earliest time.
    /// </summary>
    public int getLastEnergyTimeSpace
    {
        get { return now - PlayerPrefs.GetInt("EnergyTime"); }
    }

    public static void SaveGetEnergyTime()
    {
        PlayerPrefs.SetInt("EnergyTime", now);
    }

    /// <summary>
    /// True when today differs from the day kept, which it then keeps.
    /// </summary>
    public static bool isNewDay
    {
        get
        {
            var today = (int)(DateTime.Today.Ticks / TimeSpan.TicksPerDay);
            if (PlayerPrefs.GetInt("LastDay") == today)
                return false;

            PlayerPrefs.SetInt("LastDay", today);
            return true;
        }
    }
}
