using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Windows.Shell;
using System.Windows.Threading;
using LORRIRIA;
using LORRIRIA.DirectoryClasses;
using LORRIRIA.Exporters;
using LORRIRIA.FileFormat;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Security.Legacy;
using OfficeOpenXml;
using VelleNix;
using VelleNix.Communications.OctPro;
using Xunit;

[Collection("local database folders")] // its tests and the browser's make folders, which the drop handler's folder lookup walks
public class FilesExportTests : IDisposable
{
    /// <summary>
    /// xUnit creates a new instance for each test, so each test gets its own temporary folder, and
    /// Dispose deletes it with everything in it.
    /// </summary>
    readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "a4-" + Guid.NewGuid().ToString("N"))).FullName;

    public void Dispose() => Directory.Delete(dir, true);

    static Dataset MakeDataset(int count, int second = 0)
    {
        var device = Device.CreateVirtualDevice(Device.DeviceModel.TempLogger);
        var readings = Enumerable.Range(0, count).Select(i => new Device.ReadingValue(
            device.Channels.Select(c => new Device.ReadingData(20.5 + i, Device.ReadingStatus.OK)).ToList<Device.ReadingData>(),
            new DateTime(2024, 3, 1, 8, i, second))).ToList();
        return new Dataset(device, new Device.ReadingRateInfo(60), readings, false);
    }

    static MTReport MakeReport(Dataset dataset)
    {
        var report = new PhantomReport("Cold room");
        report.Children.Add(new DatasetViewState(dataset, 0));
        return report;
    }

    [WindowsFact]
    public void ReportSavedToMtffOpensWithSameReadings()
    {
        string path = Path.Combine(dir, "report.mtff");
        new MTFFReport(MakeReport(MakeDataset(4))).Save(path);

        var loaded = (VelleNixFileFormat.Load(path) as MTFFReport).Report;

        Assert.Equal("Cold room", loaded.Title);
        var dataset = loaded.Children.Datasets.Single();
        Assert.Equal(new[] { 20.5, 21.5, 22.5, 23.5 }, dataset.Readings.Select(r => r.ChannelValues[0].Value));
        Assert.Equal(new DateTime(2024, 3, 1, 8, 3, 0), dataset.Readings.Last().TimeStamp);
    }

    [WindowsFact]
    public void NewerFileVersionIsRefused()
    {
        byte[] header = new MTFFHeader().Serialise();
        // Bytes 4 to 7 of the serialised header are overwritten with a major version one above the
        // supported one, so the loader must refuse the file with FileVersionException and still
        // hand back the parsed header.
        BitConverter.GetBytes(MTFFHeader.FILE_VERSION_MAJOR + 1).CopyTo(header, 4);
        // The file is assembled by hand: the leading marker, a zero int, the header's length, the
        // header itself and a closing zero int. The only difference from a loadable file is the
        // version.
        var file = new List<byte>(Encoding.ASCII.GetBytes("BCHHFSW11"));
        file.AddRange(BitConverter.GetBytes(0));
        file.AddRange(BitConverter.GetBytes(header.Length));
        file.AddRange(header);
        file.AddRange(BitConverter.GetBytes(0));
        string path = Path.Combine(dir, "newer.mtff");
        File.WriteAllBytes(path, file.ToArray());

        var ex = Assert.Throws<FileVersionException>(() => VelleNixFileFormat.Load(path));
        Assert.Equal(MTFFHeader.FILE_VERSION_MAJOR + 1, ex.Header.FileVersionMajor);

        // Thirteen bytes that do not start with the marker must fail as a format error, not as a
        // version error.
        File.WriteAllBytes(path, new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 0, 0, 0, 0 });
        Assert.Throws<System.IO.FileFormatException>(() => VelleNixFileFormat.Load(path));
    }

    // A collection (.dl4z / collection .mtff) takes the reports saved in the database that the browser lists and the user drops
    // on it (ReportCollectionViewModel.CopyObjectsHere: AddReport), its header first; the bytes are what MTFFCollectionReport
    // writes after the file header.
    [Fact]
    public void ReportCollectionRoundTripKeepsReportsAndReadings()
    {
        var folder = MTDB.GetReportFolder("Collected " + Guid.NewGuid().ToString("N"));
        new PhantomReport("Cold store").Save(SaveDestination.Database, folder);
        MakeReport(MakeDataset(3)).Save(SaveDestination.Database, folder);
        var collection = new MTReportCollection();
        foreach (var listed in new RPTDirectoryViewModel(folder, null).Reports)
            collection.AddReport(listed);

        var loaded = MTReportCollection.Deserialize(collection.Serialize());

        Assert.Equal("Cold store", loaded.Name);
        Assert.Equal(new[] { "Cold store", "Cold room" }, loaded.Previews.Select(p => p.Title));
        var room = loaded.GetReport(loaded.Previews[1]);
        Assert.Equal("Cold room", room.Title);
        Assert.Equal(new[] { 20.5, 21.5, 22.5 }, room.Children.Datasets.Single().Readings.Select(r => r.ChannelValues[0].Value));
    }

    // An .mtb file (OctPro): a 952-byte header block "MTT8" ending in its CRC-16, eight 96-byte channel blocks from
    // offset 56, then records 'X' of converted and raw 16-bit values, each ending in its CRC.
    static byte[] MtbFile()
    {
        var header = new byte[952];
        Encoding.ASCII.GetBytes("MTT8").CopyTo(header, 0);
        BitConverter.GetBytes((ushort)header.Length).CopyTo(header, 4);
        BitConverter.GetBytes((ushort)(1 | 2 | 32)).CopyTo(header, 8);      // ambient, raw data, ambient calibration
        header[10] = 2; header[11] = 1;                                      // analog firmware 1.2
        // Ticks are 100 ns, so dividing by 10 gives the start time in microseconds since the Unix
        // epoch.
        BitConverter.GetBytes((ulong)(new DateTime(2024, 3, 1, 8, 0, 0) - new DateTime(1970, 1, 1)).Ticks / 10).CopyTo(header, 24);
        // 60,000,000 µs is 60 s, which is why the second stored reading is expected one minute
        // after the start.
        BitConverter.GetBytes(60000000UL).CopyTo(header, 48);               // reading interval, microseconds
        header[56 + 5] = 3;                                                  // input 1: 0-10 V, gain 0.001
        BitConverter.GetBytes(0.001).CopyTo(header, 56 + 8);
        int ch2 = 56 + 96;                                                   // input 2: 50 mV in engineering units "psi"
        BitConverter.GetBytes((ushort)8).CopyTo(header, ch2);
        header[ch2 + 5] = 2;
        BitConverter.GetBytes(1.0).CopyTo(header, ch2 + 8);
        BitConverter.GetBytes(0.5).CopyTo(header, ch2 + 16);
        BitConverter.GetBytes(2f).CopyTo(header, ch2 + 32);
        Encoding.ASCII.GetBytes("Pressure").CopyTo(header, ch2 + 52);
        Encoding.ASCII.GetBytes("psi").CopyTo(header, ch2 + 88);
        BitConverter.GetBytes(12345u).CopyTo(header, 824);
        BitConverter.GetBytes(1).CopyTo(header, 828);                       // records
        BitConverter.GetBytes(2).CopyTo(header, 832);                       // readings
        BitConverter.GetBytes(6).CopyTo(header, 836);                       // values
        header[843] = 32;                                                    // record length
        BitConverter.GetBytes(0.01).CopyTo(header, 928);                    // ambient gain
        // The CRC covers every header byte but the last two and is stored in them. Any later
        // change to the header, such as the flipped serial bit, breaks the check.
        BitConverter.GetBytes(CRCGenerator.Compute(header, header.Length - 2)).CopyTo(header, header.Length - 2);

        var record = new byte[32];
        record[0] = (byte)'X';
        record[1] = 32;
        // The six values are two readings of three values each. With the gains and offset set
        // above, input 1 gives 1500 × 0.001 = 1.5 and 1750 × 0.001 = 1.75. Input 2 gives 20 × 1.0
        // + 0.5 = 20.5 and 25.5. The ambient channel gives 2150 × 0.01 = 21.5 and 22.
        short[] raw = { 1500, 20, 2150, 1750, 25, 2200 };                  // per reading: input 1, input 2, ambient
        for (int i = 0; i < raw.Length; i++)
            BitConverter.GetBytes(raw[i]).CopyTo(record, 18 + 2 * i);
        // The record's CRC covers its first 30 bytes and fills the last two of the 32.
        BitConverter.GetBytes(CRCGenerator.Compute(record, 30)).CopyTo(record, 30);
        return header.Concat(record).ToArray();
    }

    [Fact]
    public void MtbFileWithDamagedHeaderIsRefused()
    {
        byte[] file = MtbFile();
        // Flipping the low bit of the serial number leaves the file's length and layout intact.
        // Only the CRC check can reject it, and LastError is then expected to be
        // UnrecognizedFileFormat.
        file[824] ^= 1;                                                      // serial number no longer matches the header CRC
        string path = Path.Combine(dir, "damaged.mtb");
        File.WriteAllBytes(path, file);

        Assert.False(Mtb.TryGetDataset(path, out Dataset dataset));
        Assert.Null(dataset);
        Assert.Equal(LORRIRIA.Properties.ExceptionsRes.UnrecognizedFileFormat, Mtb.LastError);
    }

    // An .mtb file read by Import files and stored: each reading holds a value per channel of the logger, so the inputs (their
    // raw values by their gain and offset) and the ambient channel (the ninth, after the eight inputs) are stored and their views show them
    [Fact]
    public void MtbReadingsAreStoredAndShownByTheirChannel()
    {
        string path = Path.Combine(dir, "stored.mtb");
        File.WriteAllBytes(path, MtbFile());

        long id = MTDB.ImportDataset(ImportResultsDialog.ReadDataset(path, new ImportResult(path, string.Empty)));

        var stored = DBTables.Dataset.Fetch(id);
        // Channels 0, 1 and 8 are input 1, input 2 and the ambient channel. Rounding to six places
        // lets the products of raw value and gain compare as exact text.
        Assert.Equal(new[] { "1.5 1.75", "20.5 25.5", "21.5 22" }, new[] { 0, 1, 8 }.Select(c => string.Join(" ", new DatasetViewState(stored, c).Values.Select(v => Math.Round(v.Value, 6)))));
        Assert.Equal(new DateTime(2024, 3, 1, 8, 1, 0), stored.Readings[1].TimeStamp); // a reading a minute from the header's start
        Assert.Equal(new[] { "12345", "psi" }, new[] { stored.Device.SerialNumber, stored.Device.Channels[1].EngineeringUnit.Label });
    }

    static string DeltaLoggerCsv(Device device, string sectionStart = "[Device]", string serial = "TL123")
    {
        var sb = new StringBuilder("Delta Logger export\r\n");
        // Each entry is written as "key","value" followed by CRLF.
        Action<string, string> kv = (k, v) => sb.Append('"').Append(k).Append("\",\"").Append(v).Append("\"\r\n");
        sb.Append(sectionStart).Append("\r\n");
        kv("DeviceType", ((int)Device.DeviceModel.TempLogger).ToString("X"));
        kv("Revision", "1.0");
        kv("Subtype", "0");
        kv("Memory", BitConverter.ToString(device.Configuration).Replace("-", ""));
        foreach (var k in new[] { "Status", "Address", "Wraps", "Triggers", "TriggerWindowCount" })
            kv(k, "0");
        kv("PowerStatus", "100");
        foreach (var k in new[] { "Clock", "StartDate", "LaunchDate", "CalibrationDate" })
            kv(k, "45352.25");
        kv("TimeZone", "UTC");
        kv("ReadingRate", "1m");
        kv("SerialNumber", serial);
        kv("UserID", "Room 4");
        foreach (var k in new[] { "AlarmEnabled", "AlarmActive", "WarnActive", "AlarmAllowClear", "AlarmLowEnabled", "AlarmHighEnabled", "WarnLowEnabled",
                                  "WarnHighEnabled", "TriggerEnabledLow", "TriggerEnabledHigh", "TriggerFillMemory", "EngineeringUnitsEnabled", "EngineeringUnitsPrompt" })
            kv(k, "False");
        foreach (var k in new[] { "LowAlarm", "HighAlarm", "LowWarn", "HighWarn", "AlarmDelay", "TriggerLow", "TriggerHigh", "TriggerStartLow",
                                  "TriggerStopLow", "TriggerStartHigh", "TriggerStopHigh", "EngineeringUnitsOffset" })
            kv(k, k == "HighAlarm" ? "25.5" : "0");
        kv("TriggerMode", "Off");
        kv("EngineeringUnitsPortable", "True");
        kv("EngineeringUnitsGain", "1");
        for (int i = 1; i <= device.Channels.Count; i++)
        {
            kv("CalibrationOffset[" + i + "]", "0");
            kv("CalibrationGain[" + i + "]", "1");
            kv("ChannelName[" + i + "]", "Probe " + i);
        }
        sb.Append("[/Device]\r\n[Dataset]\r\n");
        kv("DataMode", "Download");
        kv("Readings", "2");
        sb.Append("[/Dataset]\r\n[Display]\r\n");
        for (int i = 1; i <= device.Channels.Count; i++)
            kv("Enabled[" + i + "]", "True");
        sb.Append("[/Display]\r\n[Data]\r\nReading,Time,");
        sb.Append(string.Join(",", device.Channels.Select((c, i) => "Channel " + (i + 1) + " [Data],Channel " + (i + 1) + " Status,Annotation")));
        sb.Append(",Seconds,Comment\r\n");
        for (int r = 0; r < 2; r++)
            sb.Append(r + 1).Append(",45352.2").Append(5 + r).Append(',')
              .Append(string.Join(",", device.Channels.Select(c => (r == 0 ? "21.5,0,ok" : "22.25,128,ok")))).Append(",0,\r\n");
        sb.Append("[/Data]\r\n");
        return sb.ToString();
    }

    // Starts an import on this thread as on the UI thread, then runs what the import's worker hands the thread's dispatcher until
    // done (WPF's synchronization context is the dispatcher's, which Mono lacks: the worker's events come from the thread pool)
    static void OnUIThread(Action start, Func<bool> done) => TestRun.WithWorkers(() =>
    {
        start();
        // This polls for at most 400 rounds of at least 50 ms, about 20 s. If the import has not
        // finished by then, the loop returns anyway and the assertions that follow fail.
        for (int i = 0; i < 400 && !done(); i++)
        {
            var frame = new DispatcherFrame();
            // The frame ends only when the dispatcher reaches SystemIdle, so everything the worker
            // queued at a higher priority runs first.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new Action(() => frame.Continue = false)); // after what the worker hands it (SystemIdle)
            Dispatcher.PushFrame(frame);
            Thread.Sleep(50);
        }
    });

    // Import files (MainWindow's Import with the files chosen): the datasets of a Delta Logger CSV (its readings, their rate and
    // status) and a PocketPC XML are stored in the folder imported into and listed there; a malformed file is refused with its message.
    // The program's language is German (a comma for the decimal point), the files' numbers have a dot as always.
    [Fact]
    public void ImportFilesStoresTheDatasetsInTheirFolder_AndRefusesAMalformedFile()
    {
        var device = Device.CreateVirtualDevice(Device.DeviceModel.TempLogger);
        string csv = Path.Combine(dir, "export.csv"), xml = Path.Combine(dir, "pocket.xml"), bad = Path.Combine(dir, "bad.csv");
        File.WriteAllText(csv, DeltaLoggerCsv(device, serial: "TL-IMPORT"));
        // A section start without its closing bracket makes this copy malformed. It is expected to
        // be refused with MissingSectionStartSeparator.
        File.WriteAllText(bad, DeltaLoggerCsv(device, "[Device"));
        device.SerialNumber = "PPC-IMPORT";
        PocketPCXML.SerializeToXML(device.ModelInfo, device.Configuration,
            new ReadingBlock { FirstReadingUtc = new DateTime(2024, 3, 1, 8, 0, 0, DateTimeKind.Utc), RateSeconds = 60, Values = { new[] { 21.5 } } }.ToBytes(), xml);
        string folder = "Imported " + Guid.NewGuid().ToString("N");

        ImportResultsDialog dialog = null;
        var language = Thread.CurrentThread.CurrentUICulture;
        Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("de-DE");
        try
        {
            OnUIThread(() => ImportResultsDialog.Import(null, new[] { csv, xml, bad }, null, folder, null, (s, e) => dialog = (ImportResultsDialog)s), () => dialog != null);
        }
        finally
        {
            // The culture is restored in finally so that later tests on this thread are not run in
            // German.
            Thread.CurrentThread.CurrentUICulture = language;
        }

        // The statuses follow the order the files were passed in: csv, xml, then the malformed
        // csv.
        Assert.Equal(new[] { LORRIRIA.Properties.Resources.Succeeded, LORRIRIA.Properties.Resources.Succeeded, LORRIRIA.Properties.ExcelRes.MissingSectionStartSeparator },
            dialog.lstResults.ItemsSource.Cast<ImportResult>().Select(r => r.Status));
        Assert.Equal(new[] { "TL-IMPORT", "PPC-IMPORT" }, new DSDirectoryViewModel(MTDB.GetDatasetFolder(folder), null).Datasets.Select(d => d.Dataset.Serial));
        var stored = DBTables.Dataset.Fetch(MTDB.DSSearchWhere(a => a.Serial == "TL-IMPORT").Single().DatasetID);
        Assert.Equal(60, stored.ReadingRate.Seconds);
        Assert.Equal(new object[] { 21.5, Device.ReadingStatus.OK, 22.25, Device.ReadingStatus.ReadingError },
            stored.Readings.SelectMany(r => new object[] { r.ChannelValues[0].Value, r.ChannelValues[0].Status }));
    }

    // A CSV dropped from Explorer on a subfolder of the database browser (the tree raises ExplorerDragImport with the folder's id):
    // the main window imports it into that folder, also after a restore made another folder's subfolder that was never opened
    [Fact]
    public void CsvDroppedOnASubfolderIsImportedIntoIt()
    {
        string path = Path.Combine(dir, "dropped.csv");
        File.WriteAllText(path, DeltaLoggerCsv(Device.CreateVirtualDevice(Device.DeviceModel.TempLogger), serial: "TL-DROP"));
        string drops = "Drops " + Guid.NewGuid().ToString("N");
        MTDB.ImportDataset(MakeDataset(1), MTDB.GetDatasetFolder(drops + @"\Site 3\Room 1"));
        MTDB.MoveDSFolderToRecycle(MTDB.GetDatasetFolder(drops + @"\Site 3"));
        MTDB.PopulateFolder(MTDB.RecycleDSDirectory); // the bin opened, its Restore deleted items: "Site 3" made again, not opened
        MTDB.RestoreDeletedDatasets();
        var folder = MTDB.GetDatasetFolder(drops + @"\Site 4");
        _ = new DSDirectoryViewModel(MTDB.GetDatasetFolder(drops), null).Datasets;     // its folder opened in the browser
        var window = new MainWindow();
        window.taskbarInfo.ProgressState = TaskbarItemProgressState.Paused; // the import's end sets None

        // The private handler is reached by reflection under its exact name, so renaming it breaks
        // this test at run time.
        OnUIThread(() => typeof(MainWindow).GetMethod("DatasetViewTree_ExplorerDragImport", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(window, new object[] { null, new ExplorerDragImportEventArgs(DirectoryTreeView.ExplorerDragImportEvent, new[] { path }, new string[0], folder.DirectoryID) }),
            () => window.taskbarInfo.ProgressState == TaskbarItemProgressState.None);

        Assert.Equal(folder.DirectoryID, MTDB.DSSearchWhere(a => a.Serial == "TL-DROP").Single().DirectoryID);
        TestRun.Close(window);
    }

    // Batch export (MainWindow's BatchExport_Click): a saved report of two loggers, the second reading 30 s after the first,
    // written by index range as one chunk of a large file; the chunk reopens as a LogFile
    [WindowsFact]
    public void BatchCsvOfTwoLoggersPutsEachValueUnderItsOwnTime()
    {
        var report = MakeReport(MakeDataset(2));
        // The second logger's readings fall on second 30, between the first logger's readings.
        report.Children.Add(new DatasetViewState(MakeDataset(2, 30), 0));
        string path = Path.Combine(dir, "two.mtff");
        new MTFFReport(report).Save(path);

        var log = new LogFile(path, false);
        Assert.Equal(4, log.DataCount);
        var options = VelleNix.Services.ExcelExportOptions.CreateDefaultOptions(log);
        options.RemoveDetail(options.Details.Single());
        options.IsRange = true;
        options.RangeType = RangeType.Index;
        // Over both loggers the four readings sorted by time are 08:00:00, 08:00:30, 08:01:00 and
        // 08:01:30. Indices 1 to 2 select 08:00:30 (second logger, 20.5) and 08:01:00 (first
        // logger, 21.5). Each row leaves the other logger's column empty.
        options.MinIndex = 1;
        options.MaxIndex = 2;
        string chunk = Path.Combine(dir, "two_1." + options.Properties.CurrentExportFormat);
        options.ExportToFile(chunk);

        Assert.Equal(new[] { "2024-03-01T08:00:30,,20.5", "2024-03-01T08:01:00,21.5," }, File.ReadAllLines(chunk));
        Assert.Equal(2, new LogFile(ServiceBase.GetInstance().Convert(chunk), false).DataCount);
    }

    [Fact]
    public void OpenXmlExportSplitsRowsOverWorksheets()
    {
        string path = Path.Combine(dir, "split.xlsx");
        // Five readings at two rows per worksheet give three sheets holding 2, 2 and 1 rows.
        new OpenXmlExporter(MakeReport(MakeDataset(5))) { MaxRowsPerWorksheet = 2 }.Save(path);

        using (var package = new ExcelPackage(new FileInfo(path)))
        {
            Assert.Equal(3, package.Workbook.Worksheets.Count);
            // The last reading, 24.5, sits alone on the third sheet in row 8, the first data row,
            // so row 9 is empty.
            Assert.Equal(24.5, Convert.ToDouble(package.Workbook.Worksheets[3].Cells[8, 3].Value));
            Assert.Null(package.Workbook.Worksheets[3].Cells[9, 3].Value);
        }
    }

    [Fact]
    public void ImportFilesReadsEachFormatItsFilterOffers_AndRefusesOthers()
    {
        var device = Device.CreateVirtualDevice(Device.DeviceModel.TempLogger);
        var samples = new Dictionary<string, Action<string>>
        {
            { ".csv", p => File.WriteAllText(p, DeltaLoggerCsv(device)) },
            { ".xml", p => PocketPCXML.SerializeToXML(device.ModelInfo, device.Configuration,
                new ReadingBlock { FirstReadingUtc = new DateTime(2024, 3, 1, 8, 0, 0, DateTimeKind.Utc), RateSeconds = 60, Values = { new[] { 21.5 } } }.ToBytes(), p) },
            { ".mtb", p => File.WriteAllBytes(p, MtbFile()) },
        };
        string filter = MainWindow.ImportFilesFilter;
        // A file dialog filter alternates description and pattern list. The odd-indexed parts are
        // the patterns, which may be joined by ';'.
        var patterns = filter.Split('|').Where((part, i) => i % 2 == 1).SelectMany(part => part.Split(';')).Distinct().ToList();

        Assert.Contains("*.csv", patterns);
        Assert.Contains("*.xml", patterns);
        Assert.Equal(LORRIRIA.PrivateLabel.PrivateLabel.LabelingInformation.CanImportMtb, patterns.Contains("*.mtb"));
        foreach (string pattern in patterns)
        {
            string path = Path.Combine(dir, "import" + pattern.Substring(1).ToUpper());   // Windows lists names in either case
            // Every pattern the filter offers needs a sample here. Otherwise the dictionary lookup
            // throws and the test fails.
            samples[pattern.Substring(1)](path);
            Assert.NotNull(ImportResultsDialog.ReadDataset(path, new ImportResult(path, string.Empty)));
        }

        string report = Path.Combine(dir, "report.ltf");
        File.WriteAllText(report, "legacy report");
        var refused = new ImportResult(report, string.Empty);
        Assert.Null(ImportResultsDialog.ReadDataset(report, refused));
        Assert.Equal(LORRIRIA.Properties.ExceptionsRes.UnrecognizedFileFormat, refused.Status);
    }

    [Fact]
    public void LegacyReportWithoutSectionsIsRefused()
    {
        string empty = Path.Combine(dir, "RUN1.SDF");                       // the parser refuses a file without sections
        File.WriteAllBytes(empty, new byte[0]);
        Assert.Equal(LORRIRIA.Properties.Resources.FileIsMissingData, Assert.Throws<FileFormatException>(() => LegacyFileParser.OpenSdf(empty)).Message);
    }

    [Fact]
    public void DatasetExportedAsDvfIsStoredByImportDatasets()
    {
        var dataset = MakeDataset(3);
        dataset.Device.SerialNumber = "DVF-IMPORT";
        byte[] stored = SerializerHelper.SerializeToDB(dataset);     // the bytes the database keeps, which Export old datasets writes as they are
        File.WriteAllBytes(Path.Combine(dir, dataset.Device.ID + "__" + DateTime.Now.ToFileTime() + ".dvf"), stored);

        // Every .dvf in the folder is imported. The folder is unique to this test, so only the
        // file written above is there.
        MainWindow.ImportDatasets(dir);                              // Import datasets, with the folder chosen

        var imported = DBTables.Dataset.Fetch(MTDB.DSSearchWhere(a => a.Serial == "DVF-IMPORT").Single().DatasetID);
        Assert.Equal(dataset.Readings.Select(r => r.ChannelValues[0].Value), imported.Readings.Select(r => r.ChannelValues[0].Value));
    }

    [Fact]
    public void ExportWritesAMarkerRowBeforeTheFirstReadingAtOrAfterTheMarker()
    {
        string path = Path.Combine(dir, "markers.xlsx");
        var report = MakeReport(MakeDataset(3));
        var markers = new TimeMarkerCollection();
        // Both markers fall at 08:00:30. The first reading at or after that time is the 08:01 one,
        // so the visible marker's row is 9, between 20.5 in row 8 and 21.5 in row 10.
        markers.Markers.Add(new TimeMarker { Label = "Door opened", Time = new DateTime(2024, 3, 1, 8, 0, 30) });
        markers.Markers.Add(new TimeMarker { Label = "Hidden", Time = new DateTime(2024, 3, 1, 8, 0, 30) });
        // The hidden marker must not be written at all; otherwise it would take a row and shift
        // the readings down.
        markers.Markers[1].IsVisible = false;
        report.TimeMarkerCollections.Add(markers);

        new OpenXmlExporter(report).Save(path);

        using (var package = new ExcelPackage(new FileInfo(path)))
        {
            var sheet = package.Workbook.Worksheets[1];
            Assert.Equal("Cold room", sheet.Cells[1, 1].Value);
            Assert.Equal("Door opened", sheet.Cells[9, 1].Value);
            Assert.True(sheet.Cells[9, 1].Merge);
            Assert.Null(sheet.Cells[9, 3].Value);
            Assert.Equal(new[] { 20.5, 21.5, 22.5 }, new[] { 8, 10, 11 }.Select(r => Convert.ToDouble(sheet.Cells[r, 3].Value)));
            // Column 1 of row 10 holds the reading's number, 2, and is not affected by the marker
            // row above it.
            Assert.Equal(2.0, Convert.ToDouble(sheet.Cells[10, 1].Value));
        }
    }
}
