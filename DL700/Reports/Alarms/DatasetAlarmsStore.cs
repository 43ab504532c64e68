/*
 * Writes alarm thresholds onto a dataset's channel values the first time the dataset is requested.
 * Entries are keyed by reading index and channel index, and each value holds a threshold type
 * number, a limit and a unit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelleNix;
using static VelleNix.Device;
using VelleNix.Units;

namespace LORRIRIA.Reports.Alarms
{
    internal sealed class DatasetAlarmsStore
    {
        private readonly Dataset _dataset;
        /// <summary>
        /// Key is (reading index, channel index); value is (threshold type, value, unit), converted
        /// in GetPopulatedDataset.
        /// </summary>
        private readonly IEnumerable<KeyValuePair<Tuple<int, int>, Tuple<int, double, Unit>>> _alarmedReadingsToAlarmThreshold;
        private IEnumerable<ReadingAlarmInfo> _readingAlarmThresholds;
        private bool _populated;

        internal DatasetAlarmsStore( Dataset dataset, IEnumerable<KeyValuePair<Tuple<int, int>, Tuple<int, double, Unit>>> alarmedReadingsToAlarmThreshold )
        {
            _dataset = dataset;
            _alarmedReadingsToAlarmThreshold = alarmedReadingsToAlarmThreshold;
        }

        internal Dataset GetPopulatedDataset()
        {
            // Population runs once; later calls return the same dataset without reapplying
            // thresholds, and an empty input still marks it populated.
            if ( !_populated )
            {
                
                if ( _alarmedReadingsToAlarmThreshold.Any() )
                {
                    _readingAlarmThresholds = _alarmedReadingsToAlarmThreshold.Select( a => new ReadingAlarmInfo( a.Key.Item1, a.Key.Item2, new ReadingAlarmThreshold( ( ReadingAlarmThresholdType ) a.Value.Item1, a.Value.Item2, a.Value.Item3 ) ) );
                    // Groups entries first per reading and channel, then per reading. Example:
                    // entries at (3,1), (3,1) and (3,2) give reading 3, with channel 1 holding two
                    // thresholds and channel 2 holding one.
                    foreach ( var timestampGroup in _readingAlarmThresholds.GroupBy( a => new { a.ReadingIndex, a.ChannelIndex } ).GroupBy( a => a.Key.ReadingIndex ) )
                    {
                        var timestampIndex = timestampGroup.Key;
                        foreach ( var channelGroup in timestampGroup )
                        {
                            var channelIndex = channelGroup.Key.ChannelIndex;
                            // Replaces the channel's thresholds with an array of all its entries;
                            // the indices must be valid for the dataset.
                            _dataset.Readings[timestampIndex].ChannelValues[channelIndex].MetAlarmThresholds = channelGroup.Select( a => a.Threshold ).ToArray();
                        }
                    }
                }

                _populated = true;
            }
            return _dataset;
        }

    }
}
