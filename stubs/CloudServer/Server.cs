// Stands in for the cloud server (the mt4_api.aspx host), which can't be had: an HttpListener on 127.0.0.1
// answering the MT4 client's form POSTs to /mt4/mt4_api.aspx in the <ServerResult> envelope (ServerResult.ToXml),
// keeping accounts, loggers, series and readings in memory, and serving /clientversions.xml (ClientVersions.Parse).
// It also stands in for the usage/error reporting server: the reports posted to /reporting/errpt.php (the program's
// ErrorReportingUrl setting pointed at http://127.0.0.1:PORT/reporting/errpt.php) are kept in Reports.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml.Linq;
using PRIRONOR.Cloud.Common;
using PRIRONOR.Cloud.Common.DB;
using PRIRONOR.Cloud.Common.DB.ModelDefs;
using PRIRONOR.Cloud.DB.Device;
using Keys = PRIRONOR.Cloud.Common.DB.ApiDefs.Keys;
using Fcns = PRIRONOR.Cloud.Common.DB.ApiDefs.Fcns;

namespace CloudServer {
    public class Server : IDisposable {
        class Account { public int Id, MaxLoggers; public string Email, PwdHash; }
        class Series { public byte[] Model, Config; public List<ServerResultData.DataDownloadSeriesReading> Readings = new List<ServerResultData.DataDownloadSeriesReading>(); }
        class Logger { public string Serial; public Account Owner; public byte[] Model, Config; public LoggerStates State; public Series Open; public List<Series> Series = new List<Series>(); }

        private readonly HttpListener _listener = new HttpListener();
        private readonly Dictionary<string, Account> _accounts = new Dictionary<string, Account>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, Logger> _loggers = new Dictionary<string, Logger>();
        private readonly object _lock = new object();
        private readonly XElement _mt4 = new XElement("client", new XAttribute("id", "mt4"));
        public int Port { get; private set; }
        public List<string> Reports { get; } = new List<string>();

        public Server(int port) {
            Port = port;
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            _listener.Start();
            new Thread(() => {
                while (_listener.IsListening) {
                    HttpListenerContext ctx;
                    try { ctx = _listener.GetContext(); } catch { return; }
                    ThreadPool.QueueUserWorkItem(_ => Answer(ctx));
                }
            }) { IsBackground = true }.Start();
        }

        public void AddAccount(string email, string password, int maxLoggers) {
            lock (_lock) _accounts[email] = new Account { Id = _accounts.Count + 1, Email = email, PwdHash = PasswordHash.CreateHash(password), MaxLoggers = maxLoggers };
        }

        public void AddClientVersion(string company, string standardMinVer, string secureMinVer) {
            lock (_lock) _mt4.Add(new XElement("company", new XAttribute("code", company), new XAttribute("standard_minver", standardMinVer), new XAttribute("secure_minver", secureMinVer)));
        }

        public LoggerStates LoggerState(string serial) {
            lock (_lock) return _loggers[serial].State;
        }

        private void Answer(HttpListenerContext ctx) {
            using (ctx.Response) {
                if (ctx.Request.HttpMethod == "GET" && ctx.Request.Url.AbsolutePath == "/clientversions.xml") {
                    byte[] x;
                    lock (_lock) x = Encoding.UTF8.GetBytes(new XElement("clientversions", _mt4).ToString());
                    ctx.Response.ContentType = "text/xml; charset=utf-8";
                    ctx.Response.OutputStream.Write(x, 0, x.Length);
                    return;
                }
                if (ctx.Request.HttpMethod == "POST" && ctx.Request.Url.AbsolutePath == "/reporting/errpt.php") {
                    string report = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                    lock (_lock) Reports.Add(report);
                    return;
                }
                if (ctx.Request.HttpMethod != "POST" || ctx.Request.Url.AbsolutePath != "/mt4/mt4_api.aspx") {
                    ctx.Response.StatusCode = 404;
                    return;
                }
                NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(ctx.Request.InputStream).ReadToEnd());
                var sr = new ServerResult();
                Fcns fcn;
                if (!Enum.TryParse(form[Keys.fcn.ToString()], out fcn)) sr.SetResult(CloudResult.UnknownApiFcn, form[Keys.fcn.ToString()]);
                else {
                    sr.fcn = fcn;
                    try { lock (_lock) Call(fcn, k => form[k.ToString()], sr); }
                    catch (Exception ex) { sr.SetResult_Exception(ex, fcn.ToString()); }
                }
                byte[] b = Encoding.UTF8.GetBytes(sr.ToXml());
                ctx.Response.ContentType = "text/xml; charset=utf-8";
                ctx.Response.OutputStream.Write(b, 0, b.Length);
            }
        }

        private Account Authenticate(string auth, out UserAuth.ValidationResults vr) {
            UserAuth.Fields f = null;
            Account a = null;
            try { UserAuth.Parse(auth, out f); } catch { }
            if (f == null) vr = UserAuth.ValidationResults.BadData;
            else if (!_accounts.TryGetValue(f.Email, out a)) vr = UserAuth.ValidationResults.NoUser;
            else if (a.PwdHash != f.PwdHash) vr = UserAuth.ValidationResults.BadPassword;
            else vr = UserAuth.ValidationResults.Valid;
            return vr == UserAuth.ValidationResults.Valid ? a : null;
        }

        private static ServerResultData.AccountInfo Info(Account a) {
            return new ServerResultData.AccountInfo { AccountId = a.Id, AcctName = a.Email, BillingInfo = new ServerResultData.BillingInfo { MaxAllowedLoggers = a.MaxLoggers } };
        }

        private void Call(Fcns fcn, Func<Keys, string> v, ServerResult sr) {
            if (fcn == Fcns.Login) {
                Account a;
                if (!_accounts.TryGetValue(v(Keys.email) ?? "", out a)) sr.SetResult(CloudResult.EntityNotFound, Keys.email.ToString());
                else if (!PasswordHash.ValidatePassword(v(Keys.password) ?? "", a.PwdHash)) sr.SetResult(CloudResult.AuthenticationFailed);
                else sr.SetResult_Success(new ServerResultData.UserInfo { UserId = a.Id, Email = a.Email, Auth = UserAuth.Create(a.Email, a.PwdHash, a.Id, a.Id, UserFlags.None), AccountInfo = Info(a) });
                return;
            }
            UserAuth.ValidationResults vr;
            Account acct = Authenticate(v(Keys.userauth), out vr);
            sr.valrslt = vr;
            if (fcn == Fcns.AuthValidate || acct == null) {
                sr.SetResult(acct == null && fcn != Fcns.AuthValidate ? CloudResult.BadUserAuth : UserAuth.ResultTranslator.Get(vr));
                return;
            }
            Logger lgr = null;
            string sn = v(fcn == Fcns.AccountGetDataDownloadCount || fcn == Fcns.AccountGetDataDownload ? Keys.loggerserialnum : Keys.serialnum);
            if (sn != null && _loggers.TryGetValue(sn, out lgr) && lgr.Owner != acct && fcn != Fcns.MT4AddLoggerToUserAccount) {
                sr.SetResult(CloudResult.EntityNotOwned, sn);
                return;
            }
            if (lgr == null && sn != null && fcn != Fcns.MT4AddLoggerToUserAccount) {
                sr.SetResult_EntityNotFound(Keys.serialnum, sn);
                return;
            }
            IEnumerable<Logger> mine = _loggers.Values.Where(l => l.Owner == acct);
            switch (fcn) {
                case Fcns.AccountGetInfo:
                    sr.SetResult_Success(Info(acct));
                    break;
                case Fcns.AccountGetOwnedLoggers:
                    sr.SetResult_Success(new ServerResultData.LoggerList { SerialNums = mine.Select(l => l.Serial).ToList() });
                    break;
                case Fcns.ServerGetSupportedUnitTypes:
                    sr.SetResult_Success(new ServerResultData.Text(string.Join(",", Enum.GetNames(typeof(VelleNix.Units.UnitType)))));
                    break;
                case Fcns.MT4AddLoggerToUserAccount:
                    if (lgr != null && lgr.Owner != null && lgr.Owner != acct) sr.SetResult(CloudResult.EntityAlreadyOwned, sn);
                    else if ((lgr == null || lgr.Owner == null) && mine.Count() >= acct.MaxLoggers) sr.SetResult(CloudResult.LimitExceeded);
                    else {
                        if (lgr == null) _loggers[sn] = lgr = new Logger { Serial = sn };
                        lgr.Owner = acct;
                        lgr.Model = Convert.FromBase64String(v(Keys.modeldata));
                        lgr.Config = Convert.FromBase64String(v(Keys.configdata));
                        sr.SetResult_Success();
                    }
                    break;
                case Fcns.MT4RemoveLoggerFromAccount:
                    lgr.Owner = null;
                    lgr.Open = null;
                    sr.SetResult_Success();
                    break;
                case Fcns.LoggerUpdateInfo:
                    if (v(Keys.modeldata) != null) lgr.Model = Convert.FromBase64String(v(Keys.modeldata));
                    if (v(Keys.configdata) != null) lgr.Config = Convert.FromBase64String(v(Keys.configdata));
                    sr.SetResult_Success();
                    break;
                case Fcns.LoggerSetSeriesState:
                    lgr.Open = bool.Parse(v(Keys.state)) ? new Series { Model = lgr.Model, Config = lgr.Config } : null;
                    if (lgr.Open != null) lgr.Series.Add(lgr.Open);
                    sr.SetResult_Success();
                    break;
                case Fcns.LoggerAddReadings:
                    if (lgr.Open == null) {
                        sr.SetResult(CloudResult.NoSeries, sn);
                        break;
                    }
                    var dev = VelleNix.Device.CreateVirtualDevice(lgr.Open.Model, lgr.Open.Config);
                    foreach (var dr in DbReadingValue.Serializer.Deserialize(v(Keys.readingdata), dev)) {
                        lgr.Open.Readings.Add(new ServerResultData.DataDownloadSeriesReading { Ticks = dr.utcJsMs * 10000L + ExtensionMethods.EpochTicks, Data = dr.data, Statuses = dr.statusBytes });
                    }
                    sr.SetResult_Success();
                    break;
                case Fcns.LoggerSetLoggerStates:
                    foreach (XElement e in XElement.Parse(Encoding.ASCII.GetString(Convert.FromBase64String(v(Keys.encxml)))).Elements()) {
                        LoggerStates st;
                        if (_loggers.TryGetValue(e.Name.LocalName, out lgr) && lgr.Owner == acct && Enum.TryParse(e.Value, out st)) lgr.State = st;
                    }
                    sr.SetResult_Success();
                    break;
                case Fcns.AccountGetDataDownloadSummary:
                    var sum = new ServerResultData.DataDownloadSummary();
                    foreach (Logger l in mine)
                        foreach (Series s in l.Series.Where(s => s.Readings.Count > 0))
                            sum.Series.Add(new ServerResultData.DataDownloadSummarySeries { SerialNum = l.Serial, NumReadings = s.Readings.Count, OldestTicks = s.Readings.Min(r => r.Ticks), NewestTicks = s.Readings.Max(r => r.Ticks), ModelBytes = s.Model, ConfigBytes = s.Config });
                    sr.SetResult_Success(sum);
                    break;
                case Fcns.AccountGetDataDownloadCount:
                case Fcns.AccountGetDataDownload:
                    long lo = long.Parse(v(Keys.minticks)), hi = long.Parse(v(Keys.maxticks));
                    var dd = new ServerResultData.DataDownload();
                    foreach (Series s in lgr.Series) {
                        var rdgs = s.Readings.Where(r => r.Ticks >= lo && r.Ticks <= hi).ToList();
                        if (rdgs.Count > 0) dd.Series.Add(new ServerResultData.DataDownloadSeries { SerialNum = sn, ModelBytes = s.Model, ConfigBytes = s.Config, Readings = rdgs });
                    }
                    if (fcn == Fcns.AccountGetDataDownload) sr.SetResult_Success(dd);
                    else sr.SetResult_Success(new ServerResultData.Int(dd.Series.Sum(s => s.Readings.Count)));
                    break;
                default:
                    sr.SetResult(CloudResult.UnsupportedApiFcn, fcn.ToString());
                    break;
            }
        }

        public void Dispose() {
            _listener.Close();
        }
    }
}
