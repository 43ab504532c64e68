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
using Xunit;

// job 25: the program's cloud account (the MT4Api that CloudManager.Manager is) against the stand-in cloud server
public class CloudTests : IDisposable
{
    static readonly DateTime T = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Utc);
    readonly CloudServer.Server _server;
    readonly MT4Api _api;
    readonly Device _dev = Device.CreateVirtualDevice(Device.DeviceModel.ADL200);

    public CloudTests()
    {
        var l = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        l.Start();
        int port = ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        _server = new CloudServer.Server(port);
        _server.AddAccount("ann@example.com", "s3cret", 5);
        _api = new MT4Api(new ServerInterface(DbAuth.Clients.MT4, "127.0.0.1:" + port), new Version(1, 0));
        _dev.SerialNumber = "L100";
    }

    public void Dispose() => _server.Dispose();

    [Fact]
    public void LoginAddLoggerUploadReadingsDownloadThemAndLogout()
    {
        var changed = new List<MT4Api.ApiProp>();
        _api.ApiPropertyChanged += (s, e) => changed.Add(e.Prop);
        Assert.Equal(CloudResult.Success, _api.Login("ann@example.com", "s3cret", () => false));
        Assert.True(_api.IsLoggedIn);
        Assert.Equal(5, _api.MaximumAllowedLoggers);
        Assert.Contains(MT4Api.ApiProp.LoginToken, changed);

        Assert.Equal(CloudResult.Success, _api.AddLoggerToMyAccount(_dev));
        Assert.Equal(new[] { "L100" }, _api.LoggersClaimedByMyAccount);
        Assert.Equal(CloudResult.Success, _api.StartLoggerSeries(_dev));
        var rv = _dev.TranslateRealTimeReading(new ReadingBlock { FirstReadingUtc = T, RateSeconds = 1, Values = { new[] { 21.5, 40.0, 3.0 } } }.ToBytes());
        rv.TimeStamp = T;
        Assert.Equal(CloudResult.Success, _api.AddLoggerReadings(_dev, new[] { rv }));

        IEnumerable<DownloadableDataSeries> summaries;
        Assert.Equal(CloudResult.Success, _api.GetDataDownloadSummary(out summaries));
        Assert.Equal(T, summaries.Single().OldestTimestamp);
        IEnumerable<DataDownloadSeries> download;
        Assert.Equal(CloudResult.Success, _api.GetDataDownload("L100", T.AddDays(-1), T.AddDays(1), out download));
        Assert.Equal(21.5, Device.CreateVirtualDevice(download.Single().ModelBytes, download.Single().ConfigBytes)
            .TranslateRealTimeReading(download.Single().Readings.Single().Data).ChannelValues[0].Value, 3);

        _api.Logout();
        Assert.False(_api.IsLoggedIn);
        Assert.Empty(_api.LoggersClaimedByMyAccount);
        Assert.Equal(CloudResult.BadUserAuth, _api.AddLoggerReadings(_dev, new[] { rv }));
    }

    [Fact]
    public void KeyOfAnEarlierLoginLogsInAgainAndABadKeyDoesNot()
    {
        _api.Login("ann@example.com", "s3cret", null);
        string key = _api.AuthenticationData;
        _api.Logout();

        Assert.Equal(CloudResult.Success, _api.Login(key));
        Assert.True(_api.IsLoggedIn);
        Assert.NotEqual(CloudResult.Success, _api.Login("not-a-key"));
        Assert.False(_api.IsLoggedIn);
        Assert.Equal(UserAuth.ValidationResults.BadData, _api.AccountState);
    }

    [Fact]
    public void WrongPasswordFailsToConnect()
    {
        Assert.Equal(CloudResult.AuthenticationFailed, _api.Login("ann@example.com", "wrong", null));
        Assert.Equal(ConnectionStates.FailedToConnect, _api.ConnectionState);
        Assert.False(_api.IsLoggedIn);
    }

    [Fact]
    public void RemovedLoggerLeavesTheClaimedListAndItsReadingsAreRefused()
    {
        _api.Login("ann@example.com", "s3cret", null);
        _api.AddLoggerToMyAccount(_dev);
        _api.StartLoggerSeries(_dev);
        Assert.Equal(CloudResult.Success, _api.RemoveLoggerFromMyAccount(_dev));
        Assert.Empty(_api.LoggersClaimedByMyAccount);
        Assert.Equal(CloudResult.EntityNotOwned, _api.AddLoggerReadings(_dev, new Device.ReadingValue[0]));
    }

    static FieldInfo Field(string name) => typeof(MainWindow).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);

    sealed class Login : LORRIRIA.Helper_Classes.ILogin
    {
        public string Password = "s3cret";
        public string GetPassword() => Password;
        public void ClearPassword() => Password = string.Empty;
    }

    // A brand with a cloud service (the program's Garnonor has none), its account reached through the stand-in as the
    // Cloud tab's custom server; the main window's handlers as it subscribes them at start.
    [Fact]
    public void CloudTabLogsInAndTheMainWindowReportsItsClaimedLoggersStateAndUploadsTheirRealtimeReadings()
    {
        var brand = typeof(PrivateLabel).GetField("info", BindingFlags.NonPublic | BindingFlags.Static);
        var programBrand = brand.GetValue(null);
        brand.SetValue(null, VelleNixPrivateLabelInfo.Instance);
        EventHandler<MT4Api.QueryLoggerStatesEventArgs> queryStates = null;
        try
        {
            Assert.Same(typeof(LORRIRIA.PreferenceUI.MTCloudLoginDetails), PrivateLabel.LabelingInformation.CloudInfo.LoginDetailsView);
            Assert.Equal("https://cloud.vellenix.com/", PrivateLabel.LabelingInformation.CloudInfo.CloudUrl);

            var vm = new CloudVM(new LORRIRIA.Helper_Classes.ViewService(new System.Windows.Window()), new Login());
            vm.LoadSettings();
            vm.Username = "ann@example.com";
            vm.UseCustomServer = true;
            vm.CustomServerAndPort = "127.0.0.1:" + _server.Port;
            Assert.True(vm.LogInCommand.CanExecute(null));
            // LogIn's work (run in its progress dialog, which Mono's stand-in WPF does not show): the server settings
            // saved, the manager pointed at them, the login
            vm.SaveChanges();
            CloudManager.UpdateServerConfig();
            Assert.Equal(CloudResult.Success, CloudManager.Manager.Login(vm.Username, "s3cret", () => false));
            Assert.True(vm.IsConnected);

            // the window's own constructor opens the local database (not under Mono): its cloud fields as the constructor makes them
            var window = (MainWindow)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(MainWindow));
            var queue = new System.Collections.Concurrent.ConcurrentQueue<Tuple<Device, IEnumerable<Device.ReadingValue>>>();
            var uploadTimer = new Timer(_ => { }, null, Timeout.Infinite, Timeout.Infinite);
            Field("_devices").SetValue(window, new System.Collections.ObjectModel.ObservableCollection<Device>());
            Field("cloudReadingsUploadQueue").SetValue(window, queue);
            Field("cloudReadingsUploadTimer").SetValue(window, uploadTimer);
            queryStates = (EventHandler<MT4Api.QueryLoggerStatesEventArgs>)Delegate.CreateDelegate(typeof(EventHandler<MT4Api.QueryLoggerStatesEventArgs>), window, "Cloud_QueryLoggerStates");
            CloudManager.Manager.QueryLoggerStates += queryStates;
            Assert.Equal(CloudResult.Success, CloudManager.Manager.AddLoggerToMyAccount(_dev));
            Assert.Equal(CloudResult.Success, CloudManager.Manager.StartLoggerSeries(_dev));
            window.Devices.Add(_dev);
            typeof(MT4Api).GetMethod("SendLoggerStates", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(CloudManager.Manager, null);
            Assert.Equal(LoggerStates.Disconnected, _server.LoggerState("L100")); // in the list, not connected

            var rv = _dev.TranslateRealTimeReading(new ReadingBlock { FirstReadingUtc = T, RateSeconds = 1, Values = { new[] { 21.5, 40.0, 3.0 } } }.ToBytes());
            rv.TimeStamp = T;
            queue.Enqueue(new Tuple<Device, IEnumerable<Device.ReadingValue>>(_dev, new[] { rv })); // as a realtime reading of a claimed logger is queued
            typeof(MainWindow).GetMethod("ProcessCloudReadings", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, new object[] { null });
            IEnumerable<DataDownloadSeries> download;
            Assert.Equal(CloudResult.Success, CloudManager.Manager.GetDataDownload("L100", T.AddDays(-1), T.AddDays(1), out download));
            Assert.Equal(21.5, Device.CreateVirtualDevice(download.Single().ModelBytes, download.Single().ConfigBytes)
                .TranslateRealTimeReading(download.Single().Readings.Single().Data).ChannelValues[0].Value, 3);
            Assert.Empty(queue);
            uploadTimer.Dispose();
        }
        finally
        {
            CloudManager.Manager.QueryLoggerStates -= queryStates;
            CloudManager.Manager.Logout();
            Preferences.CloudConfiguration = new CloudConfiguration();
            CloudManager.UpdateServerConfig();
            brand.SetValue(null, programBrand);
        }
    }
}
