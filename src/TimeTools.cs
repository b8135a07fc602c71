using System;

public class TimeTools {
    /// <summary>
    /// hh:mm:ss with the total hours, so 26 hours read 26:00:00.
    /// </summary>
    public static string GetHourStrByTs(TimeSpan ts) {
        return string.Format("{0:D2}:{1:D2}:{2:D2}", (int)ts.TotalHours, ts.Minutes, ts.Seconds);
    }

    public static bool IsSameDay(DateTime a, DateTime b) {
        return a.Date == b.Date;
    }
}
