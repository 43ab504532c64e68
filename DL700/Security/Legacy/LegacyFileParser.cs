/*
 * Reads two kinds of legacy files: an audit trail table pulled through OLE DB, and a binary tagged
 * SDF file that OpenSdf turns into a graph report. SdfParser walks the SDF bytes into a tree of
 * Section objects, each holding a header name, raw bytes and child sections, and checks a stored
 * hash on each block that has children, plus one hash over the whole top-level run. OpenSdf then
 * looks sections up by header through the Section indexer, using wu names for top-level blocks and
 * wv keys for their children. It decodes the device, readings, notes, display settings, cooling
 * flags and the latest signature, then builds an MTGraph. A missing required piece or a failed
 * hash raises FileFormatException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Media;
using VelleNix;
using System.Data.OleDb;
using LORRIRIA.Reports.Graph;
using LORRIRIA.Reports;
using LORRIRIA.Properties;


namespace LORRIRIA.Security.Legacy
{
    /// <summary>
    /// Stateless entry point; both Open methods read the whole file on each call and share nothing
    /// between calls.
    /// </summary>
    public static class LegacyFileParser
    {
        #region Exposed Methods

        /// <summary>
        /// Pairs the instrument data file extension with the audit trail extension, both taken from
        /// DropBoxManager.
        /// </summary>
        public static IEnumerable<string> SupportedExtensions = new[] { DropBoxManager.InstrumentSDFDatafileExtension, DropBoxManager.AuditTrailExtension };

        /// <summary>
        /// Loads every row of the table named trail from the given dBASE file into a new DataTable
        /// through the ACE OLE DB provider, so that provider must be installed on the machine;
        /// provider and query errors are not caught here and reach the caller.
        /// </summary>
        public static DataTable OpenAuditTrail(string filePath)
        {
            // No schema is set up front, so the adapter creates the columns from the file's own
            // fields.
            DataTable auditTrail = new DataTable();

            // build the connection string
            OleDbConnectionStringBuilder connectionStringBuilder = new OleDbConnectionStringBuilder
            {
                Provider = "Microsoft.ACE.OLEDB.12.0",
                DataSource = filePath,
                ["Extended Properties"] = @"dBASE III;HDR=Yes;IMEX=1"
            };

            // fill the datatable (read from the dbf file using the select statement)
            using (OleDbConnection connection = new OleDbConnection(connectionStringBuilder.ToString()))
            using (OleDbDataAdapter dataAdapter = new OleDbDataAdapter("SELECT * FROM trail", connection))
            {
                // Fill opens the closed connection itself and closes it afterwards, so no explicit
                // Open call is needed; the using blocks then dispose the adapter and the
                // connection.
                dataAdapter.Fill(auditTrail);
            }

            return auditTrail;
        }

        #region OpenSdf
        
        /// <summary>
        /// Parses and hash-checks the SDF file, then decodes its sections in a fixed order: device
        /// first, because every later step needs its channel count, then readings, notes, display
        /// options, cooling flags and signature. All values feed one MTGraph, which is returned as
        /// an MTReport and records this path as where it was last saved.
        /// </summary>
        public static MTReport OpenSdf(string filePath)
        {
            // data variables
            Dataset dataset = null;
            // Stays null unless the Signature section lists at least one signature; then it holds
            // the one with the latest date.
            Signature recordSignature = null;
            // Stays empty when the file has no title entry.
            string notes = string.Empty;
            // Its DisplayFlags is only switched on when the file has a cooling flag section.
            CoolingFlagCollection coolingFlagsOptions = new CoolingFlagCollection();

            // display options variables
            Color? chartColor = null; // default value in MTGraph.cs
            // Start and end stay null when the display section lacks them, leaving MTGraph to
            // choose the range.
            DateTime? startTime = null;
            DateTime? endTime = null;
            // These six per-channel lists are filled together in channel order, so index i in each
            // refers to the same channel; all stay empty when there is no Display section or no
            // channel count.
            List<bool> channelVisible = new List<bool>();
            List<double> channelMaximum = new List<double>();
            List<double> channelMinimum = new List<double>();
            List<Color> channelColor = new List<Color>();
            List<int> channelThickness = new List<int>();
            List<VelleNix.Units.Unit> channelUnits = new List<VelleNix.Units.Unit>();

            // open the file
            Section legacyFile = SdfParser.ReadFile(filePath);

            // obtains the data from the file
            var deviceSection = legacyFile[wu.Device].FirstOrDefault();
            // The device section and both of its keys are mandatory, because the virtual device
            // built from them decodes the readings and supplies the channel count used in every
            // later step.
            if (deviceSection == null || !deviceSection[wv.DeviceModelInformation].Any() || !deviceSection[wv.DeviceConfiguration].Any())
            {
                throw new FileFormatException(Resources.FileIsMissingData);
            }
            var deviceModelInformation = deviceSection[wv.DeviceModelInformation].First().Bytes;
            var deviceConfiguration = deviceSection[wv.DeviceConfiguration].First().Bytes;
            // Only the first entry of each key is used; any extra entries are ignored.
            Device device = Device.CreateVirtualDevice(deviceModelInformation, deviceConfiguration);
            // Writes the device name to standard output; the result does not depend on it.
            Console.WriteLine(device.FullName);

            var datasetSection = legacyFile[wu.Dataset].FirstOrDefault();
            var realTimeSection = legacyFile[wu.RealTime].FirstOrDefault();

            // First source of readings: a packed data block that the device decodes into a
            // Dataset.
            if (datasetSection != null && datasetSection[wv.DatasetData].Any())
            {
                var data = datasetSection[wv.DatasetData].First().Bytes;
                dataset = device.TranslateDataToReading(data);

                if (legacyFile[wu.Annotations].Any())
                {
                    // Annotations form one flat list in reading-major order, one slot per channel
                    // value.
                    var annotations = legacyFile[wu.Annotations].First().Subsections.ToList();
                    for (int i = 0; i < annotations.Count(); ++i)
                    {
                        var annotation = annotations[i].Bytes.ToUnicodeString();
                        if (!string.IsNullOrWhiteSpace(annotation))
                        {
                            // With 3 channels, annotation 7 maps to reading 7 / 3 = 2 and channel
                            // 7 % 3 = 1.
                            int readingIndex = i / device.Channels.Count;
                            int dataIndex = i % device.Channels.Count;
                            // A non-blank annotation that points past the decoded readings makes
                            // the file invalid, while blank ones at any index are just skipped.
                            if (readingIndex >= dataset.Readings.Count || dataIndex >= dataset.Readings[readingIndex].ChannelValues.Count)
                            {
                                throw new FileFormatException(Resources.FileIsMissingData);
                            }
                            dataset.Readings[readingIndex].ChannelValues[dataIndex].Annotation = annotation;
                        }
                    }
                }
            }
            // Second source of readings, used only when all four real-time keys exist; its Dataset
            // replaces one already built from the Dataset section, and the annotations attached
            // there are dropped with it.
            if (realTimeSection != null && realTimeSection[wv.RealTimeStartTime].Any() && realTimeSection[wv.RealTimeTimestamp].Any() && realTimeSection[wv.RealTimeValue].Any() && realTimeSection[wv.RealTimeAnnotation].Any())
            {
                dataset = new Dataset(device, device.ReadingRate, true);
                realTimeSection[wv.RealTimeStartTime].First().Bytes.OADateToDateTime().ToLocalTime();
                List<Section> dates = realTimeSection[wv.RealTimeTimestamp].ToList();
                List<Section> values = realTimeSection[wv.RealTimeValue].ToList();
                List<Section> annotations = realTimeSection[wv.RealTimeAnnotation].ToList();
                // One annotation per reading means it is shared by all channels of that reading;
                // any other count means one annotation per value. Example: 10 timestamps and 4
                // channels need at least 40 values, and either exactly 10 annotations or at least
                // 40.
                bool sharedAnnotation = annotations.Count == dates.Count;
                // The long cast keeps the product from overflowing int before it is compared with
                // the list counts.
                long expectedValues = (long)dates.Count * device.Channels.Count;
                if (values.Count < expectedValues || (!sharedAnnotation && annotations.Count < expectedValues))
                {
                    throw new FileFormatException(Resources.FileIsMissingData);
                }
                for (int i = 0; i < dates.Count; ++i)
                {
                    DateTime readingDate = dates[i].Bytes.OADateToDateTime().ToLocalTime();
                    // Values are stored reading by reading, so reading i starts at i times the
                    // channel count; with 4 channels, reading 2 uses values 8 to 11.
                    int channel = i * device.Channels.Count;
                    List<Device.ReadingData> data = new List<Device.ReadingData>();
                    for (int j = 0; j < device.Channels.Count; ++j)
                    {
                        var bytes = values[channel].Bytes;
                        var annotation = (sharedAnnotation ? annotations[i].Bytes : annotations[channel].Bytes).ToUnicodeString();
                        // Only the first 8 bytes of each value entry are read as a double, and
                        // every reading gets status Empty.
                        double value = BitConverter.ToDouble(bytes, 0);
                        data.Add(new Device.ReadingData(value, Device.ReadingStatus.Empty, annotation));
                        ++channel;
                    }

                    dataset.Readings.Add(new Device.ReadingValue(data, readingDate));
                }
            }

            // Reached with no dataset when neither the Dataset nor the complete RealTime section
            // was present.
            if (dataset == null)
            {
                throw new FileFormatException(Resources.FileIsMissingData);
            }

            // obtains the notes of the file
            if (legacyFile[wu.TitleComment].Any())
            {
                // Notes come from the title entry of the UserDisplaySetup section; a section
                // without a title leaves notes empty.
                var notesSection = legacyFile[wu.TitleComment].First();
                if (notesSection[wv.ReportTitle].Any())
                {
                    notes = notesSection[wv.ReportTitle].First().Bytes.ToUnicodeString();
                }
            }

            // obtains the display options of the graph
            if (legacyFile[wu.Display].Any())
            {
                // Stays 0 when the channel count key is missing, and then no per-channel settings
                // are read even if they exist.
                int channelCount = 0;

                var displaySection = legacyFile[wu.Display].First();
                var color = displaySection[wv.ChartColor].FirstOrDefault();
                var start = displaySection[wv.ChartStartTime].FirstOrDefault();
                var end = displaySection[wv.ChartEndTime].FirstOrDefault();
                var channels = displaySection[wv.ChannelCount].FirstOrDefault();

                var chanVisible = displaySection[wv.ChannelVisible].ToList();
                var unitCode = displaySection[wv.ChannelUnitCode].ToList();
                var minValue = displaySection[wv.ChannelMinimumScaleValue].ToList();
                var maxValue = displaySection[wv.ChannelMaximumScaleValue].ToList();
                var foreColor = displaySection[wv.ChannelLineColor].ToList();
                var drawWidth = displaySection[wv.ChannelLineThickness].ToList();

                if (color != null)
                {
                    chartColor = color.Bytes.ToColor();
                }

                if (start != null)
                {
                    startTime = start.Bytes.OADateToDateTime().ToLocalTime();
                }

                if (end != null)
                {
                    endTime = end.Bytes.OADateToDateTime().ToLocalTime();
                }

                if (channels != null)
                {
                    // The stored count is capped at the device's channel count: a file saying 8
                    // for a 4-channel device yields 4. A negative stored value leaves the loop
                    // below with nothing to do.
                    channelCount = Math.Min(device.Channels.Count, BitConverter.ToInt32(channels.Bytes, 0));
                }

                // Each per-channel key must have at least channelCount entries; extra entries
                // beyond that are ignored.
                if (chanVisible.Count < channelCount || unitCode.Count < channelCount || minValue.Count < channelCount || maxValue.Count < channelCount || foreColor.Count < channelCount || drawWidth.Count < channelCount)
                {
                    throw new FileFormatException(Resources.FileIsMissingData);
                }

                for (int i = 0; i < channelCount; ++i)
                {
                    // Entries are taken by position, so the i-th entry of each key belongs to
                    // channel i.
                    channelVisible.Add(chanVisible[i].Bytes.ToBoolean());
                    channelUnits.Add(unitCode[i].Bytes.ToUnit());
                    channelMinimum.Add(BitConverter.ToDouble(minValue[i].Bytes, 0));
                    channelMaximum.Add(BitConverter.ToDouble(maxValue[i].Bytes, 0));
                    channelColor.Add(foreColor[i].Bytes.ToColor());
                    channelThickness.Add(BitConverter.ToInt32(drawWidth[i].Bytes, 0));
                }
            }

            // obtains the cooling flags of the file
            if (legacyFile[wu.CoolingFlags].Any())
            {
                var tempFlags = legacyFile[wu.CoolingFlags].First();
                var unit = tempFlags[wv.CoolingFlagUnitCode].FirstOrDefault();
                var temps = tempFlags[wv.CoolingFlagTemperature].ToList();

                if (unit == null)
                {
                    // A cooling section without a unit is rejected outright, while a section with
                    // no temperatures is accepted and shows an empty flag list.
                    throw new FileFormatException(Resources.FileIsMissingData);
                }

                coolingFlagsOptions.DisplayFlags = true;
                coolingFlagsOptions.Unit = unit.Bytes.ToUnit();

                // Flags are numbered from 1 in file order, giving names such as the Flag resource
                // text followed by 1, 2 and so on.
                int count = 1;
                foreach (var section in temps)
                {
                    var name = string.Format(CoolingFlagsRes.Flag + " {0}", count++);
                    // Each temperature is the double in the first 8 bytes of its entry.
                    var value = BitConverter.ToDouble(section.Bytes, 0);
                    coolingFlagsOptions.Flags.Add(new CoolingFlag(name, value));
                }
            }

            // defaults
            DateTime graphStart = VelleNix.Extensions.MTEPOCH;
            // Creator and owner stay empty, and the graph start stays at MTEPOCH, when the file
            // has no Signature section.
            string creatorName = string.Empty;
            string ownerName = string.Empty;

            // obtains the signature for the file
            if (legacyFile[wu.Signature].Any())
            {
                var signature = legacyFile[wu.Signature].First();

                var reportCreator = signature[wv.SignatureReportCreator].FirstOrDefault();
                var reportOwner = signature[wv.SignatureOwner].FirstOrDefault();
                var reportStartTime = signature[wv.SignatureCreationTime].FirstOrDefault();
                var signatureCount = signature[wv.ReportSignatureCount].FirstOrDefault();

                var reportUsername = signature[wv.SignatureUsername].ToList();
                var reportFullName = signature[wv.SignatureFullName].ToList();
                var reportDate = signature[wv.SignatureDate].ToList();
                var reportMeaning = signature[wv.SignatureMeaning].ToList();

                if (reportCreator != null)
                {
                    creatorName = reportCreator.Bytes.ToUnicodeString();
                }

                if (reportOwner != null)
                {
                    ownerName = reportOwner.Bytes.ToUnicodeString();
                }
                else
                {
                    // When no owner is stored, the creator counts as owner.
                    ownerName = creatorName;
                }

                if (reportStartTime != null)
                {
                    graphStart = reportStartTime.Bytes.OADateToDateTime().ToLocalTime();
                }
                else
                {
                    // Without a stored creation time, the graph starts at the first reading's time
                    // as given by the dataset.
                    graphStart = dataset.StartTime;
                }

                // Stays 0 when the count key is missing, so listed signature entries are then
                // ignored. The stored count is trusted over the list lengths, which only need to
                // be at least that long.
                int reportSignatureCount = 0;
                if (signatureCount != null)
                {
                    reportSignatureCount = BitConverter.ToInt32(signatureCount.Bytes, 0);

                    if (reportUsername.Count < reportSignatureCount || reportFullName.Count < reportSignatureCount || reportDate.Count < reportSignatureCount || reportMeaning.Count < reportSignatureCount)
                    {
                        throw new FileFormatException(Resources.FileIsMissingData);
                    }
                }

                // Keeps a running maximum, so the final signature is the one with the latest date,
                // and the lowest index wins when dates tie; the entries do not need to be in date
                // order.
                DateTime lastSignature = DateTime.MinValue;
                for (int i = 0; i < reportSignatureCount; ++i)
                {
                    DateTime currentTime = reportDate[i].Bytes.OADateToDateTime().ToLocalTime();
                    if (currentTime > lastSignature)
                    {
                        lastSignature = currentTime;

                        string username = reportUsername[i].Bytes.ToUnicodeString();
                        string fullname = reportFullName[i].Bytes.ToUnicodeString();
                        // The meaning text is split on single spaces: its first word is a marker
                        // and the rest is the reason, so "A B C" gives the reason "B C".
                        string[] meaning = reportMeaning[i].Bytes.ToUnicodeString().Split(' ');
                        // The lock state is false only when the first word equals the
                        // EsigCapMeaning resource text.
                        bool lockState = !meaning[0].Equals(Resources.EsigCapMeaning);
                        string reason = String.Join(" ", meaning.Skip(1));

                        recordSignature = new Signature(new User { Username = username, FirstName = fullname }, lockState, reason, lastSignature);
                        // Each signature is locked as soon as it is built, including ones that a
                        // later-dated entry then replaces.
                        recordSignature.Lock();
                    }
                }
            }

            // initializes a new graph with all of the saved variables
            return new MTGraph(dataset, notes, chartColor, startTime, endTime, channelVisible, channelMinimum, channelMaximum, channelColor, channelThickness, channelUnits, coolingFlagsOptions, creatorName, ownerName, graphStart, recordSignature)
            {
                LastSaveDestination = SaveDestination.File,
                LastSaveLocation = filePath
            };
        }
        #endregion
        
        #endregion
        #region Sub-Classes

        /// <summary>
        /// One node of the parsed file tree. A section with children keeps its own raw bytes so
        /// that its hash can be checked against them.
        /// </summary>
        private sealed class Section
        {
            public Section(string headerStart, long startAddress, byte[] bytes, IEnumerable<Section> subsections)
            {
                Header = headerStart;
                // File offset of the section's '<' character; ReadFile uses it to find the span of
                // bytes the file-wide hash covers.
                HeaderStartAddress = startAddress;
                // For a section with children the bytes start at its '<'; for a leaf they start
                // just after the 32-bit size field.
                Bytes = bytes;
                this.subsections = subsections;
            }

            public string Header { get; private set; }

            public long HeaderStartAddress { get; private set; }

            public byte[] Bytes { get; private set; }

            public IEnumerable<Section> Subsections
            {
                get
                {
                    return subsections;
                }
            }

            /// <summary>
            /// Returns every child whose header matches exactly, case-sensitively, in file order,
            /// so callers take the first match for single values and the whole list for per-channel
            /// or per-signature values. The filter is lazy and runs again on each enumeration.
            /// </summary>
            public IEnumerable<Section> this[string header]
            {
                get
                {
                    return Subsections.Where(x => string.Equals(x.Header, header));
                }
            }

            /// <summary>
            /// Set once by the constructor and never changed; the parser always passes in an array.
            /// </summary>
            private readonly IEnumerable<Section> subsections;
        }

        /// <summary>
        /// Turns the raw file into Section trees. Each section is a header in angle brackets, a
        /// 32-bit length, then either raw bytes or, after '{', nested sections ending with '}' and
        /// followed by a hash section.
        /// </summary>
        private static class SdfParser
        {
            public static Section ReadFile(string filename)
            {
                // The whole file is loaded into memory so that ReadFile can copy the hashed span
                // out of it once parsing is done.
                byte[] file = File.ReadAllBytes(filename);
                List<Section> sections = new List<Section>();

                using (var memory = new MemoryStream(file))
                using (var reader = new BinaryReader(memory, Encoding.ASCII))
                {
                    // Top-level sections are read until the stream ends. Trailing bytes with no
                    // further '<' make ReadChar run off the end and throw EndOfStreamException
                    // rather than FileFormatException.
                    while (reader.BaseStream.Position < reader.BaseStream.Length)
                    {
                        sections.Add(ReadNextSection(reader));
                    }
                }

                // An empty file gives no sections and is rejected here before First and Last are
                // used.
                if (sections.Count == 0)
                {
                    throw new FileFormatException(Resources.FileIsMissingData);
                }

                var first = sections.First();
                var last = sections.Last();
                // The hashed span runs from the first header's '<' up to, but not including, the
                // last section's '<'. With the first at 0 and the last at 500, bytes 0 to 499 are
                // hashed and the last section holds their hash.
                var difference = last.HeaderStartAddress - first.HeaderStartAddress;
                byte[] hashBytes = new byte[difference];
                Array.Copy(file, first.HeaderStartAddress, hashBytes, 0, difference);

                // The root has an empty header, and its children include the final hash section as
                // well as the data sections.
                var output = new Section(string.Empty, 0, hashBytes, sections.ToArray());

                // The root is built first but only returned once the file-wide hash matches.
                if (!MatchHash(hashBytes, last.Bytes))
                {
                    throw new FileFormatException(Resources.FileValidationFailed);
                }

                return output;
            }

            /// <summary>
            /// Reads one section, and recursively its children, starting from the current stream
            /// position; any bytes before the next '&lt;' are skipped.
            /// </summary>
            private static Section ReadNextSection(BinaryReader reader)
            {
                // Read until we find our initial section
                char part;
                while (!(part = reader.ReadChar()).Equals('<')) ;

                // After reading '<' the position is one past it, so subtracting 1 gives the offset
                // of '<' itself.
                long startAddress = reader.BaseStream.Position - 1; // compensation
                var header = new StringBuilder();

                while (!(part = reader.ReadChar()).Equals('>'))
                {
                    header.Append(part);
                }

                var name = header.ToString();
                // BinaryReader reads the length as a little-endian 32-bit integer right after '>'.
                var size = reader.ReadInt32();
                // A negative length or one longer than the whole file is rejected before any bytes
                // are read.
                if (size < 0 || size > reader.BaseStream.Length)
                {
                    throw new FileFormatException(Resources.FileIsMissingData);
                }
                var start = reader.BaseStream.Position;
                // check if there are subsections and seek the correct amount
                bool complex = reader.ReadChar().Equals('{') & reader.ReadChar().Equals('<');
                var seek = 2L;
                if (complex)
                {
                    // Example: '<' at offset 100 with header "Device" puts '>' at 107 and the size
                    // at 108 to 111, so start is 112. The seek becomes 2 + 12 = 14, and from 114
                    // it lands back on 100, so the data then begins at the header.
                    seek += start - startAddress; // compensation for possibly missing LBracket char
                }

                // A leaf returns to start, so its data begins right after the size field.
                reader.BaseStream.Seek(-seek, SeekOrigin.Current);

                // continue rest of the bytes
                byte[] data = reader.ReadBytes(size);

                // ReadBytes returns fewer bytes when the stream ends early, so a short read means
                // a truncated file.
                if (data.Length != size)
                {
                    throw new FileFormatException(Resources.FileIsMissingData);
                }

                List<Section> children = new List<Section>();

                if (complex)
                {
                    // we seek back to read the subsections
                    reader.BaseStream.Seek(-(reader.BaseStream.Position - start), SeekOrigin.Current);

                    // continue reading the subsections until we hit the rbracket
                    while (!reader.PeekChar().Equals((int)'}'))
                    {
                        children.Add(ReadNextSection(reader));
                    }

                    // The section after '}' carries the hash of this section's bytes; the scan for
                    // its '<' steps over the '}'.
                    var validation = ReadNextSection(reader);

                    // validate the hash
                    if (!MatchHash(data, validation.Bytes))
                    {
                        throw new FileFormatException(Resources.FileValidationFailed);
                    }
                }

                // Children stay empty for a leaf section.
                return new Section(name, startAddress, data, children.ToArray());
            }

            /// <summary>
            /// Builds a new Cryptography object on each call and asks it whether the stored hash
            /// bytes in right match the data in left.
            /// </summary>
            private static bool MatchHash(byte[] left, byte[] right)
            {
                var hash = new Cryptography();
                return hash.VerifyHash(left, right);
            }
        }

        /// <summary>
        /// Legacy file organization constants
        /// </summary>
        private static class wu
        {
            /// <summary>
            /// Device section
            /// </summary>
            public const string Device = "Device";

            /// <summary>
            /// Dataset section.
            /// </summary>
            public const string Dataset = "Dataset";

            /// <summary>
            /// Display section
            /// </summary>
            public const string Display = "Display";

            /// <summary>
            /// Realtime section
            /// </summary>
            public const string RealTime = "RealTime";

            /// <summary>
            /// Cooling Flags section
            /// </summary>
            public const string CoolingFlags = "USDACooling";

            /// <summary>
            /// Annotation section
            /// </summary>
            public const string Annotations = "ReadDataAnnotation";

            /// <summary>
            /// Signature section
            /// </summary>
            public const string Signature = "ElectronicSignature";

            /// <summary>
            /// Notes section
            /// </summary>
            public const string TitleComment = "UserDisplaySetup";
        }

        /// <summary>
        /// Legacy file key constants
        /// 
        /// Used to search for values in sections
        /// </summary>
        private static class wv
        {
            /// <summary>
            /// Model information key
            /// </summary>
            public const string DeviceModelInformation = "ModelInfo";

            /// <summary>
            /// Configuration key
            /// </summary>
            public const string DeviceConfiguration = "Configuration";

            /// <summary>
            /// Data key
            /// </summary>
            public const string DatasetData = "Data";

            /// <summary>
            /// Annotation key
            /// </summary>
            public const string Annotation = "RDA";


            /// <summary>
            /// GraphColor key
            /// </summary>
            public const string ChartColor = "ChartColor";

            /// <summary>
            /// Start Time key
            /// </summary>
            public const string ChartStartTime = "StartTime";

            /// <summary>
            /// End time key
            /// </summary>
            public const string ChartEndTime = "EndTime";

            /// <summary>
            /// Channel count key
            /// </summary>
            public const string ChannelCount = "Channels";

            /// <summary>
            /// Channel visibility key
            /// </summary>
            public const string ChannelVisible = "Visible";

            /// <summary>
            /// Channel unit key
            /// </summary>
            public const string ChannelUnitCode = "Unit";

            /// <summary>
            /// Minimum scale of data key
            /// </summary>
            public const string ChannelMinimumScaleValue = "MinValue";

            /// <summary>
            /// Maximum Scale of data key
            /// </summary>
            public const string ChannelMaximumScaleValue = "MaxValue";

            /// <summary>
            /// Channel color key
            /// </summary>
            public const string ChannelLineColor = "ForeColor";

            /// <summary>
            /// Channel line thickness key
            /// </summary>
            public const string ChannelLineThickness = "DrawWidth";

            /// <summary>
            /// Start Time key
            /// </summary>
            public const string RealTimeStartTime = "StDa";

            /// <summary>
            /// Time key
            /// </summary>
            public const string RealTimeTimestamp = "SomeT";

            /// <summary>
            /// Value key
            /// </summary>
            public const string RealTimeValue = "SomeV";

            /// <summary>
            /// Annotation key
            /// </summary>
            public const string RealTimeAnnotation = "RTA";


            /// <summary>
            /// Title key
            /// </summary>
            public const string ReportTitle = "Title";

            /// <summary>
            /// Creator key
            /// </summary>
            public const string SignatureReportCreator = "Creator";

            /// <summary>
            /// Owner key
            /// </summary>
            public const string SignatureOwner = "Owner";

            /// <summary>
            /// Creation time key
            /// </summary>
            public const string SignatureCreationTime = "CreationTime";

            /// <summary>
            /// Signature count key
            /// </summary>
            public const string ReportSignatureCount = "ESignatures";

            /// <summary>
            /// Username key
            /// </summary>
            public const string SignatureUsername = "ESigUserName";

            /// <summary>
            /// Full name key
            /// </summary>
            public const string SignatureFullName = "ESigFullName";

            /// <summary>
            /// Date key
            /// </summary>
            public const string SignatureDate = "ESigDate";

            /// <summary>
            /// Meaning key
            /// </summary>
            public const string SignatureMeaning = "ESigMeaning";

            /// <summary>
            /// Cooling Flag Unit key
            /// </summary>
            public const string CoolingFlagUnitCode = "USDACoolingZoneUnit";

            /// <summary>
            /// Cooling Flag Temperature key
            /// </summary>
            public const string CoolingFlagTemperature = "USDACoolingTemperature";
        }

        #endregion
    }
}
