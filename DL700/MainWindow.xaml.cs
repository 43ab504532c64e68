/*
 * Defines an abstract, serializable alarm condition tied to one reading of a dataset, and two WPF
 * value converters that treat sentinel dates as "not set". Subclasses of the condition choose
 * which reading values an alarm touches and supply its description text. The base class holds the
 * dataset, the reading index and the trigger time. Annotate writes text into the chosen values and
 * saves the dataset through MTDB. Both converters compare a date in UTC against the same two
 * sentinel values.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows.Data;
using ActiproSoftware.Windows.Controls.Ribbon;
using VelleNix;
using MTCommon.Extensions;
using DateTimeExtensions = MTCommon.Extensions.DateTimeExtensions;

namespace LORRIRIA
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : RibbonWindow
    {
    }

    [Serializable]
    public abstract class MetAlarmCondition : ISerializable
    {
        /// <summary>
        /// These keys are shared by GetObjectData and the deserializing constructor, so renaming
        /// one stops previously serialized data from being read back.
        /// </summary>
        const string DatasetSerializationName = "Dataset";
        const string LastReadingIndexSerializationName = "LastReadingIndex";
        const string TriggerTimeSerializationName = "TriggerTime";

        private string _description;
        private DateTime _triggerTime;
        private readonly Dataset _dataset;
        private readonly int _lastReadingIndex;

        protected abstract IEnumerable<Device.ReadingData> GetReadings(Device.ReadingValue reading);

	    protected abstract string GetDescription();
        
        /// <summary>
        /// Each entry is matched by name and unknown keys are ignored. A missing key leaves its
        /// field at its default, such as index 0 or DateTime.MinValue. The description is not
        /// serialized, so it is rebuilt lazily.
        /// </summary>
        public MetAlarmCondition(SerializationInfo info, StreamingContext context)
        {
            foreach (var record in info)
            {
                switch (record.Name)
                {
                    case DatasetSerializationName:
                        {
                            var store = (LORRIRIA.Reports.Alarms.DatasetAlarmsStore)info.GetValue(record.Name, typeof(Reports.Alarms.DatasetAlarmsStore));
                            _dataset = store.GetPopulatedDataset();
                        }
                        break;
                    case LastReadingIndexSerializationName:
                        _lastReadingIndex = info.GetInt32(record.Name);
                        break;
                    case TriggerTimeSerializationName:
                        _triggerTime = info.GetDateTime(record.Name);
                        break;
                }
            }
        }

        /// <summary>
        /// Both fields are assigned before the trigger time is computed, because GetTriggerTime
        /// reads them. GetTriggerTime is virtual, so an override runs before the subclass
        /// constructor body.
        /// </summary>
        public MetAlarmCondition(Dataset dataset, int lastReadingIndex)
        {
            _dataset = dataset;
            _lastReadingIndex = lastReadingIndex;
            _triggerTime = GetTriggerTime();
        }

        public string Description
        {
            get
            {
                // A null or whitespace result from GetDescription is not cached, so it is
                // requested again on the next read.
                if (String.IsNullOrWhiteSpace(_description))
                    _description = GetDescription();

                return _description;
            }
        }

        public Dataset Dataset
        {
            get { return _dataset; }
        }
        public int LastReadingIndex
        {
            get { return _lastReadingIndex; }
        }
        public DateTime TriggerTime
        {
            get { return _triggerTime; }
        }

        protected virtual DateTime GetTriggerTime()
        {
            // A negative index means there is no reading, so the current local time is used
            // instead.
            if (LastReadingIndex < 0)
                return DateTime.Now;

            return Dataset.Readings[LastReadingIndex].TimeStamp;
        }

        /// <summary>
        /// Unlike GetTriggerTime, this needs LastReadingIndex to address an existing reading.
        /// Example: existing text "High" plus "Checked" becomes "High", a newline, then "Checked".
        /// The whole dataset is saved afterwards.
        /// </summary>
        public void Annotate(string annotation)
        {
            var reading = Dataset.Readings[LastReadingIndex];
            // Find the extracted item and append the annotation to it's existing text...
            foreach (var d in GetReadings(reading))
            {
                if (String.IsNullOrWhiteSpace(d.Annotation))
                    d.Annotation = annotation;
                else
                    d.Annotation = d.Annotation + Environment.NewLine + annotation;
            }
            // Save the dataset...
            MTDB.ImportDataset(Dataset, null);
        }

        public override string ToString()
        {
            return Description;
        }

        /// <summary>
        /// An override that skips the base call drops the three keys that the base constructor
        /// reads.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(DatasetSerializationName, Dataset);
            info.AddValue(LastReadingIndexSerializationName, LastReadingIndex);
            info.AddValue(TriggerTimeSerializationName, TriggerTime);
        }
    }

    /// <summary>
    /// Returns true when a DateTime binding holds either "not set" sentinel.
    /// </summary>
    public sealed class MTDateToBoolConverter : IValueConverter
    {
        static readonly MTDateToBoolConverter instance = new MTDateToBoolConverter();

        public static MTDateToBoolConverter Instance
        {
            get
            {
                return instance;
            }
        }

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A non-DateTime value fails the cast. An Unspecified Kind breaks into an attached
            // debugger, because ToUniversalTime treats such a value as local time.
            var dateTime = (DateTime)value;
            if (dateTime.Kind == DateTimeKind.Unspecified)
                if (System.Diagnostics.Debugger.IsAttached)
                    System.Diagnostics.Debugger.Break();

            // Both sentinels are compared in UTC, so a local value for the same instant also
            // matches.
            return dateTime.ToUniversalTime() == VelleNix.Extensions.MTEPOCH || dateTime.ToUniversalTime() == DateTimeExtensions.MinValueUTC;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way binding is supported.
            throw new NotSupportedException();
        }
    }

    public sealed class MTDateToValueConverter : IValueConverter
    {
        static readonly MTDateToValueConverter instance = new MTDateToValueConverter();

        public static MTDateToValueConverter Instance
        {
            get
            {
                return instance;
            }
        }

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var dateTime = (DateTime)value;
            if (dateTime.Kind == DateTimeKind.Unspecified)
                if (System.Diagnostics.Debugger.IsAttached)
                    System.Diagnostics.Debugger.Break();

            // A sentinel date shows the Notset resource. Any other date is formatted as-is in its
            // own Kind, followed by a separator string and the system time zone abbreviation.
            return (dateTime.ToUniversalTime() == VelleNix.Extensions.MTEPOCH || dateTime.ToUniversalTime() == DateTimeExtensions.MinValueUTC) ? LORRIRIA.Properties.Resources.Notset : dateTime.ToString(Helpers.GetDateTimeFormat()) + global::ch.A(274388148) + MTTimeZone.GetSystemTimezoneAbbreviation();
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
