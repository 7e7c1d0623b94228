using System;
using System.Globalization;
using CalviNor;
using UnityEngine;

/// <summary>
/// How the game writes its numbers and times, and small helpers on game objects.
/// </summary>
public static class GameExtensions
{
    private static readonly string[] Units = { "", "K", "M", "B", "T" };

    /// <summary>
    /// Below 1000 the value keeps the given decimals; from 1000 up it is cut to two decimals of its
    /// unit: K, M, B, T, then aa, ab, ... (1234567 is "1.23M"). Digits are cut, not rounded.
    /// </summary>
    public static string ToDecimalDisplay(this double value, int decimals = 0)
    {
        int unit = 0;
        while (Math.Abs(value) >= 1000)
        {
            value /= 1000;
            unit++;
        }
        if (unit > 0)
        {
            decimals = 2;
        }
        double scale = Math.Pow(10, decimals);
        string number = (Math.Truncate(value * scale) / scale).ToString("0." + new string('#', decimals), CultureInfo.InvariantCulture);
        return number + (unit < Units.Length ? Units[unit] : ((char)('a' + (unit - Units.Length) / 26)).ToString() + (char)('a' + (unit - Units.Length) % 26));
    }

    public static string ToDecimalDisplay(this long value)
    {
        return ((double)value).ToDecimalDisplay();
    }

    /// <summary>
    /// 0.25 is "25%".
    /// </summary>
    public static string ToPercentage(this float value)
    {
        return Mathf.RoundToInt(value * 100) + "%";
    }

    /// <summary>
    /// Like ToPercentage with up to two decimals kept: 1.2345 is "123.45%".
    /// </summary>
    public static string ToPercentagePrecise(this float value)
    {
        return Math.Round(value * 100.0, 2).ToString("0.##", CultureInfo.InvariantCulture) + "%";
    }

    public static float Round(this float value, int digits)
    {
        return (float)Math.Round(value, digits);
    }

    /// <summary>
    /// Seconds as "m:ss", or "h:mm:ss" from an hour up.
    /// </summary>
    public static string ToTimeFormat(this int seconds)
    {
        TimeSpan time = TimeSpan.FromSeconds(seconds);
        return time.TotalHours >= 1 ? string.Format("{0}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds) : string.Format("{0}:{1:00}", time.Minutes, time.Seconds);
    }

    /// <summary>
    /// Plays the glow frame over an icon: the effect is placed on the icon's centre; a glow that
    /// has ended and hidden itself is used again.
    /// </summary>
    public static void SetGlowFrame(this Transform target)
    {
        GameObject glow = ReuseableObjectManager.Instantiate("Prefab/Effect/GlowFrame", target);
        glow.transform.localPosition = Vector3.zero;
    }

    public static GameObject ToInstantiate(this GameObject prefab, Transform parent)
    {
        return UnityEngine.Object.Instantiate(prefab, parent);
    }

    public static void SetActive(this GameObject[] objects, bool value)
    {
        foreach (GameObject go in objects)
        {
            go.SetActive(value);
        }
    }
}
