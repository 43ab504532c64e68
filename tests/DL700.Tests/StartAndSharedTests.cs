using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Threading;
using VelleNix;
using VelleNix.Communications;
using VelleNix.Simulation;
using WPFLocalizeExtension.Engine;
using LORRIRIA;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using Xunit;

namespace DL700.Tests
{
    /// <summary>The program's start without its windows: settings and language, the attached loggers, shared helpers.</summary>
    public class StartAndSharedTests
    {
        [Fact]
        public void FirstStartMakesTheFirstAccountLogsItInAndOpensTheMainWindow_OrEndsWhenTheUserClosesTheDialog()
        {
            InProgramDomain<ProgramStart>(start => Assert.Equal(new[] { "LORRIRIA.MainWindow", "Ann", "True", "True" }, start.StartProgram(NewFolder(), true)));
            InProgramDomain<ProgramStart>(start => Assert.Equal(new[] { null, null, "True", "True" }, start.StartProgram(NewFolder(), false)));
        }

        [Fact]
        public void AttachedLoggerIsInTheMainWindowsDeviceListAfterStart()
        {
            string loggers = Environment.GetEnvironmentVariable(UsbDriver.Setting);
            try
            {
                Environment.SetEnvironmentVariable(UsbDriver.Setting, "DLHum:SIMSTART1:2");
                InProgramDomain<ProgramStart>(start => Assert.Equal(new[] { "SIMSTART1" }, start.OpenMainWindow(Settings.Default.PrefDir, ProgramStart.Loggers)));
            }
            finally
            {
                Environment.SetEnvironmentVariable(UsbDriver.Setting, loggers);
            }
        }

        private static string NewFolder() => Path.Combine(Path.GetTempPath(), "dl700-start-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

        internal static void InProgramDomain<T>(Action<T> test) where T : MarshalByRefObject
        {
            AppDomainSetup setup = AppDomain.CurrentDomain.SetupInformation;
            setup.AppDomainManagerAssembly = typeof(ProgramDomain).Assembly.FullName;
            setup.AppDomainManagerType = typeof(ProgramDomain).FullName;
            AppDomain domain = AppDomain.CreateDomain("start", null, setup); // the started search and the window's static events stay there
            try
            {
                test((T)domain.CreateInstanceAndUnwrap(typeof(T).Assembly.FullName, typeof(T).FullName));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        /// <summary>A domain whose entry assembly is the program, as when it runs.</summary>
        public class ProgramDomain : AppDomainManager
        {
            public override Assembly EntryAssembly => typeof(App).Assembly;
        }

        /// <summary>The main window on a UI thread, which then runs what the device search hands it until a logger is in its device list.</summary>
        public class ProgramStart : MarshalByRefObject
        {
            internal static void Prepare(string prefDir)
            {
                Settings.Default.PrefDir = prefDir; // and the program is the entry assembly (Mono ignores ProgramDomain's)
                TestRun.KeepSettings();
                Settings.Default.CallUpgrade = false; // Upgrade would reload what an earlier test in this run saved (another PrefDir)
                if (Assembly.GetEntryAssembly() == null) AppDomain.CurrentDomain.ExecuteAssembly(typeof(App).Assembly.Location);
            }

            /// <summary>
            /// App's start on a UI thread, in a preferences folder of its own (no users yet): the user makes the first account
            /// and logs in with it, or closes the first dialog; then the main window, its user, the database read and UI task factory.
            /// </summary>
            public string[] StartProgram(string prefDir, bool answer)
            {
                Prepare(prefDir);
                return OnUIThread(() =>
                {
                    SynchronizationContext.SetSynchronizationContext(new SynchronizationContext()); // WPF's is the dispatcher's, which Mono lacks
                    var app = new App();
                    TestRun.WithUser(answer ? Answer : (Action<System.Windows.Window>)null,
                        () => typeof(App).GetMethod("Application_Startup", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(app, new object[] { app, null }));
                    return new[] { app.MainWindow?.GetType().FullName, LORRIRIA.Security.Secure.CurrentUser?.FirstName,
                        (VelleNix.Dataset.FetchFromDatabase != null).ToString(), (UITaskFactoryHelper.UIFactory != null).ToString() };
                });
            }

            // a part of the program on a UI thread of its own (STA, as the program's Main: its windows need it): what it gives or throws
            internal static string[] OnUIThread(Func<string[]> part)
            {
                string[] result = null;
                var ui = new Thread(() =>
                {
                    try
                    {
                        result = part();
                    }
                    catch (Exception ex)
                    {
                        result = new[] { ex.ToString() };
                    }
                });
                ui.SetApartmentState(ApartmentState.STA);
                ui.Start();
                ui.Join();
                return result;
            }

            // the user at each dialog the start shows: the new account's fields, then the login
            private static void Answer(System.Windows.Window window)
            {
                if (window is LORRIRIA.Security.AccountSetupDialog setup)
                {
                    setup.txtFirstName.Text = "Ann";
                    setup.txtLastName.Text = "Lee";
                    setup.txtEmail.Text = "ann@lab.example";
                    setup.txtPassword.Password = setup.txtPasswordConfirm.Password = "Secret#1";
                    TestRun.Call(setup, "OK_Click", setup, null);
                }
                else if (window is LORRIRIA.Security.LoginDialog login)
                    LogIn(login, LORRIRIA.Security.Secure.CurrentUserName);
            }

            // the user types the name and the password "Secret#1" into the login dialog and clicks OK
            internal static void LogIn(LORRIRIA.Security.LoginDialog login, string username)
            {
                login.txtUsername.Text = username;
                login.txtPassword.Password = "Secret#1";
                TestRun.Call(login, "OK_Click", login, null);
            }


            /// <summary>
            /// The main window as the program starts it, on a UI thread (after what the user set before, in this domain's settings):
            /// what the test does with it there (the UI thread runs what the program's threads hand it while the test waits:
            /// TestRun.PumpUntil), then its close.
            /// </summary>
            public string[] OpenMainWindow(string prefDir, Func<MainWindow, string[]> use, Action before = null)
            {
                Prepare(prefDir);
                return OnUIThread(() =>
                {
                    before?.Invoke();
                    var window = new MainWindow(); // WPF raises Initialized (the XAML's handler) at the end of InitializeComponent
                    if (Type.GetType("Mono.Runtime") != null) // the stand-in WPF raises no events
                        TestRun.Call(window, SecurityDatabaseTests.XamlHandler("MainWindow.xaml", "Initialized"), window, EventArgs.Empty);
                    string[] result = use(window);
                    TestRun.Close(window);
                    return result;
                });
            }

            /// <summary>The serial numbers in the main window's device list once the device search has put a logger there.</summary>
            public static string[] Loggers(MainWindow window)
            {
                TestRun.PumpUntil(() => window.Devices.Count > 0);
                return window.Devices.Select(d => d.SerialNumber).ToArray();
            }
        }

        // the user's layout of the device list (as the grid keeps it when a column is moved, resized or sorted), saved as the
        // main window closes and restored by the next start's window; the report list's, also after a start that never showed it
        [Fact]
        public void ColumnLayoutSavedAtCloseIsReadAtTheNextStart()
        {
            string prefDir = NewFolder();
            InProgramDomain<ProgramStart>(start => start.OpenMainWindow(prefDir, window =>
            {
                window.lstDevices.ColumnInfo = new System.Collections.ObjectModel.ObservableCollection<ColumnInfo>
                {
                    new ColumnInfo { Header = "SerialNumber", DisplayIndex = 1, Width = 120, Visible = true, SortDirection = System.ComponentModel.ListSortDirection.Descending },
                    new ColumnInfo { Header = "Battery", DisplayIndex = 0, Width = 40, Visible = false },
                };
                Preferences.ReportGridColumnInfo = new System.Collections.ObjectModel.ObservableCollection<ColumnInfo> { new ColumnInfo { Header = "Title", Width = 90 } };
                return null;
            }));
            InProgramDomain<ProgramStart>(start => Assert.Equal(new[] { "SerialNumber 1 120 True Descending", "Battery 0 40 False " },
                start.OpenMainWindow(prefDir, window => window.lstDevices.ColumnInfo.Select(c => string.Join(" ", c.Header, c.DisplayIndex, c.Width, c.Visible, c.SortDirection)).ToArray())));
            InProgramDomain<ProgramStart>(start => Assert.Equal(new[] { "Title 90" },
                start.OpenMainWindow(prefDir, window => Preferences.ReportGridColumnInfo.Select(c => c.Header + " " + c.Width).ToArray())));
        }

        // the interop service the main window starts when the options enable it (HTTP, a user name and password): a client gets
        // the loggers in the window's device list, and is refused with a wrong password
        [Fact]
        public void InteropServiceOfTheMainWindowGivesItsLoggersToAClientWithTheInteropPassword()
        {
            InProgramDomain<ProgramStart>(start => Assert.Equal(new[] { "SIMINTEROP1", "refused" }, start.OpenMainWindow(Settings.Default.PrefDir, window =>
            {
                UsbDriver.Attach(Device.DeviceModel.DLHum, "SIMINTEROP1", 2);
                ProgramStart.Loggers(window);
                var interop = new LORRIRIA.PreferenceUI.InteropVM();
                interop.LoadSettings();
                Assert.NotEqual(interop.Key, Settings.Default.InteropPassword); // the options keep the password encrypted
                var client = System.Threading.Tasks.Task.Run(() =>
                {
                    using (var factory = new System.ServiceModel.ChannelFactory<IInteropService>(new System.ServiceModel.BasicHttpBinding(), interop.HTTPAddress))
                    {
                        var service = factory.CreateChannel();
                        var answers = service.GetDevices(interop.UserName, interop.Key).ToList();
                        try
                        {
                            service.GetDevices(interop.UserName, "wrong");
                        }
                        catch (System.ServiceModel.FaultException) // its reason (wrong credentials) is Mono's internal error there
                        {
                            answers.Add("refused");
                        }
                        return answers.ToArray();
                    }
                });
                TestRun.PumpUntil(() => client.IsCompleted); // GetDevices asks the UI thread for the device list
                Interop(false); // off again for the next start in this domain's settings, which the close saves
                return client.Result;
            }, () => Interop(true))));
        }

        // the interop page of the options, saved
        private static void Interop(bool enabled) => new LORRIRIA.PreferenceUI.InteropVM
            { EnableMaster = enabled, EnableHTTP = true, ServiceName = "DL700", HTTPPort = OptionsWirelessBrandingTests.FreePort(), UserName = "lab", Key = "s3cret" }.SaveChanges();

        [Fact]
        public void StartLoadsTheSavedLanguageAndCarriesEarlierSettingsOverOnce()
        {
            var thread = Thread.CurrentThread;
            CultureInfo culture = thread.CurrentCulture, uiCulture = thread.CurrentUICulture;
            int saved = Settings.Default.Culture;
            try
            {
                Settings.Default.CallUpgrade = true;
                AppSettings.Load();
                Assert.False(Settings.Default.CallUpgrade);
                Settings.Default.Culture = new CultureInfo("de-DE").LCID;
                AppSettings.Load();
                Assert.Equal("de-DE", LocalizeDictionary.Instance.Culture.Name);
                Assert.Equal("de-DE", thread.CurrentUICulture.Name);
            }
            finally
            {
                Settings.Default.Culture = saved;
                thread.CurrentCulture = culture;
                thread.CurrentUICulture = uiCulture;
                LocalizeDictionary.Instance.Culture = uiCulture;
            }
        }

        [Fact]
        public void TimesAreShownIn24HoursWhenTheUserAsksForIt()
        {
            var thread = Thread.CurrentThread;
            CultureInfo culture = thread.CurrentCulture;
            int saved = Settings.Default.TimeFormat;
            try
            {
                thread.CurrentCulture = new CultureInfo("en-US");
                Settings.Default.TimeFormat = (int)TimeFormat.System;
                Assert.Equal("h:mm:ss tt", Helpers.GetTimeFormat());
                Settings.Default.TimeFormat = (int)TimeFormat.Force24Hour;
                Assert.Equal("H:mm:ss", Helpers.GetTimeFormat());
                Assert.Equal("M/d/yyyy H:mm:ss", Helpers.GetDateTimeFormat());
            }
            finally
            {
                Settings.Default.TimeFormat = saved;
                thread.CurrentCulture = culture;
            }
        }

        // ObdaLio's colour dialog through its static helper: OK hands back the colour picked, Cancel the one it began with
        [Fact]
        public void ColorDialogHandsBackThePickedColourOrOnCancelTheFirst()
        {
            string Button(string content) => SecurityDatabaseTests.XamlHandler("../ObdaLio/ColorPickerDialog.xaml", "Click", content);
            System.Windows.Media.Color picked = default, red = System.Windows.Media.Color.FromArgb(255, 200, 0, 0), blue = System.Windows.Media.Color.FromArgb(255, 0, 0, 200);
            TestRun.WithUser(w =>
            {
                var picker = (ActiproSoftware.Windows.Controls.ColorSelection.SpectrumColorPicker)w.GetType().GetField("spectrumColorPicker", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(w);
                picker.SelectedColor = red;
                TestRun.Call(w, Button("OK"), w, null);
            }, () => Assert.True(ObdaLio.ColorPickerDialog.ShowDialog(blue, out picked)));
            Assert.Equal(red, picked);

            TestRun.WithUser(w => TestRun.Call(w, Button("Cancel"), w, null),
                () => Assert.False(ObdaLio.ColorPickerDialog.ShowDialog(blue, out picked)));
            Assert.Equal(blue, picked);
        }
    }
}
