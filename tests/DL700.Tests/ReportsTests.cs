using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using LORRIRIA.FileFormat;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports;
using LORRIRIA.Reports.Graph;
using LORRIRIA.Reports.Grid;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Reports.Statistics;
using LORRIRIA.Reports.Statistics.StatTypes;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.Charts;
using VelleNix;
using VelleNix.Units;
using Xunit;

public class ReportsTests
{
    static readonly DateTime T0 = new DateTime(2024, 5, 1, 8, 0, 0);

    static Dataset Make(params double[][] values) => Make(T0, values);

    // One reading a minute from start; values[c][i] is channel c's i-th reading (temperature, humidity, voltage channels in that order).
    internal static Dataset Make(DateTime start, params double[][] values)
    {
        var device = DeviceFactory.Create(new ModelInformation(Device.DeviceModel.TempLogger, 0, new Version(1, 0)), DeviceConfiguration.CreateDefault(values.Length), null);
        var readings = Enumerable.Range(0, values[0].Length).Select(i => new Device.ReadingValue(
            values.Select(c => new Device.ReadingData(c[i], Device.ReadingStatus.OK)).ToList<Device.ReadingData>(), start.AddMinutes(i))).ToList();
        return new Dataset(device, new Device.ReadingRateInfo(60), readings, false);
    }

    static readonly double[] Temps = { 10, 20, 30, 40 };

    [Fact]
    public void ReportFromDatasetHasOneViewPerEnabledChannelInItsUnitAndSpansTheReadings()
    {
        var dataset = Make(Temps, new double[] { 50, 55, 60, 65 }, new double[] { 1, 2, 3, 4 });
        dataset.Device.Channels[2].Enabled = false;
        var report = new PhantomReport("Cold room");

        report.AddDataset(dataset);
        report.AddDataset(dataset);

        Assert.Equal(new Unit[] { TemperatureC.Instance, HumidityRH.Instance }, report.Children.Select(v => v.Unit));
        Assert.Equal(T0, report.StartTime);
        Assert.Equal(T0.AddMinutes(3), report.EndTime);
        Assert.Equal(8, report.Datapoints);
    }

    // A report of a logger stored in the database (opened from the browser, Dataset.Fetch), saved to the database and opened
    // again: the channel the user named keeps its name, the other one is titled by what it measures
    [Fact]
    public void ReportSavedToTheDatabaseKeepsItsChannelNames()
    {
        var dataset = Make(Temps, new double[] { 50, 55, 60, 65 });
        dataset.Device.SerialNumber = "NAMES-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        dataset.Device.Channels[0].Name = "Probe 1";
        var report = new PhantomReport("Cold room");
        report.AddDataset(LORRIRIA.DBTables.Dataset.Fetch(LORRIRIA.MTDB.ImportDataset(dataset)));

        report.Save(SaveDestination.Database);

        Assert.Equal(new[] { "Probe 1", "Humidity" }, LORRIRIA.MTDB.GetReport(report.DatabaseKey).Children.Select(v => v.Title));
    }

    // the main window made by its constructor, as App's start shows it: the datasets read from the database, the window
    // Application's MainWindow (where the program reaches it)
    internal static LORRIRIA.MainWindow ShownMainWindow()
    {
        VelleNix.Dataset.FetchFromDatabase = LORRIRIA.DBTables.Dataset.Fetch;
        var window = new LORRIRIA.MainWindow();
        new LORRIRIA.App { MainWindow = window };
        return window;
    }

    // closes the main window as the user does, its reports not saved (Do not save for each, in the dialog that asks)
    internal static void CloseWithoutSaving(LORRIRIA.MainWindow window) => TestRun.WithUser(dialog =>
    {
        foreach (LORRIRIA.SaveItem item in ((LORRIRIA.MultisaveDialog)dialog).lstItems.ItemsSource)
            item.Decision = LORRIRIA.SaveDecision.NoSave;
        TestRun.Call(dialog, "btnOK_Click", dialog, null);
    }, () => TestRun.Close(window));

    // The database browser's Open on two stored datasets of a logger (the browser opens what it lists through the main window's
    // CreateAndDisplayReportFromDatasets): one graph of both opens in a report window of the main window, its current report
    [Fact]
    public void DatasetsOpenedFromTheBrowserShowInOneGraphWindowOfTheMainWindow()
    {
        var window = ShownMainWindow();
        try
        {
            string serial = "OPEN-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            foreach (var temps in new[] { Temps, new double[] { 5, 6 } })
            {
                var dataset = Make(temps);
                dataset.Device.SerialNumber = serial;
                LORRIRIA.MTDB.ImportDataset(dataset);
            }
            var browser = new LORRIRIA.DirectoryClasses.DirectoriesViewModel(true, false);
            var root = (LORRIRIA.DirectoryClasses.DSDirectoryViewModel)browser.Directories[0];
            browser.SelectedDirectory = root; // the browser's root folder selected
            foreach (var stored in root.Datasets.Where(d => d.Dataset.Serial == serial))
                root.SelectedSets.Add(stored);

            root.OpenDatasetsCommand.Command.Execute(null);

            var opened = window.dockSite.Documents.OfType<LORRIRIA.Reports.Grid.ReportWindow>().Single();
            Assert.IsType<MTGraph>(opened.ReportItem);
            Assert.Same(opened.ReportItem, window.CurrentReport);
            Assert.Equal(new[] { "10 20 30 40", "5 6" }, opened.ReportItem.Children.Select(v => string.Join(" ", v.Values.Select(a => a.Value))).OrderBy(a => a));
        }
        finally
        {
            CloseWithoutSaving(window);
        }
    }

    [Fact]
    public void ViewConvertsItsReadingsWhenItsUnitChanges()
    {
        var view = new DatasetViewState(Make(Temps), 0);
        Assert.Equal(40, view.Range.Maximum);

        view.Unit = TemperatureK.Instance;

        Assert.Equal(283.15, view.Values[0].Value, 6);
        Assert.Equal(313.15, view.Range.Maximum, 6);
        view.Unit = HumidityRH.Instance; // not a temperature: refused
        Assert.Same(TemperatureK.Instance, view.Unit);
    }

    [Fact]
    public void GraphOfADatasetHasOneAxisPerUnitAndOneLinePerChannel()
    {
        var graph = new MTGraph(Make(Temps, new double[] { 50, 55, 60, 65 }));

        Assert.Equal(2, graph.Providers.Count());
        Assert.Equal(new Unit[] { TemperatureC.Instance, HumidityRH.Instance }, graph.Axes.Select(a => a.DisplayUnit));
        // each axis labels its ticks in its own channel's values, whichever line is selected
        Assert.All(graph.Axes, a => Assert.Equal(string.Format("{0:0.0}", a.Providers.Single().Denormalise(0.5)),
            a.Axis.LabelProvider.CustomFormatter(new LabelTickInfo<double> { Tick = 0.5 })));
    }

    [Fact]
    public void ValueLinesShowTheMinimumMaximumAverageAndMeanKineticTemperatureOfTheirChannel()
    {
        var graph = new MTGraph(Make(Temps));
        var lines = new ValueLine[] { new MinimumValueLine(), new MaximumValueLine(), new AverageValueLine(), new MeanKineticTemperatureValueLine() };
        foreach (ValueLine line in lines)
        {
            graph.ValueLines.Add(line);
            if (line is SingleChannelCalculatedValueLine single) single.Channel = graph.Providers.First();
            else ((MultiChannelCalculatedValueLine)line).Channels.Add(graph.Providers.First());
        }

        // MKT = (dH/R) / -ln(mean(exp(-dH/(R T)))), with dH = 83144.72 J/mol and T in kelvin
        double mkt = 10000 / -Math.Log(Temps.Average(t => Math.Exp(-10000 / (t + 273.15)))) - 273.15;
        Assert.Equal(new[] { "10.00 °C", "40.00 °C", "25.00 °C", mkt.ToString("0.00") + " °C" }, lines.Select(l => l.FullLabel.Split(':').Last().Trim()));
    }

    [Fact]
    public void FixedValueLineTakesItsChannelsUnitAndIsSetThroughTheLineManagementViewModel()
    {
        var graph = new MTGraph(Make(Temps));
        var line = new FixedValueLine();
        graph.ValueLines.Add(line);

        // the ribbon's Manage value lines: the view model lists every value line type and wraps the report's lines
        var vm = Assert.IsType<FixedValueLineVM>(new ValueLinePropertiesVM(graph).SelectedItem);
        Assert.Same(TemperatureC.Instance, vm.Unit);

        vm.Value = 25;
        vm.Unit = TemperatureF.Instance;

        Assert.Equal(77, line.Value, 6);
        Assert.Equal(25, line.BaseValue, 6);
        Assert.True(line.IsVisible);
    }

    [Fact]
    public void NewMeanKineticTemperatureLineTakesTheReportsTemperatureChannelInTheLineManagementViewModelAndCanBeSaved()
    {
        var graph = new MTGraph(Make(Temps, new double[] { 50, 55, 60, 65 }));
        var line = new MeanKineticTemperatureValueLine();
        graph.ValueLines.Add(line);

        var vm = Assert.IsType<MKTChannelSelectValueLineVM>(new ValueLinePropertiesVM(graph).SelectedItem);

        Assert.Same(graph.Providers.Single(p => p.View.Unit == TemperatureC.Instance), line.Channel);
        Assert.Same(line.Channel, vm.SelectedChannel.Item);
        foreach (MTGraph reopened in SavedAndReopened(graph))
        {
            var kept = reopened.ValueLines.OfType<MeanKineticTemperatureValueLine>().Single();
            Assert.Same(TemperatureC.Instance, kept.Channel.View.Unit);
            Assert.Equal(line.FullLabel, kept.FullLabel);
        }
    }

    [Fact]
    public void ScaleDialogRefusesAStartAfterItsEndAndAppliesAValidRange()
    {
        var graph = new MTGraph(Make(Temps));
        var scale = new GraphScaleManagementVM(graph);
        var shown = graph.Axes.First().Plotter.Visible;

        scale.HorizontalScale.Start = T0.AddMinutes(3);
        scale.HorizontalScale.End = T0.AddMinutes(1);
        scale.SaveCommand.Execute(null);
        Assert.Equal(shown, graph.Axes.First().Plotter.Visible);

        scale.HorizontalScale.Start = T0.AddMinutes(1);
        scale.HorizontalScale.End = T0.AddMinutes(3);
        scale.SaveCommand.Execute(null);
        Assert.Equal(T0.AddMinutes(1).ToUniversalTime().Ticks, graph.Axes.First().Plotter.Visible.XMin);

        graph.Chart.Visible = new DataRect(T0.ToUniversalTime().Ticks, 0, DateTime.MaxValue.Ticks, 1); // zoomed out to the end of time
        Assert.Equal(DateTime.MaxValue.ToLocalTime(), new GraphScaleManagementVM(graph).HorizontalScale.End);
    }

    // The time axis labels and the cursor read a reading's own time in the Options time format (and its date), to the tenth of a
    // second for a logger read every half second (to the hundredth for one read every 0.05 s): when the graph opens, after Options
    // (the main window calls ForceUpdateTimeLabels) and after a resize
    [Fact]
    public void TimeLabelsAndCursorShowTheReadingsTimeInTheOptionsTimeFormat()
    {
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("en-US");
        try
        {
            var at = new DateTime(2024, 5, 1, 14, 5, 30, 500);
            var readings = Make(at, Temps); // of a logger read every half second:
            var graph = new MTGraph(new Dataset(readings.Device, new Device.ReadingRateInfo(0.5), readings.Readings, false));
            double x = at.ToUniversalTime().Ticks;
            string[] Texts() => new[] { graph.Chart.MainHorizontalAxis.LabelProvider.CustomFormatter(new LabelTickInfo<double> { Tick = x }), graph.Chart.MouseCursor.XTextMapping(x) };
            Assert.All(Texts(), t => Assert.Equal("2:05:30.5 PM" + Environment.NewLine + "5/1/2024", t));
            // a logger read every 0.05 s, its reading's time just below a hundredth (as the PC clock stamps realtime readings)
            var late = new DateTime(2024, 5, 1, 9, 12, 30).AddTicks(99640);
            var fast = new MTGraph(new Dataset(readings.Device, new Device.ReadingRateInfo(0.05), Make(late, Temps).Readings, false));
            double y = late.ToUniversalTime().Ticks;
            Assert.Equal("9:12:30.00 AM" + Environment.NewLine + "5/1/2024", fast.Chart.MainHorizontalAxis.LabelProvider.CustomFormatter(new LabelTickInfo<double> { Tick = y }));
            Assert.Equal("9:12:30.00 AM" + Environment.NewLine + "5/1/2024", fast.Chart.MouseCursor.XTextMapping(y));

            LORRIRIA.Properties.Settings.Default.TimeFormat = (int)LORRIRIA.TimeFormat.Force24Hour;
            TestRun.Call(graph, "ForceUpdateTimeLabels");
            Assert.All(Texts(), t => Assert.Equal("14:05:30.5" + Environment.NewLine + "5/1/2024", t));

            // resized: grown past the height below which it had been (Mono lays nothing out, so the heights are set)
            typeof(MTGraph).GetField("_smallHeight", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(graph, true);
            typeof(MTGraph).GetField("_hysteresisHeight", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(graph, -1.0);
            TestRun.Call(graph, "chart_SizeChanged", null, null);
            Assert.Equal("14:05:30.5" + Environment.NewLine + "5/1/2024", Texts()[0]);
        }
        finally
        {
            System.Globalization.CultureInfo.CurrentCulture = culture;
            LORRIRIA.Properties.Settings.Default.TimeFormat = 0;
        }
    }

    [Fact]
    public void AutoscrollKeepsTheViewWidthAndMovesItToTheNewestReading()
    {
        var dataset = Make(Temps);
        var graph = new MTGraph(dataset);
        graph.Chart.DataContext = graph; // as the report window's DataContext reaches its chart
        var plotter = graph.Axes.First().Plotter;
        graph.EnableHorizontalAutoscrolling();
        double width = plotter.Visible.Width;

        dataset.AddReadings(new[] { new Device.ReadingValue(new[] { new Device.ReadingData(50, Device.ReadingStatus.OK) }.ToList<Device.ReadingData>(), T0.AddMinutes(30)) });

        Assert.Equal(T0.AddMinutes(30).AddSeconds(1).ToUniversalTime().Ticks, plotter.Visible.XMax, 0);
        Assert.Equal(width, plotter.Visible.Width, 0);

        graph.Children.Remove(graph.Children.Single()); // its only channel removed, the view still moves (the stand-in applies no constraint on a set)
        var moved = new DataRect(0, 0, 10, 1);
        Assert.Equal(moved, graph.Chart.Viewport.Constraints.OfType<MTGraph.ScrollHorizontalRestriction>().Single().Apply(graph.Chart.Visible, moved, graph.Chart.Viewport));
        var panned = new DataRect(-10, 0, 100, 1); // panned left past the start of time: the view stops there and keeps its width
        Assert.Equal(new DataRect(0, 0, 100, 1), graph.Chart.Viewport.Constraints.OfType<MTGraph.MaxSizeRestrictionMT>().Single().Apply(graph.Chart.Visible, panned, graph.Chart.Viewport));
    }

    [Fact]
    public void CoolingFlagsMarkEachThresholdReachedWhileTheTemperatureFallsAndARewarmingStartsThemOver()
    {
        int[] Flagged(params double[] temps)
        {
            var report = new PhantomReport("Cooling");
            report.AddDataset(Make(temps));
            var flags = new LORRIRIA.CoolingFlagCollection(TemperatureC.Instance) { DisplayFlags = true };
            foreach (double t in new double[] { 57, 21, 5 })
                flags.Flags.Add(new LORRIRIA.CoolingFlag(t + " °C", t));
            report.CoolingFlags = flags;
            report.RecalculateCoolingFlags();
            return report.Children.OfType<DatasetViewState>().Single().CoolingFlags.Keys.ToArray();
        }

        Assert.Equal(new[] { 2, 5, 7 }, Flagged(70, 60, 50, 40, 30, 20, 10, 4, 3));
        Assert.Equal(new[] { 2 }, Flagged(70, 60, 50, 60, 40, 20));
    }

    [Theory]
    [InlineData(typeof(MinStatistic), "10.00 °C")]
    [InlineData(typeof(MaxStatistic), "40.00 °C")]
    [InlineData(typeof(AvgStatistic), "25.00 °C")]
    [InlineData(typeof(MedianStatistic), "25.00 °C")]
    [InlineData(typeof(DeltaStatistic), "30.00 °C")]
    [InlineData(typeof(RowDeltaStatistic), "30.00 °C")]
    [InlineData(typeof(MKTStatistic), "30.64 °C")]
    [InlineData(typeof(CountStatistic), "4")]
    [InlineData(typeof(SumStatistic), "100 °C")]
    public void StatisticOfKnownReadings(Type kind, string expected)
    {
        var report = new MTStatisticsView(Make(Temps)); // a statistics report of the dataset
        var stat = (Statistic)Activator.CreateInstance(kind);
        report.Statistics.Add(stat); // Manage statistics' Add

        var result = report.StatList.Single().Stats[stat.UniqueName].Result; // what its column shows

        Assert.Equal(expected.Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator), result.ToString());
    }

    // Manage statistics (ItemManagementDialog) shows a statistic in the panel of its DataTemplate there, the statistic its
    // DataContext; the user types into the panel's boxes in their order. The stand-in WPF reads no XAML and binds nothing: the XAML
    // files are read, and each typed text is set on the DataContext's property that its box (a TextBox's Text, a CheckBox's
    // IsChecked) binds, as the binding converts it.
    static void TypeOnItsPanel(object item, params string[] typed)
    {
        string src = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "DL700");
        string Xaml(string name) => System.IO.Directory.GetFiles(src, name, System.IO.SearchOption.AllDirectories).Select(System.IO.File.ReadAllText).Single();
        var templates = System.Text.RegularExpressions.Regex.Matches(Xaml("ItemManagementDialog.xaml"), @"DataType=""\{x:Type statTypes:(\w+)\}""><statPanels:(\w+) />");
        string name = templates.Cast<System.Text.RegularExpressions.Match>().Single(m => m.Groups[1].Value == item.GetType().BaseType.Name).Groups[2].Value;
        var panel = (FrameworkElement)Activator.CreateInstance(typeof(MTStatisticsView).Assembly.GetType("LORRIRIA.Reports.Statistics.Statistics_Selection." + name));
        Assert.True((bool)panel.GetType().GetField("_contentLoaded", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel)); // it loads its XAML
        panel.DataContext = item;
        var boxes = System.Xml.Linq.XDocument.Parse(Xaml(name + ".xaml")).Descendants()
            .Select(e => (string)e.Attribute(e.Name.LocalName == "TextBox" ? "Text" : e.Name.LocalName == "CheckBox" ? "IsChecked" : "None"))
            .Where(b => b != null).Select(b => b.Substring("{Binding ".Length).TrimEnd('}')).ToList();
        Assert.Equal(typed.Length, boxes.Count);
        foreach (var (path, text) in boxes.Zip(typed, (path, text) => (path, text)))
        {
            var property = panel.DataContext.GetType().GetProperty(path);
            property.SetValue(panel.DataContext, System.ComponentModel.TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(text));
        }
    }

    [Fact]
    public void F0StatisticWithItsParametersSetShowsTheLethalityAndTheSterilizationSummary()
    {
        var report = new MTStatisticsView(Make(new double[] { 110, 121.1, 121.1, 131.1, 95 }));
        var f0 = new F0Statistic();
        report.Statistics.Add(f0); // Manage statistics' Add
        TypeOnItsPanel(f0, "121.1", "10", "100", "60", "True"); // Tref, z, Tmin, tref (s), Display sterilization

        // one reading a minute: each minute counts 10^((T - Tref) / z) at the lower of its two readings, none below Tmin
        double f = Math.Pow(10, (110 - 121.1) / 10) + 1 + 1 + 0;
        Assert.Equal(Math.Round(f, 2) + " " + LORRIRIA.Properties.Resources.MinuteAbbreviation, report.StatList.Single().Stats[f0.UniqueName].Result);
        Assert.Same(f0, report.SterilizationInfo.Single().Statistic);
    }

    [Fact]
    public void TimeToThresholdOfALoggerWithNoReadingsYetIsADash()
    {
        var report = new MTStatisticsView(Make(new double[0])); // a realtime logger before its first reading
        var stat = new AscendingTimeToThresholdStatistic { Unit = TemperatureC.Instance, Threshold = 20 };
        report.Statistics.Add(stat);

        Assert.Equal("-", report.StatList.Single().Stats[stat.UniqueName].Result);
    }

    [Fact]
    public void StatisticsOnlyTakeTheReadingsInTheVisibleDateRange()
    {
        var view = new DatasetViewState(Make(Temps), 0);
        var range = new DataViewChildrenCollection { view }.DateRangeVM;
        range.Visible = true;
        range.StartDate = T0.AddMinutes(1);
        range.EndDate = T0.AddMinutes(2);

        var clipped = new ClippedDatasetVM(view, range);

        Assert.Equal(new double[] { 20, 30 }, clipped.Values.Select(a => a.Value));
        Assert.Equal(2, new CountStatistic().GetResult(clipped, false));
    }

    [Theory]
    [InlineData(typeof(DSViewStateMathAverage), new double[] { 15, 30, 45 })]
    [InlineData(typeof(DSViewStateMathDelta), new double[] { 10, 20, 30 })]
    [InlineData(typeof(DSViewStateSubChannel), new double[] { -10, -20, -30 })]
    [InlineData(typeof(DSViewStateMaxChannel), new double[] { 20, 40, 60 })]
    public void MathChannelOfTwoChannels(Type kind, double[] expected)
    {
        var math = (ViewStateMathChannel)Activator.CreateInstance(kind);
        math.AddDataset(Make(new double[] { 10, 20, 30 }), 0);
        math.AddDataset(Make(new double[] { 20, 40, 60 }), 0);

        Assert.Equal(expected, math.Values.Select(a => a.Value));
        Assert.Equal(new[] { T0, T0.AddMinutes(1), T0.AddMinutes(2) }, math.Time);
    }

    [Fact]
    public void MathChannelRefusesAChannelOfAnotherUnit()
    {
        var math = new DSViewStateMathAverage();
        var dataset = Make(Temps, new double[] { 50, 55, 60, 65 });
        math.AddDataset(dataset, 0);

        Assert.Throws<MathChannelException>(() => math.AddDataset(dataset, 1));
        Assert.Throws<MathChannelException>(() => math.AddDataset(dataset, 0));
    }

    [Fact]
    public void RelativeHumidityFromDryAndWetBulbIsFullWhenTheyAgreeAndLowerWhenTheWetBulbIsColder()
    {
        var rh = new RHMathChannel();
        rh.AssignDataset(Make(new double[] { 25, 25 }), 0, HumidityRatioMathChannel.DryBulbIndex);
        rh.AssignDataset(Make(new double[] { 25, 18 }), 0, HumidityRatioMathChannel.WetBulbIndex);

        Assert.Equal(100, rh.Values[0].Value, 1);
        Assert.InRange(rh.Values[1].Value, 40, 60);
    }

    [Fact]
    public void F0AddsOneMinuteOfLethalityPerMinuteAtTheReferenceTemperatureAndNoneBelowTmin()
    {
        var f0 = new F0SterilizationSingleMathChannel();
        f0.AddDataset(Make(new double[] { 121.11, 121.11, 121.11, 90, 90 }), 0);

        Assert.Same(Lethality.Instance, f0.Unit);
        Assert.Equal(new double[] { 1, 2, 2, 2 }, f0.Values.Select(a => a.Value));
    }

    [Fact]
    public void F0OfReadingsArrivingLiveCountsEachMinuteOnce()
    {
        var dataset = Make(new double[] { 121.11, 121.11, 121.11 });
        var f0 = new F0SterilizationSingleMathChannel();
        f0.AddDataset(dataset, 0);

        dataset.AddReading(new Device.ReadingValue(new[] { new Device.ReadingData(121.11, Device.ReadingStatus.OK) }.ToList<Device.ReadingData>(), T0.AddMinutes(3)));

        Assert.Equal(new double[] { 1, 2, 3 }, f0.Values.Select(a => a.Value));
    }

    // a downloaded logger's dataset: the brand names the logger, the logger its channel (the database keeps both)
    internal static Dataset Downloaded(string channel, params double[] values)
    {
        var dataset = Make(values);
        dataset.Device.SetName("TempLogger");
        dataset.Device.Channels[0].Name = channel;
        return dataset;
    }

    // a report saved and reopened as the program does: the report part of the .mtff that Save writes (MTFFReport), read
    // back as VelleNixFileFormat.Load does (the file's header needs Windows), and Save to the database, read back by MTDB
    internal static MTReport[] SavedAndReopened(MTReport report)
    {
        var bytes = ((IEnumerable<byte>)typeof(MTFFReport).GetMethod("GetReportBytes", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(new MTFFReport(report), null)).Skip(4).ToArray();
        var file = new MTFFReport((ByteBinSerializerHelper)SerializerHelper.DeserializeFromFile(bytes), null).Report;
        report.Save(SaveDestination.Database);
        return new[] { file, LORRIRIA.MTDB.GetReport(report.DatabaseKey) };
    }

    [Fact]
    public void GraphWhoseLinkedTableWasClosedStillChangesItsUnit()
    {
        var graph = new MTGraph(Downloaded("Room", 10, 20));
        new MTGrid(graph).Dispose(); // New table of the graph, closed

        graph.Children[0].Unit = TemperatureF.Instance;

        Assert.Equal(50, graph.Children[0].Values[0].Value, 1);
    }

    [Fact]
    public void GraphReopensWithItsMathChannelsValueLinesAnnotationBackgroundAndZoom()
    {
        var temps = new double[] { 95, 105, 118, 122, 121, 110, 99 };
        var room = Downloaded("Room", temps);
        var door = Downloaded("Door", temps.Select(t => t - 3).ToArray());
        var graph = new MTGraph(room);
        graph.AddDataset(door);
        foreach (var math in new ViewStateMathChannel[] { new DSViewStateMathAbs(), new DSViewStateMathAverage(), new DSViewStateMathDelta(),
            new DSViewStateMathStandardDeviation(), new DSViewStateMaxChannel(), new DSViewStateMinChannel(), new DSViewStateSubChannel(), new F0SterilizationSingleMathChannel(),
            new FdSterilizationSingleMathChannel(), new FhSterilizationSingleMathChannel(), new PasteurizationSingleMathChannel() })
        {
            math.AddDataset(room, 0);
            if (math.MaxAllowedChannels > 1) math.AddDataset(door, 0);
            graph.Children.Add(math);
        }
        new MathChannelPropertiesVM(graph) { SelectedMathChannel = graph.Children.OfType<DSViewStateMathAverage>().Single(), SelectedAveragingMode = AveragingMode.Interpolation };
        graph.ValueLines.Add(new FixedValueLine());
        ((FixedValueLineVM)new ValueLinePropertiesVM(graph).SelectedItem).Value = 100;
        var average = new AverageValueLine();
        graph.ValueLines.Add(average);
        average.Channels.Add(graph.Providers.First());
        graph.Annotations.Add(new GraphAnnotation("Door opened") { Position = new Point(T0.AddMinutes(2).ToUniversalTime().Ticks, 0.5) });
        graph.BackgroundBrush = new SolidColorBrush(Color.FromRgb(255, 255, 224));
        graph.ChangeHorizontalScale(T0.AddMinutes(1), T0.AddMinutes(4));
        var markers = new TimeMarkerCollection { AllowDragging = false };
        markers.Markers.Add(new TimeMarker { Label = "Door", Time = T0.AddMinutes(1) });
        graph.TimeMarkerCollections.Add(markers);

        foreach (MTGraph reopened in SavedAndReopened(graph))
        {
            Assert.False(reopened.TimeMarkerCollections.Single().AllowDragging);
            Assert.Equal(graph.Children.Select(c => c.GetType()), reopened.Children.Select(c => c.GetType()));
            Assert.Equal(graph.Children.Select(c => string.Join(" ", c.Values.Select(v => v.Value))), reopened.Children.Select(c => string.Join(" ", c.Values.Select(v => v.Value))));
            Assert.Equal(AveragingMode.Interpolation, reopened.Children.OfType<DSViewStateMathAverage>().Single().AveragingMode);
            Assert.Equal(new[] { "100.00 °C", "110.00 °C" }, reopened.ValueLines.Select(l => l.FullLabel.Split(':').Last().Trim()));
            Assert.Equal(graph.Annotations.Select(a => a.AnnotationText + a.Position), reopened.Annotations.Select(a => a.AnnotationText + a.Position));
            Assert.Equal(Color.FromRgb(255, 255, 224), ((SolidColorBrush)reopened.BackgroundBrush).Color);
            Assert.Equal(graph.Axes.Select(a => a.Plotter.Visible), reopened.Axes.Select(a => a.Plotter.Visible));
        }
    }
}
