using System;
using System.Linq;

namespace VelleNix
{
    /// <summary>The computer's time zone as shown beside reading times.</summary>
    public static class MTTimeZone
    {
        /// <summary>
        /// The short name of the local time zone now: the initials of its (daylight or standard) name,
        /// "Eastern Standard Time" -> "EST"; a one-word name ("UTC") as it is.
        /// </summary>
        public static string GetSystemTimezoneAbbreviation()
        {
            TimeZoneInfo zone = TimeZoneInfo.Local;
            string name = zone.IsDaylightSavingTime(DateTime.Now) ? zone.DaylightName : zone.StandardName;
            string[] words = name.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            return words.Length < 2 ? name : new string(words.Select(w => char.ToUpperInvariant(w[0])).ToArray());
        }
    }
}
