/*
 * Computes a derived series from one or more source channels, each held as a dataset plus a
 * channel index in the parallel lists _Datasets and channelIndices, which are kept at matching
 * positions. AddDataset checks a pair with CanAddChannel, subscribes to its DataPointsAdded event
 * and takes its units from the first pair; a full rebuild then runs through OnUnitChanged and
 * Recalculate, which calls the subclass's ClearAndRecalculate. New source points go to
 * set_DataPointAdded, which lets the subclass update through OnDataPointAdded and then reports
 * only the newest point. Subclasses store results through AddPoint, which keeps values, times,
 * status and alarms aligned by point index.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using VelleNix;
using VelleNix.Channels;
using static VelleNix.Device;
using VelleNix.Units;
using MTCommon.Extensions;
using LORRIRIA.Helper_Classes;
using static LORRIRIA.Helpers;
using LORRIRIA.Properties;
using LORRIRIA.Reports.Alarms;

namespace LORRIRIA.Reports.DSViewStates
{
    public abstract class ViewStateMathChannel : ViewStateBase
    {
        #region Variables/Properties

        #region Common to Base Class

        private IteratorHelper<ReadingStatus> _statusHelper;
        private readonly IList<AlarmTypes> _alarms = new List<AlarmTypes>();

        private ReadOnlyObservableCollection<Dataset> _ROSets;

        /// <summary>
        /// Holds one timestamp per calculated point, in the same order as _values.
        /// </summary>
        protected readonly List<DateTime> times = new List<DateTime>();
        /// <summary>
        /// Reading status per calculated point, keyed by the point index that was passed to
        /// AddPoint.
        /// </summary>
        protected readonly Dictionary<int, ReadingStatus> status = new Dictionary<int, ReadingStatus>();

        #endregion

        /// <summary>
        /// Channel index for the dataset at the same position in _Datasets; a null dataset slot
        /// still keeps its channel entry here.
        /// </summary>
        protected readonly List<int> channelIndices = new List<int>();
        protected readonly ObservableCollection<Dataset> _Datasets = new ObservableCollection<Dataset>();

        public abstract String Description { get; }

        /// <summary>The sensor unit of the channels this math channel calculates from.</summary>
        public Unit DataSourceUnits
        {
            get
            {
                // Uses the first non-null slot, for example _Datasets [null, A] with
                // channelIndices [3, 1] gives i = 1 and A's channel 1 sensor unit; with no
                // non-null slot, ViewBaseUnit is returned.
                int i = _Datasets.Any(a => a != null) ? _Datasets.IndexOf(_Datasets.First(a => a != null)) : -1;
                return i < 0 ? ViewBaseUnit : _Datasets[i].Device.Channels[channelIndices[i]].SensorUnit;
            }
        }
        public abstract int MaxAllowedChannels { get; }

        protected abstract int GetSetLength();
        #endregion

        #region Constructor(s)

        public ViewStateMathChannel() :base()
        {
            this.Title = MathChannelRes.MathChannelTitle;
            this._values = new Collection<DBox>();
        }

        protected ViewStateMathChannel(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Reads the two parallel arrays written by GetObjectData: a store index per slot, or
            // -1 for a null slot, and the channel index for that slot.
            long[] setsIndices = (long[])info.GetValue("Datasets", typeof(long[]));
            int[] channels = (int[])info.GetValue("Channels", typeof(int[]));

            for (int s = 0; s < setsIndices.Length; s++)
            {
                long setIndex = setsIndices[s];
                int channel = channels[s];

                // A null slot is restored directly, skipping the checks and event subscription in
                // AddDataset, so its position and channel stay as they were saved.
                if (setIndex < 0)
                {
                    this._Datasets.Add(null);
                    this.channelIndices.Add(channel);
                }
                else
                {
                    // Requires context.Context to be an ISerializerDestination that can resolve
                    // the stored index back to a Dataset; AddDataset then checks the pair,
                    // subscribes to it and sets units.
                    this.AddDataset((context.Context as ISerializerDestination).FetchDataset(setIndex),
                        channel);
                }
            }

            // Resets Modified once the dataset list has been rebuilt from the stream.
            this.Modified = false;
        }
        #endregion

        #region Overrides
        public override IList<DateTime> Time
        {
            get { return this.times; }
        }

        public override IList<ReadingStatus> Status
        {
            get
            {
                if (this._statusHelper == null)
                {
                    // Created once and reused; it is built over the status dictionary and the
                    // GetSetLength method.
                    this._statusHelper = new IteratorHelper<ReadingStatus>(this.status, this.GetSetLength);
                }

                return this._statusHelper;
            }
        }

        public override IList<AlarmTypes> Alarms
        {
            get { return this._alarms; }
        }

        public override string ChannelHeaderText
        {
            get { return Resources.ChannelHeaderMath; }
        }
        #endregion

        #region Channel Data (common to Base class)

        public ReadOnlyObservableCollection<Dataset> Datasets
        {
            get
            {
                if (this._ROSets == null)
                {
                    // The read-only wrapper is built once over _Datasets, so it shows later adds
                    // and removals.
                    this._ROSets = new ReadOnlyObservableCollection<Dataset>(this._Datasets);
                }

                return this._ROSets;
            }

        }


        private bool CheckForDuplicateDataset(Dataset set, int channel)
        {
            for (int s = 0; s < this._Datasets.Count; s++)
            {
                // A pair is a duplicate only when both the dataset reference and the channel index
                // match; the same dataset on another channel is accepted.
                if (this._Datasets[s] == set && this.channelIndices[s] == channel)
                {
                    return true;
                }
            }

            return false;
        }

        public bool HasDataset(Dataset set, int channel)
        {
            return this.CheckForDuplicateDataset(set, channel);
        }

        protected virtual bool CanAddChannel(Dataset d, int channel)
        {
            if (this.CheckForDuplicateDataset(d, channel))
            {
                return false;
            }

            // For example, with MaxAllowedChannels of 2 and two pairs already present, a third is
            // refused.
            if (this._Datasets.Count >= this.MaxAllowedChannels)
            {
                return false;
            }

            // The first pair sets ViewBaseUnit, so every later channel must have that same sensor
            // unit.
            if (this._Datasets.Count > 0
                && this.ViewBaseUnit != d.Device.Channels[channel].SensorUnit)
            {
                return false;
            }

            return true;
        }

        public void AddDataset(Dataset set, int channel)
        {
            if (!this.CanAddChannel(set, channel))
            {
                throw new MathChannelException(ExceptionsRes.CannotAddChannel);
            }

            this._Datasets.Add(set);
            this.channelIndices.Add(channel);
            // Each added pair subscribes once; RemoveDataset undoes this subscription.
            set.DataPointsAdded += this.set_DataPointAdded;

            Unit baseUnit = set.Device.Channels[channel].SensorUnit;
            Unit viewUnit  = DatasetViewState.SelectUnit(set, channel);

            // When UpdateUnit changed the unit properties it returns true and OnUnitChanged is not
            // called here; otherwise OnUnitChanged is called directly so the values are rebuilt
            // with the new pair.
            if (!this.UpdateUnit(baseUnit, viewUnit))
            {
                this.OnUnitChanged();
            }

        }

        protected virtual bool UpdateUnit(Unit baseUnit, Unit viewUnit)
        {
            // Runs after the new pair has been added, so Count == 1 means this is the first pair;
            // later pairs never change the units here.
            bool changed = this._Datasets.Count == 1
                && (baseUnit != this.ViewBaseUnit
                || viewUnit != this.Unit);

            if (changed)
            {
                this.ViewBaseUnit = baseUnit;
                this.Unit = viewUnit;
            }

            return changed;
        }

        public void RemoveDataset(Dataset set, int channel)
        {
            Unit unitToSet = null;

            for (int s = 0; s < this._Datasets.Count; s++)
            {
                if (this._Datasets[s] == set && this.channelIndices[s] == channel)
                {
                    set.DataPointsAdded -= this.set_DataPointAdded;
                    this.channelIndices.RemoveAt(s);
                    this._Datasets.RemoveAt(s);
                }
            }

            // Rebuilds the values only once they have been prepared.
            if (this._values != null)
            {
                this.OnUnitChanged();
            }

            // Once the last pair is gone, both units go back to None, so the next added pair is
            // not held to the old sensor unit.
            if (this._Datasets.Count == 0)
            {
                unitToSet = None.Instance;
                this.Unit = None.Instance;
                this.ViewBaseUnit = unitToSet;
            }
        }

        protected void set_DataPointAdded(Object sender, DataPointsAddedEventArgs e)
        {
            // GetSetLength gives the number of calculated points; with none, nothing is reported.
            int index = this.GetSetLength();

            if (index == 0)
            {
                return;
            }

            this.OnDataPointAdded(sender as Dataset, e);
            this.UpdatePrecisionResolution();
            this.UpdateRange();

            // Only the newest point is reported, for example a length of 5 skips 4 values and
            // passes the fifth.
            this.OnViewPointsChanged(this._values.Skip(index - 1).ToArray());
        }

        #endregion

        #region Data Point MGMT (common to Base class)

        protected override void GetAnnotations()
        {
        }

        protected override void PrepareValues()
        {
            // Replaces the values with an empty observable collection and then rebuilds them
            // through OnUnitChanged.
            this._values = new ObservableCollection<DBox>();
            this.OnUnitChanged();
        }

        protected override void OnUnitChanged()
        {
            this.Recalculate();
        }

        protected override bool ValidateUnit(Unit newUnit)
        {
            // Any unit is accepted for a math channel.
            return true;
        }

        protected void Recalculate()
        {
            // Nothing is calculated before PrepareValues or the constructor has created the values
            // collection.
            if (this._values == null)
            {
                return;
            }

            this.UpdatePrecisionResolution();
            this.ClearAndRecalculate();

            this.UpdateRange();
            this.OnViewPointsChanged();
        }

        protected abstract void OnDataPointAdded(Dataset sender, DataPointsAddedEventArgs e);
        protected abstract void ClearAndRecalculate();

        protected void AddPoint(double value, ReadingStatus readingStatus, DateTime time, int index)
        {
            // When index is at or past the current count, the point is appended to the end of each
            // collection and gets no alarm; otherwise the entry at index is overwritten and its
            // alarm is left as it was.
            if (this._values.Count <= index)
            {
                this._values.Add(new DBox(value));
                this.times.Add(time);
                this.status.Add(index, readingStatus);
                this._alarms.Add(AlarmTypes.None);
            }
            else
            {
                this._values[index].Value = value;
                this.times[index] = time;
                this.status[index] = readingStatus;
            }

        }


        public override string ToString()
        {
            return this.Title;
        }

        #endregion

        #region Misc(common to Base class)

        protected virtual void UpdatePrecisionResolution()
        {
            // Starts at 1.0 and keeps the smallest resolution of all non-null source channels, so
            // an empty list leaves it at 1.0.
            double smallestResolution = 1.0;
            for (int c = 0; c < this.Datasets.Count; c++)
            {
                Dataset d = Datasets[c];
                if (d != null)
                {
                    Channel channel = d.Device.Channels[this.channelIndices[c]];
                    double res = GetPrecisionResolution(channel.SensorUnit, channel, this.Unit,
                        d.Device.ReadingRate.Seconds)
                        .ToDouble();
                    smallestResolution = Math.Min(smallestResolution, res);
                }
            }

            this.Precision = smallestResolution.GetPrecision();
            // Resolution follows from the precision, for example a precision of 2 gives 10^-2 =
            // 0.01.
            this.Resolution = Math.Pow(10, -this.Precision);
        }

        #endregion

        #region Serialization / Deserialization

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            // Stores each dataset through the serializer destination and writes -1 for a null
            // slot, matching what the deserializing constructor reads.
            long[] sets = this.Datasets.Select(a => a == null ? -1 : (context.Context as ISerializerDestination).StoreObject(a)).ToArray();
            info.AddValue("Datasets", sets);
            info.AddValue("Channels", this.channelIndices.ToArray());
        }
        #endregion

        public virtual ViewStateMathChannel Clone()
        {
            // Returns a new instance of the same concrete type made by its public parameterless
            // constructor; no datasets, channels or values are carried over.
            return Activator.CreateInstance(this.GetType()) as ViewStateMathChannel;
        }
    }
}
