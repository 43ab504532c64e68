/*
 * Decides whether a workflow's time trigger fires in the current minute, from a start time and a
 * recurrence. Both properties raise change notice and rebuild the description when set to a new
 * value, and the copy and serialization constructors go through the same setters. Test and
 * GetNextTriggerTime both cut the clock down to the whole minute and ask NextOccurrence for the
 * first occurrence at or after it. NextOccurrence estimates how many periods have passed since the
 * start and then steps forward through Occurrence. GetObjectData writes under the same two names
 * the serialization constructor reads.
 */
using VelleNix;
using System;
using System.Runtime.Serialization;
using LORRIRIA.Properties;

namespace LORRIRIA.Workflows.WorkFlowTriggers
{
    /// <summary>How often a time trigger comes back after its start time.</summary>
    public enum TimeTriggerRecurrence
    {
        OneTime,
        Daily,
        Weekly,
        Monthly,
        Yearly
    }

    /// <summary>
    /// Fires in the minute of its start time and, when recurring, in the same minute of each later day, week, month or year.
    /// The workflow's one-minute timer tests it.
    /// </summary>
    [Serializable]
    public class TimeWorkFlowTrigger : SyncWorkFlowTrigger
    {
        private const string StartTimePropertyString = "StartTime";
        private const string RecurrencePropertyString = "Recurrence";

        private DateTime _startTime;
        private TimeTriggerRecurrence _recurrence;

        public TimeWorkFlowTrigger()
        {
            // One minute past the start of the current minute, so a new trigger lies ahead and
            // first fires in the next whole minute.
            StartTime = CurrentMinute().AddMinutes(1);
        }

        protected TimeWorkFlowTrigger(TimeWorkFlowTrigger trigger)
            : base(trigger)
        {
            StartTime = trigger.StartTime;
            Recurrence = trigger.Recurrence;
        }

        protected TimeWorkFlowTrigger(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Entries with other names, such as those of the base class, are skipped. A missing
            // entry leaves its field at default, which is OneTime for the recurrence.
            foreach (SerializationEntry entry in info)
            {
                switch (entry.Name)
                {
                    case StartTimePropertyString:
                        StartTime = info.GetDateTime(entry.Name);
                        break;
                    case RecurrencePropertyString:
                        Recurrence = (TimeTriggerRecurrence)info.GetValue(entry.Name, typeof(TimeTriggerRecurrence));
                        break;
                }
            }
        }

        public override string Name => WorkflowsRes.TimeTriggerName;

        public DateTime StartTime
        {
            get => _startTime;
            set
            {
                if (value == _startTime)
                    return;
                _startTime = value;
                OnPropertyChanged(StartTimePropertyString);
                UpdateDescription();
            }
        }

        public TimeTriggerRecurrence Recurrence
        {
            get => _recurrence;
            set
            {
                if (value == _recurrence)
                    return;
                _recurrence = value;
                OnPropertyChanged(RecurrencePropertyString);
                UpdateDescription();
            }
        }

        /// <summary>The next time the trigger fires (the current minute counts); default when a one-time trigger has passed.</summary>
        public DateTime GetNextTriggerTime() => NextOccurrence(CurrentMinute());

        public override WorkFlowTrigger Clone() => new TimeWorkFlowTrigger(this);

        /// <summary>True in the minute of an occurrence.</summary>
        protected override bool Test(Device d)
        {
            DateTime minute = CurrentMinute();
            DateTime next = NextOccurrence(minute);
            // Fires when the next occurrence falls inside the current minute. A start of 10:00:30
            // tested at 10:00 gives next 10:00:30, which is below 10:01, so the result is true.
            // Default means a one-time trigger that has passed.
            return next != default(DateTime) && next < minute.AddMinutes(1);
        }

        protected override void UpdateDescription()
        {
            string format;
            switch (Recurrence)
            {
                case TimeTriggerRecurrence.Daily: format = WorkflowsRes.TimeTriggerDescDailyFormat; break;
                case TimeTriggerRecurrence.Weekly: format = WorkflowsRes.TimeTriggerDescWeeklyFormat; break;
                case TimeTriggerRecurrence.Monthly: format = WorkflowsRes.TimeTriggerDescMonthlyFormat; break;
                case TimeTriggerRecurrence.Yearly: format = WorkflowsRes.TimeTriggerDescYearlyFormat; break;
                default: format = WorkflowsRes.TimeTriggerDescOneTimeFormat; break;
            }
            Description = string.Format(format, StartTime);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(StartTimePropertyString, StartTime);
            info.AddValue(RecurrencePropertyString, Recurrence);
        }

        private static DateTime CurrentMinute()
        {
            DateTime now = DateTime.Now;
            // Seconds and smaller parts are dropped while the Kind is kept, so every test within
            // one minute sees the same value.
            return new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0, now.Kind);
        }

        /// <summary>The first occurrence at or after <paramref name="time"/>.</summary>
        private DateTime NextOccurrence(DateTime time)
        {
            // At or before the start, the start itself is next, whatever the recurrence.
            if (time <= StartTime)
                return StartTime;
            if (Recurrence == TimeTriggerRecurrence.OneTime)
                return default(DateTime);

            // k estimates the number of periods between the start and time without overshooting,
            // so the loop below only ever steps forward. For Daily with a start of 10:00 and a
            // time three days and two hours later, TotalDays 3.08 gives k = 3. Start plus three
            // days is earlier than time, so k becomes 4 and that day's 10:00 is returned.
            int k;
            switch (Recurrence)
            {
                case TimeTriggerRecurrence.Daily: k = (int)(time - StartTime).TotalDays; break;
                case TimeTriggerRecurrence.Weekly: k = (int)((time - StartTime).TotalDays / 7); break;
                // Counts calendar months only. When time's day is earlier than the start's day,
                // the estimate already lands at or after time and the loop does not run.
                case TimeTriggerRecurrence.Monthly: k = (time.Year - StartTime.Year) * 12 + time.Month - StartTime.Month; break;
                default: k = time.Year - StartTime.Year; break;
            }
            while (Occurrence(k) < time)
                k++;
            return Occurrence(k);
        }

        private DateTime Occurrence(int k)
        {
            switch (Recurrence)
            {
                case TimeTriggerRecurrence.Daily: return StartTime.AddDays(k);
                case TimeTriggerRecurrence.Weekly: return StartTime.AddDays(7 * k);
                // AddMonths and AddYears clamp to the month's last day, so a start on the 31st
                // occurs on the 30th in a 30-day month.
                case TimeTriggerRecurrence.Monthly: return StartTime.AddMonths(k);
                default: return StartTime.AddYears(k);
            }
        }
    }
}
