using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using PRIRONOR.Cloud.Common;
using PRIRONOR.Cloud.Common.DB;
using PRIRONOR.Cloud.DB.API;
using VelleNix;
using Xunit;

// The test classes run one after another: Mono's first loads of its web classes, and its JIT, fail now and then when they run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The cloud API client (ServerInterface) against the stand-in cloud server
public class ApiClientTests : IDisposable
{
    static readonly DateTime T = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Utc);
    readonly CloudServer.Server _server;
    readonly ServerInterface _si;

    public static int FreePort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    public ApiClientTests()
    {
        _server = new CloudServer.Server(FreePort());
        // The last argument is the account's logger limit: with 1, the first logger is accepted
        // and a second gives LimitExceeded.
        _server.AddAccount("ann@example.com", "s3cret", 1);
        _si = new ServerInterface(DbAuth.Clients.MT4, "127.0.0.1:" + _server.Port);
    }

    public void Dispose() => _server.Dispose();

    ServerInterface.TxnResult Login(string password)
    {
        var kvd = new KeyValDictionary();
        kvd.Add(ApiDefs.Keys.email, "ann@example.com");
        kvd.Add(ApiDefs.Keys.password, password);
        return _si.User_Login(kvd, null);
    }

    static Device Logger(string serial)
    {
        var d = Device.CreateVirtualDevice(Device.DeviceModel.ADL200);
        d.SerialNumber = serial;
        return d;
    }

    [Fact]
    public void LoginAddLoggerUploadReadingsAndDownloadThemBack()
    {
        var ui = Login("s3cret").GetSafeResultData<ServerResultData.UserInfo>();
        _si.Server_SetUserAuthenticationData(ui.Auth);
        var dev = Logger("L100");
        byte[] raw = new ReadingBlock { FirstReadingUtc = T, RateSeconds = 1, Values = { new[] { 21.5, 40.0, 3.0 } } }.ToBytes();
        var rv = dev.TranslateRealTimeReading(raw);
        // The reading's timestamp is set to T so that the download below returns T.Ticks for it.
        rv.TimeStamp = T;

        Assert.Equal(CloudResult.Success, _si.Account_AddLogger(dev));
        // Readings are accepted only while the logger's series is open; without this call the
        // upload gives NoSeries.
        Assert.Equal(CloudResult.Success, _si.Logger_SetSeriesState(null, "L100", true));
        Assert.Equal(CloudResult.Success, _si.Logger_AddReadings(null, "L100", new[] { rv }));

        ServerResultData.DataDownload dd;
        Assert.Equal(CloudResult.Success, _si.Account_GetDataDownload("L100", T.AddHours(-1), T.AddHours(1), out dd));
        var rdg = dd.Series.Single().Readings.Single();
        Assert.Equal(T.Ticks, rdg.Ticks);
        Assert.Equal(raw, rdg.Data);
        int n;
        // The window of T+1h to T+2h lies after the only reading, so the count is 0.
        Assert.Equal(CloudResult.Success, _si.Account_GetDataDownloadCount("L100", T.AddHours(1), T.AddHours(2), out n));
        Assert.Equal(0, n);
    }

    [Fact]
    public void WrongPasswordIsRefusedAndTheTokenStaysUnusable()
    {
        // A failed login sets no token, so the next call that needs a user is refused with
        // BadUserAuth.
        Assert.Equal(CloudResult.AuthenticationFailed, ServerInterface._getCloudResultFromTxnResult(Login("wrong")));
        Assert.Equal(CloudResult.BadUserAuth, _si.Account_AddLogger(Logger("L100")));
    }

    [Fact]
    public void ReadingsNeedAnOpenSeriesAndLoggersAreLimitedByTheAccount()
    {
        _si.Server_SetUserAuthenticationData(Login("s3cret").GetSafeResultData<ServerResultData.UserInfo>().Auth);
        Assert.Equal(CloudResult.Success, _si.Account_AddLogger(Logger("L100")));
        Assert.Equal(CloudResult.NoSeries, _si.Logger_AddReadings(null, "L100", new Device.ReadingValue[0]));
        Assert.Equal(CloudResult.LimitExceeded, _si.Account_AddLogger(Logger("L200")));
    }

    [Fact]
    public void ClientVersionsAreFetchedAndAnUnreadableVersionCountsAsZero()
    {
        _server.AddClientVersion("mt", "4.1.2", "x");
        ClientVersions cv;
        Assert.Equal(CloudResult.Success, _si.GetClientVersions(out cv, null));
        var co = cv.Clients.Single(c => c.Id == ClientVersions.Client.MT4).Companies.Single();
        Assert.Equal(new Version(4, 1, 2), co.Standard.MinimumVersion);
        // No Secure version was added, so its minimum reads as new Version(), which is 0.0.
        Assert.Equal(new Version(), co.Secure.MinimumVersion);
    }
}
