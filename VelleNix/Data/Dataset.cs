namespace VelleNix
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.Serialization;

    /// <summary>An object stored in the program's database under a key.</summary>
    public interface IHaveDatabaseKey
    {
        long DatabaseKey { get; set; }
    }

    /// <summary>Readings added to a dataset (realtime).</summary>
    public class DataPointsAddedEventArgs : EventArgs
    {
        public DataPointsAddedEventArgs(IList<Device.ReadingValue> readings)
        {
            Readings = readings;
        }

        public IList<Device.ReadingValue> Readings { get; }
    }

    /// <summary>Where the readings of a dataset that no logger gave come from.</summary>
    public enum EventType
    {
        /// <summary>A CSV file in the program's own layout (a header row, then time and a value per channel).</summary>
        CSV
    }

    /// <summary>
    /// The readings of one logger run: the logger (its configuration at the time, channels and units), the reading rate,
    /// and the readings in time order. Downloaded datasets keep the logger's raw data too (<see cref="GetData"/>).
    /// </summary>
    [Serializable]
    public class Dataset : IHaveDatabaseKey, ISerializable
    {
        public enum DatasetStatus
        {
            Running,
            Stopped,
        }

        readonly List<Device.ReadingValue> readings = new List<Device.ReadingValue>();
        byte[] data;
        DateTime? startTime;

        public Dataset(Device device, Device.ReadingRateInfo readingRate, bool isRealtime)
        {
            Device = device;
            ReadingRate = readingRate;
            IsRealtime = isRealtime;
            DownloadTime = DateTime.Now;
            DatabaseKey = -1;
        }

        public Dataset(Device device, Device.ReadingRateInfo readingRate, IList<Device.ReadingValue> readings, bool isRealtime) : this(device, readingRate, isRealtime)
        {
            foreach (var reading in readings)
                Add(reading);
        }

        /// <summary>
        /// A dataset of a table of readings (a CSV file): one row per reading, its time in the first column and a value per channel
        /// of a <paramref name="model"/> logger in the next ones; <paramref name="cell"/> gives the cell at (row, column), null past
        /// the last row. The program's own CSV layout (<see cref="EventType.CSV"/>) has a header row first.
        /// </summary>
        public Dataset(EventType format, string filePath, Func<object, int, object> cell, string serialNumber, Device.DeviceModel model)
            : this(ReadTable(cell, format == EventType.CSV ? 1 : 0, serialNumber, model))
        {
        }

        /// <summary>A dataset of a table of readings without a header row (see the constructor above).</summary>
        public Dataset(string filePath, Func<object, int, object> cell, string serialNumber, Device.DeviceModel model)
            : this(ReadTable(cell, 0, serialNumber, model))
        {
        }

        private Dataset(Tuple<Device, Device.ReadingRateInfo, List<Device.ReadingValue>> table) : this(table.Item1, table.Item2, table.Item3, false)
        {
        }

        private static Tuple<Device, Device.ReadingRateInfo, List<Device.ReadingValue>> ReadTable(Func<object, int, object> cell, long firstRow, string serialNumber, Device.DeviceModel model)
        {
            Device device = Device.CreateVirtualDevice(model);
            device.SerialNumber = serialNumber;
            var readings = new List<Device.ReadingValue>();
            for (long row = firstRow; cell(row, 0) != null; row++)
            {
                var values = device.Channels.Select((c, i) => new Device.ReadingData(Convert.ToDouble(cell(row, i + 1), CultureInfo.InvariantCulture), Device.ReadingStatus.OK)).ToList();
                readings.Add(new Device.ReadingValue(values, Convert.ToDateTime(cell(row, 0), CultureInfo.InvariantCulture)));
            }
            double seconds = readings.Count > 1 ? (readings[1].TimeStamp - readings[0].TimeStamp).TotalSeconds : 1;
            return Tuple.Create(device, new Device.ReadingRateInfo(seconds), readings);
        }

        /// <summary>A dataset sharing <paramref name="source"/>'s readings (a realtime view of it: readings added to one are in both).</summary>
        protected Dataset(Dataset source) : this(source.Device, source.ReadingRate, source.IsRealtime)
        {
            readings = source.readings;
            data = source.data;
            startTime = source.startTime;
            DownloadTime = source.DownloadTime;
            DatabaseKey = source.DatabaseKey;
        }

        /// <summary>Reads a dataset written by <see cref="GetObjectData"/>.</summary>
        public static Dataset Create(SerializationInfo info, StreamingContext context)
        {
            var dataset = new Dataset((Device)info.GetValue("Device", typeof(Device)), new Device.ReadingRateInfo(info.GetDouble("ReadingRate")),
                (Device.ReadingValue[])info.GetValue("Data", typeof(Device.ReadingValue[])), info.GetBoolean("IsRealtime"));
            dataset.StartTime = info.GetDateTime("StartTime").ToLocalTime();
            dataset.DownloadTime = info.GetDateTime("DownloadTime").ToLocalTime();
            return dataset;
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Data", readings.ToArray());
            info.AddValue("Device", Device);
            info.AddValue("ReadingRate", ReadingRate.Seconds);
            info.AddValue("StartTime", StartTime.ToUniversalTime());
            info.AddValue("DownloadTime", DownloadTime.ToUniversalTime());
            info.AddValue("IsRealtime", IsRealtime);
        }

        /// <summary>Loads a dataset from the program's database; the program sets <see cref="FetchFromDatabase"/> at start.</summary>
        public static Dataset Fetch(long databaseKey) => FetchFromDatabase(databaseKey);

        public static Func<long, Dataset> FetchFromDatabase { get; set; }

        [field: NonSerialized]
        public event EventHandler<DataPointsAddedEventArgs> DataPointsAdded;

        public long DatabaseKey { get; set; }

        public Device Device { get; }

        public Device.ReadingRateInfo ReadingRate { get; }

        public bool IsRealtime { get; }

        public DatasetStatus Status { get; set; }

        /// <summary>The readings in time order.</summary>
        public IList<Device.ReadingValue> Readings => readings;

        /// <summary>The readings' times, by reading index.</summary>
        public IReadOnlyList<DateTime> Time => new TimeList(readings);

        sealed class TimeList : IReadOnlyList<DateTime>
        {
            readonly List<Device.ReadingValue> readings;

            public TimeList(List<Device.ReadingValue> readings)
            {
                this.readings = readings;
            }

            public DateTime this[int index] => readings[index].TimeStamp;

            public int Count => readings.Count;

            public IEnumerator<DateTime> GetEnumerator() => readings.Select(a => a.TimeStamp).GetEnumerator();

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
        }

        /// <summary>When the logger started: the first reading's time unless set.</summary>
        public DateTime StartTime
        {
            get => startTime ?? (readings.Count > 0 ? readings[0].TimeStamp : DownloadTime);
            set => startTime = value;
        }

        /// <summary>The last reading's time (the start time while there is none).</summary>
        public DateTime EndTime => readings.Count > 0 ? readings[readings.Count - 1].TimeStamp : StartTime;

        public DateTime DownloadTime { get; private set; }

        public void UpdateDownloadDate(DateTime downloadTime) => DownloadTime = downloadTime;

        /// <summary>The raw data the logger sent, empty when the dataset was not downloaded.</summary>
        public IEnumerable<byte> GetData() => data ?? new byte[0];

        public void SetData(byte[] rawData) => data = rawData;

        void Add(Device.ReadingValue reading)
        {
            readings.Add(reading);
            reading.Number = readings.Count;
        }

        public void AddReading(Device.ReadingValue reading) => AddReadings(new[] { reading });

        /// <summary>Appends readings (realtime) and tells the reports.</summary>
        public void AddReadings(IList<Device.ReadingValue> newReadings)
        {
            foreach (var reading in newReadings)
                Add(reading);
            DataPointsAdded?.Invoke(this, new DataPointsAddedEventArgs(newReadings));
        }
    }
}
