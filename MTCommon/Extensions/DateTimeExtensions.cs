using System;

namespace MTCommon.Extensions
{
    /// <summary>
    /// The database keeps times as longs: the UTC time's DateTime.ToBinary(), read back as local time.
    /// </summary>
    public static class DateTimeExtensions
    {
        /// <summary>The "not set" time (DateTime.MinValue as UTC).</summary>
        public static readonly DateTime MinValueUTC = DateTime.SpecifyKind(DateTime.MinValue, DateTimeKind.Utc);

        public static long ToUTCBinary(this DateTime value)
        {
            return value.ToUniversalTime().ToBinary();
        }

        public static DateTime FromUTCBinary(this long value)
        {
            return DateTime.FromBinary(value).ToLocalTime();
        }

        // Weeks start on Monday (as DatasetRelativeDate lists the days).
        public static bool IsDuringThisWeek(this DateTime value)
        {
            DateTime start = StartOfThisWeek();
            return value.Date >= start && value.Date < start.AddDays(7);
        }

        public static bool IsDuringLastWeek(this DateTime value)
        {
            DateTime start = StartOfThisWeek();
            return value.Date >= start.AddDays(-7) && value.Date < start;
        }

        private static DateTime StartOfThisWeek()
        {
            DateTime today = DateTime.Today;
            return today.AddDays(-(((int)today.DayOfWeek + 6) % 7));
        }
    }
}
