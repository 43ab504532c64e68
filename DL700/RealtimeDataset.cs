namespace LORRIRIA
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using VelleNix;

    /// <summary>
    /// A logger's dataset while it reads in realtime: a view of the dataset saved in the database and shown in the reports
    /// (same device and readings), with the time the realtime run is scheduled to end.
    /// </summary>
    public class RealtimeDataset : VelleNix.Dataset, IHaveDatabaseKey
    {
        private VelleNix.Dataset dataset;
        private DateTime scheduledEndTime;
        private Timer stopTimer;

        public RealtimeDataset(VelleNix.Dataset dataset, DateTime endTime)
            : base(dataset)
        {
            this.dataset = dataset;
            this.scheduledEndTime = endTime;
        }

        public VelleNix.Dataset Dataset { get { return this.dataset; } }
        public DateTime ScheduledEndTime { get { return this.scheduledEndTime; } }
        /// <summary>
        /// The comparison is done in UTC so that local and UTC start times compare on the same
        /// scale.
        /// </summary>
        public bool HasStarted { get { return this.dataset.StartTime.ToUniversalTime() <= DateTime.UtcNow; } }
        public Timer StopTimer { get { return this.stopTimer; } set { this.stopTimer = value; } }

        /// <summary>The logger's serial number.</summary>
        public string DatasetSerial { get { return this.Device.SerialNumber; } }

        /// <summary>The database key is the saved dataset's (it is set when that dataset is imported).</summary>
        long IHaveDatabaseKey.DatabaseKey { get { return this.dataset.DatabaseKey; } set { this.dataset.DatabaseKey = value; } }

        /// <summary>
        /// Adds the readings newer than the last one (a logger resends readings after a reconnect) through the saved dataset,
        /// so its reports and math channels are told.
        /// </summary>
        public new void AddReadings(IList<Device.ReadingValue> readings)
        {
            // With no readings yet, MinValue lets the whole batch through. A reading with the same
            // timestamp as the last one counts as resent and is dropped.
            var last = this.Readings.Count > 0 ? this.Readings[this.Readings.Count - 1].TimeStamp.ToUniversalTime() : DateTime.MinValue;
            var newer = readings.Where(a => a.TimeStamp.ToUniversalTime() > last).ToList();
            // The readings go to the saved dataset. An empty result is not forwarded.
            if (newer.Count > 0)
                this.dataset.AddReadings(newer);
        }
    }
}
