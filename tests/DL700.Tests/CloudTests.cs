using System;
using System.Collections.Generic;
using System.Linq;
using LORRIRIA.Cloud;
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
}
