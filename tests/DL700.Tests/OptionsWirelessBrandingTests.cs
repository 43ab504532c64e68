/*
 * Tests the Options dialog, the wireless diagnostics, private-label branding, usage statistics and
 * error reporting. Dialog handlers are driven through TestRun, and results are read back through
 * Settings.Default and Preferences. The wireless tests attach simulated radio loggers through
 * UsbDriver and let CommManager's search find them. Both wireless tests hold one shared lock,
 * because each changes the radio's routes and the managers' device lists. Most tests that change
 * shared settings put them back in finally blocks, so later tests start from the defaults.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;
using LORRIRIA.PrivateLabel;
using LORRIRIA.Properties;
using LORRIRIA.UsageStatistics;
using LORRIRIA.Wireless;
using VelleNix;
using VelleNix.Communications;
using VelleNix.Communications.MiWi;
using VelleNix.Simulation;
using MTCommon.Extensions;
using Xunit;

namespace DL700.Tests
{
    // Options, wireless tools, private labels, usage and error reporting.
    public class OptionsWirelessBrandingTests
    {
        /// <summary>
        /// Held around the whole body of each wireless test, so one test's attach, search and
        /// detach steps never interleave with the other's asserts.
        /// </summary>
        private static readonly object radioLock = new object();

        /// <summary>
        /// Attaches a simulated wireless TempLogger under a fresh serial, then searches so the MiWi
        /// managers list it. Returns the single MiWiDevice with that serial; Single throws if the
        /// search found none or more than one. The simulated logger comes back through the out
        /// parameter so the caller can detach it later.
        /// </summary>
        private static MiWiDevice AttachWireless(out SimulatedLogger logger)
        {
            // "W" plus the first seven hex digits of a new Guid, so this call's serial cannot
            // match a device left over from an earlier call.
            var serial = "W" + Guid.NewGuid().ToString("N").Substring(0, 7);
            logger = UsbDriver.AttachWireless(Device.DeviceModel.TempLogger, serial, 1);
            // Without this search no manager lists the new logger, and the lookup below finds
            // nothing.
            CommManager.Search();
            return CommProviders.Providers.OfType<MiWiManager>().SelectMany(m => m.Devices).OfType<MiWiDevice>().Single(d => d.SerialNumber == serial);
        }

        /// <summary>
        /// Starts an operation that reports its end through the handler it is given, then blocks
        /// until that handler runs. Returns the handler's sender cast to T, or null if the sender
        /// is not a T.
        /// </summary>
        private static T Run<T>(Action<EventHandler> start) where T : class
        {
            T result = null;
            var done = new ManualResetEventSlim();
            // The result is stored before Set, so once Wait returns true the result is already
            // written.
            start((s, e) => { result = s as T; done.Set(); });
            // Wait returns false on timeout, so an operation that never completes fails the test
            // after 10 seconds instead of hanging it.
            Assert.True(done.Wait(TimeSpan.FromSeconds(10)));
            return result;
        }

        // the Options dialog's button handler, the user answering its question (the stand-in WPF's MessageBox.Answer)
        private static void Click(LORRIRIA.SettingsDialog dialog, string handler, MessageBoxResult answer = MessageBoxResult.None) =>
            TestRun.Answering(answer, () => TestRun.Call(dialog, handler, null, null));

        // a row of the Units tab as its unit box, colour button, scale check box and range boxes set it, then OK
        [Fact]
        public void UnitsTabRowIsSavedByOKAndDecidesTheUnitColourAndScaleOfTheConversionAndTheGraph()
        {
            var dialog = new LORRIRIA.SettingsDialog();
            // The Units tab's DataContext is the list of unit rows; the temperature row is found
            // by the description the dialog shows as its name.
            var temperature = ((IEnumerable<LORRIRIA.UnitItem>)dialog.tabUnits.DataContext).Single(u => u.Name == VelleNix.Units.UnitType.Temperature.GetDescription());
            try
            {
                // PrefIndex is a position in Subitems, so Fahrenheit is chosen by its index.
                temperature.PrefIndex = temperature.Subitems.IndexOf(VelleNix.Units.TemperatureF.Instance);
                temperature.Color = new SolidColorBrush(Color.FromRgb(1, 2, 3));
                temperature.ApplyScale = true;
                // Min equal to Max is an empty range, so the first OK must be refused.
                temperature.Min = temperature.Max = 50;
                Click(dialog, "btnOK_Click");
                Assert.Null(dialog.DialogResult); // ValidateUnitScales refuses an empty range
                temperature.Max = 100;
                Click(dialog, "btnOK_Click");
                Assert.True(dialog.DialogResult);
                var saved = LORRIRIA.Preferences.Units.Single(u => u.Name == temperature.Name); // read back from its file
                // NotSame shows Preferences handed back a newly loaded row, not the object the
                // dialog edited.
                Assert.NotSame(temperature, saved);
                Assert.Equal(new object[] { true, 50.0, 100.0 }, new object[] { saved.ApplyScale, saved.Min, saved.Max });
                var dataset = ReportsTests.Make(DateTime.Today, new double[] { 10, 20 });
                // The saved row decides the unit of the dataset's first channel: Fahrenheit, the
                // unit chosen at PrefIndex.
                Assert.Same(VelleNix.Units.TemperatureF.Instance, LORRIRIA.UnitConverter.GetPreferenceUnit(dataset.Device.Channels[0], true, false));
                var graph = new LORRIRIA.Reports.Graph.MTGraph(dataset);
                Assert.Equal(Color.FromRgb(1, 2, 3), graph.Providers.Single().LineBrush.Color);
                Assert.Same(VelleNix.Units.TemperatureF.Instance, graph.Providers.Single().View.Unit);
                graph.AutoscaleAxisOfType(VelleNix.Units.UnitType.Temperature); // as a new graph report's axes are scaled
                var scale = new LORRIRIA.Reports.Graph.VerticalGraphScaleManagementVM(graph, true).Items.Single();
                // Rounding to six places absorbs floating error from the axis conversion. The axis
                // takes the saved 50 to 100 range, not a range fitted to the two readings.
                Assert.Equal(new[] { 50.0, 100.0 }, new[] { Math.Round(scale.Min, 6), Math.Round(scale.Max, 6) });
            }
            finally
            {
                // Uses a fresh dialog and answers Yes to its question, then clears the units. This
                // runs in the finally block so it happens even after a failed assert, and later
                // tests see default units.
                Click(new LORRIRIA.SettingsDialog(), "btnClearUnits_Click", MessageBoxResult.Yes);
            }
            // After the clear the row's preferred unit is back at index 0, its first subitem.
            Assert.Equal(0, LORRIRIA.Preferences.Units.Single(u => u.Name == temperature.Name).PrefIndex);
        }

        // the Graph tab's time format and column headers as their boxes (bound to the settings) set them: a new table shows them
        [Fact]
        public void TimeFormatAndColumnHeadersChosenInOptionsAreShownByANewTable()
        {
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            // Pins en-US so the time format's separators are known; the finally block puts the
            // previous culture back.
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                // Force24Hour makes three in the afternoon show as 15, not 3.
                Settings.Default.TimeFormat = (int)LORRIRIA.TimeFormat.Force24Hour;
                Settings.Default.DefaultViewHeaderText = (int)LORRIRIA.Reports.DSViewStates.ViewStateHeaderMode.DeviceID;

                var t0 = new DateTime(2024, 5, 1, 15, 0, 0); // a logger reading twice a second
                // Reading i is stamped at t0 + i × 0.5 s, so row 1 is at 15:00:00.5.
                var readings = new[] { 20.0, 20.5 }.Select((v, i) => new Device.ReadingValue(new[] { new Device.ReadingData(v, Device.ReadingStatus.OK) }, t0.AddSeconds(i * 0.5))).ToList();
                var report = new LORRIRIA.Reports.PhantomReport("Fast");
                report.AddDataset(new Dataset(Device.CreateVirtualDevice(Device.DeviceModel.TempLogger), new Device.ReadingRateInfo(0.5), readings, false));
                var table = new LORRIRIA.Reports.Grid.MTGrid(report);
                object time = table.Grid.ColumnTime.Binding; // the time column's binding, its format as the table shows it
                // StringFormat is read by reflection because the binding is held as object; row 1
                // formatted with it must read 15:00:00.5.
                Assert.Equal("15:00:00.5", table.List[1].Time.ToString((string)time.GetType().GetProperty("StringFormat").GetValue(time)));
                // The new report's view takes its header mode from DefaultViewHeaderText.
                Assert.Equal(LORRIRIA.Reports.DSViewStates.ViewStateHeaderMode.DeviceID, report.Children[0].HeaderMode);
            }
            finally
            {
                System.Globalization.CultureInfo.CurrentCulture = culture;
                // Both settings are reset to 0 in one chained assignment, then saved so the stored
                // file is restored as well.
                Settings.Default.TimeFormat = Settings.Default.DefaultViewHeaderText = 0;
                Settings.Default.Save();
            }
        }

        // the Graph tab's line thickness and background as the user sets them, OK; then its reset to the defaults, OK
        [Fact]
        public void LineThicknessSavedByOKStartsNewLinesAndTheGraphResetRestoresTheGraphTabsDefaults()
        {
            var dialog = new LORRIRIA.SettingsDialog();
            // Set on Settings.Default as the dialog's bound boxes would; the OK below saves it.
            Settings.Default.LineThickness = 3;
            Settings.Default.TimeFormat = (int)LORRIRIA.TimeFormat.Force24Hour;
            Settings.Default.ShowTimeZone = true;
            // The background goes through the dialog's colour button; the reset later must bring
            // it back to white.
            dialog.btnGraphBGColor.SelectedColor = new SolidColorBrush(Colors.Black);
            Click(dialog, "btnOK_Click");
            // Builds a new graph on each call, so each graph reads the settings current at that
            // moment.
            LORRIRIA.Reports.Graph.MTGraph Graph() => new LORRIRIA.Reports.Graph.MTGraph(ReportsTests.Make(DateTime.Today, new double[] { 10 }));
            Assert.Equal(3, Graph().Providers.Single().LineThickness);

            dialog = new LORRIRIA.SettingsDialog();
            // Yes answers the reset's question; OK then saves the reset values.
            Click(dialog, "btnGraphReset_Click", MessageBoxResult.Yes);
            Click(dialog, "btnOK_Click");
            // Reload drops in-memory values, so the assert reads what was saved.
            Settings.Default.Reload();
            // The Graph tab's defaults: thickness 1, TimeFormat 0, no time zone and a white
            // background. GridBG is a System.Drawing.Color, so it is compared by ARGB.
            Assert.Equal(new object[] { 1, 0, false, System.Drawing.Color.White.ToArgb() },
                new object[] { Settings.Default.LineThickness, Settings.Default.TimeFormat, Settings.Default.ShowTimeZone, Settings.Default.GridBG.ToArgb() });
            Assert.Equal(1, Graph().Providers.Single().LineThickness);
        }

        /// <summary>
        /// The running brand is GarnonorPrivateLabelInfo. It names the water-level model by subtype
        /// (1 is WT71 and vented, 0 is WL71 and unvented) and refuses a TempLogger.
        /// OmegaPrivateLabelInfo does label the TempLogger.
        /// </summary>
        [Fact]
        public void EachBrandNamesTheLoggersItSupportsAndTheProgramsBrandSupportsOnlyThose()
        {
            // Builds a logger from model, subtype and version 1.0 with a default configuration.
            Device Logger(Device.DeviceModel model, uint subtype) =>
                DeviceFactory.Create(new ModelInformation(model, subtype, new Version(1, 0)), DeviceConfiguration.CreateDefault(1), null);

            var brand = PrivateLabel.LabelingInformation;
            Assert.Same(GarnonorPrivateLabelInfo.Instance, brand);
            Device vented = Logger(Device.DeviceModel.DLWaterLevel, 1), unvented = Logger(Device.DeviceModel.DLWaterLevel, 0);
            // ApplyDeviceLabeling returns true when it has labelled the device.
            Assert.True(brand.ApplyDeviceLabeling(vented) && brand.ApplyDeviceLabeling(unvented));
            Assert.Equal(new[] { "WT71", PrivateLabelRes.VentedWaterLevelDataLogger }, new[] { vented.Name, vented.Description });
            Assert.Equal(new[] { "WL71", PrivateLabelRes.UnventedWaterLevelDataLogger }, new[] { unvented.Name, unvented.Description });

            Device temp = Logger(Device.DeviceModel.TempLogger, 0);
            Assert.DoesNotContain(Device.DeviceModel.TempLogger, brand.SupportedDevices);
            Assert.False(brand.ApplyDeviceLabeling(temp));
            Assert.True(OmegaPrivateLabelInfo.Instance.ApplyDeviceLabeling(temp));
            // The Omega label gives the TempLogger prefix, or its with-display prefix when the
            // logger has a display.
            Assert.Equal(temp.Features.HasDisplay ? DeviceType.Viewer.TempLogger.Data.PrefixWithDisplay : DeviceType.Viewer.TempLogger.DefaultNamePrefix, temp.Name);
        }

        [Fact]
        public void PingAndTraceRouteReachSimulatedNodesAndFailWhenANodeIsSilent()
        {
            lock (radioLock)
            {
                var near = AttachWireless(out var nearLogger);
                var far = AttachWireless(out var farLogger);
                var manager = CommProviders.Providers.OfType<MiWiManager>().Single(m => m.Devices.Contains(far));
                // The simulated radio relays far's traffic through near, so a route to far has two
                // hops.
                UsbDriver.Radio.Routes[far.MyEndPointAddress.ShortAddress] = near.MyEndPointAddress.ShortAddress;

                var ping = Run<Pinger>(h => new Pinger(near.MyEndPointAddress, manager, h).Start());
                Assert.True(ping.Succeeded);
                // Traces from far back to the manager's own address.
                var trace = Run<TraceRouter>(h => new TraceRouter(far.MyEndPointAddress, manager.MyAddress, manager, h).Start());
                Assert.True(trace.Succeeded);
                // The hops come in order: far first, then near.
                Assert.Equal(new[] { far.MyEndPointAddress.ShortAddress, near.MyEndPointAddress.ShortAddress }, trace.AddressHops.Select(a => a.ShortAddress));

                // With near detached, near no longer answers. The ping to near fails, and the
                // trace from far, routed through near, stops at near.
                UsbDriver.Detach(nearLogger);
                Assert.False(Run<Pinger>(h => new Pinger(near.MyEndPointAddress, manager, h).Start()).Succeeded);
                trace = Run<TraceRouter>(h => new TraceRouter(far.MyEndPointAddress, manager.MyAddress, manager, h).Start());
                Assert.False(trace.Succeeded);
                // Recipient is the node that did not answer.
                Assert.Equal(near.MyEndPointAddress.ShortAddress, trace.Recipient.ShortAddress);
                // Detaching far and searching again clears both loggers from the manager before
                // the lock is released.
                UsbDriver.Detach(farLogger);
                CommManager.Search();
            }
        }

        [Fact]
        public void OfflineTimeoutRemovesASilentWirelessLoggerAndKeepsOneThatAnswers()
        {
            lock (radioLock)
            {
                var silent = AttachWireless(out var silentLogger);
                var answering = AttachWireless(out var answeringLogger);
                var manager = CommProviders.Providers.OfType<MiWiManager>().Single(m => m.Devices.Contains(silent));
                Device removed = null;
                // Records which device the manager reports as removed.
                manager.LoggerRemoved += d => removed = d;

                UsbDriver.Detach(silentLogger);
                // This search after the detach is what finds the silent logger and removes it; the
                // answering one stays listed.
                CommManager.Search();

                Assert.Same(silent, removed);
                Assert.Equal(enumDeviceOnlineStatus.Offline, silent.OnlineStatus);
                Assert.Contains(answering, manager.Devices);
                Assert.DoesNotContain(silent, manager.Devices);
                // Detaches the second logger and searches, so no logger from this test stays
                // listed.
                UsbDriver.Detach(answeringLogger);
                CommManager.Search();
            }
        }

        [Fact]
        public void UsageStatisticsAreCollectedAndPostedToTheReportingServer()
        {
            // the Options check box switches the collection on; the stand-in reporting server is the cloud server's
            using (var server = new CloudServer.Server(FreePort()))
            {
                // Kept so the finally block can restore the reporting address.
                var url = Settings.Default.ErrorReportingUrl;
                // Points reporting at the local server on its free port.
                Settings.Default.ErrorReportingUrl = $"http://127.0.0.1:{server.Port}/reporting/errpt.php";
                try
                {
                    // Backdates collection to 31 days, past the 30 after which CheckAndPost posts.
                    StatisticsManager.UsageStats.StartOfCollection = DateTime.Now.AddDays(-31);
                    var device = Device.CreateVirtualDevice(Device.DeviceModel.TempLogger);
                    // Two realtime readings; the smaller, 7.5, must show up as MinValue in the
                    // posted report.
                    StatisticsManager.UsageStats.AppendRealTimeReadingStatistics(device, new[] { 12.5, 7.5 }
                        .Select(v => new Device.ReadingValue(new[] { new Device.ReadingData(v, Device.ReadingStatus.OK) }, DateTime.Now)).ToList());
                    Settings.Default.CollectUsageStatistics = true;
                    StatisticsManager.CheckAndPost(); // as at start: posted once more than 30 days were collected
                    // Single means exactly one report was posted.
                    Assert.Contains("_diag_.txt", server.Reports.Single());
                    Assert.Contains("MinValue=\"7.5\"", server.Reports.Single());

                    // Backdated again, so only the switched-off option can keep the report from
                    // being posted; the server still holds just one.
                    StatisticsManager.UsageStats.StartOfCollection = DateTime.Now.AddDays(-31);
                    Settings.Default.CollectUsageStatistics = false;
                    StatisticsManager.CheckAndPost();
                    Assert.Single(server.Reports);
                }
                finally
                {
                    Settings.Default.CollectUsageStatistics = false;
                    Settings.Default.ErrorReportingUrl = url;
                }
            }
        }

        // The Tools tab's Throw on the main window: the error reaches App's handler of errors nothing handled, whose error window
        // writes the error report as it opens (ErrorHandler.SerializeException) and shows where: the program's build, then the error
        // in XML, its message without the characters XML refuses (Throw's holds all of ASCII), its stack trace frame by frame
        [Fact]
        public void ErrorThrownInTheMainWindowIsWrittenToTheReportTheErrorWindowShows()
        {
            var main = new LORRIRIA.MainWindow();
            // The handler is called through reflection, so its exception arrives wrapped in
            // TargetInvocationException; InnerException is the one Throw raised.
            var error = Assert.Throws<TargetInvocationException>(() => TestRun.Call(main, "btnThrow_Click", null, null)).InnerException;
            TestRun.Close(main);
            // DispatcherUnhandledExceptionEventArgs has no public constructor. It is built with
            // its non-public one from the current dispatcher and the error, the pair WPF passes to
            // the handler.
            var unhandled = (System.Windows.Threading.DispatcherUnhandledExceptionEventArgs)typeof(System.Windows.Threading.DispatcherUnhandledExceptionEventArgs)
                .GetConstructors(BindingFlags.NonPublic | BindingFlags.Instance).Single().Invoke(new object[] { System.Windows.Threading.Dispatcher.CurrentDispatcher, error });
            error.Data["error code"] = 5; // a key that is no XML name
            string shown = null;
            // The second action raises App's handler. The first runs on the error window it opens,
            // loading it and reading the report path it shows.
            TestRun.WithUser(window =>
            {
                TestRun.Call(window, "Window_Loaded", window, null); // WPF raises Loaded as the window opens
                shown = ((LORRIRIA.ErrorHandler)window).txtPath.Text;
            }, () => TestRun.Call(Application.Current, "Application_DispatcherUnhandledException", Application.Current, unhandled));

            // Handled set by App's handler means the program goes on after the error.
            Assert.True(unhandled.Handled);
            string report = File.ReadAllText(shown);
            // The report file is deleted once read, so repeated runs leave no files behind.
            File.Delete(shown);
            Assert.StartsWith("DL700 " + LORRIRIA.Helpers.BuildString + Environment.NewLine + "<System.DivideByZeroException>", report);
            string end = "</System.DivideByZeroException>";
            // Cuts the text from the first '<' through the closing exception tag, so only the XML
            // part is parsed.
            var xml = XElement.Parse(report.Substring(report.IndexOf('<'), report.IndexOf(end) + end.Length - report.IndexOf('<')));
            Assert.StartsWith("My message here", xml.Element("Message").Value);
            Assert.Contains(xml.Element("StackTrace").Elements("Frame"), frame => frame.Value.Contains("btnThrow_Click"));
            // "error code" holds a space, which an XML name cannot, so the element is looked up by
            // its encoded name.
            Assert.Equal("5", xml.Element("Data").Element(System.Xml.XmlConvert.EncodeLocalName("error code")).Value);
        }

        /// <summary>
        /// Starts a listener on loopback port 0 so the system picks a free port. It reads that
        /// port, stops the listener and returns the number for a server to bind.
        /// </summary>
        internal static int FreePort()
        {
            var l = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }
    }
}
