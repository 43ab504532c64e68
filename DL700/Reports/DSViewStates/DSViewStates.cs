/*
 * Derives one combined series from several datasets' channel readings, and also exposes a
 * read-only list of per-reading alarm flags for a single channel. The abstract multi-channel base
 * lines the datasets up in time by moving one counter per dataset along its readings. At each step
 * it takes the earliest pending timestamp and fills one value per dataset, either the last known
 * value or a linear interpolation. The subclass's DoCalculation turns those values into a point,
 * which goes to AddPoint. Afterwards status, _values and times are cut back to the length from
 * GetSetLength, and AveragingMode is written by GetObjectData and read back by the serialization
 * constructor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using LORRIRIA.Reports.Alarms;
using VelleNix;
using static VelleNix.Device;
using MTCommon.Extensions;
using VelleNix.Units;
using LORRIRIA.Properties;

namespace LORRIRIA.Reports.DSViewStates
{
    /// <summary>
    /// Read-only list view with one entry per reading of the dataset, computed on demand from that
    /// reading's alarm thresholds for the given channel; every mutating member throws
    /// NotSupportedException.
    /// </summary>
    public class AlarmList : IList<AlarmTypes>
    {
        private Dataset _dataset;
        private int _channelIndex;

        public AlarmList(Dataset dataset, int channelIndex)
        {
            _dataset = dataset;
            _channelIndex = channelIndex;
        }

        #region Implementation of IEnumerable

        /// <summary>
        /// Each element is produced through the indexer, so enumerating recomputes the alarm flags
        /// rather than reading a stored list.
        /// </summary>
        public IEnumerator<AlarmTypes> GetEnumerator()
        {
            for (var i = 0; i < Count; i++)
                yield return this[i];
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region Implementation of ICollection<AlarmTypes>

        /// <summary>
        /// Counts readings of the whole dataset; the channel index only matters when an element is
        /// read.
        /// </summary>
        public int Count
        {
            get
            {
                return _dataset.Readings.Count;
            }
        }

        public bool IsReadOnly { get { return true; } }

        public AlarmTypes this[int index]
        {
            get
            {
                // Maps each met threshold to a flag: HighLimit becomes High, LowLimit becomes Low,
                // and any other type becomes None.
                var alarmThresholds = _dataset.Readings[index].ChannelValues[_channelIndex].MetAlarmThresholds.Select(a =>
                                        {
                                            switch (a.Type)
                                            {
                                                case ReadingAlarmThresholdType.HighLimit:
                                                    return AlarmTypes.High;
                                                case ReadingAlarmThresholdType.LowLimit:
                                                    return AlarmTypes.Low;
                                                default:
                                                    return AlarmTypes.None;
                                            }
                                        });

                // The flags are OR-combined, so a reading that meets both a high and a low
                // threshold yields High | Low; a reading with no met thresholds yields None.
                return alarmThresholds.Any() 
                    ? alarmThresholds.Aggregate((a, b) => a | b) 
                    : AlarmTypes.None;
            }
            set { throw new NotSupportedException(); }
        }

        public int IndexOf(AlarmTypes item) { throw new NotSupportedException(); }
        public void Insert(int index, AlarmTypes item) { throw new NotSupportedException(); }
        public void RemoveAt(int index) { throw new NotSupportedException(); }
        public void Add(AlarmTypes item) { throw new NotSupportedException(); }
        public void Clear() { throw new NotSupportedException(); }
        public bool Contains(AlarmTypes item) { throw new NotSupportedException(); }

        /// <summary>
        /// Fills the array from position arrayIndex onward, starting with element 0 of this list.
        /// </summary>
        public void CopyTo(AlarmTypes[] array, int arrayIndex)
        {
            for (var i = 0; i < array.Length - arrayIndex; i++)
                array[i + arrayIndex] = this[i];
        }

        public bool Remove(AlarmTypes item) { throw new NotSupportedException(); }

        #endregion
    }

    [Serializable]
    public class DSViewStateMathAbs : DSViewStateMultiMathChannel
    {
        public DSViewStateMathAbs() { }

        protected DSViewStateMathAbs(SerializationInfo info, StreamingContext context)
            : base(info, context) { }

        public override string Description
        {
            get { return MathChannelRes.AbsoluteValueChannelDesc; }
        }

        /// <summary>
        /// Square root of the sum of squares, so inputs 3 and 4 give 5; a NaN input makes the
        /// result NaN, and CalculatePoints then skips that point.
        /// </summary>
        protected override double DoCalculation(IList<double> values)
        {
            return Math.Sqrt(values.Sum(a => Math.Pow(a, 2)));
        }
    }

    [Serializable]
    public class DSViewStateMathAverage : DSViewStateMultiMathChannel
    {
        public DSViewStateMathAverage() { }

        protected DSViewStateMathAverage(SerializationInfo info, StreamingContext context)
            : base(info, context) { }

        public override string Description
        {
            get { return MathChannelRes.AverageChannelDesc; }
        }

        /// <summary>
        /// Arithmetic mean of the per-dataset values; a NaN in any slot makes the point NaN.
        /// </summary>
        protected override double DoCalculation(IList<double> values)
        {
            return values.Average();
        }
    }

    [Serializable]
    public class DSViewStateMathDelta : DSViewStateMultiMathChannel
    {
        public DSViewStateMathDelta() { }

        protected DSViewStateMathDelta(SerializationInfo info, StreamingContext context)
            : base(info, context) { }

        public override string Description
        {
            get { return MathChannelRes.DeltaChannelDesc; }
        }

        /// <summary>
        /// Spread between the largest and smallest value, so inputs 2, 7 and 5 give 5.
        /// </summary>
        protected override double DoCalculation(IList<double> values)
        {
            return values.Max() - values.Min();
        }
    }

    [Serializable]
    public class DSViewStateMathStandardDeviation : DSViewStateMultiMathChannel
    {
        public DSViewStateMathStandardDeviation() { }

        protected DSViewStateMathStandardDeviation(SerializationInfo info, StreamingContext context)
            : base(info, context) { }

        public override string Description
        {
            get { return MathChannelRes.StandardDeviationChannelDesc; }
        }
       
        /// <summary>
        /// Delegates to the StandardDeviation extension from the imported common extensions.
        /// </summary>
        protected override double DoCalculation(IList<double> values)
        {
            return values.StandardDeviation();
        }
    }

    [Serializable]
    public class DSViewStateMaxChannel : DSViewStateMultiMathChannel
    {
        public DSViewStateMaxChannel() { }

        protected DSViewStateMaxChannel(SerializationInfo info, StreamingContext context)
            : base(info, context) { }

        public override string Description
        {
            get { return MathChannelRes.MaxChannelDesc; }
        }

        protected override double DoCalculation(IList<double> values)
        {
            return values.Max();
        }
    }

    [Serializable]
    public class DSViewStateMinChannel : DSViewStateMultiMathChannel
    {
        public DSViewStateMinChannel() { }

        protected DSViewStateMinChannel(SerializationInfo info, StreamingContext context)
            : base(info, context) { }

        public override string Description
        {
            get { return MathChannelRes.MinChannelDesc; }
        }

        protected override double DoCalculation(IList<double> values)
        {
            return values.Min();
        }
    }

    /// <summary>
    /// Base for channels that combine any number of dataset channels; subclasses supply only
    /// DoCalculation and a description, while this class does the time alignment, the point
    /// bookkeeping and the persistence of AveragingMode.
    /// </summary>
    [Serializable]
    public abstract class DSViewStateMultiMathChannel : ViewStateMathChannel
    {
        protected DSViewStateMultiMathChannel() { }

        protected DSViewStateMultiMathChannel(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Scans the entries rather than reading AveragingMode directly, so a stream without
            // that entry leaves the field at its default instead of throwing.
            foreach (SerializationEntry entry in info)
                if (entry.Name == "AveragingMode")
                    _AveragingMode = (AveragingMode)info.GetValue(entry.Name, typeof(AveragingMode));
        }

        /// <summary>
        /// Receives one value per dataset slot, in Datasets order, and returns the combined value;
        /// returning NaN suppresses the point.
        /// </summary>
        protected abstract double DoCalculation(IList<double> values);

        private AveragingMode _AveragingMode;
        public AveragingMode AveragingMode
        {
            get { return _AveragingMode; }
            // Assigning the current value again does nothing; a real change raises the property
            // and unit notifications and marks the state modified.
            set
            {
                if (value == _AveragingMode)
                    return;

                _AveragingMode = value;
                OnPropertyChanged("AveragingMode");
                OnUnitChanged();
                Modified = true;
            }
        }

        public override int MaxAllowedChannels
        {
            get
            {
                // No limit on the number of source channels unless a subclass overrides this.
                return int.MaxValue;
            }
        }

        #region Image Events

        /// <summary>
        /// Appends new points after those already calculated, so it relies on times already holding
        /// at least one point.
        /// </summary>
        protected override void OnDataPointAdded(Dataset sender, DataPointsAddedEventArgs e)
        {
            var counters = new int[Datasets.Count];

            //This will be the registering time stamp
            var current = times.Last().AddTicks(1).ToUniversalTime();

            for (var i = 0; i < counters.Length; i++)
            {
                if (Datasets[i] == null) continue;

                // Moves each counter past readings earlier than the registering time, leaving it
                // on the first unprocessed reading.
                while (counters[i] < Datasets[i].Readings.Count
                    && Datasets[i].Readings[counters[i]].TimeStamp.ToUniversalTime() < current)
                        counters[i]++;
            }

            // Passes times.Count as the starting index so new points follow the existing ones.
            CalculatePoints(counters, times.Count, GetSetLength());
        }

        #endregion

        #region GetLength

        /// <summary>
        /// Returns the number of points the combined series should hold. For example, dataset A at
        /// t=0,10,20,30 and B at t=5,15,25 overlap from 5 to 25; the distinct times in that window
        /// are 5,10,15,20,25, so the length is 5.
        /// </summary>
        protected override int GetSetLength()
        {
            //no data.
            if (Datasets.Count == 0)
                return 0;

            //if there is only 1 dataset, let the dataset handle everything.
            if (Datasets.Count <= 1)
                return Datasets[0]?.Readings.Count ?? 0;

            //can't determine it if there is only one instance of this dataset.
            if (Datasets.Any(a => a != null && a.Readings.Count < 2))
                return 0;   //send 0 so the ClearAndRecalculate is performed.

            // The overlap starts at the latest first reading and ends at the earliest last reading
            // across the non-null datasets.
            var ActiveDatasets = _Datasets.Where(a => a != null);
            var minDTMUtc = ActiveDatasets.Max(a => a.Readings[0].TimeStamp.ToUniversalTime());
            var maxDTMUtc = ActiveDatasets.Min(a => a.Readings.Last().TimeStamp.ToUniversalTime());

            return ActiveDatasets
                .SelectMany(a => a.Time.Select(e => e.ToUniversalTime()))
                .Where(a => a >= minDTMUtc && a <= maxDTMUtc)
                .Distinct()
                .Count();
        }

        #endregion

        #region Collection Calculations

        /// <summary>
        /// Unit used to convert the readings of slot index; by default every slot uses the
        /// channel's own Unit.
        /// </summary>
        protected virtual Unit GetUnit(int index)
        {
            return Unit;
        }

        /// <summary>
        /// Interpolation mode: a dataset with a reading exactly at the current time supplies that
        /// reading and has its counter advanced. Otherwise the value is interpolated between the
        /// previous and the next reading, and the counter stays put for a later step.
        /// </summary>
        private void GetLinearValue(double[] calcValues, ReadingStatus[] readingStatuses, int[] counters, DateTime currentDT)
        {
            var current = currentDT.ToUniversalTime();
            for (var i = 0; i < counters.Length; i++)
            {
                var dataset = Datasets[i];

                //we want to leave the value of Nan because we are not calculation
                //with null values (unlike other types)
                if (dataset == null)
                {
                    // A null dataset is set to NaN on every step, so any calculation that
                    // propagates NaN yields no point.
                    calcValues[i] = double.NaN;
                    continue;
                }

                var channelIndex = channelIndices[i];
                var channel = dataset.Device.Channels[channelIndex];
                var counter = counters[i];
                var unit = GetUnit(i);
                // The resolution for the channel's sensor unit, target unit and reading rate is
                // passed to every conversion so values are rounded consistently.
                var resolution = GetPrecisionResolution(channel.SensorUnit, channel, unit, dataset.Device.ReadingRate.Seconds).Resolution;

                if (dataset.Time[counter].ToUniversalTime() == current)
                {
                    calcValues[i] = DatasetConversionHelper.ConvertSingleReading(counter, dataset, channelIndex, unit, resolution);
                    readingStatuses[i] = dataset.Readings[counter].ChannelValues[channelIndex].Status;
                    counters[i]++;
                    continue;
                }

                // With no earlier reading there is nothing to interpolate from, so the slot keeps
                // whatever value and status it held from the previous step.
                if (counter <= 0)
                    continue;

                var indexLower = counter - 1;
                var indexHigher = counter;
                var readingLower = dataset.Readings[indexLower];
                var readingHigher = dataset.Readings[indexHigher];
                var timeLower = readingLower.TimeStamp.ToUniversalTime();
                var timeHigher = readingHigher.TimeStamp.ToUniversalTime();
                // Fraction of the gap already elapsed: with 10 at t=0 and 20 at t=10, a current
                // time of t=4 gives 0.4, and the value below comes out as 14.
                var relative = (current - timeLower).TotalSeconds / (timeHigher - timeLower).TotalSeconds;
                var statusLower = readingLower.ChannelValues[channelIndex].Status;
                var statusHigher = readingHigher.ChannelValues[channelIndex].Status;
                var valueLower = DatasetConversionHelper.ConvertSingleReading(indexLower, dataset, channelIndex, unit, resolution);
                var valueHigher = DatasetConversionHelper.ConvertSingleReading(indexHigher, dataset, channelIndex, unit, resolution);

                calcValues[i] = valueLower + (valueHigher - valueLower) * relative;
                // The interpolated value is marked Error only when both surrounding readings are
                // Error.
                readingStatuses[i] = DetermineReadingStatus(statusLower, statusHigher);
            }
        }

        /// <summary>
        /// Last-value mode: an exact time match supplies that reading and advances the counter;
        /// otherwise the most recent earlier reading is held. Its counter is left unchanged so it
        /// can match a later time.
        /// </summary>
        private void GetValueLast(double[] calcValues, ReadingStatus[] readingStatuses, int[] counters, DateTime currentDT)
        {
            var current = currentDT.ToUniversalTime();

            for (var i = 0; i < counters.Length; i++)
            {
                var dataset = Datasets[i];

                //we want to leave the value of Nan because we are not calculation
                //with null values (unlike other types)
                if (dataset == null)
                {
                    calcValues[i] = double.NaN;
                    continue;
                }

                var channelIndex = channelIndices[i];
                var channel = dataset.Device.Channels[channelIndex];
                var counter = counters[i];
                var unit = GetUnit(i);
                var resolution = GetPrecisionResolution(channel.SensorUnit, channel, unit, dataset.Device.ReadingRate.Seconds).Resolution;

                if (dataset.Time[counter].ToUniversalTime() == current)
                {
                    calcValues[i] = DatasetConversionHelper.ConvertSingleReading(counter, dataset, channelIndex, unit, resolution);
                    readingStatuses[i] = dataset.Readings[counter].ChannelValues[channelIndex].Status;
                    counters[i]++;
                }
                else if (counter > 0)
                {
                    calcValues[i] = DatasetConversionHelper.ConvertSingleReading(counter - 1, dataset, channelIndex, unit, resolution);
                    readingStatuses[i] = dataset.Readings[counter - 1].ChannelValues[channelIndex].Status;
                }
            }
        }

        /// <summary>
        /// Returns Error only when every given status is Error; any mix containing another status
        /// gives Normal.
        /// </summary>
        private ReadingStatus DetermineReadingStatus(params ReadingStatus[] statuses)
        {
            return statuses.All(a => a == ReadingStatus.Error)
                ? ReadingStatus.Error
                : ReadingStatus.Normal;
        }

        #endregion

        #region CalculatePoints

        /// <summary>
        /// Full recalculation entry point, which writes points from index 0.
        /// </summary>
        private void CalculatePoints(int setLength, int[] counters)
        {
            CalculatePoints(counters, 0, setLength);
        }

        /// <summary>
        /// Repeatedly picks the earliest pending timestamp among the datasets, fills the shared
        /// values and statuses arrays, and adds a point. The arrays persist across steps, so a slot
        /// that is not updated keeps its previous value.
        /// </summary>
        private void CalculatePoints(int[] counters, int index, int setLength)
        {
            var values = new double[Datasets.Count];
            var statuses = new ReadingStatus[Datasets.Count];

            DateTime currentDT;
            double? previousPointValue = null;

            while (true)
            {
                currentDT = DateTime.MaxValue;

                for (var i = 0; i < counters.Length; i++)
                {
                    if (Datasets[i] != null)
                    {
                        // Stops the whole run as soon as any dataset has used up its readings,
                        // which keeps the series inside the common time range.
                        if (counters[i] >= Datasets[i].Readings.Count)
                        {
                            currentDT = DateTime.MaxValue;
                            break;
                        }

                        if (currentDT > Datasets[i].Time[counters[i]])
                            currentDT = Datasets[i].Time[counters[i]];
                    }
                }


                if (currentDT == DateTime.MaxValue)
                    break;

                switch (AveragingMode)
                {
                    case AveragingMode.LastValue:
                        GetValueLast(values, statuses, counters, currentDT);
                        break;
                    case AveragingMode.Interpolation:
                        GetLinearValue(values, statuses, counters, currentDT);
                        break;
                }

                // A NaN result is not added, but it is remembered, so the next valid point is
                // marked Error to flag the gap. The point index only advances for points that are
                // actually added.
                var point = DoCalculation(values);
                if (!double.IsNaN(point))
                {
                    var pointStatus = (previousPointValue.HasValue && double.IsNaN(previousPointValue.Value))
                      ? ReadingStatus.Error
                      : DetermineReadingStatus(statuses);

                    AddPoint(point, pointStatus, currentDT, index++);
                }
                previousPointValue = point;
            }

            //remove the readings that are out of rang
            foreach (var key in status.Keys.Where(a => a >= setLength).ToArray())
                status.Remove(key);

            //remove the unused indicating this is just to make sure we correctly duplicated data if needed.
            while (_values.Count > setLength)
            {
                _values.RemoveAt(_values.Count - 1);
                times.RemoveAt(times.Count - 1);
            }
        }

        /// <summary>
        /// Rebuilds the series from scratch; when there are no datasets or no usable length, all
        /// stored values, times and statuses are cleared.
        /// </summary>
        protected override void ClearAndRecalculate()
        {
            if (Datasets.Count == 0 || GetSetLength() == 0)
            {
                _values.Clear();
                times.Clear();
                status.Clear();
                return;
            }

            var counters = new int[Datasets.Count];
            // The latest first-reading time is where all datasets begin to overlap.
            var dateMax = _Datasets.Where(a => a != null).Select(a => a.Readings[0].TimeStamp.ToUniversalTime()).Max();

            //move the beginning readings to the start time.
            for (var i = 0; i < counters.Length; i++)
            {
                if (Datasets[i] == null) continue;

                // Moves each counter up to the first reading at or after that common start.
                while (Datasets[i].Readings[counters[i]].TimeStamp.ToUniversalTime() < dateMax
                    && counters[i] < Datasets[i].Readings.Count)
                        counters[i]++;
            }

            // The set length is computed again here and used to trim any leftover points beyond
            // it.
            CalculatePoints(GetSetLength(), counters);
        }

        #endregion

        /// <summary>
        /// Writes AveragingMode alongside the base data so the serialization constructor can
        /// restore it.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("AveragingMode", AveragingMode);
        }
    }

    /// <summary>
    /// Subtracts the second source channel from the first; it is limited to two channels.
    /// </summary>
    [Serializable]
    public class DSViewStateSubChannel : DSViewStateMultiMathChannel
    {
        public DSViewStateSubChannel() { }

        protected DSViewStateSubChannel(SerializationInfo info, StreamingContext context)
            : base(info, context) { }

        public override string Description
        {
            get { return MathChannelRes.SubtractionChannelDesc; }
        }

        public override int MaxAllowedChannels
        {
            get
            {
                return 2;
            }
        }

        protected override double DoCalculation(IList<double> values)
        {
            // With a single source channel its value passes through unchanged; otherwise, for
            // example, 10 and 4 give 6.
            if (values.Count == 1)
                return values[0];

            return values[0] - values[1];
        }
    }
}
