/*
 * Serialization surrogate for Dataset objects. On save it writes the device's raw bytes, the
 * settings needed to rebuild readings from them, and any met alarm thresholds. On load it rebuilds
 * the dataset through the device and wraps it with those alarms. When the raw bytes are unusable
 * it uses the dataset's own GetObjectData instead, and the load side hands any info without a
 * RawData entry to Dataset.Create.
 */
using VelleNix;
using static VelleNix.Device;
using VelleNix.Units;
using LORRIRIA.Reports.Alarms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace LORRIRIA.Helper_Classes
{
    sealed class DatasetSerializationHelper : ISerializationSurrogate
    {
        public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
        {
            Dataset dataset = obj as Dataset;

            byte[] data = dataset.GetData().ToArray();
            // && binds tighter than ||, so the dataset's own serialization is used when the bytes
            // are null, or are empty while readings exist; empty bytes with no readings still take
            // the raw path.
            if (data == null || data.Length == 0 && dataset.Readings.Count != 0)
            {
                dataset.GetObjectData(info, context);
            }
            else
            {
                info.AddValue("RawData", data);
                info.AddValue("Device", dataset.Device);
                // Only the rate in seconds is kept; SetObjectData rebuilds a ReadingRateInfo from
                // this number.
                info.AddValue("ReadingRate", dataset.ReadingRate.Seconds);
                // Times are written as UTC and turned back into local time on load.
                info.AddValue("StartTime", dataset.StartTime.ToUniversalTime());
                info.AddValue("DownloadTime", dataset.DownloadTime.ToUniversalTime());
                info.AddValue("IsRealtime", dataset.IsRealtime);


                // This section will serialize a metadata associated with alarms if any are found.
                List<KeyValuePair<Tuple<int, int>, Tuple<int, double, Unit>>> alarmMetaData = new List<KeyValuePair<Tuple<int, int>, Tuple<int, double, Unit>>>();
                // Only readings with at least one non-null channel that met an alarm threshold are
                // scanned.
                foreach (VelleNix.Device.ReadingValue value in dataset.Readings.Where(reading => reading.ChannelValues.Any(e => e != null && e.MetAlarmThresholds.Any())))
                {
                    for (int i = 0; i < value.ChannelValues.Count; i++)
                    {
                        ReadingData rData = value.ChannelValues[i];
                        if (rData == null)
                            continue;

                        foreach (ReadingAlarmThreshold rt in rData.MetAlarmThresholds)
                        {
                            // The key is (reading Number minus one, channel index), so channel 2
                            // of reading 1 is keyed (0, 2); each met threshold adds its own entry,
                            // so a key can repeat.
                            var key = new Tuple<int, int>(value.Number - 1, i);
                            var valueTuple = new Tuple<int, double, Unit>((int)rt.Type, rt.Value, rt.Unit);
                            var thresholdKVPair = new KeyValuePair<Tuple<int, int>, Tuple<int, double, Unit>>(key, valueTuple);

                            alarmMetaData.Add(thresholdKVPair);
                        }
                    }
                }

                // Written only when alarms exist; on load alarmList then keeps its empty default.
                if (alarmMetaData.Any())
                    info.AddValue("AlarmTuple", alarmMetaData.ToArray());
            }
        }

        public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
        {
            Dataset dataset;
            bool? result = null;
            byte[] data = null;
            Device device = null;
            DateTime downloadTime = new DateTime();
            bool realtime = false;
            ReadingRateInfo readingRateInfo = null;
            DateTime startTime = new DateTime();
            IEnumerable<KeyValuePair<Tuple<int, int>, Tuple<int, double, Unit>>> alarmList = new KeyValuePair<Tuple<int, int>, Tuple<int, double, Unit>>[] { };
            // Entries are only collected here, and the dataset is built after the loop, so Device
            // and the times are available whatever order they appear in.
            foreach (SerializationEntry entry in info)
            {
                switch (entry.Name)
                {
                    case "RawData":
                        data = (byte[])info.GetValue("RawData", typeof(byte[]));
                        result = true;
                        break;

                    // Marks the dataset's own serialized form; if neither this nor RawData
                    // appears, result stays null and the same Dataset.Create path is taken.
                    case "Data":
                        result = false;
                        break;

                    case "Device":
                        device = (Device)info.GetValue("Device", typeof(Device));
                        break;

                    case "AlarmTuple":
                        alarmList = (IEnumerable<KeyValuePair<Tuple<int, int>, Tuple<int, double, Unit>>>)info.GetValue("AlarmTuple", typeof(IEnumerable<KeyValuePair<Tuple<int, int>, Tuple<int, double, Unit>>>));
                        break;

                    case "DownloadTime":
                        downloadTime = info.GetDateTime("DownloadTime").ToLocalTime();
                        break;

                    case "IsRealtime":
                        realtime = info.GetBoolean("IsRealtime");
                        break;

                    case "ReadingRate":
                        readingRateInfo = new ReadingRateInfo(info.GetDouble("ReadingRate"));
                        break;

                    case "StartTime":
                        startTime = info.GetDateTime("StartTime").ToLocalTime();
                        break;

                    default:
                        break;
                }
            }

            if (result == true)
            {
                if (realtime)
                {
                    // Realtime bytes need the rate, start and download times passed in, and device
                    // must have been in the info.
                    dataset = device.TranslateRealtimeDataToReading(data, readingRateInfo, startTime, downloadTime);
                }
                else
                {
                    // Non-realtime bytes are translated alone, then given the saved download time.
                    dataset = device.TranslateDataToReading(data, false, null);
                    dataset.UpdateDownloadDate(downloadTime);
                }
            }
            else
            {
                dataset = Dataset.Create(info, context);
            }

            // The returned object replaces the one being deserialized, so callers get a
            // DatasetAlarmsStore holding the dataset and its alarm entries rather than a bare
            // Dataset.
            return new DatasetAlarmsStore(dataset, alarmList);
        }
    }
}
