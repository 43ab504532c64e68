/*
 * Base for math channels computed from one dataset channel, plus a read-only list view over one
 * channel's reading statuses. SingleMathChannel caps inputs at one and exposes the first dataset
 * and channel index. It leaves the arithmetic to DoCalculation: new data points resume from the
 * count of values already computed, while a full recalculation clears values, times and statuses
 * and starts from zero. StatusIterator reads each status straight from the parent dataset's
 * readings, so its count and contents follow the dataset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelleNix;
using static VelleNix.Device;
using VelleNix.Units;

namespace LORRIRIA.Reports.DSViewStates
{
    public abstract class SingleMathChannel : ViewStateMathChannel
    {
        protected SingleMathChannel() { }

        protected SingleMathChannel(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }

        /// <summary>
        /// startIndex is the number of values already computed, or 0 after a clear; implementations
        /// append points from there.
        /// </summary>
        protected abstract void DoCalculation(int startIndex);

        public override int MaxAllowedChannels
        {
            get
            {
                return 1;
            }
        }

        public Dataset Dataset
        {
            get { return _Datasets.FirstOrDefault(); }
        }

        // this should never be accessed if Dataset == null
        public int ChannelIndex
        {
            // Returns the first stored index, or 0 when none is stored.
            get { return this.channelIndices.FirstOrDefault(); }
        }

        protected override int GetSetLength()
        {
            var ds = this.Dataset;
            // Length is the reading count of the single dataset, or 0 when no dataset is set.
            return ds == null ? 0 : (int)ds.Readings.Count;
        }

        protected override void OnDataPointAdded(Dataset sender, DataPointsAddedEventArgs e)
        {
            // Resumes at the end of the computed values, so earlier points are not computed again.
            DoCalculation(_values.Count);
        }

        protected override void ClearAndRecalculate()
        {
            // Values, times and statuses are cleared together, so they stay aligned before
            // recomputing from index 0.
            _values.Clear();
            times.Clear();
            status.Clear();
            DoCalculation(0);
        }
    }

    /// <summary>
    /// Presents one channel's status across a dataset's readings as a list without building a
    /// separate collection; index i maps to Readings[i].ChannelValues[channel].Status, and members
    /// that would modify the list throw NotImplementedException.
    /// </summary>
    public class StatusIterator : IList<ReadingStatus>
    {
        Dataset _parent;
        int _channel;

        public StatusIterator(Dataset parent, int channel)
        {
            _parent = parent;
            _channel = channel;
        }

        private ReadingStatus Convert(ReadingValue val)
        {
            return val.ChannelValues[_channel].Status;
        }
        #region IList<ReadingStatus> Members

        public int IndexOf(ReadingStatus item)
        {
            throw new NotImplementedException();
        }

        public void Insert(int index, ReadingStatus item)
        {
            throw new NotImplementedException();
        }

        public void RemoveAt(int index)
        {
            throw new NotImplementedException();
        }

        public ReadingStatus this[int index]
        {
            get
            {
                return _parent.Readings[index].ChannelValues[_channel].Status;
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        #endregion

        #region ICollection<ReadingStatus> Members

        public void Add(ReadingStatus item)
        {
            throw new NotImplementedException();
        }

        public void Clear()
        {
            throw new NotImplementedException();
        }

        public bool Contains(ReadingStatus item)
        {
            // Linear scan over every reading of the parent dataset.
            return _parent.Readings.Select(Convert).Contains(item);
        }

        public void CopyTo(ReadingStatus[] array, int arrayIndex)
        {
            // Writes Count items starting at arrayIndex; the target array must have room for all
            // of them.
            for (int i = 0; i < Count; i++)
                array[i + arrayIndex] = this[i];
        }

        public int Count
        {
            get { return _parent.Readings.Count; }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        public bool Remove(ReadingStatus item)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region IEnumerable<ReadingStatus> Members

        public IEnumerator<ReadingStatus> GetEnumerator()
        {
            for (int i = 0; i < Count; i++)
                yield return this[i];
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion
    }
}
