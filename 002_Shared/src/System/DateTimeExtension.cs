/*
 * Converts DateTime values to and from a tick-count string, and packs a date into a
 * yyyyMMdd-shaped number.
 */
using System;

namespace System
{
    public static class DateTimeExtension
    {
        public static string ToDateTimeString(this DateTime dt)
        {
            return string.Format("{0}", dt.Ticks);
        }
        public static DateTime FromDateTimeString(this String str)
        {
            // The round trip keeps the exact ticks but not the Kind, which comes back Unspecified.
            // long.Parse throws on non-numeric text.
            return new DateTime(long.Parse(str));
        }
        public static Int64 ToDateLong(this DateTime dt)
        {
            // Month 3 and day 7 add 307 to year times 10000; the time of day is dropped.
            return dt.Year * 10000 + dt.Month * 100 + dt.Day;
        }
        public static Int64 ToDateLong(this Nullable<DateTime> dt)
        {
            // A null date maps to 0.
            if (dt == null)
                return 0;
            return dt.Value.Year * 10000 + dt.Value.Month * 100 + dt.Value.Day;
        }
    }
}
