/*
 * Shows one channel of a dataset. The time, status and value lists are built together on first
 * access from Dataset.Readings and stay parallel by reading index. Values are converted to the
 * view's unit at a resolution derived from the channel and reading rate. New readings are appended
 * through the DataPointsAdded subscription, which OnDispose removes. A unit change reconverts
 * every value. Serialization stores only the dataset, through the context's
 * ISerializerDestination, and the channel index.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using VelleNix;
using VelleNix.Channels;
using VelleNix.Units;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports.Alarms;
using static VelleNix.Device;

namespace LORRIRIA.Reports.DSViewStates
{
    /// <summary>
    /// The view of one channel of a dataset in a report: its readings converted to the view's unit.
    /// </summary>
    [Serializable]
    public class DatasetViewState : ViewStateBase
    {
        /// <summary>
        /// Index i here matches index i of _values and of Dataset.Readings.
        /// </summary>
        private readonly List<DateTime> _times = new List<DateTime>();
        private readonly List<ReadingStatus> _status = new List<ReadingStatus>();
        private AlarmList _alarms;

        public DatasetViewState(Dataset dataset, int channelIndex)
        {
            Dataset = dataset;
            ChannelIndex = channelIndex;
            // ValidateUnit accepts units related to this sensor unit.
            ViewBaseUnit = Channel.SensorUnit;
            // Assigns the backing field directly rather than going through a property.
            _currentUnit = SelectUnit(dataset, channelIndex);
            // The title falls back to the channel description when the name is blank.
            Title = string.IsNullOrWhiteSpace(Channel.Name) ? Channel.Description : Channel.Name;
            Init();
        }

        protected DatasetViewState(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
            // The streaming context must be an ISerializerDestination; it turns the stored id back
            // into the dataset.
            Dataset = (ctxt.Context as ISerializerDestination).FetchDataset(info.GetInt64("Dataset"));
            ChannelIndex = info.GetInt32("ChannelIndex");
            ViewBaseUnit = Channel.SensorUnit;
            Init();
            // Set after Init, so a restored view starts as unmodified.
            Modified = false;
        }

        private void Init()
        {
            // Always starts empty; flags are not read from the dataset here.
            CoolingFlags = new AnnotationDictionary();
            // Keeps the lists in step with new readings once they are built; OnDispose removes the
            // handler.
            Dataset.DataPointsAdded += Dataset_DataPointsAdded;
            GetAnnotations();
        }

        public Dataset Dataset { get; private set; }

        public int ChannelIndex { get; private set; }

        public Channel Channel => Dataset.Device.Channels[ChannelIndex];

        /// <summary>The cooling flags shown on this view (by reading index).</summary>
        public AnnotationDictionary CoolingFlags { get; private set; }

        /// <summary>The unit a new view of this channel shows: the engineering unit when enabled, otherwise the unit chosen for
        /// its type (Options, Units tab), otherwise the display unit.</summary>
        public static Unit SelectUnit(Dataset set, int channel)
        {
            var chan = set.Device.Channels[channel];
            // An engineering unit counts only when it is both enabled and set.
            if (chan.IsEngineeringUnitEnabled && chan.EngineeringUnit != null)
                return chan.EngineeringUnit;
            // Without a display unit, a thermocouple channel gets null and any other channel its
            // sensor unit.
            return chan.DisplayUnit == null ? (chan.HasThermocouple ? null : chan.SensorUnit) : UnitConverter.GetPreferenceUnit(chan, true, false);
        }

        public override IList<DateTime> Time
        {
            get
            {
                // Time and Status both build the lists on first use, so whichever is read first
                // prepares all three.
                if (_values == null)
                    PrepareValues();
                return _times;
            }
        }

        public override IList<ReadingStatus> Status
        {
            get
            {
                if (_values == null)
                    PrepareValues();
                return _status;
            }
        }

        public override IList<AlarmTypes> Alarms => _alarms ?? (_alarms = new AlarmList(Dataset, ChannelIndex));

        public override string ChannelHeaderText
        {
            get
            {
                switch (HeaderMode)
                {
                    case ViewStateHeaderMode.DeviceID:
                        return Dataset.Device.ID;
                    case ViewStateHeaderMode.DeviceName:
                        return Dataset.Device.Name;
                    default:
                        return Dataset.Device.SerialNumber.ToString();
                }
            }
        }

        protected override void PrepareValues()
        {
            _times.Clear();
            _status.Clear();
            foreach (var reading in Dataset.Readings)
            {
                _times.Add(reading.TimeStamp);
                _status.Add(reading.ChannelValues[ChannelIndex].Status);
            }
            // Zero placeholders, one per reading, are filled in by Convert.
            _values = new Collection<DBox>(Dataset.Readings.Select(a => new DBox(0)).ToList());
            Convert();
        }

        private void Convert()
        {
            // The precision and resolution come from the sensor unit, the channel, the target unit
            // and the reading rate, and the conversion uses that resolution.
            var pr = GetPrecisionResolution(Channel.SensorUnit, Channel, Unit, Dataset.ReadingRate.Seconds);
            Precision = pr.Precision;
            Resolution = pr.Resolution;
            DatasetConversionHelper.ConvertChannelReadings(_values, Dataset, ChannelIndex, Unit, Resolution);
            UpdateRange();
        }

        protected override void OnUnitChanged()
        {
            // Every value is converted again in the new unit before listeners are told that the
            // values and points changed.
            Convert();
            OnPropertyChanged("Values");
            OnViewPointsChanged();
        }

        protected override bool ValidateUnit(Unit newUnit)
        {
            if (Dataset == null) // restoring a saved view: its unit was valid when saved
                return true;
            // Engineering and derived units are always accepted; other units must relate to the
            // sensor unit or the display unit.
            return newUnit is EngineeringUnit || newUnit is DerivedUnit || ViewBaseUnit.RelatedTo(newUnit) || Channel.DisplayUnit.RelatedTo(newUnit);
        }

        private void Dataset_DataPointsAdded(object sender, DataPointsAddedEventArgs e)
        {
            // Before the lists are first built, there is nothing to extend.
            if (_values == null)
                return;
            var added = new List<DBox>();
            foreach (var reading in e.Readings)
            {
                // Each new reading is converted with the current unit and resolution, the same as
                // Convert, so old and new values match.
                var box = new DBox(DatasetConversionHelper.ConvertSingleReading(reading, Dataset, ChannelIndex, Unit, Resolution));
                _values.Add(box);
                _times.Add(reading.TimeStamp);
                _status.Add(reading.ChannelValues[ChannelIndex].Status);
                // The range is extended one value at a time instead of being recomputed.
                UpdateRange(box);
                added.Add(box);
            }
            OnViewPointsChanged(added);
        }

        /// <summary>Takes the readings' annotations of this channel.</summary>
        protected override void GetAnnotations()
        {
            for (int i = 0; i < Dataset.Readings.Count; i++)
            {
                var annotation = Dataset.Readings[i].ChannelValues[ChannelIndex].Annotation;
                // Empty annotations are skipped, and an annotation already held at that index is
                // kept.
                if (!string.IsNullOrEmpty(annotation) && !Annotations.ContainsKey(i))
                    Annotations.Add(i, new VSAnnotation(i, annotation));
            }
        }

        public override void OnDispose()
        {
            // Removing the handler stops the dataset from keeping this view alive and updating it.
            Dataset.DataPointsAdded -= Dataset_DataPointsAdded;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // The stored id is what the serialization constructor passes to FetchDataset.
            info.AddValue("Dataset", (context.Context as ISerializerDestination).StoreObject(Dataset));
            info.AddValue("ChannelIndex", ChannelIndex);
        }

        public override string ToString()
        {
            return ChannelHeaderText + " " + Title;
        }
    }
}
