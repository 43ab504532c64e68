using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using LORRIRIA;
using LORRIRIA.Printing;
using LORRIRIA.Printing.DeviceProperties;
using LORRIRIA.Properties;
using LORRIRIA.Reports;
using LORRIRIA.Reports.Graph;
using LORRIRIA.Reports.Grid;
using LORRIRIA.Reports.PrintTemplates;
using VelleNix;
using VelleNix.Configuration;
using VelleNix.Units;
using Xunit;

namespace DL700.Tests
{
    /// <summary>
    /// Printing where its logic runs without WPF's layout: the entries of a logger's device-properties printout,
    /// the pages of a printed graph and table.
    /// </summary>
    public class PrintingTests
    {
        static Device Logger()
        {
            var config = DeviceConfiguration.CreateDefault(2);
            config.SerialNumber = "P17-0042";
            config.ID = "Freezer 3";
            // Channel 1's calibration pair. The printout shows 2 as its gain and -1 as its offset.
            config.Calibration[0] = new double[] { -1, 2 };
            return DeviceFactory.Create(new ModelInformation(Device.DeviceModel.TempLogger, 0, new Version(1, 0)), config, null);
        }

        [Fact]
        public void DevicePrintoutListsTheLoggersGeneralAndCalibrationEntries()
        {
            var device = Logger();
            device.Channels[0].Name = "Probe A";

            var general = new GeneralDeviceGridListSection().GetSubsections(device).Single().Entries.ToDictionary(e => e.Name, e => e.Value);
            Assert.Equal("P17-0042", general[Resources.SerialColon]);
            Assert.Equal("Freezer 3", general[Resources.DeviceIDColon]);
            // An unstarted logger with default settings prints these placeholders.
            Assert.Equal("Never", general[Resources.StartDateColon]);
            Assert.Equal("Off", general[Resources.WraparoundColon]);
            Assert.Equal("Not set", general[Resources.PasswordColon]);
            Assert.Equal("100%", general[Resources.BatteryLevelColon]);

            // never calibrated: no last date, calibration required; then per channel its gain (two-point) and offset
            var calibration = new CalibrationDeviceGridListSection().GetSubsections(device).ToList();
            Assert.Equal(new[] { "Never", "Required" }, calibration[0].Entries.Select(e => e.Value));
            // A channel's heading carries its name in parentheses only when one was set.
            Assert.Equal(new[] { "Channel 1: Temperature (Probe A)", "Channel 2: Humidity" }, calibration.Skip(1).Select(s => s.Heading));
            Assert.Equal(new[] { "2", "-1 " + TemperatureC.Instance.Label }, calibration[1].Entries.Select(e => e.Value));

            device.CalibrationDate = new DateTime(2025, 3, 4);
            // The next calibration falls due a year after the last, so 2025-03-04 gives
            // 2026-03-04.
            Assert.Equal(new[] { new DateTime(2025, 3, 4), new DateTime(2026, 3, 4) }.Select(d => d.ToString(Helpers.GetShortDateFormat())),
                new CalibrationDeviceGridListSection().GetSubsections(device).First().Entries.Select(e => e.Value));
        }

        [Fact]
        public void DevicePrintoutShowsEachChannelsAlarmSetpointsEnabledOrDisabled()
        {
            var device = Logger();
            var alarm = new AlarmSettingsConfigParameter();
            // Only the high alarm is enabled, so the low setpoint prints as Disabled.
            alarm.Settings.Status.IsActive = alarm.Settings.Status.IsHighAlarmEnabled = true;
            alarm.Settings.AlarmSetpoint.High = 30;
            alarm.Settings.AlarmSetpoint.Low = -5;
            alarm.Settings.Delay = TimeSpan.FromMinutes(5);
            device.Channels[0].AlarmSettingsConfigParameter = alarm;
            // A default alarm setting is inactive, so the channel prints Off.
            device.Channels[1].AlarmSettingsConfigParameter = new AlarmSettingsConfigParameter();

            var channels = new StandardAlarmDeviceGridListSection().GetSubsections(device).ToList();

            var c = TemperatureC.Instance.Label;
            Assert.Equal(new[] { "Active", "30 " + c + " (Enabled)", "-5 " + c + " (Disabled)", "00:05:00" }, channels[0].Entries.Select(e => e.Value));
            Assert.Equal("Off", channels[1].Entries.First().Value);
        }

        // Printing a graph (MainWindow's print and print preview take the report's paginator): its page is the graph's print
        // template showing the graph with the legend as asked
        [Fact]
        public void GraphPaginatesToAPageOfItsPrintTemplate()
        {
            var report = new PhantomReport("Cold room");
            report.AddDataset(ReportsTests.Make(new DateTime(2024, 5, 1, 8, 0, 0), new double[] { 10, 11, 12 }));

            var graph = new MTGraph(report);
            using (var paginator = (MTGraphPaginator)ReportPaginator.GetPaginator(graph, new Size(794, 1123)))
            {
                Assert.Equal(1, paginator.PageCount);
                var template = (GraphPrintTemplate)((Border)paginator.GetPage(0).Visual).Child;
                Assert.Same(graph, template.DataContext);
                paginator.UpdateLegendVisibility(false);
                Assert.Equal(Visibility.Collapsed, template.Legend.Visibility);
                paginator.UpdateLegendVisibility(true);
                Assert.Equal(Visibility.Visible, template.Legend.Visibility);
            }
        }

        // A table of two loggers whose times differ printed (German): each value under its time as the table shows it, the cell
        // blank where a logger has no reading, the date the culture's short date, the time zone the offset; the report's header and
        // the page number on the page
        [Fact]
        public void TableOfTwoLoggersPrintsItsDateTimeZoneAndEmptyCellsBlank()
        {
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                var report = new PhantomReport("Two rooms");
                report.AddDataset(ReportsTests.Make(new DateTime(2024, 5, 1, 8, 1, 0), new double[] { 21, 22 }));
                // The second logger starts a minute earlier. The rows are 8:00 with only its 10,
                // 8:01 with 21 and 11, and 8:02 with only the first logger's 22. Blank cells show
                // as empty text.
                report.AddDataset(ReportsTests.Make(new DateTime(2024, 5, 1, 8, 0, 0), new double[] { 10, 11 }));
                var table = new MTGrid(report);
                table.Grid.ItemsSource = table.List;    // the grid's binding to its table's rows (no bindings in the stand-ins)

                using (var paginator = ReportPaginator.GetPaginator(table, new Size(794, 1123)))
                {
                    Assert.Equal(1, paginator.PageCount);
                    var template = (GridPrintTemplate)((Border)paginator.GetPage(0).Visual).Child;
                    Assert.Same(table, template.HeaderPanel.DataContext);
                    Assert.Equal(string.Format(PrintingRes.PageNumFormat, 1, 1), template.FooterText.Text);
                    var cells = ((Grid)template.GridPanel.Children[0]).Children.OfType<TextBlock>().Select(c => c.Text).ToList();
                    // The cells are the headings followed by one row per time, all of equal width.
                    int columns = cells.Count / (table.List.Count + 1); // the headings, then a row per time; the loggers' columns last
                    // German formatting gives the decimal comma.
                    Assert.Equal(new[] { "|10,00", "21,00|11,00", "22,00|" }, // the channel's value format, as the table shows it
                        Enumerable.Range(1, table.List.Count).Select(r => string.Join("|", cells.Skip(r * columns + columns - 2).Take(2))));

                    // The offset is taken at the readings' date, so daylight saving time is
                    // applied as the table applies it.
                    var offset = TimeZoneInfo.Local.GetUtcOffset(new DateTime(2024, 5, 1, 8, 0, 0));
                    // Each heading's value is in the first data row, in the heading's own column.
                    Assert.Equal(new[] { "01.05.2024", (offset < TimeSpan.Zero ? "-" : "+") + offset.ToString(@"hh\:mm") },
                        new[] { Resources.Date, Resources.TimeZone }.Select(h => cells[columns + cells.IndexOf(h)]));
                }
            }
            finally
            {
                System.Globalization.CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
