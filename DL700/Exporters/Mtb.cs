/*
 * Reads a binary logger file that starts with the "MTT8" block and turns it into a Dataset. The
 * file is handled in three stages: header validation, building a virtual OctPro analog device from
 * the header's settings, and collecting data bytes from each fixed-length record. The device then
 * translates those bytes into readings. ReadingFileOffsets and ChannelOffsets compute every header
 * field position up front, and GetDevice and TryGetDataset index the raw header through them.
 * Failures are reported by returning false and setting the static LastError rather than by
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using VelleNix;
using VelleNix.Channels;
using VelleNix.Communications.OctPro;
using LORRIRIA.Properties;
using OctPro = VelleNix.Communications.OctPro;

namespace LORRIRIA.Exporters
{
    /// <summary>
    /// The only public entry is TryGetDataset. There is no try/catch, so exceptions from opening
    /// the file or from BitConverter reach the caller, while format problems return false.
    /// </summary>
    public static class Mtb
    {
        /// <summary>
        /// Backing store for LastError, shared by every caller. It is written only on failure, so
        /// after a successful call it still holds whatever an earlier failure left.
        /// </summary>
        private static string s_lastError;

        /// <summary>
        /// The four characters that must open the file; each file byte is widened to a char before
        /// comparing.
        /// </summary>
        private const string BlockId = "MTT8";

        /// <summary>
        /// Both bounds are 0, so only file version 0 is accepted.
        /// </summary>
        private const byte LowestSupportedFileVersion = 0;
        private const byte HighestSupportedFileVersion = 0;
        /// <summary>
        /// Covers the block ID, size and version fields (4 + 2 + 2 bytes); a smaller declared size
        /// is rejected before the rest of the header is read.
        /// </summary>
        private const int MinimumHeaderLength = 8;
        /// <summary>
        /// Number of 96-byte channel blocks in the header layout. A device channel beyond this
        /// count is treated as the ambient channel.
        /// </summary>
        private const int ChannelCount = 8;

        private const char RecordIdConvertedOnly = 'D';
        /// <summary>
        /// TryGetDataset accepts only records whose first byte is this character; records starting
        /// with any other byte, including RecordIdConvertedOnly, fail the import.
        /// </summary>
        private const char RecordIdRaw = 'X';
        /// <summary>
        /// Bytes ahead of a record's data area. With CrcLength this leaves (recordLength - 8) data
        /// bytes, of which TryGetDataset keeps only the second half.
        /// </summary>
        private const int RecordDataOffset = 6;
        private const int CrcLength = 2;

        #region Flags

        // ReSharper disable once InconsistentNaming
        [Flags]
        private enum FileFlags : ushort
        {
            /// <summary>
            /// Bits of the header's 16-bit Flags field. TryGetDataset requires HasRawData, uses
            /// HasTimeZone for UTC handling and FileTruncated to recompute the reading count, and
            /// needs both ambient bits to load ambient calibration.
            /// </summary>
            None = 0,
            HasAmbient = 1 << 0,
            HasRawData = 1 << 1,
            HasTimeZone = 1 << 2,
            FileTruncated = 1 << 3,
            Clock24Hour = 1 << 4,
            HasAmbientCalibration = 1 << 5,
            UsesRtdForThermocouple = 1 << 6,
        }

        /// <summary>
        /// Bits of each channel block's 16-bit Flags field. GetDevice reads the two alarm-enable
        /// bits and UsesEngineeringUnit.
        /// </summary>
        [Flags]
        private enum ChannelFlags : ushort
        {
            None = 0,
            Active = 1 << 0,
            HighAlarmEnabled = 1 << 1,
            LowAlarmEnabled = 1 << 2,
            UsesEngineeringUnit = 1 << 3,
            AlarmOutputNormallyClosed = 1 << 4,
        }

        /// <summary>
        /// The mode byte from a channel block. GetDevice's default branch casts it to the device's
        /// channel mode by number, so these members rely on implicit sequential values (Disabled 0
        /// through Occupied 20) and must not be reordered.
        /// </summary>
        private enum ChannelMode
        {
            Disabled = 0,
            Current24,
            Voltage50mV,
            Voltage10V,
            NTC12252,
            NTC210K,
            PT1002,
            PT1003,
            PT1004,
            TCTypeJ,
            TCTypeK,
            TCTypeT,
            TCTypeE,
            TCTypeR,
            TCTypeS,
            TCTypeN,
            TCTypeB,
            Frequency,
            /// <summary>
            /// The only mode whose alarm thresholds are read as unsigned 32-bit integers instead of
            /// single-precision floats.
            /// </summary>
            Pulse,
            /// <summary>
            /// Remapped to the device's EventLevel mode rather than cast, which also forces its
            /// calibration to 1 and 0.
            /// </summary>
            PulseEngineeringUnit,
            /// <summary>
            /// Remapped to Disabled.
            /// </summary>
            Occupied,
        }

        #endregion

        #region Properties

        /// <summary>
        /// Resource message describing why the most recent failing TryGetDataset call returned
        /// false; it can be set only inside this class.
        /// </summary>
        internal static string LastError
        {
            get { return s_lastError; }
            private set { s_lastError = value; }
        }

        #endregion

        #region MtbWriter

        /// <summary>
        /// Returns true with a populated dataset, or false with dataset null and LastError set. The
        /// header, device and record data are all checked before the device translates the
        /// collected bytes.
        /// </summary>
        public static bool TryGetDataset(string filePath, out Dataset dataset)
        {
            dataset = null;

            // Read the basic file structure
            var stagingData = new List<byte>();
            Device device;
            // Header and records are read from one stream in sequence. Records start right after
            // the header bytes, so the reads must stay in this order.
            using (var fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                // File header block has its own format
                var offsets = ReadingFileOffsets.Generate(ChannelCount);
                // The first six bytes are read into separate buffers and later copied back into
                // headerBytes, so the CRC check and the offsets cover the whole header as stored.
                var blockIdPortion = new byte[4];
                var sizePortion = new byte[2];

                // Read the block ID
                var crcGenerator = new CRCGenerator(CRCGenerator.CRCType.Crc16);

                // A short read (fewer than 4 bytes) fails before any comparison is made.
                if (fs.Read(blockIdPortion, 0, blockIdPortion.Length) != blockIdPortion.Length ||
                    !string.Equals(BlockId, new string(blockIdPortion.Select(a => (char)a).ToArray())))
                {
                    LastError = ExceptionsRes.UnrecognizedFileFormat;
                    return false;
                }

                // Read the 2-byte size portion
                var bytesRead = fs.Read(sizePortion, 0, sizePortion.Length);
                // This is the length of the whole header including the 6 bytes just read, in the
                // machine's byte order, at most 65535.
                var fileLength = BitConverter.ToUInt16(sizePortion, 0);

                if (bytesRead != sizePortion.Length || fileLength < MinimumHeaderLength)
                {
                    LastError = ExceptionsRes.UnrecognizedFileFormat;
                    return false;
                }

                // Read the rest of the file
                var headerBytes = new byte[fileLength];
                // headerBytes mirrors the header byte for byte, so every position from
                // ReadingFileOffsets indexes it directly.
                blockIdPortion.CopyTo(headerBytes, 0);
                sizePortion.CopyTo(headerBytes, blockIdPortion.Length);

                // For example, the eight-channel layout is 952 bytes long, so 946 bytes are read
                // into positions 6 onward.
                var fileBufferLength = fileLength - blockIdPortion.Length - sizePortion.Length;
                if (fs.Read(headerBytes, blockIdPortion.Length + sizePortion.Length, fileBufferLength) != fileBufferLength)
                {
                    LastError = ExceptionsRes.UnrecognizedFileFormat;
                    return false;
                }

                // Check the CRC of the entire file except for the CRC bytes at the end
                if (!crcGenerator.Test(headerBytes))
                {
                    LastError = ExceptionsRes.UnrecognizedFileFormat;
                    return false;
                }

                // The file format version must be a supported one
                var versionByte = headerBytes[offsets.FileVersion];
                // The byte is unsigned and both bounds are 0, so any nonzero version fails.
                if (versionByte < LowestSupportedFileVersion || versionByte > HighestSupportedFileVersion)
                {
                    LastError = Resources.UnsupportedExcelVersionTitle;
                    return false;
                }

                // Gather the rest of the device information
                var fileFlags = (FileFlags)BitConverter.ToUInt16(headerBytes, offsets.Flags);

                // With HasTimeZone set, the stored times are read as UTC and the header's
                // UtcOffset becomes the device offset. Without it, times are read as local and the
                // machine's current offset is used.
                var treatTimesAsUtc = (fileFlags & FileFlags.HasTimeZone) == FileFlags.HasTimeZone;

                // Only records carrying raw data are read below, so a file without them is
                // rejected up front.
                if ((fileFlags & FileFlags.HasRawData) != FileFlags.HasRawData)
                {
                    LastError = ExceptionsRes.UnrecognizedFileFormat;
                    return false;
                }

                // This must run before the ambient update, the enabled-channel count and
                // SetAddress, because all three work on the device's channels.
                device = GetDevice(headerBytes, offsets, treatTimesAsUtc);

                // The ambient channel is the device's last channel, used only when the device has
                // more channels than the header's eight. Gain goes to Calibration[1] and offset to
                // Calibration[0], as in GetDevice.
                if ((fileFlags & FileFlags.HasAmbient) == FileFlags.HasAmbient && (fileFlags & FileFlags.HasAmbientCalibration) == FileFlags.HasAmbientCalibration &&
                    device.Channels.Count > ChannelCount)
                {
                    // Update the ambient calibration
                    var ambient = device.Channels[device.Channels.Count - 1];
                    ambient.Calibration[1] = BitConverter.ToDouble(headerBytes, offsets.AmbientCalibrationGain);
                    ambient.Calibration[0] = BitConverter.ToDouble(headerBytes, offsets.AmbientCalibrationOffset);
                }

                // Enabled channels plus one when the ambient flag is set. For example, 3 enabled
                // channels with ambient gives 4.
                var channelCount = device.Channels.Count(a => a.Enabled) + Convert.ToInt32((fileFlags & FileFlags.HasAmbient) == FileFlags.HasAmbient);
                var recordCount = BitConverter.ToInt32(headerBytes, offsets.TotalRecords);
                var totalReadingCount = BitConverter.ToInt32(headerBytes, offsets.TotalReadings);
                var totalValues = BitConverter.ToInt32(headerBytes, offsets.TotalReadingValues);
                var recordLength = headerBytes[offsets.RecordLength];
                // Two bytes per value. For example, recordLength 72 gives (72 - 6 - 2) / 2 = 32;
                // integer division drops a half value for odd lengths.
                var valuesPerRecord = (recordLength - RecordDataOffset - CrcLength) / 2;

                // If no readings, then abort
                if (recordCount == 0 || totalValues == 0 || channelCount == 0)
                {
                    // A zero count in any of the three fields ends the import here, which also
                    // keeps the division by channelCount below from dividing by zero.
                    LastError = ExcelRes.FileHasNoReadings;
                    return false;
                }

                // MTB does not seem to adjust for this, so we do
                if ((fileFlags & FileFlags.FileTruncated) == FileFlags.FileTruncated)
                {
                    // For example, 1000 values over 4 channels gives 250 readings; integer
                    // division drops a partial final reading.
                    totalReadingCount = totalValues / channelCount;
                }

                // Read all the records, save the data, and ignore the timestamps as we'll calculate those manually
                for (var i = 0; i < recordCount; i++)
                {
                    // data is sized by valuesPerRecord and used as a byte count for the copy
                    // below.
                    var record = new byte[recordLength];
                    var data = new byte[valuesPerRecord];

                    // A file holding fewer records than TotalRecords claims fails the whole
                    // import; no partial data is returned.
                    if (fs.Read(record, 0, record.Length) != record.Length)
                    {
                        LastError = ExcelRes.FileHasNoReadingsOrBadFormat;
                        return false;
                    }

                    // Test the record CRC first before adding to the data
                    if (record[0] != RecordIdRaw || record[1] != record.Length || !crcGenerator.Test(record))
                    {
                        // A record fails unless its first byte is 'X', its second byte equals the
                        // record length and its CRC passes. One bad record rejects the whole file.
                        LastError = ExcelRes.FileHasNoReadingsOrBadFormat;
                        return false;
                    }

                    // Copy out the record, skipping the time stamp
                    Array.Copy(record, RecordDataOffset + valuesPerRecord, data, 0, data.Length);
                    // Records are appended in file order, so stagingData forms one contiguous byte
                    // stream for translation.
                    stagingData.AddRange(data);
                }

                // Finally, update the device's current address so that it calculates the dataset start/end properly
                var totalDataLength = totalReadingCount * valuesPerRecord;
                // For example, 250 readings × 32 gives an address of 8000.
                device.SetAddress(totalDataLength);
            }

            // Runs after the stream has been closed, on the bytes gathered from every record.
            dataset = device.TranslateDataToReading(stagingData.ToArray(), false);
            // Stamps the dataset with DateTime.MinValue as its download date instead of the
            // current time.
            dataset.UpdateDownloadDate(DateTime.MinValue);

            return true;
        }

        // ReSharper disable UnusedMember.Local
        // ReSharper disable NotAccessedField.Local
        // ReSharper disable FieldCanBeMadeReadOnly.Local
        private static Device GetDevice(byte[] headerBytes, ReadingFileOffsets offsets, bool treatTimesAsUtc)
        {
            // A virtual device with no hardware behind it; its channels and configuration receive
            // the header's settings below.
            var device = Device.CreateVirtualDevice(Device.DeviceModel.OctProAnalog) as OctProAnalog;

            // Times are counted from the Unix epoch and converted to local time. The calibration
            // date below also drops its time of day.
            var startDate = headerBytes.ToFileDateTimeFromLinuxEpoch(offsets.LoggingStartTime, treatTimesAsUtc).ToLocalTime();
            var stopDate = headerBytes.ToFileDateTimeFromLinuxEpoch(offsets.LoggingStopTime, treatTimesAsUtc).ToLocalTime();
            var serialNumber = headerBytes.ToOctProSerialNumber(offsets.SerialNumber);
            var factoryCalDate = headerBytes.ToFileDateTimeFromLinuxEpoch(offsets.FactoryCalibrationDate, treatTimesAsUtc).ToLocalTime().Date;
            // The interval is stored in microseconds; for example, 1,500,000 becomes 1.5 seconds.
            var intervalSeconds = BitConverter.ToUInt64(headerBytes, offsets.ReadingInterval) / 1E6;

            // Each version comes from a 2-byte slot; the slots sit 2 bytes apart in the header.
            var analogSoftwareRevision = headerBytes.ToVersion(offsets.AnalogFirmwareVersion);
            var analogHardwareRevision = headerBytes.ToVersion(offsets.AnalogHardwareVersion);
            var digitalHardwareRevision = headerBytes.ToVersion(offsets.DigitalHardwareVersion);
            var guiRevision = headerBytes.ToVersion(offsets.GuiVersion);
            var kernelRevision = headerBytes.ToVersion(offsets.KernelVersion);

            // We've historically implemented the header on this field as signed, so treat it as such.
            device.TimeZoneOffset = treatTimesAsUtc ? TimeSpan.FromMinutes(BitConverter.ToInt16(headerBytes, offsets.UtcOffset)) : DateTimeOffset.Now.Offset;

            // The offset assigned above uses the header's signed minutes, so -300 gives minus five
            // hours.
            device.StartDate = startDate;
            device.StopDate = stopDate;
            device.SerialNumber = serialNumber;
            device.CalibrationDate = factoryCalDate;
            device.ReadingRate = new Device.ReadingRateInfo(intervalSeconds);
            // Analog firmware becomes the model revision, and the GUI version is stored as the
            // digital software version.
            device.ModelInformation.UpdateRevision(analogSoftwareRevision);
            device.HardwareRevision = analogHardwareRevision;
            device.DigitalHardwareVersion = digitalHardwareRevision;
            device.DigitalSoftwareVersion = guiRevision;
            device.KernelVersion = kernelRevision;

            // Walks the eight header channel blocks, so device.Channels needs at least eight
            // entries. Any ambient channel past them is handled in TryGetDataset.
            for (var i = 0; i < offsets.Channels.Count; i++)
            {
                var channel = device.Channels[i] as OctProChannel;
                var channelOffsets = offsets.Channels[i];
                var channelFlags = (ChannelFlags)BitConverter.ToUInt16(headerBytes, channelOffsets.Flags);
                var channelType = (ChannelMode)headerBytes[channelOffsets.ChannelMode];

                // For example, mode byte 10 (TCTypeK) becomes device mode 10 through the default
                // branch, while 19 and 20 are remapped.
                switch (channelType)
                {
                    case ChannelMode.PulseEngineeringUnit:
                        channel.Mode = OctPro.ChannelMode.EventLevel;
                        break;
                    case ChannelMode.Occupied:
                        channel.Mode = OctPro.ChannelMode.Disabled;
                        break;
                    // The remaining modes share their values with the device's channel modes.
                    default:
                        channel.Mode = (OctPro.ChannelMode)channelType;
                        break;
                }
               
                // We need to use a calibration of 1, 0 when the engineering units are enabled, so that the real/converted
                // values match if we import the dataset we're creating here (e.g., account for the EU offset and gain on
                // import) while keeping the engineering unit values correct in the reading byte sequence.
                double calibrationSlope, calibrationOffset;
                // This tests the mapped device mode, so a file mode of PulseEngineeringUnit, now
                // EventLevel, also takes the 1 and 0 branch.
                if (channel.Mode == OctPro.ChannelMode.EventLevel || channel.Mode == OctPro.ChannelMode.Frequency)
                {
                    // Some channel modes have no slope or offset
                    calibrationSlope = 1;
                    calibrationOffset = 0;
                }
                else
                {
                    calibrationSlope = BitConverter.ToDouble(headerBytes, channelOffsets.CalibrationGain);
                    calibrationOffset = BitConverter.ToDouble(headerBytes, channelOffsets.CalibrationOffset);
                }
                // Index 1 holds the slope and index 0 the offset, the same convention as the
                // ambient calibration in TryGetDataset.
                channel.Calibration[1] = calibrationSlope;
                channel.Calibration[0] = calibrationOffset;

                // Both thresholds are decoded for every channel, but only those whose enable bit
                // is set are stored below.
                var highAlarmSetting = channelType == ChannelMode.Pulse
                                           ? BitConverter.ToUInt32(headerBytes, channelOffsets.HighAlarmThreshold)
                                           : BitConverter.ToSingle(headerBytes, channelOffsets.HighAlarmThreshold).ToDoubleExact(); // UInt32, else Single
                var lowAlarmSetting = channelType == ChannelMode.Pulse
                                          ? BitConverter.ToUInt32(headerBytes, channelOffsets.LowAlarmThreshold)
                                          : BitConverter.ToSingle(headerBytes, channelOffsets.LowAlarmThreshold).ToDoubleExact(); // UInt32, else Single

                var alarmSettings = channel.AlarmSettings;
                // When an enable bit is clear, the channel's existing status and setpoint stay as
                // they were.
                if (((ushort)channelFlags & (ushort)ChannelFlags.HighAlarmEnabled) == (ushort)ChannelFlags.HighAlarmEnabled)
                {
                    alarmSettings.Status.IsHighAlarmEnabled = true;
                    alarmSettings.AlarmSetpoint.High = highAlarmSetting;
                }

                if (((ushort)channelFlags & (ushort)ChannelFlags.LowAlarmEnabled) == (ushort)ChannelFlags.LowAlarmEnabled)
                {
                    alarmSettings.Status.IsLowAlarmEnabled = true;
                    alarmSettings.AlarmSetpoint.Low = lowAlarmSetting;
                }

                // We use the engineering unit flag rather than the mode, and since the gain/offset are not always
                // valid, we double check that the gain is non-zero.
                if (((ushort)channelFlags & (ushort)ChannelFlags.UsesEngineeringUnit) == (ushort)ChannelFlags.UsesEngineeringUnit)
                {
                    var engineeringUnitGain = BitConverter.ToSingle(headerBytes, channelOffsets.EngineeringUnitGain).ToDoubleExact();
                    // Replacing a zero gain with 1 also keeps the alarm conversions below from
                    // dividing by zero.
                    if (engineeringUnitGain == 0.0)
                    {
                        // ReSharper disable once RedundantAssignment
                        engineeringUnitGain = 1;
                    }

                    var engineeringUnitOffset = BitConverter.ToSingle(headerBytes, channelOffsets.EngineeringUnitOffset).ToDoubleExact();

                    // ToASCIIString() converts to a C# string and strips the terminators.
                    var engineeringUnitDescription = headerBytes.ToASCIIString(channelOffsets.EngineeringUnitLongName, 36);
                    var engineeringUnitLabel = headerBytes.ToASCIIString(channelOffsets.EngineeringUnitShortName, 8);

                    // On the CH itself, the engineering units displays as ((value * gain) + offset), but when we use the native
                    // engineering unit handling within the driver (like in the Receiver), we need the format ((value - offset) / gain)
                    if (((ushort)channelFlags & (ushort)ChannelFlags.LowAlarmEnabled) == (ushort)ChannelFlags.LowAlarmEnabled)
                    {
                        // Works on the setpoint stored above. For example, gain 2, offset 10 and a
                        // low alarm of 50 becomes (50 - 10) / 2 = 20.
                        alarmSettings.AlarmSetpoint.Low = (alarmSettings.AlarmSetpoint.Low - engineeringUnitOffset) / engineeringUnitGain;
                    }

                    if (((ushort)channelFlags & (ushort)ChannelFlags.HighAlarmEnabled) == (ushort)ChannelFlags.HighAlarmEnabled)
                    {
                        alarmSettings.AlarmSetpoint.High = (alarmSettings.AlarmSetpoint.High - engineeringUnitOffset) / engineeringUnitGain;
                    }
                    channel.AlarmSettingsConfigParameter.UpdateBytes();
                    // The engineering unit is built on the channel's sensor unit, carrying the
                    // gain, offset and both names read from the block.
                    var engineeringUnit = new VelleNix.Units.EngineeringUnit(channel.SensorUnit, false)
                    {
                        DisplayGain = engineeringUnitGain,
                        Offset = engineeringUnitOffset,
                        Description = engineeringUnitDescription,
                        Label = engineeringUnitLabel
                    };

                    channel.EngineeringUnit = engineeringUnit;
                    channel.IsEngineeringUnitEnabled = true;
                    channel.EngineeringUnitConfigParameter.UpdateBytes();
                }

                // Runs for every channel, so the alarm bytes are refreshed whether or not
                // engineering units are used.
                channel.AlarmSettingsConfigParameter.UpdateBytes();
            }

            // Applies all channel changes to the device configuration once, after the loop.
            device.UpdateConfigurationParameters(device.Configuration);
            return device;
        }

        // ReSharper restore FieldCanBeMadeReadOnly.Local
        // ReSharper restore NotAccessedField.Local
        // ReSharper restore UnusedMember.Local

        private sealed class ChannelOffsets
        {
            /// <summary>
            /// Absolute byte positions of one channel's fields in the header (block start plus a
            /// fixed delta); they are set only by Generate.
            /// </summary>
            public int Flags { get; private set; }

            public int SensorType { get; private set; }

            public int MeasurementType { get; private set; }

            public int Unit { get; private set; }

            public int ChannelMode { get; private set; }

            public int CalibrationGain { get; private set; }

            public int CalibrationOffset { get; private set; }

            public int HighAlarmThreshold { get; private set; }

            public int LowAlarmThreshold { get; private set; }

            public int EngineeringUnitGain { get; private set; }

            public int EngineeringUnitOffset { get; private set; }

            public int MinimumReading { get; private set; }

            public int MaximumReading { get; private set; }

            public int AverageReading { get; private set; }

            public int EngineeringUnitLongName { get; private set; }

            public int EngineeringUnitShortName { get; private set; }

            /// <summary>
            /// Lays out one 96-byte block from start and returns where the next block begins. Bytes
            /// 6 and 7 belong to no field, the doubles sit at 8 and 16, and 4-byte values run from
            /// 24 through 51.
            /// </summary>
            public static int Generate(int start, out ChannelOffsets offsets)
            {
                offsets = new ChannelOffsets();
                var add = start;

                offsets.Flags = add;
                offsets.SensorType = add + 2;
                offsets.MeasurementType = add + 3;
                offsets.Unit = add + 4;
                offsets.ChannelMode = add + 5;
                offsets.CalibrationGain = add + 8;
                offsets.CalibrationOffset = add + 16;
                offsets.HighAlarmThreshold = add + 24;
                offsets.LowAlarmThreshold = add + 28;
                offsets.EngineeringUnitGain = add + 32;
                offsets.EngineeringUnitOffset = add + 36;
                offsets.MinimumReading = add + 40;
                offsets.MaximumReading = add + 44;
                offsets.AverageReading = add + 48;
                offsets.EngineeringUnitLongName = add + 52;
                offsets.EngineeringUnitShortName = add + 88;

                // For example, start 56 returns 152.
                return offsets.EngineeringUnitShortName + 8;
            }
        }

        private sealed class ReadingFileOffsets
        {
            /// <summary>
            /// Absolute header positions, set only by Generate. They are used to index headerBytes.
            /// </summary>
            public int BlockId { get; private set; }

            public int Size { get; private set; }

            public int FileVersion { get; private set; }

            public int Flags { get; private set; }

            public int AnalogFirmwareVersion { get; private set; }

            public int AnalogHardwareVersion { get; private set; }

            public int DigitalHardwareVersion { get; private set; }

            public int FileCreationTime { get; private set; }

            public int LoggingStartTime { get; private set; }

            public int LoggingStopTime { get; private set; }

            public int FactoryCalibrationDate { get; private set; }

            public int ReadingInterval { get; private set; }

            public int ChannelData { get; private set; }

            public int SerialNumber { get; private set; }

            public int TotalRecords { get; private set; }

            public int TotalReadings { get; private set; }

            public int TotalReadingValues { get; private set; }

            public int ActiveChannelCount { get; private set; }

            public int ReadingIntervalId { get; private set; }

            public int ReadingsPerRecord { get; private set; }

            public int RecordLength { get; private set; }

            public int GuiVersion { get; private set; }

            public int KernelVersion { get; private set; }

            public int FileName { get; private set; }

            public int SessionName { get; private set; }

            public int AmbientCalibrationGain { get; private set; }

            public int AmbientCalibrationOffset { get; private set; }

            public int UtcOffset { get; private set; }

            public int Crc { get; private set; }

            public ReadOnlyCollection<ChannelOffsets> Channels { get; private set; }

            /// <summary>
            /// Fixed fields fill bytes 0 to 55, then channelCount 96-byte blocks follow, then the
            /// trailer fields. With eight channels the trailer starts at 56 + 8 × 96 = 824.
            /// </summary>
            public static ReadingFileOffsets Generate(int channelCount)
            {
                var offsets = new ReadingFileOffsets();
                offsets.BlockId = 0;
                offsets.Size = offsets.BlockId + 4;
                offsets.FileVersion = offsets.Size + 2;
                offsets.Flags = offsets.FileVersion + 2;
                offsets.AnalogFirmwareVersion = offsets.Flags + 2;
                offsets.AnalogHardwareVersion = offsets.AnalogFirmwareVersion + 2;
                offsets.DigitalHardwareVersion = offsets.AnalogHardwareVersion + 2;
                offsets.FileCreationTime = offsets.DigitalHardwareVersion + 2;
                offsets.LoggingStartTime = offsets.FileCreationTime + 8;
                offsets.LoggingStopTime = offsets.LoggingStartTime + 8;
                offsets.FactoryCalibrationDate = offsets.LoggingStopTime + 8;
                offsets.ReadingInterval = offsets.FactoryCalibrationDate + 8;
                offsets.ChannelData = offsets.ReadingInterval + 8;

                var add = offsets.ChannelData;
                var channels = new List<ChannelOffsets>();
                for (var i = 0; i < channelCount; i++)
                {
                    ChannelOffsets offset;
                    // Each call returns the next block's start, chaining the blocks back to back.
                    add = ChannelOffsets.Generate(add, out offset);
                    channels.Add(offset);
                }

                offsets.Channels = channels.AsReadOnly();

                // With eight channels: serial 824, record and reading counts 828 to 839, the four
                // single bytes 840 to 843, and the versions 844 and 846.
                offsets.SerialNumber = add;
                offsets.TotalRecords = add + 4;
                offsets.TotalReadings = add + 8;
                offsets.TotalReadingValues = add + 12;
                offsets.ActiveChannelCount = add + 16;
                offsets.ReadingIntervalId = add + 17;
                offsets.ReadingsPerRecord = add + 18;
                offsets.RecordLength = add + 19;
                offsets.GuiVersion = add + 20;
                offsets.KernelVersion = add + 22;
                offsets.FileName = add + 24;
                offsets.SessionName = add + 48;
                // With eight channels the two ambient doubles sit at 928 and 936, leaving a 4-byte
                // gap before UtcOffset at 948.
                offsets.AmbientCalibrationGain = add + 104;
                offsets.AmbientCalibrationOffset = add + 112;
                offsets.UtcOffset = add + 124;
                // The CRC takes the last 2 bytes, so this layout is add + 128 bytes long, 952 with
                // eight channels.
                offsets.Crc = add + 126;

                return offsets;
            }
        }

        /// <summary>
        /// Holds the same two characters as RecordIdConvertedOnly and RecordIdRaw.
        /// </summary>
        private static class RecordId
        {
            public const char ConvertedOnly = 'D';
            public const char ConvertedAndRaw = 'X';
        }

        #endregion
    }
}
