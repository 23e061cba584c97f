using System;
using UnityEngine;

/// <summary>
/// Keeps the wall-clock time of the last stamp in PlayerPrefs, so the time away survives a quit.
/// </summary>
public class OfflineTimeTracker : MonoSingleton<OfflineTimeTracker> {

    const string stampKey = "OfflineTimeStamp";

    public void NewStamp()
    {
        PlayerPrefs.SetString(stampKey, DateTime.UtcNow.Ticks.ToString());
    }

    /// <summary>
    /// Seconds since the last stamp, 0 when there is none.
    /// </summary>
    public float GetSeconds()
    {
        if (!PlayerPrefs.HasKey(stampKey))
        {
            return 0;
        }
        long ticks = long.Parse(PlayerPrefs.GetString(stampKey));
        return (float)(DateTime.UtcNow - new DateTime(ticks, DateTimeKind.Utc)).TotalSeconds;
    }
}
