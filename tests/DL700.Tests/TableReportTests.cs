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
