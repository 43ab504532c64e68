using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Threading;
using VelleNix;
using VelleNix.Communications;
using VelleNix.Configuration;
using VelleNix.Definitions;
using VelleNix.Simulation;
using VelleNix.Units;
using LORRIRIA;
using LORRIRIA.Wizards;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Security;
using ActiproSoftware.Windows.Controls.Wizard;
using Xunit;

namespace DL700.Tests
{
    /// <summary>
    /// The device jobs on a simulated logger (with a display: engineering units, timed push button), driven the way the
    /// program drives them: the main window's handlers on a main window made by its constructor, start settings on a clone
    /// (the start dialog's template), calibration and engineering units through the wizards' models, the password dialog.
    /// </summary>
    public class DeviceJobsTests : IDisposable
    {
        private readonly SimulatedLogger logger;
        private readonly Device device;

        private readonly List<SimulatedLogger> others = new List<SimulatedLogger>();
        private readonly List<MainWindow> windows = new List<MainWindow>();

        public DeviceJobsTests()
        {
            // The display subtype gives this logger engineering units and a timed push button.
            device = Attach(Device.DeviceModel.TempLogger, DeviceFactory.DisplaySubtypeFlag, out logger);
        }

        public void Dispose()
        {
            // Windows are closed before their loggers are detached.
            windows.ForEach(ReportsTests.CloseWithoutSaving);
            UsbDriver.Detach(logger);
            others.ForEach(UsbDriver.Detach);
        }

        internal static Device Attach(Device.DeviceModel model, uint subtype, out SimulatedLogger simulated, bool wireless = false)
        {
            // The serial is "J" plus 8 hex digits of a new GUID, so the lookup below finds this
            // test's logger and not one left over from another test.
            var serial = "J" + Guid.NewGuid().ToString("N").Substring(0, 8);
            simulated = wireless ? UsbDriver.AttachWireless(model, serial, 2, subtype) : UsbDriver.Attach(model, serial, 2, subtype);
            var attached = new List<Device>();
            // Loggers announced during the search are collected: wireless ones come through
            // MiWiManager and interfaces attached mid-search are also hooked. The handler for new
            // interfaces is removed once the search ends.
            foreach (var p in CommProviders.Providers.OfType<MiWiManager>()) p.LoggerAttached += d => attached.Add(d);
            InterfaceEventHandler onInterface = p => p.LoggerAttached += d => attached.Add(d);
            CommManager.InterfaceAttached += onInterface;
            CommManager.Search();
            CommManager.InterfaceAttached -= onInterface;
            // Loggers that were announced are checked before the factory's list. First throws if
            // neither holds the serial.
            return attached.Concat(DeviceFactory.Devices.ToList()).First(d => d.SerialNumber == serial);
        }

        private Device AttachOther(Device.DeviceModel model, uint subtype = 0, bool wireless = false)
        {
            var d = Attach(model, subtype, out var simulated, wireless);
            others.Add(simulated);
            return d;
        }

        internal static void Selecting(Device selected, CustomDataGrid grid)
        {
            grid.SelectedItem = selected;
            // WPF keeps SelectedItems in a property with no public setter, so its backing field is
            // set directly.
            typeof(System.Windows.Controls.Primitives.MultiSelector).GetField("<SelectedItems>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(grid, new System.Collections.ArrayList { selected }); // the stand-in grid keeps no selection of its own
        }

        // the main window made by its constructor, the logger in its device list (as the search hands it over) and selected there
        private MainWindow WindowSelecting(Device selected)
        {
            var window = NewWindow();
            // The handler the search calls, which adds the logger to the window's device list.
            TestRun.Call(window, "Device_LoggerAttached", selected);
            Selecting(selected, window.lstDevices);
            return window;
        }

        // a main window made by its constructor, closed as the test ends (its reports not saved)
        private MainWindow NewWindow()
        {
            var window = new MainWindow();
            windows.Add(window);
            return window;
        }

        /// <summary>
        /// The count of the window's running device workers. Tests wait for it to reach 0 as the
        /// sign that a job has finished.
        /// </summary>
        private static int BusyThreads(MainWindow window) => (int)typeof(MainWindow).GetField("busyThreads", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);

        private static string Resource(string name) =>
            (string)typeof(LORRIRIA.Properties.Resources).GetProperty(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        // the handler the main window's XAML joins to a device command (its CommandBinding's Executed)
        internal static string Handler(string command) => SecurityDatabaseTests.XamlHandler("MainWindow.xaml", "Executed", "{x:Static local:DeviceCommands." + command + "}");

        [Fact]
        public void ClosingDuringADownloadIsConfirmedOnlyWhileTheLoggerIsBusy()
        {
            // the user closes the main window while its logger downloads and does not answer the question Yes; then after the download
            var window = WindowSelecting(device);
            var closing = new System.ComponentModel.CancelEventArgs();
            string close = SecurityDatabaseTests.XamlHandler("MainWindow.xaml", "Closing");
            // Closing is attempted from the progress event, so the close happens while the
            // download is still running.
            device.ProgressChanged += (s, e) => TestRun.Call(window, close, window, closing);
            device.Download();

            Assert.True(closing.Cancel);
            Assert.Equal(Resource("ConfirmCloseDuringDownload"), TestRun.Shown);
            Assert.Equal(DeviceStatus.Ready, device.Status);
            // The window is taken out of the list so that Dispose does not close it a second time.
            windows.Remove(window);
            TestRun.Close(window); // fails if the close is refused
        }

        [Fact]
        public void NeverCalibratedLoggerPopupSaysItWasNeverCalibrated()
        {
            // A logger that was never calibrated reports MTEPOCH as its calibration date.
            Assert.Equal(VelleNix.Extensions.MTEPOCH, device.CalibrationDate);

            TestRun.Call(NewWindow(), "DisplayCalPopups", new List<Device> { device });

            var text = File.ReadAllText(Preferences.PrefDir + "Notifications.log"); // the main window's notifications log
            // Only the text from the last mention of this logger's serial onward is checked, which
            // is its latest notification.
            text = text.Substring(text.LastIndexOf(device.SerialNumber));
            Assert.Contains(Resource("DeviceHasNeverBeenCalibrated"), text);
            Assert.DoesNotContain("0002", text);
        }

        [Fact]
        public void Co2ZeroAirAndNitrogenCalibrationsAreRunByTheCo2Logger()
        {
            var co2 = AttachOther(Device.DeviceModel.DL5052A);
            // The simulated first logger is taken before the second attach changes others.Last().
            var simulated = others.Last();
            var second = AttachOther(Device.DeviceModel.DL5052A); // both selected
            Assert.IsAssignableFrom<ICO2>(co2);
            Assert.IsNotAssignableFrom<ICO2>(device);

            var window = WindowSelecting(co2);
            TestRun.Call(window, "Device_LoggerAttached", second);
            window.lstDevices.SelectedItems.Add(second);
            TestRun.Call(window, "ZeroAir_Executed", null, null);
            TestRun.Call(window, "ZeroCO2_Executed", null, null);

            // Each selected CO2 logger ran both calibrations, fresh air first and then nitrogen.
            Assert.All(new[] { simulated, others.Last() }, s => Assert.Equal("FreshAirCalibration NitrogenCalibration", string.Join(" ", s.GasCalibrations)));
            Assert.Equal(DateTime.Today, co2.CalibrationDate.Date);
        }

        [Fact]
        public void BatteryPassivationRunsOnA1000RAndIsNotOfferedByADisplayLogger()
        {
            var usb = AttachOther(Device.DeviceModel.TempLogger);
            var simulated = others.Last();
            Assert.IsType<Device_1000R>(usb);
            Assert.True(usb.Features.CanPerformBatteryPassivationTest);
            Assert.False(device.Features.CanPerformBatteryPassivationTest);

            TestRun.Call(WindowSelecting(usb), "BatteryPassivationTest_Executed", null, null);
            TestRun.PumpUntil(() => simulated.PassivationTests > 0, 2); // the main window hears the logger's status on its thread

            Assert.Equal(1, simulated.PassivationTests);
        }

        [Fact]
        public void ThermocoupleConverterConvertsEveryTypeItOffers()
        {
            // NIST ITS-90 tables: emf (mV, reference junction at 0 °C) at a temperature; None and Off read plain millivolts
            var reference = new Dictionary<ThermocoupleTypes, (double mV, double celsius)>
            {
                [ThermocoupleTypes.J] = (27.393, 500), [ThermocoupleTypes.K] = (41.276, 1000), [ThermocoupleTypes.T] = (14.862, 300),
                [ThermocoupleTypes.E] = (37.005, 500), [ThermocoupleTypes.R] = (10.506, 1000), [ThermocoupleTypes.S] = (9.587, 1000),
                [ThermocoupleTypes.B] = (4.834, 1000), [ThermocoupleTypes.N] = (36.256, 1000),
                [ThermocoupleTypes.None] = (12.5, 12.5), [ThermocoupleTypes.Off] = (-3.25, -3.25),
            };
            var vm = new LORRIRIA.Helper_Classes.TCConverterVM();
            Assert.Equal(ThermocoupleTypes.None, vm.SelectedTCType);
            // The converter offers exactly the types in the table, no more and no fewer.
            Assert.Equal(reference.Keys.OrderBy(t => t), vm.TCTypes.OrderBy(t => t));

            foreach (var type in vm.TCTypes)
            {
                vm.SelectedTCType = type;
                vm.MVVals = reference[type].mV.ToString();
                vm.AmbientVals = "0";
                vm.ConvertCommand.Execute(null);
                // The tolerance is 0.2 °C around each table temperature.
                Assert.True(Math.Abs(double.Parse(vm.OutVals.Trim()) - reference[type].celsius) < 0.2, $"{type}: {vm.OutVals}");
            }
        }

        [Fact]
        public void DevicePropertiesEditedAreWrittenToTheLoggerOnOk()
        {
            var dialog = new DevicePropertiesDialog(device);
            dialog.Device.ID = "Freezer 2"; // the General page's device ID box
            dialog.Device.EngineeringUnitStatus.Enabled = true; // the engineering units page's check box
            var alarm = dialog.Device.Channels[0].AlarmSettings; // the alarm page (enabled by HasAlarmSettings): its check boxes and slider
            alarm.Status.IsEnabled = alarm.Status.IsHighAlarmEnabled = true;
            alarm.AlarmSetpoint.High = 30.5;
            Assert.NotEqual("Freezer 2", device.ID);

            // OK_Click is private, so it is invoked through reflection. Refresh then reads back
            // what was written to the logger.
            typeof(DevicePropertiesDialog).GetMethod("OK_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, new object[] { null, null });
            device.Refresh();

            Assert.True(dialog.DialogResult);
            Assert.Equal("Freezer 2", device.ID);
            Assert.True(device.EngineeringUnitStatus.Enabled);
            Assert.True(device.IsEngineeringUnitEnabled(0));
            Assert.True(device.Channels[0].AlarmSettings.Status.IsHighAlarmEnabled);
            Assert.Equal(30.5, device.Channels[0].AlarmSettings.AlarmSetpoint.High);
        }

        [Fact]
        public void MemoryDumpReadsBackThroughTheDeviceParser()
        {
            // the user dumps the selected logger's memory (the main window reads it and shows it in a viewer window)
            device.SetPassword("1234");
            var window = WindowSelecting(device);
            DataViewer viewer = null;
            TestRun.WithWorkers(() =>
            {
                TestRun.Call(window, SecurityDatabaseTests.XamlHandler("MainWindow.xaml", "Click", "Memory dump"), window, null);
                // Waits for the viewer window to appear and for the dump worker to finish.
                Assert.True(TestRun.PumpUntil(() => (viewer = System.Windows.Application.Current.Windows.OfType<DataViewer>().SingleOrDefault()) != null && BusyThreads(window) == 0));
            });
            viewer.Close();
            Device parsed = null;
            TestRun.WithUser(dialog =>
            {
                if (dialog is ErrorDeviceParseDialog parser) // the user pastes the dump into the device parser and presses OK
                {
                    var vm = (ErrorDeviceParseVM)parser.DataContext;
                    vm.ReportText = ((TextBox)viewer.Content).Text;
                    vm.OkCommand.Execute(null);
                }
                else if (dialog is DevicePropertiesDialog properties) // then reads the properties of the device parsed, and closes them
                {
                    parsed = properties.Device;
                    properties.DialogResult = false;
                }
            }, () => TestRun.Call(window, SecurityDatabaseTests.XamlHandler("MainWindow.xaml", "Click", "Device parser"), window, null));

            Assert.Equal(device.ModelInformation.Model, parsed.ModelInformation.Model);
            Assert.Equal(device.ModelRevision.ToString(), parsed.ModelRevision.ToString());
            Assert.Equal(device.SerialNumber, parsed.SerialNumber);
            Assert.True(parsed.ValidatePassword("1234"));
            Assert.IsType<Device_2000Series>(parsed);
        }

        /// <summary>
        /// Writes a one-record Intel HEX file. The data bytes are the model (low byte first), the
        /// major and minor revision, and four filler bytes. The record starts with length 08,
        /// address 0000 and type 00. The checksum is the two's complement of the byte sum, so all
        /// bytes of the record add up to 0 mod 256. ":00000001FF" is the end-of-file record.
        /// </summary>
        private static string HexImage(Device.DeviceModel model, byte major, byte minor)
        {
            var data = new byte[] { (byte)(int)model, (byte)((int)model >> 8), major, minor, 0xDE, 0xAD, 0xBE, 0xEF };
            var record = new byte[] { (byte)data.Length, 0x00, 0x00, 0x00 }.Concat(data).ToList();
            record.Add((byte)(-record.Sum(b => b) & 0xFF));
            var file = Path.GetTempFileName();
            File.WriteAllLines(file, new[] { ":" + string.Concat(record.Select(b => b.ToString("X2"))), ":00000001FF" });
            return file;
        }

        [Fact]
        public void HexFirmwareImageSetsTheLoggersRevisionAndAnotherModelsImageIsRefused()
        {
            device.FirmwareUpdate(HexImage(device.ModelInformation.Model, 2, 5)); // as the Update firmware command runs it
            // Major 2 and minor 5 read back as "2.05".
            Assert.Equal("2.05", device.ModelRevision.ToString());
            // An image for another model throws InvalidDataException and leaves the revision
            // unchanged.
            Assert.Throws<InvalidDataException>(() => device.FirmwareUpdate(HexImage(Device.DeviceModel.RFC1000, 3, 0)));
            Assert.Equal("2.05", device.ModelRevision.ToString());
        }

        [Fact]
        public void EmptyWirelessDownloadCompletesTheLoggersBatchEntry()
        {
            // the user claims a wireless logger that logged and was stopped, and downloads it; it was reset from elsewhere meanwhile
            var wireless = AttachOther(Device.DeviceModel.TempLogger, DeviceFactory.BoardWSubtypeFlag, wireless: true);
            var simulated = others.Last();
            var window = WindowSelecting(wireless);
            TestRun.Call(window, Handler("Claim"), window, null);
            wireless.Start();
            wireless.Stop();
            // The reset clears the logger's memory behind the program's back, so the download
            // finds no readings.
            simulated.Exchange(LoggerCommand.Reset, null, null);
            // The window's private batch list. It is empty at the end once the logger's entry has
            // been completed.
            var groups = (List<Dictionary<Device, List<DeviceDownloadStatus>>>)typeof(MainWindow).GetField("batchDownloadDeviceGroups", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
            TestRun.Shown = null;

            SecurityDatabaseTests.LoggedIn(UserPermissions.DownloadData, user =>
            {
                TestRun.Call(window, Handler("Download"), window, null);
                Assert.True(TestRun.PumpUntil(() => TestRun.Shown != null, 5)); // the logger was asked: it has no readings, and says so
            });

            Assert.Equal(string.Format(Resource("DeviceDoesNotContainDataFormat"), wireless.SerialNumber, wireless.ID), TestRun.Shown);
            Assert.Empty(groups);
        }

        [Fact]
        public void DownloadStoresTheLoggersReadingsInTheDatabaseAndOpensTheirGraph()
        {
            var template = device.Clone();
            // The logger stops after 4 readings. The sleep lets it take them before the download,
            // which is expected to store exactly 4.
            template.ReadingRate = new Device.ReadingRateInfo(0.05);
            template.StopReading = 4;
            device.Start(false, template);
            Thread.Sleep(600);
            device.Refresh();
            var window = WindowSelecting(device);

            SecurityDatabaseTests.LoggedIn(UserPermissions.DownloadData, user =>
            {
                TestRun.Call(window, Handler("Download"), window, null);
                Assert.True(TestRun.PumpUntil(() => window.CurrentReport != null));
            });

            var dataset = window.CurrentReport.Children.Datasets.Single();
            Assert.Equal(device.SerialNumber, dataset.Device.SerialNumber);
            Assert.Equal(4, MTDB.GetDatasetByID(dataset.DatabaseKey).Readings.Count);
        }

        [Fact]
        public void DownloadsAfterOneThatCannotBeStoredAreStillStored()
        {
            var window = NewWindow();
            var gone = ReportsTests.Make(DateTime.Now, new double[] { 21 });
            gone.DatabaseKey = long.MaxValue; // read from the database once, deleted there since
            var fresh = ReportsTests.Make(DateTime.Now, new double[] { 22, 23 });

            // The dataset that fails goes first, to show that the next one is still stored.
            window.ProcessDownload(gone);
            window.ProcessDownload(fresh);

            // A positive DatabaseKey means the dataset was stored.
            Assert.True(TestRun.PumpUntil(() => fresh.DatabaseKey > 0, 10));
            Assert.Equal(2, MTDB.GetDatasetByID(fresh.DatabaseKey).Readings.Count);
        }

        [Fact]
        public void StopStopsTheSelectedLoggerOnceItsPasswordIsGiven()
        {
            device.SetPassword("4711");
            device.Start();
            var window = WindowSelecting(device);
            void Stop(Action<PasswordDialog> user) => TestRun.WithUser(dialog => user((PasswordDialog)dialog), () =>
            {
                TestRun.Call(window, Handler("Stop"), window, null);
                TestRun.PumpUntil(() => BusyThreads(window) == 0);
                device.Refresh();
            });

            SecurityDatabaseTests.LoggedIn(UserPermissions.StartStopDevice, user =>
            {
                Stop(dialog => dialog.DialogResult = false); // Cancel
                Assert.True(device.IsRunning);
                Stop(dialog => { dialog.txtOldPassword.Password = "4711"; TestRun.Call(dialog, "OK_Click", dialog, null); });
            });

            Assert.False(device.IsRunning);
            // Stopping also leaves the logger disarmed.
            Assert.False(device.IsArmed);
        }

        [Fact]
        public void BatchStartFromOneLoggersSettingsKeepsEachLoggersSerialCalibrationChannelNamesBootCountAndCloudID()
        {
            // the user selects a logger, runs Batch start with its settings written to all, and presses Stop once each logger is started
            var first = AttachOther(Device.DeviceModel.DLHumDew);
            var second = AttachOther(Device.DeviceModel.DLHumDew);
            var memory = DeviceConfiguration.FromBytes(others.Last().Exchange(LoggerCommand.ReadConfiguration, null, null));
            // The boot count is stored as a 4-byte unsigned value.
            memory.Blocks[(int)ConfigTypes.BootCount] = BitConverter.GetBytes(7u); // the second logger's memory: the boots it counted
            var cloud = memory.LeadScreenUID = Guid.NewGuid(); // and the cloud's claim (the program only reads it)
            others.Last().Exchange(LoggerCommand.WriteConfiguration, memory.ToBytes(), null);
            second.Refresh();
            first.Channels[0].Name = "Cooler";
            second.Channels[0].Name = "Freezer";
            second.Channels[0].Calibration[0] = 1.5;
            second.WriteCalibration(new DateTime(2026, 3, 4), false);
            string serial = second.SerialNumber;
            var window = WindowSelecting(first);

            TestRun.WithUser(dialog =>
            {
                // The first dialog is the Start dialog, with batch write chosen. The next one
                // shown is the batch log window.
                if (dialog is StartDialog start)
                {
                    start.cbBatchWriteSettings.IsChecked = true;
                    TestRun.Call(start, "btnStart_Click", null, null);
                    return;
                }
                var batch = (BatchStartLogWindow)dialog;
                TestRun.Call(batch, "Window_Loaded", batch, null); // shown, it starts the attached loggers of the model
                // Waits until the log has a "started" line for each logger, then presses Stop.
                TestRun.PumpUntil(() => new[] { first, second }.All(d => batch.txtLog.Text.Contains(string.Format(LORRIRIA.Properties.BatchStartRes.StartedDeviceBatchFormat, d.SerialNumber, d.ID))));
                TestRun.Call(batch, "btnStop_Click", null, null);
            }, () => TestRun.Call(window, Handler("BatchStart"), window, null));
            second.Refresh();
            // Reads the logger's cloud data, so that LeadScreenUID below comes from the logger
            // itself.
            second.CheckDeviceForCloud();

            Assert.True(second.IsRunning);
            Assert.Equal(serial, second.SerialNumber);
            Assert.Equal(1.5, second.Channels[0].Calibration[0]);
            Assert.Equal("Freezer", second.Channels[0].Name);
            Assert.Equal(cloud, second.CloudInfo.LeadScreenUID);
            Assert.Equal(7u, LORRIRIA.Device_Properties_UI.UInt32DiagnosticConverter.Instance.Convert(second, typeof(string), "BootCount", null)); // as Properties > Diagnostics shows it
        }

        [Fact]
        public void StartDialogArmsTheSelectedLoggersForAPushButtonStartWithItsDelayAndReadingsToStopAfter_AClaimedWirelessOneStaysClaimed()
        {
            // the user selects this logger and a wireless one this program claimed, opens Start, and picks a push-button start
            // 90 s after the push and a stop after 4 readings: both are armed with this logger's settings, each keeps its owner
            var wireless = (MiWiDevice)AttachOther(Device.DeviceModel.TempLogger, wireless: true);
            wireless.Claim();
            var window = WindowSelecting(device);
            TestRun.Call(window, "Device_LoggerAttached", wireless);
            window.lstDevices.SelectedItems.Add(wireless);

            SecurityDatabaseTests.LoggedIn(UserPermissions.StartStopDevice, user =>
            {
                TestRun.WithUser(dialog =>
                {
                    var start = (StartDialog)dialog;
                    start.rbStartManual.IsChecked = start.rbStopReadings.IsChecked = true;
                    start.tsManualDelay.Value = TimeSpan.FromSeconds(90);
                    start.txtStopReadings.Value = 4;
                    TestRun.Call(start, "btnStart_Click", null, null);
                }, () => TestRun.Call(window, Handler("CustomStart"), window, null));
                TestRun.PumpUntil(() => BusyThreads(window) == 0);
            });

            var readBack = System.Threading.Tasks.Task.Run(() => { device.Refresh(); wireless.Refresh(); }); // off the UI thread, which
            TestRun.PumpUntil(() => readBack.IsCompleted); // hears the loggers go busy (the main window's own refresh after an armed start)
            foreach (var started in new[] { device, wireless })
            {
                Assert.True(started.IsArmed && started.IsPushbuttonEnabled, started.SerialNumber);
                Assert.Equal(90, DeviceConfiguration.FromBytes(started.Configuration).PushbuttonDelaySeconds);
                Assert.Equal(4, started.StopReading);
            }
            // The program claimed the wireless logger before the start, and it still owns it
            // afterward.
            Assert.True(wireless.IsMine);
        }

        [Fact]
        public void StartDialogWithTimedStopShowsNoLogTimeWhileItsStopDateIsCleared()
        {
            var start = new StartDialog(new[] { device });
            // All other start and stop choices are cleared, so only the timed stop is selected.
            start.rbStartManual.IsChecked = start.rbStartDelay.IsChecked = start.rbStopManual.IsChecked = start.rbStopReadings.IsChecked = false;
            start.rbStopTimed.IsChecked = true;
            TestRun.Call(start, "rbStopTimed_Checked", null, null);

            start.dtTimedStop.Value = null; // the user cleared the box, a second passes
            TestRun.Call(start, "logTimer_Tick", null, EventArgs.Empty);

            // With no stop date, the log time shown is zero.
            Assert.Equal(TimeSpan.Zero, start.grpLogTime.DataContext);
        }

        [Fact]
        public void StartDialogPropertiesOfOneLoggerShowItsIDWithNoBoxToEditIt()
        {
            // the user opens Properties in the Start dialog of one logger: a start keeps the logger's own ID, so it is shown read-only
            Grid general = null;
            TestRun.WithUser(properties => general = (Grid)TestRun.Call(properties, "GeneralPage"), // the page of its General tab
                () => TestRun.Call(new StartDialog(new[] { device }), "btnProperties_Click", null, null));

            // No TextBox means the ID is shown but cannot be edited.
            Assert.Empty(general.Children.OfType<TextBox>());
        }

        [Fact]
        public void ResetClearsTheRunningLoggersReadingsOnlyWhenConfirmed()
        {
            // the user resets the selected running logger: answering No leaves it running, Yes clears its readings and readies it
            device.Start();
            var window = WindowSelecting(device);
            void Reset(System.Windows.MessageBoxResult click)
            {
                TestRun.Answering(click, () => TestRun.Call(window, Handler("Reset"), window, null)); // the user's click on its question
                TestRun.PumpUntil(() => BusyThreads(window) == 0);
                device.Refresh();
            }

            SecurityDatabaseTests.LoggedIn(UserPermissions.Resetdevice, user =>
            {
                Reset(System.Windows.MessageBoxResult.No);
                Assert.True(device.IsRunning && device.HasData);
                Reset(System.Windows.MessageBoxResult.Yes);
            });

            Assert.False(device.IsRunning || device.IsArmed);
            // The confirmed reset leaves the logger with no readings.
            Assert.Equal(0, device.Readings);
        }

        [Fact]
        public void ProgramSerialRefusesABlankSerialNumberAndWritesANewOne()
        {
            // with the serial mode password given in Options, the user programs the selected logger's serial number: OK on a blank
            // box is refused with a message, then the new number typed is written
            var window = WindowSelecting(device);
            window.IsAdvancedModeEnabled = false; // WPF's default (Mono's WindowsBase reads an unset bool property as null)
            window.IsSerialSetModeEnabled = true; // as Options sets it before it runs Program serial
            // Only the first character changes: for example, "J1a2b3c4d" becomes "N1a2b3c4d".
            string serial = "N" + device.SerialNumber.Substring(1);
            TestRun.WithUser(dialog =>
            {
                TestRun.Shown = null;
                // OK on a blank box shows a message and leaves DialogResult null, so the dialog
                // stays open.
                TestRun.Call(dialog, "btnOK_Click", null, null);
                Assert.NotNull(TestRun.Shown);
                Assert.Null(dialog.DialogResult);
                ((TextBox)typeof(InputDialog).GetField("txtInput", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog)).Text = serial;
                TestRun.Call(dialog, "btnOK_Click", null, null);
            }, () => TestRun.Call(window, Handler("ProgramSerial"), window, null));
            device.Refresh();

            Assert.Equal(serial, device.SerialNumber);
        }

        [Fact]
        public void QuickStartShortcutStartsTheSelectedLoggerWithOneAuditEntry()
        {
            // the main window's XAML joins the command (Ctrl+D, Q) to its work: the binding's Executed, not a button's Click as well
            string executed = Handler("QuickStart");
            // No Click handler is bound to the command, so the shortcut starts the logger only
            // once and writes one audit entry.
            Assert.Null(SecurityDatabaseTests.XamlHandler("MainWindow.xaml", "Click", "{x:Static local:DeviceCommands.QuickStart}"));

            var window = WindowSelecting(device);
            SecurityDatabaseTests.LoggedIn(UserPermissions.StartStopDevice, user =>
            {
                TestRun.Call(window, executed, window, null); // what WPF runs for the shortcut
                TestRun.PumpUntil(() => BusyThreads(window) == 0);
            });

            Assert.True(device.IsRunning);
            Assert.Single(SecurityDatabaseTests.AuditTrail(), e => e.EndsWith(string.Format(LORRIRIA.Properties.AuditTrailRes.StartedDeviceFormat, device.SerialNumber, device.ID)));
        }

        [Fact]
        public void TwoCalibrationPointsGiveTheGainAndOffset_AlsoWhenConvertedToTheSensorUnit()
        {
            var twoPoint = new CalibrationSetting { Unit = device.Channels[0].SensorUnit };
            twoPoint.ExpectedScale.Low = 0;
            twoPoint.ExpectedScale.High = 100;
            twoPoint.ActualScale.Low = 2;
            twoPoint.ActualScale.High = 104;
            // Gain is (104 - 2) / (100 - 0) = 1.02. The offset is the actual reading at an
            // expected 0, which is 2.
            Assert.Equal(1.02, twoPoint.Gain, 9);
            Assert.Equal(2, twoPoint.Offset, 9);

            var setting = new CalibrationSetting { Unit = TemperatureF.Instance };
            setting.ExpectedScale.Low = 32;
            setting.ExpectedScale.High = 212;
            setting.ActualScale.Low = 33.8;
            setting.ActualScale.High = 213.8;

            // Fahrenheit to Celsius: 32 becomes 0, 212 becomes 100, 33.8 becomes 1 and 213.8
            // becomes 101. That gives a gain of (101 - 1) / 100 = 1 and an offset of 1.
            setting.ConvertScaleUnit(TemperatureC.Instance);

            Assert.Equal(0, setting.ExpectedScale.Low, 9);
            Assert.Equal(101, setting.ActualScale.High, 9);
            Assert.Equal(1, setting.Gain, 9);
            Assert.Equal(1, setting.Offset, 9);
        }

        [Fact]
        public void EngineeringUnitsWizardAppliesAUnitToTheLoggersChannel()
        {
            // the user applies a unit to the selected logger: the wizard opens, its pages filled in, Next to the applying page, Finish
            EngineeringUnitsWizard shown = null;
            var window = WindowSelecting(device);
            TestRun.WithWorkers(() => TestRun.WithUser(dialog =>
            {
                var wizard = shown = (EngineeringUnitsWizard)dialog;
                var unit = ((UnitsWizard)wizard.wizard.Tag).MultipleUnits[0].Unit; // what the wizard's pages fill in
                unit.Description = "Tank level";
                unit.Label = "%";
                // This maps a reference range of 0..100 to 10..60, so 40 becomes 10 + 0.4 × 50 =
                // 30, as checked at the end.
                unit.ReferenceUnitScale = new Scale(0, 100);
                unit.EngineeringUnitScale = new Scale(10, 60);
                // Runs the handler WPF calls when the wizard moves forward from the confirm page
                // to the applying page.
                TestRun.Call(wizard, "applyingPage_Selecting", wizard.applyingPage, new WizardSelectedPageChangeEventArgs(wizard.confirmPage, wizard.applyingPage, WizardSelectedPageChangeSelectionFlags.NavigateForward));
                // Finish is pressed only if the finish page is reached within the wait. Otherwise
                // DialogResult stays unset and the assertion below fails.
                if (TestRun.PumpUntil(() => wizard.wizard.SelectedPage == wizard.finishPage, 5))
                    TestRun.Call(wizard, "wizard_Finish", wizard.wizard, null);
            }, () => TestRun.Call(window, Handler("ApplyEngineeringUnit"), window, null)));
            device.Refresh();

            Assert.True(shown.DialogResult);
            Assert.True(device.Channels[0].HasEngineeringUnits);
            Assert.Equal("%", device.Channels[0].EngineeringUnit.Label);
            Assert.Equal(30, device.Channels[0].EngineeringUnit.FromReferenceUnit(40), 9);
        }

        [Fact]
        public void OnlyARateUnitShowsTheCountPerSecondOfTheReadingInterval()
        {
            var rate = new EngineeringUnitModel { IsRate = true, Unit = new EngineeringUnit(Pulse.Instance, false) };
            var count = new EngineeringUnitModel { Unit = new EngineeringUnit(Pulse.Instance, false) };

            rate.ApplyRateConversion();
            count.ApplyRateConversion();

            var rateUnit = Assert.IsType<RateUnit>(rate.Unit.ApplicationUnit);
            // 10 pulses over a 5-second interval is a rate of 2 per second.
            Assert.Equal(2, Pulse.Instance.Convert(10, rateUnit, 5.0), 9);
            // A unit that is not a rate gets no application unit.
            Assert.Null(count.Unit.ApplicationUnit);
        }

        [Fact]
        public void PasswordDialogChangesThePasswordOnlyAfterTheOldOne()
        {
            // Returns the dialog's result. Null means OK was refused and the dialog stayed open.
            bool? Ok(string old, string password) // the device properties' password dialog, its boxes filled in and OK pressed
            {
                var dialog = new PasswordDialog(device, false);
                dialog.txtOldPassword.Password = old;
                dialog.txtPassword.Password = dialog.txtConfirmPassword.Password = password;
                TestRun.WithUser(progress => // its progress dialog (writing the password) is shown: rendered, it runs its work and closes
                {
                    TestRun.Call(progress, "OnContentRendered", EventArgs.Empty);
                    TestRun.PumpUntil(() => progress.DialogResult != null, 5);
                }, () => TestRun.Call(dialog, "OK_Click", dialog, null));
                return dialog.DialogResult;
            }

            // No password was set yet, so an empty old password is accepted.
            Assert.True(Ok("", "4711"));
            Assert.Null(Ok("4712", "")); // the old password is wrong: refused
            Assert.True(device.ValidatePassword("4711"));
            // An empty new password, given with the right old one, removes the password.
            Assert.True(Ok("4711", ""));
            device.Refresh();
            Assert.False(device.IsPasswordSet);
        }
    }
}
