/*
 * Holds one process-wide UsageStatistics instance, loaded once by the static constructor on first
 * use, and posts and replaces it after a collection period.
 */
using System;
using System.Windows;

namespace LORRIRIA.UsageStatistics
{
    public static class StatisticsManager
    {
        /// <summary>
        /// UsageStatistic Manager
        /// </summary>
        static StatisticsManager()
        {
            // A null result from Load falls back to a new instance, so UsageStats is never null
            // afterwards.
            UsageStats = UsageStatistics.Load();
            if (UsageStats == null)
            {
                UsageStats = new UsageStatistics();
            }
        }

        /// <summary>
        /// UsageStats
        /// </summary>
        public static UsageStatistics UsageStats { get; private set; }

        /// <summary>
        /// Check if stats can be posted
        /// </summary>
        public static void CheckAndPost()
        {
            if (LORRIRIA.Properties.Settings.Default.CollectUsageStatistics)
            {
                // Posts only after more than 30 days, so 31 days since StartOfCollection posts and
                // exactly 30 does not. The posted data is then replaced by a new instance.
                if ((DateTime.Now - UsageStats.StartOfCollection).TotalDays > 30)
                {
                    UsageStats.Post();
                    UsageStats = new UsageStatistics();
                }
            }
        }
    }
}
