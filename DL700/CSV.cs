/*
 * Reads a data logger's exported CSV file and turns it into a virtual Device, a list of channels,
 * the timestamped readings and a Dataset. Read drives the work in a fixed order. ReadFile scans
 * the bracketed sections, stores key/value settings in static dictionaries keyed by enum names,
 * and turns the data section into Channel and ReadingValue lists. ParseDevice then builds and
 * configures the device from those dictionaries, and ParseFile finally builds the Dataset. The
 * dictionaries and LastError are static, so each ReadFile clears and refills them, and the parse
 * steps only see the file read most recently.
 */
namespace LORRIRIA
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using VelleNix;
    using VelleNix.Channels;
    using VelleNix.Configuration;
    using MTCommon.Extensions;
    using DateTimeExtensions = MTCommon.Extensions.DateTimeExtensions;
    using Device = VelleNix.Device;

    /// <summary>
    /// Holds the outcome of parsing one file. Read creates the instance and fills its properties,
    /// and returns it only when every step succeeded; on any failure the caller gets null and reads
    /// the reason from LastError.
    /// </summary>
    public class CSV
    {
        #region Fields
        /// <summary>
        /// Path passed to the constructor; ReadFile opens this exact path, and it is exposed
        /// unchanged through FullPath.
        /// </summary>
        private string _filePath;

        /// <summary>
        /// Settings of the unit section being read right now. ReadFile clears it at the start of
        /// each unit section and copies it into EngineeringUnits when that section closes, so
        /// several unit sections in one file do not overwrite each other.
        /// </summary>
        private static Dictionary<string, object> dictUnit = new Dictionary<string, object>();
        /// <summary>
        /// Device settings for the whole file. Keys marked as lists in InitializeDeviceProperties
        /// gather indexed entries, such as one calibration offset per channel, in file order; every
        /// other key keeps the last value seen.
        /// </summary>
        private static Dictionary<string, object> dictDevice = new Dictionary<string, object>();
        /// <summary>
        /// Dataset settings; ParseFile reads the reading count and data mode from here.
        /// </summary>
        private static Dictionary<string, object> dictDataset = new Dictionary<string, object>();
        /// <summary>
        /// Display settings; ParseDevice reads only the per-channel Enabled list, which decides
        /// which channels are switched on.
        /// </summary>
        private static Dictionary<string, object> dictDisplay = new Dictionary<string, object>();
        /// <summary>
        /// Settings of the channel-option section; the four per-reading keys hold lists and the
        /// rest hold single strings.
        /// </summary>
        private static Dictionary<string, object> dictUSDACooling = new Dictionary<string, object>();
        /// <summary>
        /// One snapshot of dictUnit per unit section in the file. ParseDevice searches these by
        /// LocalKey when engineering units come from unit sections rather than from the device
        /// keys.
        /// </summary>
        private static List<Dictionary<string, object>> EngineeringUnits = new List<Dictionary<string, object>>();
        /// <summary>
        /// Reset to false at the start of each file and set to true once a channel-option section
        /// is met.
        /// </summary>
        private static bool hasFlags = false;
        #endregion Fields

        #region Properties

        /// <summary>
        /// Message from the most recent failure in any step. Being static, it is shared by every
        /// read and is cleared by ClearValues at the start of each ReadFile, so it only describes
        /// the latest file.
        /// </summary>
        internal static string LastError { get; private set; } = string.Empty;

        internal string FullPath => _filePath;

        /// <summary>
        /// Set by ParseFile: the first reading's timestamp for real-time datasets, otherwise the
        /// device start date from ParseDevice.
        /// </summary>
        internal DateTime StartDate { get; private set; }

        /// <summary>
        /// True only when the dataset's DataMode value is exactly the real-time text that ParseFile
        /// compares against.
        /// </summary>
        internal bool IsRealTime { get; private set; }

        internal Device Device { get; private set; }

        /// <summary>
        /// One entry per data row in file order; each entry holds one ReadingData per channel found
        /// in the data header.
        /// </summary>
        internal List<Device.ReadingValue> Readings { get; private set; }

        /// <summary>
        /// Built from the data header line, numbered from 1 in column order.
        /// </summary>
        internal List<Channel> Channels { get; private set; }

        /// <summary>
        /// Stays null until ParseFile succeeds; Read treats a null Dataset as failure.
        /// </summary>
        internal Dataset Dataset { get; private set; }
        #endregion Properties
        #region Enums

        /// <summary>
        /// Key names for a unit section. They must match the keys in the file exactly, since the
        /// dictionaries use the default case-sensitive string comparer.
        /// </summary>
        private enum UnitKeys
        {
            LocalKey,
            Description,
            Label,
            ReferenceUnit,
            ReferenceUnitLow,
            ReferenceUnitHigh,
            UserUnitLow,
            UserUnitHigh,
        }

        /// <summary>
        /// Key names for the device section. ParseDevice looks each one up by its enum name, so
        /// renaming a member changes which file key it reads.
        /// </summary>
        private enum DeviceKeys
        {
            DeviceType,
            Revision,
            Subtype,
            Memory,
            Status,
            PowerStatus,
            Address,
            Wraps,
            Readings,
            Triggers,
            TimeZone,
            Clock,
            LaunchDate,
            StartDelay,
            StartTimer,
            StartDate,
            ReadingRate,
            BatteryTimer,
            SerialNumber,
            UserID,
            ExtendedID,
            Password,
            CalibrationDate,
            CalibrationOffset,
            CalibrationGain,
            ThermocoupleType,
            RTDType,
            AlarmEnabled,
            AlarmActive,
            WarnActive,
            AlarmAllowClear,
            AlarmLowEnabled,
            AlarmHighEnabled,
            WarnLowEnabled,
            WarnHighEnabled,
            LowAlarm,
            HighAlarm,
            LowWarn,
            HighWarn,
            AlarmDelay,
            TriggerMode,
            TriggerEnabledLow,
            TriggerEnabledHigh,
            TriggerFillMemory,
            TriggerLow,
            TriggerHigh,
            TriggerStartLow,
            TriggerStopLow,
            TriggerStartHigh,
            TriggerStopHigh,
            TriggerWindowCount,
            EngineeringUnitsEnabled,
            EngineeringUnitsPrompt,
            EngineeringUnitsPortable,
            EngineeringUnitsUnit,
            EngineeringUnitsDescription,
            EngineeringUnitsLabel,
            EngineeringUnitsGain,
            EngineeringUnitsOffset,
            Unit,
            UnitType,
            ChannelName,
        }
        /// <summary>
        /// Key names for the dataset section; only Readings and DataMode are consulted after
        /// reading.
        /// </summary>
        private enum DatasetKeys
        {
            Title,
            Comment,
            Creator,
            Owner,
            Created,
            Updated,
            TimeZone,
            StartDate,
            EndDate,
            DataMode,
            Readings,
        }

        /// <summary>
        /// Key names for the display section; the per-channel members are stored as lists.
        /// </summary>
        private enum DisplayKeys
        {
            BackColor,
            ChartColor,
            GridMajor,
            GridMinor,
            TimeZone,
            StartTime,
            EndTime,
            Enabled,
            Visible,
            Unit,
            MinValue,
            MaxValue,
            ForeColor,
            FillColor,
            FillStyle,
            DrawWidth,
            SymbolStyle,
            SymbolSize,
            SymbolColor,
            Symbols,
        }
        /// <summary>
        /// Key names for the channel-option section.
        /// </summary>
        private enum USDACoolingKeys
        {
            TemperatureUnit,
            NumberOfCoolingFlags,
            TemperatureChannel,
            CoolingTemperature,
            CoolingFlagIsSet,
            CoolingDateTime,
            USDACoolingReadingID
        }
        #endregion Enums

        #region Constructors

        /// <summary>
        /// Runs once per process and fills every dictionary with all of its enum names. After this
        /// the key sets never change, only their values are replaced or their lists cleared, so
        /// lookups by enum name in ParseDevice never miss a key, even for settings the file leaves
        /// out.
        /// </summary>
        static CSV()
        {
            InitializedUnitProperties();
            InitializeDeviceProperties();
            InitializeDatasetProperties();
            InitializeDisplayProperties();
            InitializeUSDACoolingProperties();
        }

        /// <summary>
        /// Only stores the path and creates empty lists; all parsing happens in Read.
        /// </summary>
        internal CSV(string file)
        {
            _filePath = file;
            Readings = new List<Device.ReadingValue>();
            Channels = new List<Channel>();
        }
        #endregion Constructors

        #region InitializeDictionaries

        /// <summary>
        /// Every unit setting holds a single string, so copying the dictionary later keeps the
        /// values independent.
        /// </summary>
        private static void InitializedUnitProperties()
        {
            foreach (string key in Enum.GetNames(typeof(UnitKeys)))
            {
                dictUnit.Add(key, string.Empty);
            }
        }

        /// <summary>
        /// Six keys hold lists because the file repeats them with an index, for example
        /// CalibrationOffset[1] and CalibrationOffset[2]; ReadFile appends those values in file
        /// order. All other device keys start as empty strings.
        /// </summary>
        private static void InitializeDeviceProperties()
        {
            foreach (string key in Enum.GetNames(typeof(DeviceKeys)))
            {
                if (key == DeviceKeys.CalibrationOffset.ToString() ||
                    key == DeviceKeys.CalibrationGain.ToString() ||
                    key == DeviceKeys.EngineeringUnitsUnit.ToString() ||
                    key == DeviceKeys.Unit.ToString() ||
                    key == DeviceKeys.UnitType.ToString() ||
                    key == DeviceKeys.ChannelName.ToString())
                {
                    dictDevice.Add(key, new List<string>());
                }
                else
                {
                    dictDevice.Add(key, string.Empty);
                }
            }
        }

        private static void InitializeDatasetProperties()
        {
            foreach (string key in Enum.GetNames(typeof(DatasetKeys)))
            {
                dictDataset.Add(key, string.Empty);
            }
        }

        /// <summary>
        /// The per-channel display keys listed here hold lists, one entry per indexed line; the
        /// chart-wide keys hold single strings.
        /// </summary>
        private static void InitializeDisplayProperties()
        {
            foreach (string key in Enum.GetNames(typeof(DisplayKeys)))
            {
                if (key == DisplayKeys.Enabled.ToString() ||
                    key == DisplayKeys.Visible.ToString() ||
                    key == DisplayKeys.Unit.ToString() ||
                    key == DisplayKeys.MinValue.ToString() ||
                    key == DisplayKeys.MaxValue.ToString() ||
                    key == DisplayKeys.ForeColor.ToString() ||
                    key == DisplayKeys.FillColor.ToString() ||
                    key == DisplayKeys.FillStyle.ToString() ||
                    key == DisplayKeys.DrawWidth.ToString() ||
                    key == DisplayKeys.SymbolStyle.ToString() ||
                    key == DisplayKeys.SymbolSize.ToString() ||
                    key == DisplayKeys.SymbolColor.ToString() ||
                    key == DisplayKeys.Symbols.ToString())
                {
                    dictDisplay.Add(key, new List<string>());
                }
                else
                {
                    dictDisplay.Add(key, string.Empty);
                }
            }
        }

        /// <summary>
        /// The four per-reading cooling keys hold lists; ReadFile appends to them even when the
        /// file writes them without an index.
        /// </summary>
        private static void InitializeUSDACoolingProperties()
        {
            foreach (string key in Enum.GetNames(typeof(USDACoolingKeys)))
            {
                if (key == USDACoolingKeys.CoolingTemperature.ToString() ||
                    key == USDACoolingKeys.CoolingFlagIsSet.ToString() ||
                    key == USDACoolingKeys.CoolingDateTime.ToString() ||
                    key == USDACoolingKeys.USDACoolingReadingID.ToString())
                {
                    dictUSDACooling.Add(key, new List<string>());
                }
                else
                {
                    dictUSDACooling.Add(key, string.Empty);
                }
            }
        }

        /// <summary>
        /// Resets values without removing keys. The keys are copied to an array first because
        /// assigning dictionary[key] while enumerating Keys would invalidate the enumerator. Lists
        /// are cleared in place rather than replaced, so the same list instance stays in the
        /// dictionary.
        /// </summary>
        private static void ClearDictionaries(params Dictionary<string, object>[] dictionaries)
        {
            foreach (Dictionary<string, object> dictionary in dictionaries)
            {
                var keys = new string[dictionary.Keys.Count];
                dictionary.Keys.CopyTo(keys, 0);

                foreach (string key in keys)
                {
                    if (dictionary[key] is List<string>)
                    {
                        (dictionary[key] as List<string>).Clear();
                    }
                    else
                    {
                        dictionary[key] = string.Empty;
                    }
                }
            }
        }
        #endregion InitializeDictionaries
        #region Static Methods

        /// <summary>
        /// Runs the three steps in order. ReadFile must come first because ParseDevice and
        /// ParseFile read only the static dictionaries it fills. ParseDevice must come before
        /// ParseFile because ParseFile uses the device's start date and reading rate. Any failing
        /// step leaves LastError set, and Read returns null.
        /// </summary>
        internal static CSV Read(string file)
        {
            var csv = new CSV(file);
            if(!ReadFile(csv))
            {
                return default;
            }

            // Rejecting a file without readings here also guarantees that ParseFile's First() call
            // has an element.
            if (csv.Readings.Count == 0)
            {
                LastError = LORRIRIA.Properties.ExcelRes.FileHasNoReadings;
                return default;
            }

            // The path argument is passed along, but the device is built from dictDevice,
            // dictDisplay and EngineeringUnits as ReadFile left them.
            Device device = ParseDevice(csv.FullPath);
            if (device == null)
            {
                return default;
            }
            csv.Device = device;

            // ParseFile sets LastError and leaves Dataset null when the dataset reading count is
            // not an integer.
            ParseFile(csv);
            if (csv.Dataset == null)
            {
                return default;
            }

            return csv;
        }

        /// <summary>
        /// Reads the file line by line. It checks the header, then treats every line starting with
        /// '[' as a section start, parses the data section into Channels and Readings, and stores
        /// the other sections' key/value lines in the matching dictionary. It returns false with
        /// LastError set at the first format problem; on success the dictionaries hold this file's
        /// settings.
        /// </summary>
        private static bool ReadFile(CSV csv)
        {
            string line = string.Empty;
            string section = string.Empty;

            // Wipes whatever the previous file left in the shared dictionaries, the unit list and
            // LastError.
            ClearValues();
            Console.WriteLine(csv.FullPath);
            // The reader decodes the file with Encoding.Default.
            using (var reader = new StreamReader(csv.FullPath, Encoding.Default))
            {
                try
                {
                    hasFlags = false;
                    // For an empty file this returns null and the StartsWith call below throws a
                    // NullReferenceException, which the general catch reports with
                    // ReadingErrorFormat.
                    line = reader.ReadLine();

                    // the file has to begin with the logger header
                    if (!line.StartsWith("Delta Logger"))
                    {
                        LastError = LORRIRIA.Properties.ExcelRes.ExportedData;
                        reader.Close();
                        return false;
                    }

                    // Each pass finds the next line starting with '[', handles that section
                    // completely, and leaves line on the line after the section's closing line.
                    while (line != null)
                    {
                        // find start of section
                        while (line != null && !line.StartsWith("["))
                        {
                            line = reader.ReadLine();
                        }

                        // check for missing start section separator ]
                        if (line == null)
                        {
                            // didn't find the start of the section, return
                            break;
                        }
                        else if (!line.ToLower().Contains("]"))
                        {
                            // The opening line starts with '[' but has no ']', so the section name
                            // cannot be trusted.
                            LastError = LORRIRIA.Properties.ExcelRes.MissingSectionStartSeparator;
                            reader.Close();
                            return false;
                        }

                        // get the section name
                        section = line.ToLower();

                        // The dataset section name also contains "data", so it is excluded here
                        // and handled as a settings section below.
                        if (section.Contains("data") && !section.Contains("dataset"))
                        {
                            // found the data section need to read the header line then the values
                            line = reader.ReadLine();
                            if (line == null)
                            {
                                // no data found in file
                                LastError = LORRIRIA.Properties.ExcelRes.FileHasNoReadingsOrBadFormat;
                                reader.Close();
                                return false;
                            }

                            // The header must have two leading columns, then a
                            // value/status/annotation triplet per channel, then two trailing
                            // columns, so the length is 3n + 4. For example, 2 channels give 10
                            // columns and (10 - 4) / 3 = 2. Fewer than 7 columns would mean no
                            // channel at all.
                            var headerChannels = line.Split(',');
                            if (headerChannels.Length < 7 || !headerChannels[3].Contains("Channel") || (headerChannels.Length - 4) % 3 != 0)
                            {
                                LastError = LORRIRIA.Properties.ExcelRes.FileSavedOutdatedOrBadFormat;
                                reader.Close();
                                return false;
                            }

                            // Each channel's name comes from the first column of its triplet,
                            // index i * 3 + 2, with the "[Data]" tag removed and the result
                            // trimmed.
                            for (var i = 0; i < (headerChannels.Length - 4) / 3; i++)
                            {
                                csv.Channels.Add(new Channel(i + 1, null, null, null, 0)
                                {
                                    Name = headerChannels[i * 3 + 2].Replace("[Data]", string.Empty).Trim(),
                                    Number = i + 1
                                });
                            }

                            // Collects rows until a line containing "data" in any case, or the end
                            // of file. Rows are trimmed, and none is parsed until all are
                            // collected.
                            List<string> readings = new List<string>();
                            while ((line = reader.ReadLine()) != null && !line.ToLower().Contains("data"))
                            {
                                readings.Add(line.Trim());
                            }

                            // readingNumber counts rows from 1 for error messages, so a failure
                            // names the exact row.
                            int index = 0;
                            int readingNumber = 1;
                            foreach (string reading in readings)
                            {
                                // StringSplitOptions.None keeps empty fields, so a row with a
                                // blank column still has the same count as the header.
                                var parameters = (reading).Split(new string[] { "," }, StringSplitOptions.None);
                                if (parameters.Length != headerChannels.Length)
                                {
                                    LastError = string.Format(LORRIRIA.Properties.ExcelRes.ColumnCountMismatchFormat, readingNumber);
                                    return false;
                                }

                                for (var i = 0; i < parameters.Length; i++)
                                {
                                    // Double quotes are removed from every field before any value
                                    // is parsed.
                                    parameters[i] = parameters[i].Replace("\"", string.Empty);
                                }

                                DateTime timestamp;
                                // Column 1 holds the timestamp as an OLE Automation number;
                                // TryParseTime returns it as UTC, and it is stored in local time.
                                if (!TryParseTime(parameters[1].Replace("\"", string.Empty), out timestamp))
                                {
                                    LastError = string.Format(LORRIRIA.Properties.ExcelRes.InvalidTimestampReadingFormat, readingNumber);
                                    return false;
                                }

                                var currReading = new Device.ReadingValue(new List<Device.ReadingData>(), timestamp.ToLocalTime());

                                double value = 0;
                                byte status = 0;
                                // For channel i the value is at i * 3 + 2, the status byte at i *
                                // 3 + 3 and the annotation at i * 3 + 4; for the second channel (i
                                // = 1) these are columns 5, 6 and 7.
                                for (var i = 0; i < csv.Channels.Count; i++)
                                {
                                    index = i * 3 + 2;
                                    // The value is parsed with the current culture, unlike the
                                    // settings values that ParseDevice parses with the invariant
                                    // culture.
                                    if (!double.TryParse(parameters[index], out value))
                                    {
                                        LastError = string.Format(LORRIRIA.Properties.ExcelRes.InvalidValueReadingChannelFormat, readingNumber, i + 1);
                                        return false;
                                    }

                                    // The status must fit a byte, 0 to 255; anything else rejects
                                    // the whole file.
                                    if (!byte.TryParse(parameters[index + 1], out status))
                                    {
                                        LastError = string.Format(LORRIRIA.Properties.ExcelRes.InvalidStatusReadingChannelFormat, readingNumber, i + 1);
                                        return false;
                                    }

                                    // The status starts as OK and is replaced below; the
                                    // annotation text is kept as written.
                                    var channelValue = new Device.ReadingData(value, Device.ReadingStatus.OK, parameters[index + 2]);

                                    // Precedence is fixed: an "n/a" annotation in any case marks
                                    // the channel as having no data; then the seconds column
                                    // marker; only then the status byte.
                                    if (channelValue.Annotation.ToLower() == "n/a")
                                    {
                                        channelValue.Annotation = string.Empty;
                                        channelValue.Status = Device.ReadingStatus.NoData;
                                        // special catch as parameters[index - 2] doesn't always equal Second, so if we found N/A for the annotation set this reading has no data
                                        // parameters[parameters.Length - 2] is Seconds since it ALWAYS exists at the end of the reading
                                    }
                                    else if (parameters[parameters.Length - 2].StartsWith("负数"))
                                    {
                                        // When the seconds column, second from the end of the row,
                                        // begins with the literal prefix tested above, this
                                        // channel's status is set from that column and the status
                                        // byte is ignored.
                                        channelValue.Status = Device.ReadingStatus.SecondsSinceLastReadingNegative;
                                    }
                                    else
                                    {
                                        // Only the codes 32, 64 and 128 change the status; any
                                        // other byte value, combinations of these bits included,
                                        // counts as OK.
                                        switch (status)
                                        {
                                            case 32: // VALID_ANNOTATION
                                                channelValue.Status = Device.ReadingStatus.Annotation;
                                                break;
                                            case 64: // CHANNEL_ERROR
                                                channelValue.Status = Device.ReadingStatus.ChannelError;
                                                break;
                                            case 128: // READING_ERROR
                                                channelValue.Status = Device.ReadingStatus.ReadingError;
                                                break;
                                            case 0: // OK
                                            default:
                                                channelValue.Status = Device.ReadingStatus.OK;
                                                break;
                                        }
                                    }

                                    currReading.ChannelValues.Add(channelValue);
                                }

                                csv.Readings.Add(currReading);
                                readingNumber += 1;
                            }

                            // Discards the line that ended row collection; continue then searches
                            // for the next line starting with '['. At end of file this returns
                            // null again and the outer loop stops.
                            line = reader.ReadLine();
                            continue;
                        }

                        // Moves to the first key/value line of a settings section.
                        line = reader.ReadLine();

                        // End of file but no end of section [
                        if (line == null)
                        {
                            break;
                        }

                        // find the specific properties of the section
                        Dictionary<string, object> dictSection = null;
                        // The section is picked by substring, tested in this order: unit, device,
                        // dataset, display, channeloption. Only unit and channel-option
                        // dictionaries are cleared per section; if device, dataset or display
                        // sections repeat, later values overwrite single keys and add to lists.
                        if (section.Contains("unit"))
                        {
                            dictSection = dictUnit;
                            ClearDictionaries(dictSection);

                        }
                        else if (section.Contains("device"))
                        {
                            dictSection = dictDevice;
                        }
                        else if (section.Contains("dataset"))
                        {
                            dictSection = dictDataset;
                        }
                        else if (section.Contains("display"))
                        {
                            dictSection = dictDisplay;
                        }
                        else if (section.Contains("channeloption"))
                        {
                            // Marks that the file carries a channel-option section and starts its
                            // settings from empty.
                            hasFlags = true;
                            dictSection = dictUSDACooling;
                            ClearDictionaries(dictSection);
                        }
                        else
                        {
                            // Any other section name stops the read, so a new section type must be
                            // added to the chain above.
                            LastError = string.Format(LORRIRIA.Properties.ExcelRes.UnrecognizedFileSectionFormat, section);
                            reader.Close();
                            return false;
                        }

                        // Settings lines run until the next line starting with '['.
                        while (line != null && !line.StartsWith("["))
                        {
                            var parameters = line.Split(new string[] { "," }, StringSplitOptions.None);
                            // Each settings line must split into exactly two fields, so a value
                            // containing a comma makes the file fail.
                            if (parameters.Length != 2)
                            {
                                LastError = LORRIRIA.Properties.ExcelRes.FileWasResavedInExcelOrBadFormat;
                                reader.Close();
                                return false;
                            }

                            // Double quotes come off both key and value, and '#' characters come
                            // off the value; single quotes are removed when the value is stored.
                            var key = parameters[0].Replace("\"", string.Empty);
                            var value = parameters[1].Replace("\"", string.Empty);
                            value = value.Replace("#", string.Empty);

                            int index = key.IndexOf('[');
                            // When both brackets exist with at least one character between, as in
                            // CalibrationOffset[2], the test below shortens the key to
                            // CalibrationOffset and appends the value to that list. Because &&
                            // binds tighter than ||, the key is shortened only when the bracket
                            // test passes, and the four cooling keys are appended to even without
                            // brackets.
                            int secondIndex = key.IndexOf(']');

                            // not really the best way to grab a multiple value key, but no errors yet...
                            if (index > 0 && secondIndex > (index + 1) && dictSection.ContainsKey(key = key.Remove(index)) ||
                                key == USDACoolingKeys.CoolingTemperature.ToString() ||
                                key == USDACoolingKeys.CoolingFlagIsSet.ToString() ||
                                key == USDACoolingKeys.CoolingDateTime.ToString() ||
                                key == USDACoolingKeys.USDACoolingReadingID.ToString())
                            {
                                (dictSection[key] as List<string>).Add(value.Replace("\'", string.Empty));
                            }
                            else if (dictSection.ContainsKey(key))
                            {
                                // Single-valued keys are overwritten, so the last line for a key
                                // wins; keys not in the dictionary are ignored.
                                dictSection[key] = value.Replace("\'", string.Empty);
                            }

                            // Reads the next settings line or the line that closes the section.
                            line = reader.ReadLine();
                        }

                        // The loop ended either at end of file or on a line starting with '['.
                        // That line must also contain ']'; otherwise the section is reported as
                        // unterminated.
                        if (line == null || !line.ToLower().Contains("]"))
                        {
                            LastError = string.Format(LORRIRIA.Properties.ExcelRes.MissingEndSeparatorFormat, section);
                            reader.Close();
                            return false;
                        }
                        if (section.Contains("unit"))
                        {
                            // A copy is needed because dictUnit is cleared at the next unit
                            // section. All unit values are strings, so a shallow copy is enough to
                            // keep them independent.
                            EngineeringUnits.Add(new Dictionary<string, object>(dictSection));
                        }
                        dictSection = null;

                        // The closing line has been consumed, so each section needs an opening
                        // line and a closing line of its own.
                        line = reader.ReadLine();
                    }

                    // No line starting with '[' was ever found, so the file has none of the
                    // expected structure.
                    if (section == string.Empty)
                    {
                        LastError = LORRIRIA.Properties.ExcelRes.FileWasResavedInExcelOrBadFormat;
                        reader.Close();
                        return false;
                    }
                }
                catch (UnauthorizedAccessException)
                {
                    // The file could not be opened or read because access was refused.
                    LastError = LORRIRIA.Properties.Resources.AccessDenied;
                    return false;
                }
                catch (Exception ex)
                {
                    // Any other exception, such as a null line or a bad OA date, becomes a read
                    // error carrying the exception's message.
                    LastError = string.Format(LORRIRIA.Properties.ExcelRes.ReadingErrorFormat, ex.Message);
                    return false;
                }
            }

            // Reached only after every section parsed without error.
            return true;
        }

        /// <summary>
        /// Builds the Dataset from the readings and the parsed device. It sets IsRealTime and
        /// StartDate first, since the Dataset constructor receives IsRealTime.
        /// </summary>
        private static void ParseFile(CSV csv)
        {
            int readings = default;
            string realtimeMode = "Real-Time";

            // The dataset reading count must be an integer; its value is only checked here. On
            // failure Dataset stays null, and Read returns null.
            if (!int.TryParse(dictDataset[DatasetKeys.Readings.ToString()].ToString(), out readings))
            {
                LastError = LORRIRIA.Properties.ExcelRes.InvalidDatasetReadingCount;
                return;
            }

            // Exact, case-sensitive comparison with the real-time text.
            if (dictDataset[DatasetKeys.DataMode.ToString()].ToString().Equals(realtimeMode))
            {
                csv.IsRealTime = true;
                // Read has already rejected files with no readings, so First() has an element to
                // return.
                csv.StartDate = csv.Readings.First().TimeStamp;
            }
            else
            {
                csv.IsRealTime = false;
                csv.StartDate = csv.Device.StartDate;
            }


            // The Dataset takes the device's reading rate, which ParseDevice matched against the
            // device's supported rates.
            csv.Dataset = new Dataset(csv.Device, csv.Device.ReadingRate, csv.Readings, csv.IsRealTime);
        }

        /// <summary>
        /// Builds a virtual device from the stored device, unit and display settings. Required
        /// values that fail to parse return null with LastError set. Optional groups, such as power
        /// status, wraps, clock, alarms, triggers and engineering units, are read only when the
        /// device's Features report them, so a file may leave them out for devices without them.
        /// </summary>
        private static Device ParseDevice(string path)
        {
            string rtdMode = string.Empty;

            try
            {
                int integerValue = default;

                // Revision and memory go straight to CreateVirtualDevice, and an empty value for
                // either rejects the configuration.
                string revision = dictDevice[DeviceKeys.Revision.ToString()].ToString();
                string memory = dictDevice[DeviceKeys.Memory.ToString()].ToString();

                if (revision == string.Empty)
                {
                    LastError = LORRIRIA.Properties.ExcelRes.UnrecognizedDeviceConfiguration;
                    return null;
                }

                if (memory == string.Empty)
                {
                    LastError = LORRIRIA.Properties.ExcelRes.UnrecognizedDeviceConfiguration;
                    return null;
                }

                int id;
                // DeviceType, Subtype, Status, Address and Wraps are hexadecimal, so "1A" gives
                // 26. NumberStyles.HexNumber accepts no "0x" prefix.
                if (!int.TryParse(dictDevice[DeviceKeys.DeviceType.ToString()].ToString(), NumberStyles.HexNumber, CultureInfo.CurrentUICulture, out id))
                {
                    LastError = LORRIRIA.Properties.ExcelRes.UnrecognizedDeviceConfiguration;
                    return null;
                }

                int subtype;
                if (!int.TryParse(dictDevice[DeviceKeys.Subtype.ToString()].ToString(), NumberStyles.HexNumber, CultureInfo.CurrentUICulture, out subtype))
                {
                    LastError = LORRIRIA.Properties.ExcelRes.UnrecognizedDeviceConfiguration;
                    return null;
                }

                // The Features, channel list and supported reading rates consulted below all come
                // from this device, so they depend on the id, revision, subtype and memory.
                var device = Device.CreateVirtualDevice(id, revision, subtype, memory);

                var status = 0;
                // status is reused as the output for several integer settings below.
                if (!int.TryParse(dictDevice[DeviceKeys.Status.ToString()].ToString(), NumberStyles.HexNumber, CultureInfo.CurrentUICulture, out status))
                {
                    LastError = LORRIRIA.Properties.ExcelRes.UnrecognizedDeviceConfiguration;
                    return null;
                }
                device.SetStatus(status);

                if (device.Features.HasPowerStatus)
                {
                    // Unlike the other status values, power status is parsed as a decimal number.
                    if (!int.TryParse(dictDevice[DeviceKeys.PowerStatus.ToString()].ToString(), out status))
                    {
                        LastError = LORRIRIA.Properties.ExcelRes.UnrecognizedDeviceConfiguration;
                        return null;
                    }
                    device.SetPowerStatus(status);
                }

                if (!int.TryParse(dictDevice[DeviceKeys.Address.ToString()].ToString(), NumberStyles.HexNumber, CultureInfo.CurrentUICulture, out status))
                {
                    LastError = LORRIRIA.Properties.ExcelRes.UnrecognizedDeviceConfiguration;
                    return null;
                }
                device.SetAddress(status);

                // Even when wraparound is supported, a blank value is allowed and simply leaves
                // the wrap count unset.
                if (device.Features.HasWraparound)
                {
                    if (!string.IsNullOrWhiteSpace(dictDevice[DeviceKeys.Wraps.ToString()].ToString()))
                    {
                        if (!int.TryParse(dictDevice[DeviceKeys.Wraps.ToString()].ToString(), NumberStyles.HexNumber, CultureInfo.CurrentUICulture, out status))
                        {
                            LastError = LORRIRIA.Properties.ExcelRes.UnrecognizedDeviceConfiguration;
                            return null;
                        }
                        device.SetWraps(status);
                    }
                }

                DateTime tempDT;
                if (device.Features.HasInternalClock)
                {
                    // The clock value is required only for devices with an internal clock.
                    if (!TryParseTime(dictDevice[DeviceKeys.Clock.ToString()].ToString(), out tempDT))
                    {
                        LastError = LORRIRIA.Properties.ExcelRes.UnrecognizedDeviceConfiguration;
                        return null;
                    }
                    device.SetClockTime(tempDT);
                }

                string date;
                // Legacy devices store their start time under LaunchDate; all others use
                // StartDate.
                if (device.IsLegacy)
                {
                    date = dictDevice[DeviceKeys.LaunchDate.ToString()].ToString();
                }
                else
                {
                    date = dictDevice[DeviceKeys.StartDate.ToString()].ToString();
                }

                if (!TryParseTime(date, out tempDT))
                {
                    LastError = LORRIRIA.Properties.ExcelRes.UnrecognizedDeviceConfiguration;
                    return null;
                }

                // The value is rebuilt from whole fields and marked UTC, so fractional seconds are
                // dropped: 12:00:00.6 becomes 12:00:00 before conversion to local time.
                var modTime = new DateTime(tempDT.Year, tempDT.Month, tempDT.Day, tempDT.Hour, tempDT.Minute, tempDT.Second, DateTimeKind.Utc);

                device.StartDate = modTime.ToLocalTime();

                // The time-zone text is passed on as stored, with no check in this method.
                device.SetTimeZoneByKey(dictDevice[DeviceKeys.TimeZone.ToString()].ToString());
                if (device.IsLegacy)
                {
                    double streamStartDelay = 0;
                    // Legacy start delay is parsed with the current culture, not the invariant
                    // one.
                    if (!double.TryParse(dictDevice[DeviceKeys.StartDelay.ToString()].ToString(), out streamStartDelay))
                    {
                        LastError = LORRIRIA.Properties.ExcelRes.UnrecognizedDeviceConfiguration;
                        return null;
                    }

                    device.SetStartDelay(streamStartDelay);
                }

                // Rate text is a number with a unit letter, or "ms" before the number; a leading
                // '*' is removed first.
                var temp = dictDevice[DeviceKeys.ReadingRate.ToString()].ToString();
                if (temp.StartsWith("*"))
                {
                    temp = temp.Substring(1);
                }

                var seconds = 0;
                var Rate = 0.00;
                // Millisecond form: "ms500" gives 500 / 1000 = 0.5 seconds.
                if (temp.StartsWith("ms"))
                {
                    temp = temp.Substring(2);
                    if (!int.TryParse(temp, out seconds))
                    {
                        LastError = LORRIRIA.Properties.ExcelRes.UnrecognizedReadingRate;
                        return null;
                    }
                    Rate = seconds / 1000.0;
                }
                else
                {
                    // The last character is the unit: "15m" gives 15 * 60 = 900 seconds, and "2h"
                    // gives 7200. An empty value makes Substring throw, which the general catch
                    // below reports.
                    var c = temp.Substring(temp.Length - 1);
                    temp = temp.Remove(temp.Length - 1);
                    if (!int.TryParse(temp, out seconds))
                    {
                        LastError = LORRIRIA.Properties.ExcelRes.UnrecognizedReadingRate;
                        return null;
                    }

                    if (c == "s")
                    {
                        Rate = 1.0 * seconds;
                    }
                    else if (c == "m")
                    {
                        Rate = seconds * 60;
                    }
                    else if (c == "h")
                    {
                        Rate = seconds * 3600;
                    }
                    else if (c == "d")
                    {
                        Rate = seconds * 86400;
                    }
                    else
                    {
                        LastError = LORRIRIA.Properties.ExcelRes.UnrecognizedReadingRate;
                        return null;
                    }
                }

                var found = false;
                // The parsed rate must equal one of the device's supported rates exactly, compared
                // as doubles.
                foreach (var readingRate in device.SupportedReadingRates)
                {
                    if (readingRate.Seconds == Rate)
                    {
                        found = true;
                        device.ReadingRate = readingRate;
                        break;
                    }
                }

                if (!found)
                {
                    LastError = LORRIRIA.Properties.ExcelRes.UnrecognizedReadingRate;
                    return null;
                }

                // Serial number and user ID are copied as stored, empty or not.
                device.SerialNumber = dictDevice[DeviceKeys.SerialNumber.ToString()].ToString();
                device.ID = dictDevice[DeviceKeys.UserID.ToString()].ToString();


                // Unlike most optional groups, the calibration date is required for every device.
                if (!TryParseTime(dictDevice[DeviceKeys.CalibrationDate.ToString()].ToString(), out tempDT))
                {
                    LastError = LORRIRIA.Properties.ExcelRes.DeviceCalibrationDateOutOfRangeOrBadFormat;
                    return null;
                }
                device.CalibrationDate = tempDT;

                // Offsets and gains come from the indexed CalibrationOffset[...] and
                // CalibrationGain[...] lines, in file order.
                var calibrations = new List<string>[2];
                calibrations[0] = (dictDevice[DeviceKeys.CalibrationOffset.ToString()] as List<string>);
                calibrations[1] = (dictDevice[DeviceKeys.CalibrationGain.ToString()] as List<string>);

                // Entries are taken by the channel's position i, not by a count of calibrated
                // channels, so the lists must line up with the device's full channel list. Too few
                // entries throw, and the general catch reports it.
                for (var i = 0; i < device.Channels.Count; i++)
                {
                    if (device.Channels[i].Calibration != null)
                    {
                        double offset, gain;
                        if (!double.TryParse(calibrations[0][i], NumberStyles.Float, CultureInfo.InvariantCulture, out offset) ||
                            !double.TryParse(calibrations[1][i], NumberStyles.Float, CultureInfo.InvariantCulture, out gain))
                        {
                            LastError = string.Format(LORRIRIA.Properties.ExcelRes.InvalidCalibrationForChannelFormat, i + 1);
                            return null;
                        }

                        // Index 0 of a channel's calibration is the offset and index 1 the gain;
                        // each is written only if the list is long enough.
                        if (device.Channels[i].Calibration.Count > 0)
                        {
                            device.Channels[i].Calibration[0] = offset;
                        }
                        if (device.Channels[i].Calibration.Count > 1)
                        {
                            device.Channels[i].Calibration[1] = gain;
                        }
                    }
                }

                // Unless the value contains "off", its first six characters are dropped and the
                // rest is parsed as a ThermocoupleTypes name, ignoring case. Only ANDL devices
                // keep the result, but unparsable text rejects every device.
                string thermocoupleMode = dictDevice[DeviceKeys.ThermocoupleType.ToString()].ToString().ToLower();
                if (thermocoupleMode != string.Empty)
                {
                    ThermocoupleTypes thermocouple;
                    if (!thermocoupleMode.Contains("off"))
                    {
                        thermocoupleMode = thermocoupleMode.Substring(6);
                        if (!thermocoupleMode.TryParse<ThermocoupleTypes>(true, out thermocouple))
                        {
                            LastError = LORRIRIA.Properties.ExcelRes.UnrecognizedThermocoupleType;
                            return null;
                        }
                    }
                    else
                    {
                        thermocouple = ThermocoupleTypes.Off;
                    }

                    if (device.Features.DeviceType == Device.SpecialDeviceType.ANDL)
                    {
                        device.ThermocoupleType = thermocouple;
                    }
                }

                // RTD values are either "off", contain "user", or have their first three
                // characters dropped before being parsed as an RTDTypes name. The result goes to
                // every channel with HasRTD.
                rtdMode = dictDevice[DeviceKeys.RTDType.ToString()].ToString().ToLower();
                if (rtdMode != string.Empty)
                {
                    RTDTypes rtd;
                    if (rtdMode.Contains("off"))
                    {
                        rtd = RTDTypes.Off;
                    }
                    else if (rtdMode.Contains("user"))
                    {
                        rtd = RTDTypes.UserDefined;
                    }
                    else
                    {
                        rtdMode = rtdMode.Substring(3);
                        if (!rtdMode.TryParse<RTDTypes>(true, out rtd))
                        {
                            LastError = LORRIRIA.Properties.ExcelRes.UnrecognizedRTDType;
                            return null;
                        }
                    }

                    foreach (var c in device.Channels)
                    {
                        if (c.HasRTD)
                        {
                            c.RTDType = rtd;
                        }
                    }
                }

                // Alarm settings are read only for devices with alarms; each flag must be text
                // that bool.TryParse accepts, such as "True" or "false", not 1 or 0.
                if (device.Features.AlarmFeatures.HasAlarm)
                {
                    var alarmSettings = new AlarmSettings();
                    var alarmStatus = new AlarmStatus();
                    var setPoint = new SetpointLimits();

                    bool alarmEnabled = default;
                    if (!bool.TryParse(dictDevice[DeviceKeys.AlarmEnabled.ToString()].ToString(), out alarmEnabled))
                    {
                        LastError = LORRIRIA.Properties.ExcelRes.InvalidAlarmSettings;
                        return null;
                    }
                    alarmStatus.IsEnabled = alarmEnabled;
                    if (!bool.TryParse(dictDevice[DeviceKeys.AlarmActive.ToString()].ToString(), out alarmEnabled))
                    {
                        LastError = LORRIRIA.Properties.ExcelRes.InvalidAlarmSettings;
                        return null;
                    }
                    alarmStatus.IsActive = alarmEnabled;

                    double alarm = default;
                    // Alarm and warning limits are parsed with the invariant culture, so a decimal
                    // comma fails.
                    if (!double.TryParse(dictDevice[DeviceKeys.LowAlarm.ToString()].ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out alarm))
                    {
                        LastError = LORRIRIA.Properties.ExcelRes.InvalidAlarmSettings;
                        return null;
                    }
                    setPoint.Low = alarm;
                    if (!double.TryParse(dictDevice[DeviceKeys.HighAlarm.ToString()].ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out alarm))
                    {
                        LastError = LORRIRIA.Properties.ExcelRes.InvalidAlarmSettings;
                        return null;
                    }
                    setPoint.High = alarm;
                    alarmSettings.AlarmSetpoint = setPoint;

                    // Warning flags and limits exist only on devices reporting HasAlarmWarning.
                    if (device.Features.AlarmFeatures.HasAlarmWarning)
                    {
                        if (!bool.TryParse(dictDevice[DeviceKeys.AlarmLowEnabled.ToString()].ToString(), out alarmEnabled))
                        {
                            LastError = LORRIRIA.Properties.ExcelRes.InvalidAlarmSettings;
                            return null;
                        }
                        alarmStatus.IsLowAlarmEnabled = alarmEnabled;
                        if (!bool.TryParse(dictDevice[DeviceKeys.AlarmHighEnabled.ToString()].ToString(), out alarmEnabled))
                        {
                            LastError = LORRIRIA.Properties.ExcelRes.InvalidAlarmSettings;
                            return null;
                        }
                        alarmStatus.IsHighAlarmEnabled = alarmEnabled;
                        if (!bool.TryParse(dictDevice[DeviceKeys.WarnActive.ToString()].ToString(), out alarmEnabled))
                        {
                            LastError = LORRIRIA.Properties.ExcelRes.InvalidAlarmSettings;
                            return null;
                        }
                        alarmStatus.IsWarnActive = alarmEnabled;
                        if (!bool.TryParse(dictDevice[DeviceKeys.AlarmAllowClear.ToString()].ToString(), out alarmEnabled))
                        {
                            LastError = LORRIRIA.Properties.ExcelRes.InvalidAlarmSettings;
                            return null;
                        }
                        alarmStatus.AllowClear = alarmEnabled;
                        if (!bool.TryParse(dictDevice[DeviceKeys.WarnLowEnabled.ToString()].ToString(), out alarmEnabled))
                        {
                            LastError = LORRIRIA.Properties.ExcelRes.InvalidAlarmSettings;
                            return null;
                        }
                        alarmStatus.IsLowWarnEnabled = alarmEnabled;
                        if (!bool.TryParse(dictDevice[DeviceKeys.WarnHighEnabled.ToString()].ToString(), out alarmEnabled))
                        {
                            LastError = LORRIRIA.Properties.ExcelRes.InvalidAlarmSettings;
                            return null;
                        }
                        alarmStatus.IsHighWarnEnabled = alarmEnabled;
                        // A fresh SetpointLimits keeps the warning limits apart from the alarm
                        // limits object already stored in AlarmSetpoint.
                        setPoint = new SetpointLimits();

                        if (!double.TryParse(dictDevice[DeviceKeys.LowWarn.ToString()].ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out alarm))
                        {
                            LastError = LORRIRIA.Properties.ExcelRes.InvalidAlarmSettings;
                            return null;
                        }
                        setPoint.Low = alarm;
                        if (!double.TryParse(dictDevice[DeviceKeys.HighWarn.ToString()].ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out alarm))
                        {
                            LastError = LORRIRIA.Properties.ExcelRes.InvalidAlarmSettings;
                            return null;
                        }
                        setPoint.High = alarm;
                        alarmSettings.WarnSetpoint = setPoint;
                    }

                    alarmSettings.Status = alarmStatus;

                    if (device.Features.AlarmFeatures.HasAlarmDelay)
                    {
                        if (!double.TryParse(dictDevice[DeviceKeys.AlarmDelay.ToString()].ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out alarm))
                        {
                            LastError = LORRIRIA.Properties.ExcelRes.InvalidAlarmSettings;
                            return null;
                        }
                        // The delay is stored in seconds, so 90 gives a TimeSpan of one and a half
                        // minutes.
                        alarmSettings.Delay = TimeSpan.FromSeconds(alarm);
                    }

                    // The one alarm configuration goes only to the first channel with
                    // HasAlarmSettings; if no channel has them, the parsed settings are discarded.
                    var channel = device.Channels.FirstOrDefault(a => a.HasAlarmSettings);

                    if (channel != null)
                    {
                        channel.AlarmSettingsConfigParameter.Settings = alarmSettings;
                    }
                }

                // Trigger settings are read only for devices with triggers; the count and sample
                // window are further gated by their own feature flags.
                if (device.Features.TriggerFeatures.HasTrigger)
                {
                    if (device.Features.TriggerFeatures.HasTriggerCount)
                    {
                        integerValue = 0;
                        if (!int.TryParse(dictDevice[DeviceKeys.Triggers.ToString()].ToString(), out integerValue))
                        {
                            LastError = LORRIRIA.Properties.ExcelRes.InvalidTriggerCount;
                            return null;
                        }

                        device.TriggerCount = integerValue;
                    }

                    // Every limit starts as a new object, so limits the file does not set still
                    // exist on the TriggerSettings.
                    var trigger = new TriggerSettings()
                    {
                        Setpoint = new SetpointLimits(),
                        StartSetpoint = new SetpointLimits(),
                        StopSetpoint = new SetpointLimits(),
                        XAxis = new SetpointLimits(),
                        YAxis = new SetpointLimits(),
                        ZAxis = new SetpointLimits()
                    };

                    var trigStatus = new TriggerStatus();

                    // Mode text is matched by substring on the lowercased value, and anything
                    // other than the three known modes rejects the device.
                    string triggerMode = dictDevice[DeviceKeys.TriggerMode.ToString()].ToString().ToLower();
                    if (triggerMode.Contains("high & low"))
                    {
                        trigStatus.TriggerMode = TriggerMode.HighLow;
                    }
                    else if (triggerMode.Contains("start & stop"))
                    {
                        trigStatus.TriggerMode = TriggerMode.StartStop;
                    }
                    else if (triggerMode.Contains("off"))
                    {
                        trigStatus.TriggerMode = TriggerMode.Off;
                    }
                    else
                    {
                        LastError = LORRIRIA.Properties.ExcelRes.UnrecognizedTriggerMode;
                        return null;
                    }

                    bool enabled = default;
                    // These trigger flags must be text that bool.TryParse accepts.
                    if (!bool.TryParse(dictDevice[DeviceKeys.TriggerEnabledLow.ToString()].ToString(), out enabled))
                    {
                        LastError = LORRIRIA.Properties.ExcelRes.InvalidTriggerSettings;
                        return null;
                    }
                    trigStatus.IsLowTriggerEnabled = enabled;

                    if (!bool.TryParse(dictDevice[DeviceKeys.TriggerEnabledHigh.ToString()].ToString(), out enabled))
                    {
                        LastError = LORRIRIA.Properties.ExcelRes.InvalidTriggerSettings;
                        return null;
                    }
                    trigStatus.IsHighTriggerEnabled = enabled;

                    if (!bool.TryParse(dictDevice[DeviceKeys.TriggerFillMemory.ToString()].ToString(), out enabled))
                    {
                        LastError = LORRIRIA.Properties.ExcelRes.InvalidTriggerSettings;
                        return null;
                    }
                    trigStatus.FillMemoryOnFirstTrigger = enabled;

                    trigger.Status = trigStatus;

                    var triggerTemp = 0.00;
                    var setpoint = new SetpointLimits();
                    // Off and high/low modes both read the single low/high pair into Setpoint;
                    // start/stop mode reads separate start and stop pairs.
                    if (trigger.Status.TriggerMode == TriggerMode.Off || trigger.Status.TriggerMode == TriggerMode.HighLow)
                    {
                        triggerTemp = 0;
                        if (!double.TryParse(dictDevice[DeviceKeys.TriggerLow.ToString()].ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out triggerTemp))
                        {
                            LastError = LORRIRIA.Properties.ExcelRes.InvalidTriggerSettings;
                            return null;
                        }
                        setpoint.Low = triggerTemp;

                        triggerTemp = 0;
                        if (!double.TryParse(dictDevice[DeviceKeys.TriggerHigh.ToString()].ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out triggerTemp))
                        {
                            LastError = LORRIRIA.Properties.ExcelRes.InvalidTriggerSettings;
                            return null;
                        }
                        setpoint.High = triggerTemp;

                        trigger.Setpoint = setpoint;
                    }
                    else
                    {
                        triggerTemp = 0;
                        if (!double.TryParse(dictDevice[DeviceKeys.TriggerStartLow.ToString()].ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out triggerTemp))
                        {
                            LastError = LORRIRIA.Properties.ExcelRes.InvalidTriggerSettings;
                            return null;
                        }
                        setpoint.Low = triggerTemp;

                        triggerTemp = 0;
                        if (!double.TryParse(dictDevice[DeviceKeys.TriggerStartHigh.ToString()].ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out triggerTemp))
                        {
                            LastError = LORRIRIA.Properties.ExcelRes.InvalidTriggerSettings;
                            return null;
                        }
                        setpoint.High = triggerTemp;

                        trigger.StartSetpoint = setpoint;
                        // A new object for the stop pair, so the start limits just stored stay
                        // unchanged.
                        setpoint = new SetpointLimits();

                        triggerTemp = 0;
                        if (!double.TryParse(dictDevice[DeviceKeys.TriggerStopLow.ToString()].ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out triggerTemp))
                        {
                            LastError = LORRIRIA.Properties.ExcelRes.InvalidTriggerSettings;
                            return null;
                        }
                        setpoint.Low = triggerTemp;

                        triggerTemp = 0;
                        if (!double.TryParse(dictDevice[DeviceKeys.TriggerStopHigh.ToString()].ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out triggerTemp))
                        {
                            LastError = LORRIRIA.Properties.ExcelRes.InvalidTriggerSettings;
                            return null;
                        }
                        setpoint.High = triggerTemp;

                        trigger.StopSetpoint = setpoint;
                    }

                    if (device.Features.TriggerFeatures.HasTriggerSampleCount)
                    {
                        integerValue = 0;
                        if (!int.TryParse(dictDevice[DeviceKeys.TriggerWindowCount.ToString()].ToString(), out integerValue))
                        {
                            LastError = LORRIRIA.Properties.ExcelRes.InvalidTriggerSettings;
                            return null;
                        }

                        // A negative sample window is stored as 0 rather than rejected.
                        if (integerValue < 0)
                        {
                            integerValue = 0;
                        }

                        trigger.Samples = integerValue;
                    }

                    device.TriggerSettings = trigger;
                }

                // Engineering units are read only for devices that support them; all channels with
                // HasEngineeringUnits share the one unit built here.
                if (device.Features.HasEngineeringUnits)
                {
                    var engineeringUnit = new VelleNix.Units.EngineeringUnit(false);

                    var engStatus = new EngineeringUnitStatus();

                    bool enabled = default;
                    if (!bool.TryParse(dictDevice[DeviceKeys.EngineeringUnitsEnabled.ToString()].ToString(), out enabled))
                    {
                        LastError = LORRIRIA.Properties.ExcelRes.InvalidEngineeringUnit;
                        return null;
                    }
                    engStatus.Enabled = enabled;

                    if (!bool.TryParse(dictDevice[DeviceKeys.EngineeringUnitsPrompt.ToString()].ToString(), out enabled))
                    {
                        LastError = LORRIRIA.Properties.ExcelRes.InvalidEngineeringUnit;
                        return null;
                    }
                    engStatus.Prompt = enabled;

                    // This flag picks where the unit comes from: when false, from matching unit
                    // sections; when true, from the gain, offset and text stored directly under
                    // the device keys.
                    if (!bool.TryParse(dictDevice[DeviceKeys.EngineeringUnitsPortable.ToString()].ToString(), out enabled))
                    {
                        LastError = LORRIRIA.Properties.ExcelRes.InvalidEngineeringUnit;
                        return null;
                    }

                    if (!enabled)
                    {
                        // Each entry names a unit section by its LocalKey; entries containing
                        // "off" are skipped.
                        foreach (string unit in ((List<string>)dictDevice[DeviceKeys.EngineeringUnitsUnit.ToString()]))
                        {
                            if (unit.ToLower().Contains("off"))
                            {
                                continue;
                            }
                            // Every match builds a new unit, so if several entries match, the last
                            // one wins; with no match the default unit created above is used.
                            foreach (Dictionary<string, object> csvEngUnit in EngineeringUnits)
                            {
                                if (unit == csvEngUnit[UnitKeys.LocalKey.ToString()].ToString())
                                {
                                    engineeringUnit = new VelleNix.Units.EngineeringUnit(false);
                                    engineeringUnit.Description = csvEngUnit[UnitKeys.Description.ToString()].ToString();
                                    engineeringUnit.Label = csvEngUnit[UnitKeys.Label.ToString()].ToString();

                                    double referenceUnitLow;
                                    if (!double.TryParse(csvEngUnit[UnitKeys.ReferenceUnitLow.ToString()].ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out referenceUnitLow))
                                    {
                                        LastError = LORRIRIA.Properties.ExcelRes.InvalidEngineeringUnit;
                                        return null;
                                    }

                                    double referenceUnitHigh;
                                    if (!double.TryParse(csvEngUnit[UnitKeys.ReferenceUnitHigh.ToString()].ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out referenceUnitHigh))
                                    {
                                        LastError = LORRIRIA.Properties.ExcelRes.InvalidEngineeringUnit;
                                        return null;
                                    }

                                    double userUnitLow;
                                    if (!double.TryParse(csvEngUnit[UnitKeys.UserUnitLow.ToString()].ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out userUnitLow))
                                    {
                                        LastError = LORRIRIA.Properties.ExcelRes.InvalidEngineeringUnit;
                                        return null;
                                    }

                                    double userUnitHigh;
                                    if (!double.TryParse(csvEngUnit[UnitKeys.UserUnitHigh.ToString()].ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out userUnitHigh))
                                    {
                                        LastError = LORRIRIA.Properties.ExcelRes.InvalidEngineeringUnit;
                                        return null;
                                    }

                                    // Equal ends would make the gain a division by zero or a zero
                                    // gain, so such a unit is rejected.
                                    if (referenceUnitHigh == referenceUnitLow || userUnitHigh == userUnitLow)
                                    {
                                        LastError = LORRIRIA.Properties.ExcelRes.InvalidEngineeringUnit;
                                        return null;
                                    }

                                    // Two-point linear map from reference to user units, rounded
                                    // to 12 places. Example: reference 4 to 20 and user 0 to 100
                                    // give gain 100 / 16 = 6.25 and offset -6.25 * 4 + 0 = -25, so
                                    // a reading of 12 maps to 50.
                                    double UserGain = ((userUnitHigh - userUnitLow) / (referenceUnitHigh - referenceUnitLow)).Round(12);
                                    double UserOffset = (-UserGain * referenceUnitLow + userUnitLow).Round(12);
                                    engineeringUnit.Gain = UserGain;
                                    engineeringUnit.Offset = UserOffset;
                                }
                            }

                        }
                    }
                    else
                    {
                        engineeringUnit.Description = dictDevice[DeviceKeys.EngineeringUnitsDescription.ToString()].ToString();
                        engineeringUnit.Label = dictDevice[DeviceKeys.EngineeringUnitsLabel.ToString()].ToString();

                        var EngGain = 0.00;
                        if (!double.TryParse(dictDevice[DeviceKeys.EngineeringUnitsGain.ToString()].ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out EngGain))
                        {
                            LastError = LORRIRIA.Properties.ExcelRes.InvalidEngineeringUnit;
                            return null;
                        }
                        // A zero gain would zero every converted value, so it is replaced by 1.
                        if (EngGain == 0)
                        {
                            EngGain = 1.0;
                        }
                        engineeringUnit.Gain = EngGain;

                        var EngOffset = 0.00;
                        if (!double.TryParse(dictDevice[DeviceKeys.EngineeringUnitsOffset.ToString()].ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out EngOffset))
                        {
                            LastError = LORRIRIA.Properties.ExcelRes.InvalidEngineeringUnit;
                            return null;
                        }
                        engineeringUnit.Offset = EngOffset;
                    }

                    // The prompt and enabled flags are stored on the device; the unit itself goes
                    // to the channels.
                    device.EngineeringUnitStatus = engStatus;

                    if (engineeringUnit != null)
                    {
                        // All channels with HasEngineeringUnits get the same unit instance, so a
                        // later change to it affects all of them.
                        foreach (var channel in device.Channels.Where(a => a.HasEngineeringUnits))
                        {
                            channel.EngineeringUnit = engineeringUnit;
                        }
                    }
                }

                // Turns the display Enabled list into booleans, one per indexed entry.
                var results = new List<bool>();
                var visible = false;
                var index = 0;
                foreach (var state in (dictDisplay[DisplayKeys.Enabled.ToString()] as List<string>))
                {
                    if (bool.TryParse(state, out visible))
                    {
                        results.Add(visible);
                    }
                    else
                    {
                        // An entry that is not a valid bool counts as enabled.
                        results.Add(true);
                    }
                }

                // Channel names come from the indexed ChannelName lines, in file order.
                var channelName = dictDevice[DeviceKeys.ChannelName.ToString()] as List<string>;
                var nameIndex = 0;
                // Names and enabled flags use separate cursors: only nameable channels consume a
                // name and only channels that can be disabled consume a flag. If channel 1 cannot
                // be disabled, channel 2 takes results[0]. Too few entries throw, and the general
                // catch reports it.
                foreach (var channel in device.Channels)
                {
                    if (channel.Nameable)
                    {
                        channel.Name = channelName[nameIndex++];
                    }
                    if (channel.CanBeDisabled)
                    {
                        channel.Enabled = results[index++];
                    }
                }

                return device;
            }
            catch (DeviceNotSupportedException ex)
            {
                // Keeps the exception's own message instead of the generic device-settings text.
                LastError = ex.Message;
                return null;
            }
            catch (Exception ex)
            {
                // Any other failure, such as a missing list entry or a bad OA date, is reported
                // with the exception's message.
                LastError = string.Format(LORRIRIA.Properties.ExcelRes.DeviceSettingsReadErrorFormat, ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Parses an OLE Automation date number, days since the OA epoch with the time of day as
        /// the fraction, and returns it as a UTC DateTime. Empty or non-numeric text returns false.
        /// </summary>
        private static bool TryParseTime(string value, out DateTime dt)
        {
            // This value is what dt holds whenever the method returns false.
            dt = DateTimeExtensions.MinValueUTC;
            if (value == string.Empty)
            {
                return false;
            }

            var parsedOADouble = 0.0;

            // The number is parsed with the invariant culture, so a decimal comma is not accepted.
            if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out parsedOADouble))
            {
                return false;
            }

            // A value above 99999 with no decimal point is taken as digits written without their
            // point; one is inserted after the fifth digit, so "4512312345" becomes 45123.12345.
            // Such a value that already has a point is rejected.
            if (parsedOADouble > 99999)
            {
                if (value.Contains("."))
                {
                    return false;
                }

                value = value.Insert(5, ".");
                if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out parsedOADouble))
                {
                    return false;
                }
            }

            // FromOADate throws for values outside its range; callers run inside try blocks that
            // turn this into LastError. The result is marked UTC without shifting the clock value.
            dt = DateTime.SpecifyKind(DateTime.FromOADate(parsedOADouble), DateTimeKind.Utc);
            return true;
        }

        /// <summary>
        /// Resets all shared parse state before a new file: the unit snapshots, the last error, and
        /// every section dictionary, its keys kept.
        /// </summary>
        private static void ClearValues()
        {
            EngineeringUnits.Clear();
            LastError = string.Empty;
            ClearDictionaries(dictUnit, dictDevice, dictDataset, dictDisplay, dictUSDACooling);
        }
        #endregion Static Methods
    }
}
