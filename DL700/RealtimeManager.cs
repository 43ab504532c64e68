namespace LORRIRIA
{
    using System;
    using System.Linq;

    /// <summary>Questions about the realtime datasets of <see cref="RealtimeAlarming"/>.</summary>
    public static class RealtimeManager
    {
        /// <summary>True when a realtime dataset matches <paramref name="predicate"/>.</summary>
        public static bool CheckContainsDataset(Func<RealtimeDataset, bool> predicate)
        {
            // Checks the current RealtimeAlarming.RealtimeDatasets and gives false when there are
            // none.
            return RealtimeAlarming.RealtimeDatasets.Any(predicate);
        }
    }
}
