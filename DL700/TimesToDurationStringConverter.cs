/*
 * Formats the time between two DateTime binding values as a duration string. Both times are
 * converted to UTC before subtracting, so local and UTC inputs are measured on one scale. Each
 * nonzero day, hour, minute, second and millisecond component becomes a zero-padded number
 * followed by a singular or plural unit from Resources, and the parts are joined by spaces.
 */
using LORRIRIA.Properties;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace LORRIRIA
{
    public sealed class TimesToDurationStringConverter : IMultiValueConverter
    {
        private static readonly TimesToDurationStringConverter instance = new TimesToDurationStringConverter();

        public static TimesToDurationStringConverter Instance { get { return instance; } }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // If either value is missing or not a DateTime, the result is empty text rather than
            // null.
            if (!(values[0] is DateTime) || !(values[1] is DateTime)) { return String.Empty; }

            var startTime = (DateTime)values[0];
            var endTime = (DateTime)values[1];
            var startTimeUtc = startTime.ToUniversalTime();
            var endTimeUtc = endTime.ToUniversalTime();
            var diff = endTimeUtc - startTimeUtc;

            if (diff == TimeSpan.Zero) { return String.Format("%s{0}", Resources.SecondsLowercase); }

            var segments = new List<string>();
            // Only positive components are added. A span of 1 day, 2 hours, 5 seconds and 250 ms
            // gives "01", "02", "05" and "250", each followed by its resource unit, with no
            // minutes part. When the end is before the start, every component is negative, so the
            // result is empty text.
            if (diff.Days > 0)
            {
                segments.Add(String.Format("{0:00} {1}", diff.Days, GetPluralization(diff.Days, Resources.DayLowercase, Resources.DaysLowercase)));
            }

            if (diff.Hours > 0)
            {
                segments.Add(String.Format("{0:00} {1}", diff.Hours, GetPluralization(diff.Hours, Resources.HourLowercase, Resources.HoursLowercase)));
            }

            if (diff.Minutes > 0)
            {
                segments.Add(String.Format("{0:00} {1}", diff.Minutes, GetPluralization(diff.Minutes, Resources.MinuteLowercase, Resources.MinutesLowercase)));
            }

            if (diff.Seconds > 0)
            {
                segments.Add(String.Format("{0:00} {1}", diff.Seconds, GetPluralization(diff.Seconds, Resources.SecondLowercase, Resources.SecondsLowercase)));
            }

            if (diff.Milliseconds > 0)
            {
                // Milliseconds are padded to three digits, so 5 ms becomes "005".
                segments.Add(String.Format("{0:000} {1}", diff.Milliseconds, GetPluralization(diff.Milliseconds, Resources.MillisecondLowercase, Resources.MillisecondsLowercase)));
            }

            return String.Join(" ", segments);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Only exactly 1 takes the singular form, and zero never reaches this method because zero
        /// components are skipped.
        /// </summary>
        private string GetPluralization(int number, string singular, string plural)
        {
            return number == 1 ? singular : plural;
        }
    }
}
