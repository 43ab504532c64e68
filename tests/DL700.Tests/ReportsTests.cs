using System;
using System.Linq;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports;
using LORRIRIA.Reports.Graph;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Reports.Statistics;
using LORRIRIA.Reports.Statistics.StatTypes;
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
        new ByteBinSerializerHelper().StoreObject(graph);    // the report's lines are written with it, as a save does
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
    [InlineData(typeof(MinStatistic), "10.00")]
    [InlineData(typeof(MaxStatistic), "40.00")]
    [InlineData(typeof(AvgStatistic), "25.00")]
    [InlineData(typeof(MedianStatistic), "25.00")]
    [InlineData(typeof(DeltaStatistic), "30.00")]
    [InlineData(typeof(RowDeltaStatistic), "30.00")]
    [InlineData(typeof(MKTStatistic), "30.64")]
    [InlineData(typeof(CountStatistic), "4")]
    public void StatisticOfKnownReadings(Type kind, string expected)
    {
        var view = new DatasetViewState(Make(Temps), 0);
        var children = new DataViewChildrenCollection { view };
        var stat = (Statistic)Activator.CreateInstance(kind);

        var result = stat.GetResult(new ClippedDatasetVM(view, children.DateRangeVM), false);

        Assert.Equal(expected.Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator), result.ToString());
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

    [Fact]
    public void StatisticsRowShowsEachStatisticsResultOfItsChannelWhereTheStatisticsColumnBinds()
    {
        var view = new DatasetViewState(Make(Temps), 0);
        var children = new DataViewChildrenCollection { view };
        var stats = new Statistic[] { new MinStatistic(), new MaxStatistic(), new CountStatistic() };

        // a row of MTStatisticsView's StatList; its column of statistic s binds "Stats[" + s.UniqueName + "].Result"
        var row = new StatisticsGridRow(stats, new ClippedDatasetVM(view, children.DateRangeVM));

        string sep = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
        Assert.Equal(new object[] { "10" + sep + "00 °C", "40" + sep + "00 °C", 4 }, stats.Select(s => row.Stats[s.UniqueName].Result));
        Assert.True(row.Visible);
        view.Visible = false;
        Assert.False(row.Visible);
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
    public void MathChannelPanelPassesTheAveragingModeOnToTheSelectedChannel()
    {
        var report = new PhantomReport("Cold room");
        report.AddDataset(Make(Temps));
        var math = new DSViewStateMathAverage();
        report.Children.Add(math);
        var panel = new MathChannelPropertiesVM(report) { SelectedMathChannel = math };

        panel.SelectedAveragingMode = AveragingMode.Interpolation;

        Assert.Equal(AveragingMode.Interpolation, math.AveragingMode);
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
}
