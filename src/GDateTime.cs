/*
 * Tests whether a moment falls in a range and finds the next occurrence of a weekday. IsDateTimeIn
 * compares full timestamps and excludes both ends. IsDateIn widens the range to whole days and
 * includes both ends. IsTimeIn compares only the time of day, placed on the date of now.
 */
using UnityEngine;
using System;

public class GDateTime
{

    public static bool IsDateTimeIn(DateTime dateTimeNow, DateTime dateTimeBegin, DateTime dateTimeEnd)
    {
        // Both bounds are exclusive: a now equal to the begin or the end returns false.
        if (0 < dateTimeNow.Subtract(dateTimeBegin).TotalSeconds)
        {
            if (0 < dateTimeEnd.Subtract(dateTimeNow).TotalSeconds)
            {
                return true;
            }

        }
        return false;
    }

    public static bool IsDateIn(DateTime dateTimeNow, DateTime dateTimeBeginS, DateTime dateTimeEndS)
    {
        // The begin is moved to 00:00:00 of its day and the end to 23:59:59 of its day, and both
        // ends count as inside.
        DateTime dateTimeBegin = new DateTime(dateTimeBeginS.Year, dateTimeBeginS.Month, dateTimeBeginS.Day, 0, 0, 0);
        DateTime dateTimeEnd = new DateTime(dateTimeEndS.Year, dateTimeEndS.Month, dateTimeEndS.Day, 23, 59, 59);
        if (0 > dateTimeNow.Subtract(dateTimeBegin).TotalSeconds)
        {
            return false;
        }
        if (0 > dateTimeEnd.Subtract(dateTimeNow).TotalSeconds)
        {
            return false;
        }
        return true;

    }
    public static bool IsTimeIn(DateTime dateTimeNow, DateTime dateTimeBeginS, DateTime dateTimeEndS)
    {
        // Both bounds are placed on the date of now. A window that wraps past midnight, with a
        // begin later than its end, therefore never matches.
        DateTime dateTimeBegin = new DateTime(dateTimeNow.Year, dateTimeNow.Month, dateTimeNow.Day,
            dateTimeBeginS.Hour, dateTimeBeginS.Minute, dateTimeBeginS.Second);
        DateTime dateTimeEnd = new DateTime(dateTimeNow.Year, dateTimeNow.Month, dateTimeNow.Day,
            dateTimeEndS.Hour, dateTimeEndS.Minute, dateTimeEndS.Second);
        if (0 > dateTimeNow.Subtract(dateTimeBegin).TotalSeconds)
        {
            return false;
        }
        if (0 > dateTimeEnd.Subtract(dateTimeNow).TotalSeconds)
        {
            return false;
        }
        return true;
    }

    public static DateTime GetLeftDateTime(DayOfWeek dayOfWeek, DateTime dateTimeNow)
    {
        DateTime dateTime;
        // This is the number of days until the target weekday. Zero or a negative count has 7
        // added, so the same weekday means next week. Example: now is Friday (5) and the target is
        // Monday (1), so -4 becomes 3. The result is midnight of that day.
        int nDayOfWeek = (int)dayOfWeek - (int)dateTimeNow.DayOfWeek;
        if(0 >= nDayOfWeek)
            nDayOfWeek = 7 + nDayOfWeek;
        dateTime = new DateTime(dateTimeNow.Year, dateTimeNow.Month, dateTimeNow.Day, 0, 0, 0);
        dateTime = dateTime.AddDays(nDayOfWeek);
        return dateTime;
    }

    public static TimeSpan GetLeftDateTime(DateTime DateTime, DateTime dateTimeNow)
    {
        // The result is positive when the given time lies after now and negative once it has
        // passed.
        return DateTime - dateTimeNow;
    }
}
