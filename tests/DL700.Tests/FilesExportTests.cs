using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using LORRIRIA;
using LORRIRIA.Exporters;
using LORRIRIA.FileFormat;
using LORRIRIA.Reports;
using LORRIRIA.Reports.DSViewStates;
using OfficeOpenXml;
using VelleNix;
using Xunit;

public class FilesExportTests : IDisposable
{
    readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "a4-" + Guid.NewGuid().ToString("N"))).FullName;

    public void Dispose() => Directory.Delete(dir, true);

    static Dataset MakeDataset(int count)
    {
        var device = Device.CreateVirtualDevice(Device.DeviceModel.TempLogger);
        var readings = Enumerable.Range(0, count).Select(i => new Device.ReadingValue(
            device.Channels.Select(c => new Device.ReadingData(20.5 + i, Device.ReadingStatus.OK)).ToList<Device.ReadingData>(),
            new DateTime(2024, 3, 1, 8, i, 0))).ToList();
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
        BitConverter.GetBytes(MTFFHeader.FILE_VERSION_MAJOR + 1).CopyTo(header, 4);
        var file = new List<byte>(Encoding.ASCII.GetBytes("BCHHFSW11"));
        file.AddRange(BitConverter.GetBytes(0));
        file.AddRange(BitConverter.GetBytes(header.Length));
        file.AddRange(header);
        file.AddRange(BitConverter.GetBytes(0));
        string path = Path.Combine(dir, "newer.mtff");
        File.WriteAllBytes(path, file.ToArray());

        var ex = Assert.Throws<FileVersionException>(() => VelleNixFileFormat.Load(path));
        Assert.Equal(MTFFHeader.FILE_VERSION_MAJOR + 1, ex.Header.FileVersionMajor);

        File.WriteAllBytes(path, new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 0, 0, 0, 0 });
        Assert.Throws<System.IO.FileFormatException>(() => VelleNixFileFormat.Load(path));
    }

    static string DeltaLoggerCsv(Device device, string sectionStart = "[Device]")
    {
        var sb = new StringBuilder("Delta Logger export\r\n");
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
        kv("SerialNumber", "TL123");
        kv("UserID", "Room 4");
        foreach (var k in new[] { "AlarmEnabled", "AlarmActive", "WarnActive", "AlarmAllowClear", "AlarmLowEnabled", "AlarmHighEnabled", "WarnLowEnabled",
                                  "WarnHighEnabled", "TriggerEnabledLow", "TriggerEnabledHigh", "TriggerFillMemory", "EngineeringUnitsEnabled", "EngineeringUnitsPrompt" })
            kv(k, "False");
        foreach (var k in new[] { "LowAlarm", "HighAlarm", "LowWarn", "HighWarn", "AlarmDelay", "TriggerLow", "TriggerHigh", "TriggerStartLow",
                                  "TriggerStopLow", "TriggerStartHigh", "TriggerStopHigh", "EngineeringUnitsOffset" })
            kv(k, "0");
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

    [Fact]
    public void DeltaLoggerCsvImportsIntoDatasetWithReadings()
    {
        var device = Device.CreateVirtualDevice(Device.DeviceModel.TempLogger);
        string path = Path.Combine(dir, "export.csv");
        File.WriteAllText(path, DeltaLoggerCsv(device));

        var csv = CSV.Read(path);

        Assert.Equal(string.Empty, CSV.LastError);
        Assert.Equal(60, csv.Device.ReadingRate.Seconds);
        Assert.Equal("TL123", csv.Device.SerialNumber);
        Assert.Equal(2, csv.Dataset.Readings.Count);
        Assert.Equal(21.5, csv.Dataset.Readings[0].ChannelValues[0].Value);
        Assert.Equal(Device.ReadingStatus.ReadingError, csv.Dataset.Readings[1].ChannelValues[0].Status);
    }

    [Fact]
    public void CsvSectionWithoutClosingBracketIsRefused()
    {
        string path = Path.Combine(dir, "bad.csv");
        File.WriteAllText(path, DeltaLoggerCsv(Device.CreateVirtualDevice(Device.DeviceModel.TempLogger), "[Device"));

        Assert.Null(CSV.Read(path));
        Assert.Equal(LORRIRIA.Properties.ExcelRes.MissingSectionStartSeparator, CSV.LastError);
    }

    [Fact]
    public void OpenXmlExportWritesReadingsIntoCells()
    {
        string path = Path.Combine(dir, "export.xlsx");
        new OpenXmlExporter(MakeReport(MakeDataset(3))).Save(path);

        using (var package = new ExcelPackage(new FileInfo(path)))
        {
            var sheet = package.Workbook.Worksheets[1];
            Assert.Equal("Cold room", sheet.Cells[1, 1].Value);
            Assert.Equal(new[] { 20.5, 21.5, 22.5 }, Enumerable.Range(8, 3).Select(r => Convert.ToDouble(sheet.Cells[r, 3].Value)));
            Assert.Equal(3.0, Convert.ToDouble(sheet.Cells[10, 1].Value));
        }
    }

    [Fact]
    public void OpenXmlExportSplitsRowsOverWorksheets()
    {
        string path = Path.Combine(dir, "split.xlsx");
        new OpenXmlExporter(MakeReport(MakeDataset(5))) { MaxRowsPerWorksheet = 2 }.Save(path);

        using (var package = new ExcelPackage(new FileInfo(path)))
        {
            Assert.Equal(3, package.Workbook.Worksheets.Count);
            Assert.Equal(24.5, Convert.ToDouble(package.Workbook.Worksheets[3].Cells[8, 3].Value));
            Assert.Null(package.Workbook.Worksheets[3].Cells[9, 3].Value);
        }
    }
}
