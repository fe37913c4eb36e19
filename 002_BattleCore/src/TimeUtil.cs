/*
 * Keeps a client clock aligned to the server. SyncTime stores the millisecond gap between server
 * and local epoch time, and GetTime, GetTimeSec and GetZeroTime apply it. The remaining members
 * convert between epoch seconds and DateTime, locate midnight or a weekday hour, and format
 * durations.
 */
using System;
using System.Text;
using UnityEngine;

public class TimeUtil : Singleton<TimeUtil> {
    /// <summary>
    /// The epoch passed through the current time zone; DateTime.Now minus this gives local epoch
    /// milliseconds.
    /// </summary>
    private readonly DateTime _startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));

    private long _diffTime;

    public string TimeZoneName = "";

    public int TimeZoneValue;

    public long Time;

    public void SyncTime(long serverTime) {
        var localTime = GetLocalTime();
        // For example, a server time of 1000500 ms against a local 1000000 gives 500, which
        // GetTime adds to later local readings.
        _diffTime = serverTime - localTime;
    }

    public long GetTime() {
        var time = GetLocalTime() + _diffTime;
        return time;
    }

    public int GetTimeSec() {
        var seconds = (int) (GetTime() / 1000L);
        return seconds;
    }

    public bool IsZeroTime(int endTime) {
        if (endTime <= 1) {
            return true;
        }
        return false;
    }

    public static long BinaryStamp() {
        var now = DateTime.UtcNow;
        var stamp = now.ToBinary();
        return stamp;
    }

    public long GetLocalTime() {
        var elapsed = DateTime.Now - _startTime;
        var milliseconds = (long) elapsed.TotalMilliseconds;
        return milliseconds;
    }

    public int GetZeroTime() {
        // Takes the server-adjusted current time, truncates it to midnight and returns it as
        // seconds since _startTime.
        var now = DateTime.Now.AddMilliseconds(_diffTime);
        var dateTime = new DateTime(now.Year,
            now.Month,
            now.Day,
            0,
            0,
            0);
        var timeSpan = dateTime - _startTime;
        var num = (int) (timeSpan.TotalMilliseconds / 1000.0);
        return num;
    }

    public long GetTimeStamp(DateTime dt) {
        // Unlike _startTime, this epoch is built directly with an 8-hour field and no time zone
        // conversion.
        var startTime = new DateTime(1970,
            1,
            1,
            8,
            0,
            0);
        var stamp = (long) (dt - startTime).TotalMilliseconds;
        var result = stamp;
        return result;
    }

    public DateTime GetDateTime(int timeStamp) {
        var dateTime
            = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970,
                1,
                1));
        var t = timeStamp * 10000000L;
        var span = new TimeSpan(t);
        var time = dateTime.Add(span);
        var result = time;
        return result;
    }

    public string FormatSecconds(int timeDifference,
        bool showHour = true) {
        // For example, 3725 gives 1, 2 and 5 and is formatted as "01:02:05". With showHour false
        // the hours are still removed, giving "02:05".
        var num = Mathf.Floor(timeDifference / 3600);
        var num2 = Mathf.Floor((timeDifference - num * 3600) / 60);
        var num3 = Mathf.Floor(timeDifference % 60);
        var stringBuilder = new StringBuilder();
        if (showHour) {
            AddNumberToString(stringBuilder,
                num);
            stringBuilder.Append(":");
        }
        AddNumberToString(stringBuilder,
            num2);
        stringBuilder.Append(":");
        AddNumberToString(stringBuilder,
            num3);
        var result = stringBuilder.ToString();
        return result;
    }

    public DateTime ConvertIntDatetime(double utc) {
        // Subtracts the server offset in whole seconds from utc before adding it to the epoch.
        var dateTime = _startTime.AddSeconds(utc - _diffTime / 1000L);
        var result = dateTime;
        return result;
    }

    private void AddNumberToString(StringBuilder sb,
        float num) {
        // Pads to two digits: 10 or more is written as is, 1 to 9 gets a leading 0, and zero or
        // less becomes 00.
        if (num >= 10f) {
            sb.Append(num.ToString());
        } else if (num > 0f) {
            sb.Append("0");
            sb.Append(num.ToString());
        } else {
            sb.Append("00");
        }
    }

    public int GetWeekHourSec(int weekDay,
        int hour) {
        var dateTime = Singleton<TimeUtil>.Instance.GetDateTime(Singleton<TimeUtil>.Instance.GetZeroTime());
        // Sunday is 0 and Saturday is 6. AddDays(1 - day) reaches Monday, so Wednesday moves back
        // two days while Sunday moves forward one.
        var day = Convert.ToInt32(dateTime.DayOfWeek.ToString("d"));
        var dateTime2 = dateTime.AddDays(1 - day);
        // A weekDay of 1 means that Monday; the hour is then added and the result returned as
        // epoch seconds.
        var dateTime3 = dateTime2.AddDays(weekDay - 1);
        var dateTime4 = dateTime3.AddHours(hour);
        var dateTime5 = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970,
            1,
            1));
        var timeSpan = dateTime4 - dateTime5;
        var num = (int) (timeSpan.TotalMilliseconds / 1000.0);
        return num;
    }
}
