using System;
using System.Linq;
using LORRIRIA.Reports;
using LORRIRIA.Reports.Graph;
using LORRIRIA.Reports.Grid;
using VelleNix;
using Xunit;

public class TableReportTests
{
    static readonly DateTime T0 = new DateTime(2024, 5, 1, 8, 0, 0);

    // A table linked to a report of two loggers (as MainWindow's new table from the current report):
    // the second logger starts one minute later and is added first.
    static MTGrid TableOfTwoLoggers(params TimeMarker[] markers)
    {
        var report = new PhantomReport("Two rooms");
        report.AddDataset(ReportsTests.Make(T0.AddMinutes(1), new double[] { 21, 22, 23 }));
        report.AddDataset(ReportsTests.Make(T0, new double[] { 10, 11, 12 }));
        var collection = new TimeMarkerCollection();
        foreach (var marker in markers) collection.Markers.Add(marker);
        report.TimeMarkerCollections.Add(collection);
        return new MTGrid(report);
    }

    [Fact]
    public void TableHasOneRowPerDistinctTimeInOrderWithAnEmptyCellWhereAChannelHasNoReading()
    {
        var rows = TableOfTwoLoggers().List.Cast<MTDataGridRow>().ToList();

        Assert.Equal(new[] { T0, T0.AddMinutes(1), T0.AddMinutes(2), T0.AddMinutes(3) }, rows.Select(r => r.Time));
        Assert.Equal(new[] { 1, 2, 3, 4 }, rows.Select(r => r.RowNumber));
        Assert.Equal(new double?[] { null, 21, 22, 23 }, rows.Select(r => r.Values[0]?.Value));
        Assert.Equal(new double?[] { 10, 11, 12, null }, rows.Select(r => r.Values[1]?.Value));
    }

    [Fact]
    public void MarkerRowStandsBeforeTheFirstReadingAtOrAfterItsTime()
    {
        var table = TableOfTwoLoggers(new TimeMarker { Label = "Door opened", Time = T0.AddSeconds(90) });

        Assert.Equal(5, table.List.Count);
        var marker = Assert.IsType<MTGridMarkerRow>(table.List[2]);
        Assert.Equal("Door opened", marker.Label);
        Assert.Equal(T0.AddMinutes(2), table.List[3].Time);
    }

    // a table filled again (here after a unit change): two markers before the same reading both stand before it, and a marker after
    // the last reading ends the table; for loggers of different times and for one logger
    [Fact]
    public void EveryMarkerStandsBeforeItsReadingAndMarkersAfterTheLastReadingEndTheTable()
    {
        TimeMarker[] Markers(int seconds) => new[] { new TimeMarker { Label = "a", Time = T0.AddSeconds(seconds) },
            new TimeMarker { Label = "b", Time = T0.AddSeconds(seconds + 10) }, new TimeMarker { Label = "c", Time = T0.AddMinutes(5) } };
        string RowsAfterAUnitChange(MTGrid table)
        {
            table.Children[0].Unit = VelleNix.Units.TemperatureF.Instance;
            return string.Join(" ", table.List.Select(r => r is MTGridMarkerRow m ? m.Label : r.Time.ToString("HH:mm")));
        }

        Assert.Equal("08:00 08:01 a b 08:02 08:03 c", RowsAfterAUnitChange(TableOfTwoLoggers(Markers(80))));
        var report = new PhantomReport("Room");
        report.AddDataset(ReportsTests.Make(T0, new double[] { 10, 11, 12 }));
        var collection = new TimeMarkerCollection();
        foreach (var marker in Markers(20)) collection.Markers.Add(marker);
        report.TimeMarkerCollections.Add(collection);
        Assert.Equal("08:00 a b 08:01 08:02 c", RowsAfterAUnitChange(new MTGrid(report)));
    }

    // a table with cooling flags reopens with who changed it last and when
    [Fact]
    public void TableReopensWithItsLastChange()
    {
        var table = TableOfTwoLoggers();
        table.CoolingFlags = new LORRIRIA.CoolingFlagCollection(VelleNix.Units.TemperatureC.Instance);
        var modified = table.ModifiedDate;
        System.Threading.Thread.Sleep(20);

        Assert.Equal(modified, ReportsTests.SavedAndReopened(table)[0].ModifiedDate);
    }

    [Fact]
    public void ReadingsOfALoggerThatHadNoneYetAppearInItsTable()
    {
        var dataset = ReportsTests.Make(T0, new double[0]); // a realtime logger before its first reading
        var table = new MTGrid(dataset);

        dataset.AddReading(new Device.ReadingValue(new[] { new Device.ReadingData(10, Device.ReadingStatus.OK) }.ToList<Device.ReadingData>(), T0));
        dataset.AddReading(new Device.ReadingValue(new[] { new Device.ReadingData(11, Device.ReadingStatus.OK) }.ToList<Device.ReadingData>(), T0.AddMinutes(1)));

        Assert.Equal(new double?[] { 10, 11 }, table.List.OfType<MTDataGridRow>().Select(r => r.Values[0]?.Value));
    }

    [Fact]
    public void ReadingArrivingLiveBetweenAnotherLoggersRowsShowsOnlyItsOwnAlarm()
    {
        var report = new PhantomReport("Two rooms");
        var alarmed = ReportsTests.Make(T0, new double[] { 10, 11, 12, 30 }); // its fourth reading over its high alarm
        alarmed.Readings[3].ChannelValues[0].MetAlarmThresholds = new[] { new Device.ReadingAlarmThreshold(Device.ReadingAlarmThresholdType.HighLimit, 25, null) };
        var live = ReportsTests.Make(T0.AddSeconds(30), new double[] { 20, 21, 22 });
        report.AddDataset(alarmed);
        report.AddDataset(live);
        var table = new MTGrid(report);

        live.AddReading(new Device.ReadingValue(new[] { new Device.ReadingData(23, Device.ReadingStatus.OK) }.ToList<Device.ReadingData>(), T0.AddSeconds(210))); // its fourth

        var rows = table.List.OfType<MTDataGridRow>().ToList();
        Assert.Equal(LORRIRIA.Reports.Alarms.AlarmTypes.High, rows.Single(r => r.Time == T0.AddMinutes(3)).AlarmAggregator.Alarms);
        Assert.Equal(LORRIRIA.Reports.Alarms.AlarmTypes.None, rows.Single(r => r.Time == T0.AddSeconds(210)).AlarmAggregator.Alarms);
    }

    // the ribbon's Timeslice (GraphCommands.Timeslice, bound in MainWindow.xaml) on a report opened in the main window: its Executed handler
    static void Timeslice(MTReport report)
    {
        var window = new LORRIRIA.MainWindow();
        window.CheckDisplayReport(report); // opened in a report window, the current report
        TestRun.Call(window, "Timeslice_Executed", window, null);
        ReportsTests.CloseWithoutSaving(window);
    }

    [Fact]
    public void TimesliceShowsOnlyTheRowsInItsRangeAndEnablesCopySelected()
    {
        var table = TableOfTwoLoggers(new TimeMarker { Label = "Door opened", Time = T0.AddSeconds(90) });
        var range = table.Children.DateRangeVM;

        Timeslice(new MTGraph(table)); // on the graph of the same readings
        Assert.Equal(5, table.List.Count(r => r.Visibility == System.Windows.Visibility.Visible));
        range.StartTicks = T0.AddSeconds(30).ToUniversalTime().Ticks; // the range's ends dragged on the graph
        range.EndTicks = T0.AddMinutes(2).ToUniversalTime().Ticks;

        Assert.True(table.Children.TimeVisibility); // Copy selected to Excel's condition
        Assert.Equal(new[] { T0.AddMinutes(1), T0.AddSeconds(90), T0.AddMinutes(2) },
            table.List.Where(r => r.Visibility == System.Windows.Visibility.Visible).Select(r => r.Time));
    }
}
