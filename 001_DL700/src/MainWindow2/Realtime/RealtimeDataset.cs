namespace LORRIRIA
{
    using System;
    using System.Threading;

    public class RealtimeDataset
    {
        private VelleNix.Dataset dataset;
        private DateTime scheduledEndTime;
        private Timer stopTimer;

        public RealtimeDataset(VelleNix.Dataset dataset, DateTime endTime)
        {
            this.dataset = dataset;
            this.scheduledEndTime = endTime;
        }

        public VelleNix.Dataset Dataset { get { return this.dataset; } }
        public DateTime ScheduledEndTime { get { return this.scheduledEndTime; } }
        public bool HasStarted { get { return this.dataset.StartTime.ToUniversalTime() <= DateTime.UtcNow; } }
        public Timer StopTimer { get { return this.stopTimer; } set { this.stopTimer = value; } }
    }
}
