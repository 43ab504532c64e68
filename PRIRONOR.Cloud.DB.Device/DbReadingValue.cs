/*
 * Packs device readings into one hex text string and rebuilds readings from it. Serialize writes,
 * for each reading, its UTC JavaScript-millisecond timestamp, raw data bytes and per-channel
 * status bytes, joined by the two delimiter fields. Deserialize splits the string the same way and
 * builds a DeserializedReading from each three-field segment. DeserializedReading has the given
 * device decode the data bytes, reapplies the stored statuses and normalizes the timestamp.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PRIRONOR.Cloud.Common;
using static VelleNix.Device;

namespace PRIRONOR.Cloud.DB.Device
{
    public class DbReadingValue
    {
        public class Serializer
        {
            /// <summary>
            /// At or below the threshold ts is returned unchanged. Above it the value is treated as
            /// ticks, so EpochTicks + 10,000,000 becomes 10,000,000 / 10,000 = 1000 ms.
            /// </summary>
            protected static Int64 _ensureUtcJsMs(Int64 ts)
            {
                if (ts > 2199023255551L)             // found it was NOT UTC JS Ms
                {
                    ts -= ExtensionMethods.EpochTicks; // get rid of (621355968000000000)  UtcJsMs assumed to now at least be in ns or ticks
                    ts /= 10000L;      // get back to UTC JS Millisecs
                }

                return ts;
            }

            /// <summary>
            /// Serialize and Deserialize both read these fields, so changing either one makes
            /// previously written strings unreadable.
            /// </summary>
            public static string READING_DELIMITER = "-";
            public static string FIELD_DELIMITER = "_";
            /// <summary>
            /// The serialized string looks like
            /// EpochValue_RVData_ReadingStatusValue - EpochValue_RVData_ReadingStatusValue - ......
            /// Example:
            /// (note that blank spaces are actually delimeters in the real string.  They are shown here for readability purposes.)
            /// 
            /// AABBCCDDEEFF_AABBCCDD_AA - AABBCCDDEEFF_DDEEFFAA_DD -  ......
            /// 
            /// </summary>
            public static string Serialize(ReadingValue[] rvs)
            {
                List<String> pairs = new List<string>();

                foreach (ReadingValue rv in rvs)
                {

                    // The timestamp becomes 8 bytes in the machine's byte order, which Deserialize
                    // reads back with BitConverter.ToInt64.
                    Int64 tsJavascript = rv.TimeStamp.ToUniversalTime().ToJSUtcMilliseconds();

                    String curPair = BitConverter.GetBytes(tsJavascript).ToHexString() + FIELD_DELIMITER + rv.Data.ToHexString() + FIELD_DELIMITER + GetStatusBytes(rv).ToHexString();
                    pairs.Add(curPair);
                }
                // An empty input array yields an empty string.
                string rvstring = String.Join(READING_DELIMITER, pairs);
                return rvstring;
            }

            public static byte[] GetStatusBytes(ReadingValue rv)
            {
                // Gives one byte per channel, and a null channel is recorded as NoSample.
                var strmgr = rv.ChannelValues.Select(cv => cv == null ? (byte)ReadingStatus.NoSample : (byte)cv.Status).ToArray();
                return strmgr;
            }

            public static DeserializedReading[] Deserialize(String str, VelleNix.Device dvc)
            {
                List<DeserializedReading> deserializeds = new List<DeserializedReading>();

                // Every character of the delimiter string acts as a separator.
                string[] strs = str.Split(READING_DELIMITER.ToCharArray());
                foreach (string s in strs)
                {
                    string[] items = s.Split(FIELD_DELIMITER.ToCharArray());
                    // Segments without exactly three fields are skipped without error. This
                    // includes the single empty segment produced by an empty string.
                    if (items.Length == 3)
                    {
                        byte[] timestampbytes = items[0].ToByteArray();
                        byte[] rvdatabytes = items[1].ToByteArray();
                        byte[] statusbytes = items[2].ToByteArray();
                        DeserializedReading dr = new DeserializedReading(dvc, timestampbytes, rvdatabytes, statusbytes);
                        deserializeds.Add(dr);
                    }
                }
                return deserializeds.ToArray();
            }

            public class DeserializedReading
            {
                public int numChannels { get; private set; }
                public byte[] data { get; private set; }
                public byte[] statusBytes { get; private set; }
                public Int64 utcJsMs { get; private set; }

                public DeserializedReading(VelleNix.Device dvc, byte[] timestampbytes, byte[] rvdatabytes, byte[] statusbytes)
                {
                    ReadingValue rv = dvc.TranslateRealTimeReading(rvdatabytes);
                    // Stored statuses overwrite the ones produced by decoding. statusbytes must
                    // have at least one entry per channel, or indexing throws.
                    for (int i = 0; i < rv.ChannelValues.Count; i++)
                    {
                        if (rv.ChannelValues[i] != null)
                        {
                            rv.ChannelValues[i].Status = (ReadingStatus)(int)statusbytes[i];
                        }
                    }
                    utcJsMs = _ensureUtcJsMs(BitConverter.ToInt64(timestampbytes, 0));
                    numChannels = rv.ChannelValues.Count;
                    data = rv.Data;
                    // Recomputed from rv, so channels the device decoded as null report NoSample
                    // whatever byte was stored.
                    statusBytes = GetStatusBytes(rv);
                }


            }

        }
    }

}
