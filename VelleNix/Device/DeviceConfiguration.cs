/*
 * Defines the logger states and commands, and two records kept as bytes: DeviceConfiguration,
 * which holds a logger's settings and reported state, and ReadingBlock, which holds a run of raw
 * readings. Each record writes its fields in a fixed order with a BinaryWriter and reads them back
 * in that same order with a BinaryReader, so any field that is added or moved must change ToBytes
 * and FromBytes together. Configuration bytes are padded to at least 256.
 * ReadingBlock.ToReadingValues uses the configuration's per-channel calibration to turn raw values
 * into timestamped readings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace VelleNix
{
    /// <summary>What a logger is doing, as its configuration block reports it.</summary>
    public enum LoggerState : byte
    {
        /// <summary>
        /// ToBytes stores the state as its byte value, so the order of these members fixes the
        /// numbers written: Ready is 0 and Stopped is 3.
        /// </summary>
        Ready,
        Armed,
        Running,
        Stopped
    }

    /// <summary>The commands a logger answers over its link.</summary>
    public enum LoggerCommand : byte
    {
        /// <summary>
        /// Each command's byte value is its position, starting at 0 for ReadModel, so inserting or
        /// reordering members changes every value after that point.
        /// </summary>
        ReadModel,
        ReadConfiguration,
        WriteConfiguration,
        Start,
        Stop,
        Reset,
        ReadData,
        ReadRealtime,
        WriteSerialNumber,
        ReadDisplay,
        PressButton,
        WriteFirmware,
        RadioMessage,
        BatteryPassivation,
        FreshAirCalibration,
        NitrogenCalibration
    }

    /// <summary>
    /// The configuration block of a logger: what it is set to do and what it reports of its state.
    /// Written to the logger as bytes and read back the same way.
    /// </summary>
    public sealed class DeviceConfiguration
    {
        /// <summary>
        /// ToBytes writes a null string as empty, so after a round trip these strings are never
        /// null.
        /// </summary>
        public string SerialNumber = string.Empty;
        public string ID = string.Empty;
        public string Password = string.Empty;
        public string TimeZone = string.Empty;
        /// <summary>
        /// Only the ticks are stored, and FromBytes marks every date as Utc whatever kind it had
        /// before.
        /// </summary>
        public DateTime StartDate = DateTime.MinValue;
        public DateTime StopDate = DateTime.MinValue;
        public double ReadingRateSeconds = 60;
        public int StopReading;
        public bool IsWrapEnabled;
        public bool IsPushbuttonEnabled;
        public double PushbuttonDelaySeconds;
        /// <summary>Never calibrated: <see cref="Extensions.MTEPOCH"/>, the program's unset date.</summary>
        public DateTime CalibrationDate = Extensions.MTEPOCH;
        public int ThermocoupleType;
        public LoggerState State;
        public int ReadingCount;
        public int Wraps;
        public int TriggerCount;
        public int BatteryLife = 100;
        public int MaxReadings = 32000;
        public bool WallPower;
        public bool ResetWhileLogging;
        public bool ResetWhileDelayStart;
        public Guid LeadScreenUID;
        /// <summary>Long address of the radio interface that claimed a wireless logger (0: none).</summary>
        public ulong Owner;
        public bool EngineeringUnitsEnabled;
        public bool EngineeringUnitsSoftwareMapped;
        /// <summary>
        /// One array per channel; ToReadingValues treats element 0 as the offset and element 1 as
        /// the gain.
        /// </summary>
        public double[][] Calibration = new double[0][];
        /// <summary>Per channel: its alarm block and its engineering unit block (empty when the channel has none).</summary>
        public byte[][] AlarmBlocks = new byte[0][];
        public byte[][] EngineeringUnitBlocks = new byte[0][];
        /// <summary>The other blocks the logger keeps (lifetime counters, error code, wireless status), by <see cref="Configuration.ConfigTypes"/>.</summary>
        public Dictionary<int, byte[]> Blocks = new Dictionary<int, byte[]>();
        /// <summary>The user's names of the channels (empty where a channel has none).</summary>
        public string[] ChannelNames = new string[0];

        /// <summary>
        /// Makes a deep copy by going through the byte form, so the arrays and blocks are new, null
        /// strings become empty and dates come back as Utc.
        /// </summary>
        public DeviceConfiguration Clone() => FromBytes(ToBytes());

        /// <summary>
        /// Calibration {0, 1} leaves values unchanged (value * 1 + 0). ChannelNames stays empty
        /// whatever the channel count.
        /// </summary>
        public static DeviceConfiguration CreateDefault(int channelCount)
        {
            return new DeviceConfiguration
            {
                Calibration = Enumerable.Range(0, channelCount).Select(_ => new double[] { 0, 1 }).ToArray(),
                AlarmBlocks = Enumerable.Range(0, channelCount).Select(_ => new byte[0]).ToArray(),
                EngineeringUnitBlocks = Enumerable.Range(0, channelCount).Select(_ => new byte[0]).ToArray()
            };
        }

        /// <summary>
        /// Strings are length-prefixed by BinaryWriter, dates are 64-bit ticks, and each array is
        /// an Int32 count followed by its elements.
        /// </summary>
        public byte[] ToBytes()
        {
            using (var ms = new MemoryStream())
            using (var w = new BinaryWriter(ms))
            {
                w.Write(SerialNumber ?? string.Empty);
                w.Write(ID ?? string.Empty);
                w.Write(Password ?? string.Empty);
                w.Write(TimeZone ?? string.Empty);
                w.Write(StartDate.Ticks);
                w.Write(StopDate.Ticks);
                w.Write(ReadingRateSeconds);
                w.Write(StopReading);
                w.Write(IsWrapEnabled);
                w.Write(IsPushbuttonEnabled);
                w.Write(PushbuttonDelaySeconds);
                w.Write(CalibrationDate.Ticks);
                w.Write(ThermocoupleType);
                w.Write((byte)State);
                w.Write(ReadingCount);
                w.Write(Wraps);
                w.Write(TriggerCount);
                w.Write(BatteryLife);
                w.Write(MaxReadings);
                w.Write(WallPower);
                w.Write(ResetWhileLogging);
                w.Write(ResetWhileDelayStart);
                w.Write(LeadScreenUID.ToByteArray());
                w.Write(Owner);
                w.Write(EngineeringUnitsEnabled);
                w.Write(EngineeringUnitsSoftwareMapped);
                // For example, two channels of {0, 1} take 4 + 2 × (4 + 16) = 44 bytes.
                w.Write(Calibration.Length);
                foreach (var c in Calibration)
                {
                    w.Write(c.Length);
                    foreach (var v in c) w.Write(v);
                }

                // Alarm blocks are written first and engineering unit blocks second, in the same
                // layout. FromBytes reads them back through ReadBlocks in the same order.
                foreach (var blocks in new[] { AlarmBlocks, EngineeringUnitBlocks })
                {
                    w.Write(blocks.Length);
                    foreach (var b in blocks)
                    {
                        w.Write(b.Length);
                        w.Write(b);
                    }
                }

                // Entries are written in dictionary enumeration order as key, length and bytes.
                w.Write(Blocks.Count);
                foreach (var b in Blocks)
                {
                    w.Write(b.Key);
                    w.Write(b.Value.Length);
                    w.Write(b.Value);
                }

                w.Write(ChannelNames.Length);
                foreach (var name in ChannelNames) w.Write(name ?? string.Empty);

                w.Flush();
                if (ms.Length < 256) ms.SetLength(256); // the logger's configuration memory is at least a page (what the device parser reads after a 16-byte model block)
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Reads the fields in exactly the order ToBytes writes them. If the bytes run out before
        /// the extra blocks are read, BinaryReader throws EndOfStreamException.
        /// </summary>
        public static DeviceConfiguration FromBytes(byte[] bytes)
        {
            using (var r = new BinaryReader(new MemoryStream(bytes)))
            {
                var c = new DeviceConfiguration
                {
                    SerialNumber = r.ReadString(),
                    ID = r.ReadString(),
                    Password = r.ReadString(),
                    TimeZone = r.ReadString(),
                    StartDate = new DateTime(r.ReadInt64(), DateTimeKind.Utc),
                    StopDate = new DateTime(r.ReadInt64(), DateTimeKind.Utc),
                    ReadingRateSeconds = r.ReadDouble(),
                    StopReading = r.ReadInt32(),
                    IsWrapEnabled = r.ReadBoolean(),
                    IsPushbuttonEnabled = r.ReadBoolean(),
                    PushbuttonDelaySeconds = r.ReadDouble(),
                    CalibrationDate = new DateTime(r.ReadInt64(), DateTimeKind.Utc),
                    ThermocoupleType = r.ReadInt32(),
                    State = (LoggerState)r.ReadByte(),
                    ReadingCount = r.ReadInt32(),
                    Wraps = r.ReadInt32(),
                    TriggerCount = r.ReadInt32(),
                    BatteryLife = r.ReadInt32(),
                    MaxReadings = r.ReadInt32()
                };
                c.WallPower = r.ReadBoolean();
                c.ResetWhileLogging = r.ReadBoolean();
                c.ResetWhileDelayStart = r.ReadBoolean();
                // Matches the 16 bytes that Guid.ToByteArray writes.
                c.LeadScreenUID = new Guid(r.ReadBytes(16));
                c.Owner = r.ReadUInt64();
                c.EngineeringUnitsEnabled = r.ReadBoolean();
                c.EngineeringUnitsSoftwareMapped = r.ReadBoolean();
                c.Calibration = new double[r.ReadInt32()][];
                for (int i = 0; i < c.Calibration.Length; i++)
                {
                    c.Calibration[i] = new double[r.ReadInt32()];
                    for (int j = 0; j < c.Calibration[i].Length; j++) c.Calibration[i][j] = r.ReadDouble();
                }

                c.AlarmBlocks = ReadBlocks(r);
                c.EngineeringUnitBlocks = ReadBlocks(r);
                // If a key repeats in the bytes, the later block replaces the earlier one.
                int n = r.ReadInt32();
                for (int i = 0; i < n; i++)
                {
                    int key = r.ReadInt32();
                    // The length argument is read before ReadBytes runs. ReadBytes returns a
                    // shorter array instead of throwing if the stream ends first.
                    c.Blocks[key] = r.ReadBytes(r.ReadInt32());
                }

                if (r.BaseStream.Length - r.BaseStream.Position >= 4) // a block written before the names were kept ends here or in the padding
                {
                    // When these four bytes fall in the zero padding that ToBytes adds, the count
                    // is 0 and ChannelNames ends up empty.
                    c.ChannelNames = new string[r.ReadInt32()];
                    for (int i = 0; i < c.ChannelNames.Length; i++) c.ChannelNames[i] = r.ReadString();
                }

                return c;
            }
        }

        /// <summary>
        /// Reads an Int32 count, then for each block an Int32 length followed by that many bytes.
        /// </summary>
        private static byte[][] ReadBlocks(BinaryReader r)
        {
            var blocks = new byte[r.ReadInt32()][];
            for (int i = 0; i < blocks.Length; i++) blocks[i] = r.ReadBytes(r.ReadInt32());
            return blocks;
        }
    }

    /// <summary>A block of readings as the logger sends it: the time of the first reading, the rate, and the raw channel values.</summary>
    public sealed class ReadingBlock
    {
        /// <summary>
        /// Stored as ticks and read back as Utc.
        /// </summary>
        public DateTime FirstReadingUtc;
        public double RateSeconds;
        /// <summary>
        /// One array per reading, with one raw value per channel.
        /// </summary>
        public List<double[]> Values = new List<double[]>();

        /// <summary>
        /// Unlike the configuration, no padding is added. One reading of two channels takes 8 + 8 +
        /// 4 + 4 + 16 = 40 bytes.
        /// </summary>
        public byte[] ToBytes()
        {
            using (var ms = new MemoryStream())
            using (var w = new BinaryWriter(ms))
            {
                w.Write(FirstReadingUtc.Ticks);
                w.Write(RateSeconds);
                w.Write(Values.Count);
                foreach (var v in Values)
                {
                    w.Write(v.Length);
                    foreach (var x in v) w.Write(x);
                }

                w.Flush();
                return ms.ToArray();
            }
        }

        public static ReadingBlock FromBytes(byte[] bytes)
        {
            if (bytes.Length == 0)
                return new ReadingBlock(); // a dataset saved before its first reading (a realtime start) keeps no block
            using (var r = new BinaryReader(new MemoryStream(bytes)))
            {
                // Reads the header in the order ToBytes writes it: ticks, then the rate as a
                // double.
                var b = new ReadingBlock { FirstReadingUtc = new DateTime(r.ReadInt64(), DateTimeKind.Utc), RateSeconds = r.ReadDouble() };
                int n = r.ReadInt32();
                for (int i = 0; i < n; i++)
                {
                    var v = new double[r.ReadInt32()];
                    for (int j = 0; j < v.Length; j++) v[j] = r.ReadDouble();
                    b.Values.Add(v);
                }

                return b;
            }
        }

        /// <summary>The readings of the block, with the device's channel calibration (offset, gain) applied.</summary>
        public List<Device.ReadingValue> ToReadingValues(Device device, DeviceConfiguration config)
        {
            // Each raw array becomes one reading, and every channel value in it gets that
            // channel's calibration.
            var result = new List<Device.ReadingValue>(Values.Count);
            for (int i = 0; i < Values.Count; i++)
            {
                var data = new List<Device.ReadingData>(Values[i].Length);
                for (int c = 0; c < Values[i].Length; c++)
                {
                    // Channels past the end of Calibration get no calibration and keep their raw
                    // value.
                    var cal = c < config.Calibration.Length ? config.Calibration[c] : null;
                    double value = Values[i][c];
                    // For raw value 20 and calibration {0.5, 2}, the result is 20 × 2 + 0.5 =
                    // 40.5. Elements beyond index 1 are ignored. A one-element array only adds the
                    // offset.
                    if (cal != null && cal.Length > 1) value = value * cal[1] + cal[0];
                    else if (cal != null && cal.Length == 1) value += cal[0];
                    data.Add(new Device.ReadingData(value, Device.ReadingStatus.Normal, null));
                }

                // Each reading is i × RateSeconds after the first. At a 60 s rate, reading 3 falls
                // 180 s after FirstReadingUtc, and the time is then converted to local time.
                result.Add(new Device.ReadingValue(data, FirstReadingUtc.AddSeconds(i * RateSeconds).ToLocalTime()));
            }

            return result;
        }
    }
}
