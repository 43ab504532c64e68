using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using LORRIRIA;
using LORRIRIA.Cloud;
using LORRIRIA.PreferenceUI;
using LORRIRIA.PrivateLabel;
using PRIRONOR.Cloud.Common.DB.ModelDefs;
using PRIRONOR.Cloud.Common;
using PRIRONOR.Cloud.Common.DB;
using PRIRONOR.Cloud.DB.API;
using PRIRONOR.Cloud.DB.API.ApiData;
using VelleNix;
using VelleNix.Communications;
using Xunit;

// The program's cloud account (the MT4Api that CloudManager.Manager is) against the stand-in cloud server
public class CloudTests : IDisposable
{
    readonly CloudServer.Server _server;
    readonly MT4Api _api;
    readonly Device _dev = Device.CreateVirtualDevice(Device.DeviceModel.ADL200);

    public CloudTests()
    {
        // The same free-port step as ApiClientTests.FreePort: the OS picks an unused port, which
        // is then released for the server.
        var l = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        l.Start();
        int port = ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        _server = new CloudServer.Server(port);
        // A logger limit of 5, which the Cloud tab later shows as "0 of 5".
        _server.AddAccount("ann@example.com", "s3cret", 5);
        _api = new MT4Api(new ServerInterface(DbAuth.Clients.MT4, "127.0.0.1:" + port), new Version(1, 0));
        _dev.SerialNumber = "L100";
    }

    public void Dispose() => _server.Dispose();

    [Fact]
    public void KeyOfAnEarlierLoginLogsInAgainAndABadKeyDoesNot()
    {
        _api.Login("ann@example.com", "s3cret", null);
        string key = _api.AuthenticationData;
        _api.Logout();

        // The key that AuthenticationData returned still logs in after Logout.
        Assert.Equal(CloudResult.Success, _api.Login(key));
        Assert.True(_api.IsLoggedIn);
        Assert.NotEqual(CloudResult.Success, _api.Login("not-a-key"));
        Assert.False(_api.IsLoggedIn);
        // A key that cannot be read leaves the account logged out and its state set to BadData.
        Assert.Equal(UserAuth.ValidationResults.BadData, _api.AccountState);
    }

    [Fact]
    public void RemovedLoggerLeavesTheClaimedListAndItsReadingsAreRefused()
    {
        _api.Login("ann@example.com", "s3cret", null);
        _api.AddLoggerToMyAccount(_dev);
        _api.StartLoggerSeries(_dev);
        Assert.Equal(CloudResult.Success, _api.RemoveLoggerFromMyAccount(_dev));
        Assert.Empty(_api.LoggersClaimedByMyAccount);
        // Once the logger is removed from the account, its readings are refused as not owned, even
        // though its series was started.
        Assert.Equal(CloudResult.EntityNotOwned, _api.AddLoggerReadings(_dev, new Device.ReadingValue[0]));
    }

    /// <summary>
    /// Stands in for the login view's password box. ClearPassword empties the password, as the view
    /// does after it is read.
    /// </summary>
    sealed class Login : LORRIRIA.Helper_Classes.ILogin
    {
        public string Password = "s3cret";
        public string GetPassword() => Password;
        public void ClearPassword() => Password = string.Empty;
    }

    // The main window started with a logger attached; then a brand with a cloud service (the program's Garnonor has none; the one
    // that has, VelleNix, labels no logger model, so the logger is attached before), its account reached through the stand-in
    // as the Cloud tab's custom server; the account claims the logger and the user starts realtime on it.
    [Fact]
    public void CloudTabLogsInAndTheMainWindowReportsItsClaimedLoggersStateAndUploadsTheirRealtimeReadings()
    {
        // The program's brand is a private static field. It is swapped here for the test and put
        // back in the finally block.
        var brand = typeof(PrivateLabel).GetField("info", BindingFlags.NonPublic | BindingFlags.Static);
        var programBrand = brand.GetValue(null);
        var logger = UsbDriver.Attach(Device.DeviceModel.DLHum, "L100", 2);
        // The current context is kept so that it can be restored once MainWindow's constructor has
        // replaced it.
        var context = SynchronizationContext.Current;
        var window = new MainWindow(); // its tray icon (Mono's WinForms) sets this thread's context, where Mono's web requests would wait forever
        SynchronizationContext.SetSynchronizationContext(context);
        try
        {
            TestRun.Call(window, DL700.Tests.SecurityDatabaseTests.XamlHandler("MainWindow.xaml", "Initialized"), window, EventArgs.Empty); // its start, as WPF raises Initialized
            Assert.True(TestRun.PumpUntil(() => window.Devices.Any(d => d.SerialNumber == "L100"))); // its search finds the logger
            brand.SetValue(null, VelleNixPrivateLabelInfo.Instance);
            Assert.Same(typeof(LORRIRIA.PreferenceUI.MTCloudLoginDetails), PrivateLabel.LabelingInformation.CloudInfo.LoginDetailsView);
            Assert.Equal("https://cloud.vellenix.com/", PrivateLabel.LabelingInformation.CloudInfo.CloudUrl);

            // The first login uses a wrong password so the failure path is checked. The password
            // is corrected before the second login.
            var login = new Login { Password = "wrong" };
            var vm = new CloudVM(new LORRIRIA.Helper_Classes.ViewService(new System.Windows.Window()), login);
            vm.LoadSettings();
            vm.Username = "ann@example.com";
            vm.UseCustomServer = true;
            vm.CustomServerAndPort = "127.0.0.1:" + _server.Port;
            void LogIn() => TestRun.WithUser(w => // its progress dialog, shown: WPF raises ContentRendered, its worker logs in
            {
                TestRun.Call(w, "OnContentRendered", EventArgs.Empty);
                TestRun.PumpUntil(() => w.DialogResult != null);
            }, () => vm.LogInCommand.Execute(null));
            Assert.True(vm.LogInCommand.CanExecute(null));
            // Shown is cleared so that the assertion below sees only the message from this login.
            TestRun.Shown = null;
            LogIn();
            Assert.Equal(LORRIRIA.Properties.WCFRes.WrongCredentials, TestRun.Shown);
            Assert.Equal(ConnectionStates.FailedToConnect, CloudManager.Manager.ConnectionState);
            Assert.False(vm.IsConnected);
            login.Password = "s3cret";
            LogIn();
            Assert.True(vm.IsConnected);
            Assert.Equal(string.Format(LORRIRIA.Properties.CloudRes.LoggerUsageFormat, 0, 5), vm.DeviceUsageText);

            var device = window.Devices.Single(d => d.SerialNumber == "L100");
            Assert.Equal(CloudResult.Success, CloudManager.Manager.AddLoggerToMyAccount(device));
            DL700.Tests.RealtimeAlarmsWorkflowsEmailTests.StartRealtime(window, device);
            IEnumerable<DataDownloadSeries> download = null; // the window's upload timer sends what realtime read
            // Polls until the upload timer has sent at least one reading. The window of a day on
            // each side of now takes in the realtime readings.
            Assert.True(TestRun.PumpUntil(() => CloudManager.Manager.GetDataDownload("L100", DateTime.UtcNow.AddDays(-1), DateTime.UtcNow.AddDays(1), out download) == CloudResult.Success && download.Any()));
            var first = RealtimeAlarming.RealtimeDatasets.Single(d => d.Device == device).Readings[0];
            // The downloaded raw data is decoded through a virtual device built from the model and
            // configuration bytes sent with it, then compared with the local first reading to 3
            // decimal places.
            Assert.Equal(first.ChannelValues[0].Value, Device.CreateVirtualDevice(download.Single().ModelBytes, download.Single().ConfigBytes)
                .TranslateRealTimeReading(download.Single().Readings.First().Data).ChannelValues[0].Value, 3);
            Assert.Equal(CloudResult.Success, CloudManager.Manager.GetDataDownloadSummary(out var summaries)); // the cloud download's list
            Assert.Equal(first.TimeStamp.ToUniversalTime(), summaries.Single().OldestTimestamp, TimeSpan.FromMilliseconds(1)); // the cloud keeps milliseconds
            // a minute after the login the account asks the main window for its claimed loggers' states, and sends them (the minute passed)
            ((Timer)typeof(MT4Api).GetField("_loggerStatesTimer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(CloudManager.Manager)).Change(0, 60000);
            Assert.True(TestRun.PumpUntil(() => _server.LoggerState("L100") == LoggerStates.Running));

            vm.LogOutCommand.Execute(null);
            Assert.False(CloudManager.Manager.IsLoggedIn);
            Assert.Empty(CloudManager.Manager.LoggersClaimedByMyAccount);
        }
        finally
        {
            // The cleanup order matters: realtime is stopped before the window closes, the logger
            // is detached, and the user is logged out before the cloud preferences and the brand
            // are reset.
            window.Devices.ToList().ForEach(d => d.StopRealtime()); // as the user stops realtime before closing
            ReportsTests.CloseWithoutSaving(window);
            UsbDriver.Detach(logger);
            CloudManager.Manager.Logout();
            // An empty configuration, re-read by UpdateServerConfig, drops the custom server for
            // the tests that follow.
            Preferences.CloudConfiguration = new CloudConfiguration();
            CloudManager.UpdateServerConfig();
            brand.SetValue(null, programBrand);
        }
    }
}
