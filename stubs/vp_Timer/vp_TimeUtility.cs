// Stand-in for UFPS's vp_TimeUtility, written for this project's host from the game's callers:
// formats a number of seconds as a clock string such as "01:05" or "01:02:03".
using System.Collections.Generic;
using System.Globalization;

public static class vp_TimeUtility
{
    /// <summary>
    /// Shown parts are joined by the delimiter, largest first: hours, minutes and seconds with two
    /// digits, tenths with one, hundredths with two, milliseconds with three. The largest shown of
    /// hours/minutes/seconds holds the whole amount (90 minutes with hours hidden is "90:00").
    /// Negative times show as 0.
    /// </summary>
    public static string TimeToString(float timeInSeconds, bool showHours, bool showMinutes, bool showSeconds,
        bool showTenths, bool showHundredths = false, bool showMilliSeconds = false, char delimiter = ':')
    {
        double t = timeInSeconds;
        if (double.IsNaN(t) || t < 0.0)
            t = 0.0;
        long totalMs = (long)System.Math.Floor(t * 1000.0 + 0.0005);
        long totalSeconds = totalMs / 1000;
        long ms = totalMs % 1000;

        long hours = totalSeconds / 3600;
        long minutes = showHours ? (totalSeconds / 60) % 60 : totalSeconds / 60;
        long seconds = (showHours || showMinutes) ? totalSeconds % 60 : totalSeconds;

        List<string> parts = new List<string>();
        CultureInfo inv = CultureInfo.InvariantCulture;
        if (showHours) parts.Add(hours.ToString("00", inv));
        if (showMinutes) parts.Add(minutes.ToString("00", inv));
        if (showSeconds) parts.Add(seconds.ToString("00", inv));
        if (showTenths) parts.Add((ms / 100).ToString(inv));
        if (showHundredths) parts.Add((ms / 10 % 100).ToString("00", inv));
        if (showMilliSeconds) parts.Add(ms.ToString("000", inv));
        return string.Join(delimiter.ToString(), parts.ToArray());
    }
}
