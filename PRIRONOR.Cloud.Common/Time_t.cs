using System;
using System.Linq;

namespace PRIRONOR.Cloud.Common
{
    /// <summary>
    /// A helper class that facilitates the conversion between CLR DateTime and a 32-bit time_t number.
    /// In memory, DateTime is a 64-bit number counting "ticks" from year 1: 100 nanosecond intervals.
    /// DateTime, however is just too computationally expensive to use to exchange between all the CLR and JS
    /// machines; because we calculate date ranges very often in cloud services. Alas, the 32-bit time_t
    /// is marginally quicker. We call a time in this format "time_t", and make the implicit assumptions that:
    /// 
    /// - All time_t times are always UTC, and
    /// - No time_t times ever occur before 1/1/1970.
    /// 
    /// </summary>
    public static class Time_t
    {
        /// <summary>
        /// This is the time_t (=0) that maps to DateTime 1/1/1970, unless you set it otherwise.
        /// It is primarily used by the static ToDateTime converter method, but could be used
        /// to alter the semantics of time_t zero.
        /// </summary>
        public static DateTime EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, 0);
        /// <summary>
        /// This is the minimum time_t number (0=1/1/1970  UTC).
        /// </summary>
        public static int MinValue { get { return 0; } }
        /// <summary>
        /// This is the maximum time_t number: this occurs some time in year 2038, after which point all of our 32-bit time_t will capout. 
        /// </summary>
        public static int MaxValue { get { return int.MaxValue; } }

        /// <summary>
        /// Returns the Time_t for right now, non-extension form of ToTime_t()
        /// </summary>
        public static int UtcNow() { return Time_t.FromDateTime(DateTime.UtcNow); }

        /// <summary>
        /// Converts a DateTime (in any format) to a time_t, UTC. This is the inverse method to the extension method ToDateTime().
        /// </summary>
        public static int FromDateTime(DateTime dt)
        {
            // Local times are shifted to UTC first; Unspecified and Utc values are taken as
            // already UTC.
            if (dt.Kind == DateTimeKind.Local) dt = dt.ToUniversalTime();
            double n = (dt - EPOCH).TotalSeconds; // UTC seconds measured from 1/1/1970
            // Times before EPOCH clamp to 0, and times past int.MaxValue (2147483647 s) clamp to
            // MaxValue. The cast then drops fractions, so 1970-01-02 00:00:00.9 gives 86400.
            if (n < 0) n = 0;
            if (n > MaxValue) n = MaxValue;
            return (int)n;
        }

        /// <summary>
        /// Returns a new DateTime with the specified time_t number.
        /// </summary>
        public static DateTime ToDateTime(this int tt)
        {
            // The value is UTC but its Kind is Unspecified, so FromDateTime reads it back with no
            // shift: 86400 gives 1970-01-02 00:00, which converts back to 86400.
            return new DateTime(EPOCH.Ticks).AddSeconds(tt); // UTC
        }
        /// <summary>
        /// This is a convenience conversion method that converts a long number redundantly into a
        /// 32-bit time_t number and then to a DateTime. It is here for completeness when dealing with
        /// databases that offer either a numerical or string format for Time_t: in either case, the conversion
        /// to DateTime is just a wrapper around this routine.
        /// </summary>
        public static DateTime ToDateTime(this long tt)
        {
            // A value beyond DateTime's range makes AddSeconds throw ArgumentOutOfRangeException.
            return new DateTime(EPOCH.Ticks).AddSeconds(tt); // UTC
        }
        /// <summary>
        /// Converts a Time_t to milliseconds, unadjusted by timezone. This is easier to use when
        /// trying to make comparisons in the JS code to JS formatted times.
        /// </summary>
        public static long ToJSUtcMilliseconds(this int tt)
        {
            return ExtensionMethods.ToJSUtcMilliseconds(tt.ToDateTime());
        }
        /// <summary>
        /// Converts a Time_t to milliseconds, adjusted by timezone.
        /// </summary>
        public static long ToJSMilliseconds(this int tt)
        {
            return ExtensionMethods.ToJSMilliseconds(tt.ToDateTime());
        }
    }

}
