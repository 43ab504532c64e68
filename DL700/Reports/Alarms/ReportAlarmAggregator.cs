/*
 * Combines, with bitwise OR, the alarms of the visible view states, each taken at its own reading
 * index, into one Alarms value that raises change notifications. It aggregates once on
 * construction and again whenever ReAggregate is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MTCommon;

namespace LORRIRIA.Reports.Alarms
{
    public class ReportAlarmAggregator : NotifyPropertyChangedBase
    {
        private readonly object _syncObj = new object();
        private readonly IEnumerable<ViewStateAlarmLocation> _reportChildrenAlarmLocations;
        private readonly DateTime _timestamp;
        private AlarmTypes _alarms;

        public ReportAlarmAggregator( IEnumerable<ViewStateAlarmLocation> reportChildrenAlarmLocations, DateTime timestamp )
        {
            _reportChildrenAlarmLocations = reportChildrenAlarmLocations;
            _timestamp = timestamp;
            ReAggregate();
        }

        /// <summary>
        /// Setting an equal value raises no notification; ForcePropChanged notifies regardless.
        /// </summary>
        public AlarmTypes Alarms
        {
            get { return _alarms; }
            set
            {
                if ( _alarms == value )
                    return;

                _alarms = value;
                OnPropertyChanged( "Alarms" );
            }
        }

        internal void ReAggregate()
        {
            // The lock keeps concurrent re-aggregations from interleaving, so each one writes its
            // full result.
            lock ( _syncObj )
            {
                // Hidden view states are skipped entirely.
                var visibleViewStateLocations = _reportChildrenAlarmLocations.Where( a => a.ViewState.Visible );
                var alarms = AlarmTypes.None;
                foreach ( var viewStateLocation in visibleViewStateLocations )
                {
                    var readingIndex = viewStateLocation.ReadingIndex;
                    var viewStateAlarms = viewStateLocation.ViewState.Alarms;
                    // Reading indices outside the view state's alarm list add nothing. Example: a
                    // list of 5 alarms accepts indices 0 to 4.
                    if ( viewStateAlarms.Any() && readingIndex < viewStateAlarms.Count && readingIndex > -1 )
                    {
                        AlarmTypes stateAlarm;
                        // Any failure reading the entry counts as no alarm.
                        try
                        {
                            stateAlarm = viewStateAlarms[readingIndex];
                        }
                        catch
                        {
                            stateAlarm = AlarmTypes.None;
                        }

                        // Example: one state with alarm A and another with B yield A | B.
                        alarms = alarms | stateAlarm;
                    }
                }
                Alarms = alarms;
            }
        }

        /// <summary>
        /// Raises the notification even when Alarms has not changed.
        /// </summary>
        internal void ForcePropChanged()
        {
            OnPropertyChanged( "Alarms" );
        }
    }
}
