using System;
using System.Globalization;
using UnityEngine;

// Server dates ("yyyy-MM-dd HH:mm:ss") against the device clock, corrected by the last server time received.
public class csTimeChecker
{
    private const string kDATE_FORMAT = "yyyy-MM-dd HH:mm:ss";

    private static csTimeChecker _instance;
    public static csTimeChecker getInstance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new csTimeChecker();
            }
            return _instance;
        }
    }

    private TimeSpan _serverOffset = TimeSpan.Zero;

    private static bool TryParse(string str, out DateTime date)
    {
        return DateTime.TryParse(str, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
    }

    public DateTime getDeviceDate()
    {
        return DateTime.Now;
    }

    public void setServerTime(string serverTime)
    {
        DateTime date;
        if (TryParse(serverTime, out date))
        {
            this._serverOffset = date - DateTime.Now;
        }
    }

    private TimeSpan TimeLeft(string target)
    {
        DateTime date;
        return TryParse(target, out date) ? date - (DateTime.Now + this._serverOffset) : TimeSpan.Zero;
    }

    public static string GetDateTimeAddHour(string dateTime, int hour)
    {
        DateTime date;
        return TryParse(dateTime, out date) ? date.AddHours(hour).ToString(kDATE_FORMAT, CultureInfo.InvariantCulture) : string.Empty;
    }

    // how much of the period before the target has passed (0..1)
    public float getTimeLeft(string target, int period)
    {
        if (period <= 0) return 1f;
        return Mathf.Clamp01(1f - (float)TimeLeft(target).TotalSeconds / period);
    }

    // true while the target is ahead: text is the time left ("HH:mm:ss"); else pastTime is the seconds since the target
    public bool getTimeLeft(string target, out string text, out long pastTime)
    {
        TimeSpan left = TimeLeft(target);
        if (left.Ticks > 0)
        {
            text = ((int)left.TotalHours).ToString("D2") + left.ToString(@"\:mm\:ss");
            pastTime = 0;
            return true;
        }
        text = "00:00:00";
        pastTime = (long)-left.TotalSeconds;
        return false;
    }
}
