/*
 * Keeps one cloud account session on top of a ServerInterface: login by password or by a saved
 * token, the account's logger limit and claimed serial numbers, and the logger series, readings,
 * info and downloads passed on to the server. Every state change goes through Set, which raises
 * ApiPropertyChanged only when the value differs. While logged in, a timer fires every minute,
 * asks QueryLoggerStates handlers to fill in each claimed logger's state, and sends the results
 * up. Setting Server logs out first, so a new server never starts with the old token or claimed
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using VelleNix;
using PRIRONOR.Cloud.Common;
using PRIRONOR.Cloud.Common.DB;
using PRIRONOR.Cloud.Common.DB.ModelDefs;
using PRIRONOR.Cloud.DB.API;
using PRIRONOR.Cloud.DB.API.ApiData;

namespace LORRIRIA.Cloud
{
    /// <summary>
    /// The program's cloud account (MT4 client): login state, the loggers the account has claimed, and the
    /// loggers' series, readings and states sent up through the <see cref="ServerInterface"/>.
    /// </summary>
    public class MT4Api : BaseApi
    {
        /// <summary>
        /// Status and AuthenticationData share the underlying values of ConnectionState and
        /// LoginToken, so they are aliases for the same events.
        /// </summary>
        public enum ApiProp { ConnectionState, AccountState, LoginToken, MyLoggers, ClaimedLoggers, MaxClaims, UserProducts, Status = ConnectionState, AuthenticationData = LoginToken }

        public class ApiPropertyChangedEventArgs : EventArgs
        {
            public ApiProp Prop { get; private set; }
            public object OldValue { get; private set; }
            public object NewValue { get; private set; }

            public ApiPropertyChangedEventArgs(ApiProp prop, object oldValue, object newValue)
            {
                Prop = prop;
                OldValue = oldValue;
                NewValue = newValue;
            }
        }

        /// <summary>
        /// A claimed logger whose state the program is asked for; the handler fills in the state.
        /// </summary>
        public class QueriedLogger
        {
            public string SerialNumber { get; private set; }
            public LoggerStates LoggerState { get; set; }
            public int BatteryLifePercentage { get; set; }
            public byte RSSI { get; set; }

            public QueriedLogger(string serialNumber)
            {
                SerialNumber = serialNumber;
            }
        }

        public class QueryLoggerStatesEventArgs : EventArgs
        {
            public IEnumerable<QueriedLogger> QueriedLoggers { get; private set; }

            public QueryLoggerStatesEventArgs(IEnumerable<QueriedLogger> queriedLoggers)
            {
                QueriedLoggers = queriedLoggers;
            }
        }

        public event EventHandler<ApiPropertyChangedEventArgs> ApiPropertyChanged;
        /// <summary>
        /// Raised from the timer's thread-pool callback. Handlers write into the QueriedLogger
        /// objects they are given; whatever they leave unset is sent as default values.
        /// </summary>
        public event EventHandler<QueryLoggerStatesEventArgs> QueryLoggerStates;

        /// <summary>
        /// 60 000 ms gives one send per minute, the first one a minute after login.
        /// </summary>
        private const int LoggerStatesIntervalMs = 60000;
        /// <summary>
        /// Made with only a callback, so it starts stopped and nothing is sent until a login
        /// succeeds.
        /// </summary>
        private readonly Timer _loggerStatesTimer;
        private ConnectionStates _connectionState = ConnectionStates.NeverConnected;
        private UserAuth.ValidationResults _accountState;
        private string _authenticationData = string.Empty;
        /// <summary>
        /// Starts empty rather than null, so the setter's SequenceEqual and SendLoggerStates can
        /// enumerate it.
        /// </summary>
        private string[] _loggersClaimedByMyAccount = new string[0];
        private int _maximumAllowedLoggers;

        public MT4Api(ServerInterface server, Version clientVersion) : base(clientVersion)
        {
            _server = server;
            // Every exception is caught here, because an unhandled one on a thread-pool thread
            // ends the process. Failures only reach the debug output, and the next tick tries
            // again.
            _loggerStatesTimer = new Timer(_ =>
            {
                try
                {
                    SendLoggerStates();
                }
                catch (Exception ex)
                {
                    DebugOut.WriteLine(nameof(MT4Api), "Unable to send the logger states: {0}", ex.Message);
                }
            });
        }

        #region Properties

        internal ServerInterface Server
        {
            set
            {
                // Logout runs before the swap, so the token and session state are cleared; the
                // caller must log in again.
                Logout();
                _server = value;
            }
        }

        public ConnectionStates ConnectionState
        {
            get { return _connectionState; }
            private set { Set(ApiProp.ConnectionState, ref _connectionState, value); }
        }

        public UserAuth.ValidationResults AccountState
        {
            get { return _accountState; }
            private set { Set(ApiProp.AccountState, ref _accountState, value); }
        }

        /// <summary>
        /// The login token of the account; kept as the cloud key so the next start logs in without a password.
        /// </summary>
        public string AuthenticationData
        {
            get { return _authenticationData; }
            private set { Set(ApiProp.LoginToken, ref _authenticationData, value); }
        }

        public string[] LoggersClaimedByMyAccount
        {
            get { return _loggersClaimedByMyAccount; }
            private set
            {
                // The list is replaced only when the serial numbers differ in content or order, so
                // reloading the same list raises no ClaimedLoggers event.
                if (!_loggersClaimedByMyAccount.SequenceEqual(value))
                    Set(ApiProp.ClaimedLoggers, ref _loggersClaimedByMyAccount, value);
            }
        }

        public int MaximumAllowedLoggers
        {
            get { return _maximumAllowedLoggers; }
            private set { Set(ApiProp.MaxClaims, ref _maximumAllowedLoggers, value); }
        }

        public bool IsConnected => ConnectionState == ConnectionStates.Connected;

        /// <summary>
        /// Logged in needs a live connection and an account the server judged Valid. Any other
        /// validation result counts as connected but not logged in.
        /// </summary>
        public bool IsLoggedIn => IsConnected && AccountState == UserAuth.ValidationResults.Valid;

        #endregion

        #region Login

        /// <summary>
        /// Logs in with the key (login token) of an earlier login.
        /// </summary>
        public CloudResult Login(string key)
        {
            // This is a token login without an abort callback. The private overload validates the
            // token and loads the account.
            return Login(key, (LoginAbortDelegate)null);
        }

        /// <summary>
        /// A password login has two steps: the server trades the email and password for user info
        /// carrying a token, then that token is validated like a saved key. A failure or missing
        /// user info leaves FailedToConnect and returns the server's result.
        /// </summary>
        public CloudResult Login(string username, string password, LoginAbortDelegate abort)
        {
            ConnectionState = ConnectionStates.Connecting;
            var kvd = new KeyValDictionary();
            kvd.Add(ApiDefs.Keys.email, username);
            kvd.Add(ApiDefs.Keys.password, password);
            var tr = _server.User_Login(kvd, abort);
            CloudResult result = ServerInterface._getCloudResultFromTxnResult(tr);
            var userInfo = tr.GetSafeResultData<ServerResultData.UserInfo>();
            if (result.IsSuccess() && userInfo != null)
                return Login(userInfo.Auth, abort);

            ConnectionState = ConnectionStates.FailedToConnect;
            return result;
        }

        /// <summary>
        /// A missing server result means FailedToConnect. Any reply, even a rejection, counts as
        /// Connected, with the rejection carried in AccountState.
        /// </summary>
        private CloudResult Login(string key, LoginAbortDelegate abort)
        {
            ConnectionState = ConnectionStates.Connecting;
            var tr = _server.Auth_Validate(key, abort);
            CloudResult result = ServerInterface._getCloudResultFromTxnResult(tr);
            var serverResult = tr.ReturnedObject as ServerResult;
            if (serverResult == null)
            {
                ConnectionState = ConnectionStates.FailedToConnect;
                return result;
            }

            if (result.IsSuccess())
            {
                _server.Server_SetUserAuthenticationData(key);
                AuthenticationData = key;
                // The token becomes the credential for later calls. The account-loading result
                // replaces the validation result, so a failed account or logger-list fetch is
                // reported while the session stays connected.
                result = LoadAccount();
            }

            // ConnectionState is set before AccountState, so IsLoggedIn can only turn true after
            // both are set.
            ConnectionState = ConnectionStates.Connected;
            AccountState = serverResult.valrslt;
            // Only a Valid account starts the one-minute state sends; a repeat login restarts the
            // period.
            if (IsLoggedIn)
                _loggerStatesTimer.Change(LoggerStatesIntervalMs, LoggerStatesIntervalMs);
            return result;
        }

        public void Logout()
        {
            // Infinite due time and period stop the timer without disposing it, so a later login
            // can start it again.
            _loggerStatesTimer.Change(Timeout.Infinite, Timeout.Infinite);
            _server?.Server_SetUserAuthenticationData(string.Empty);
            AccountState = UserAuth.ValidationResults.Unknown;
            AuthenticationData = string.Empty;
            LoggersClaimedByMyAccount = new string[0];
            // A session that never connected stays NeverConnected, so a logout before any login
            // raises no connection change.
            if (ConnectionState != ConnectionStates.NeverConnected)
                ConnectionState = ConnectionStates.Disconnected;
        }

        private CloudResult LoadAccount()
        {
            var tr = _server.Account_GetInfo();
            var accountInfo = tr.GetSafeResultData<ServerResultData.AccountInfo>();
            if (accountInfo != null && accountInfo.BillingInfo != null)
                MaximumAllowedLoggers = accountInfo.BillingInfo.MaxAllowedLoggers;
            // The claimed loggers are loaded only when the account info succeeded. Otherwise its
            // error is returned and the claimed list stays as it was.
            return tr.ResultCode.IsSuccess() ? LoadClaimedLoggers() : ServerInterface._getCloudResultFromTxnResult(tr);
        }

        private CloudResult LoadClaimedLoggers()
        {
            var tr = _server.Account_GetOwnedLoggers();
            var loggers = tr.GetSafeResultData<ServerResultData.LoggerList>();
            // A reply without a list keeps the previous serial numbers.
            if (loggers != null)
                LoggersClaimedByMyAccount = loggers.SerialNums.ToArray();
            return ServerInterface._getCloudResultFromTxnResult(tr);
        }

        #endregion

        #region Loggers

        public VelleNix.Units.UnitType[] GetSupportedUnitTypes()
        {
            return _server.Server_GetSupportedUnitTypes();
        }

        public CloudResult AddLoggerToMyAccount(Device device)
        {
            CloudResult result = _server.Account_AddLogger(device);
            // After a successful claim or release, the list is reloaded from the server rather
            // than edited locally, and the reload's result is returned.
            return result.IsSuccess() ? LoadClaimedLoggers() : result;
        }

        public CloudResult RemoveLoggerFromMyAccount(Device device)
        {
            CloudResult result = _server.MT4_RemoveLoggerFromAccount(device.SerialNumber);
            return result.IsSuccess() ? LoadClaimedLoggers() : result;
        }

        public CloudResult SetLoggerState(Device device, LoggerStates state)
        {
            return _setLoggerState(device, state);
        }

        public CloudResult StartLoggerSeries(Device device)
        {
            return _startLoggerSeries(null, device.SerialNumber, device.ModelInfo, device.Configuration);
        }

        public CloudResult EndLoggerSeries(Device device)
        {
            return _endLoggerSeries(null, device.SerialNumber);
        }

        public CloudResult AddLoggerReadings(Device device, Device.ReadingValue[] readings)
        {
            return _addLoggerReadings(null, device.SerialNumber, readings);
        }

        public CloudResult UpdateLoggerInfo(Device device, bool modelInfo, bool configuration)
        {
            // A false flag sends null for that part, so UpdateLoggerDetails sends only the
            // configuration and UpdateLoggerFirmwareVersion only the model info.
            return _server.Logger_UpdateInfo(null, device.SerialNumber, modelInfo ? device.ModelInfo : null, configuration ? device.Configuration : null);
        }

        /// <summary>
        /// The firmware version travels in the model information.
        /// </summary>
        public CloudResult UpdateLoggerFirmwareVersion(Device device)
        {
            return UpdateLoggerInfo(device, true, false);
        }

        public CloudResult UpdateLoggerDetails(Device device)
        {
            return UpdateLoggerInfo(device, false, true);
        }

        /// <summary>
        /// Asks the program for the states of the claimed loggers and sends them up.
        /// </summary>
        private void SendLoggerStates()
        {
            // This is checked on each tick, because a callback already queued can still run after
            // logout.
            if (!IsLoggedIn)
                return;

            // One QueriedLogger per claimed serial number, built before the event so that handlers
            // fill these same objects. With no handler, each logger goes up with a default state,
            // 0 battery and RSSI 0.
            var loggers = LoggersClaimedByMyAccount.Select(sn => new QueriedLogger(sn)).ToList();
            QueryLoggerStates?.Invoke(this, new QueryLoggerStatesEventArgs(loggers));
            // Nothing is sent when the account has no claimed loggers.
            if (loggers.Count > 0)
                _server.Logger_SetLoggerStates(loggers.Select(l => new LoggerStateInfo(l.SerialNumber, l.LoggerState, l.BatteryLifePercentage, l.RSSI)));
        }

        #endregion

        #region Cloud download

        public CloudResult GetDataDownloadSummary(out IEnumerable<DownloadableDataSeries> summaries)
        {
            ServerResultData.DataDownloadSummary dds;
            CloudResult result = _server.Account_GetDataDownloadSummary(out dds);
            // Server ticks become UTC DateTimes. A missing summary gives an empty list rather than
            // null, whatever the result code.
            summaries = dds == null ? new DownloadableDataSeries[0] : dds.Series.Select(s => new DownloadableDataSeries
            {
                SerialNum = s.SerialNum,
                NumReadings = s.NumReadings,
                OldestTimestamp = new DateTime(s.OldestTicks, DateTimeKind.Utc),
                NewestTimestamp = new DateTime(s.NewestTicks, DateTimeKind.Utc),
                ModelBytes = s.ModelBytes,
                ConfigBytes = s.ConfigBytes
            }).ToList();
            return result;
        }

        public CloudResult GetDataDownloadCount(string serialNumber, DateTime startUtc, DateTime endUtc, out int readingsCount)
        {
            return _server.Account_GetDataDownloadCount(serialNumber, startUtc, endUtc, out readingsCount);
        }

        public CloudResult GetDataDownload(string serialNumber, DateTime startUtc, DateTime endUtc, out IEnumerable<DataDownloadSeries> dataDownload)
        {
            ServerResultData.DataDownload dd;
            CloudResult result = _server.Account_GetDataDownload(serialNumber, startUtc, endUtc, out dd);
            // Each reading's ticks are read as UTC, with its data and statuses carried over. As
            // with the summary, no reply gives an empty sequence.
            dataDownload = dd == null ? new DataDownloadSeries[0] : dd.Series.Select(s =>
            {
                var series = new DataDownloadSeries { SerialNum = s.SerialNum, ModelBytes = s.ModelBytes, ConfigBytes = s.ConfigBytes };
                series.Readings.AddRange(s.Readings.Select(r => new DataDownloadSeriesReading { Timestamp = new DateTime(r.Ticks, DateTimeKind.Utc), Data = r.Data, Statuses = r.Statuses }));
                return series;
            }).ToList();
            return result;
        }

        #endregion

        /// <summary>
        /// Equals compares arrays by reference, which is why LoggersClaimedByMyAccount compares
        /// contents before calling this.
        /// </summary>
        private void Set<T>(ApiProp prop, ref T field, T value)
        {
            if (Equals(field, value))
                return;

            T oldValue = field;
            field = value;
            ApiPropertyChanged?.Invoke(this, new ApiPropertyChangedEventArgs(prop, oldValue, value));
        }
    }
}
