using System;

namespace LORRIRIA.Workflows.WorkFlowActions
{
    /// <summary>
    /// Fixed-width, zero-padded fields with 24-hour HH make text order match time order.
    /// </summary>
    internal static class DateTimeFileSystemExtensions
    {
        /// <summary>The date and time as a part of a file name (no characters a path can't hold), sorting in time order.</summary>
        internal static string ToDTFileSystemString(this DateTime dateTime) => dateTime.ToString("yyyy-MM-dd_HH-mm-ss");
    }
}
