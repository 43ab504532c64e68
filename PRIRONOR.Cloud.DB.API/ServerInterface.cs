/*
 * Sends calls from a client program to a cloud database HTTP API and turns each reply into a typed
 * result. Nearly every public method packs its inputs into an HttpRequestArgs for one ApiDefs.Fcns
 * code and passes them to the three-argument _callServer. That method checks the required keys and
 * adds the function, database-auth and user-auth keys. It posts the request to the path chosen for
 * this client and waits on an asynchronous HttpWebRequest, polling an abort delegate and a
 * timeout. It then reads the XML envelope, whose root name decides whether the inner JSON becomes
 * a ServerResult, a server exception or an unexpected-response code. The scheme, host, port, API
 * path, stored user auth and a running call counter are instance state set at construction or
 * through Server_SetUserAuthenticationData, and the two HTTP events report each call by that
 * counter.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Web.Http;
using System.Xml;
using System.Xml.Linq;
using VelleNix;
using static PRIRONOR.Cloud.AuditTrail.Entries;
using PRIRONOR.Cloud.Common;
using PRIRONOR.Cloud.Common.DB;
using static PRIRONOR.Cloud.Common.Servers;
using PRIRONOR.Cloud.DB.Device;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ApiDefXmlTags = PRIRONOR.Cloud.Common.DB.ApiDefs.Xml.Tags;
using Environment = PRIRONOR.Cloud.Common.Servers.Environment;
using ModelDefs = PRIRONOR.Cloud.Common.DB.ModelDefs;
using UnitType = VelleNix.Units.UnitType;
using ReadingValue = VelleNix.Device.ReadingValue;

namespace PRIRONOR.Cloud.DB.API
{
    /// <summary>
    /// One instance is tied to one client kind and one server address for its whole life, since the
    /// constructors alone set scheme, host, port and API path. Calls made through it share the
    /// stored user authentication and the call counter.
    /// </summary>
    public class ServerInterface
    {
        /// <summary>
        /// Holds everything about one server call: the function, raw response text, HTTP status,
        /// the result code and detail, the parsed reply object and any exception. It is created
        /// empty by _callServer and the async helper and filled in as the call proceeds.
        /// </summary>
        public class TxnResult
        {
            public ApiDefs.Fcns fcn;
            public string URL;
            public string response;
            /// <summary>
            /// Settable only inside this class, through the constructors, the SetResult overloads
            /// and SetExceptionInfo, so outside code reads the code but cannot overwrite it.
            /// </summary>
            public CloudResult ResultCode { get; private set; }
            public string ResultDetail { get; private set; }
            public HttpStatusCode httpcode;
            /// <summary>
            /// Set by _callServer only when the reply's XML root is ServerResult or ServerResultUi,
            /// and then it holds a ServerResult. In every other case it stays null, and
            /// _getCloudResultFromTxnResult relies on that to decide whose result code wins.
            /// </summary>
            public object ReturnedObject;
            /// <summary>
            /// Receives the XML root element name of any 200 reply that loaded as XML, even when
            /// the name is not one _callServer recognizes, so a caller can see what came back.
            /// </summary>
            public string ReturnedObjectType;
            public ExceptionInfo ExInfo;

            public TxnResult()
            {
                fcn = ApiDefs.Fcns.Unknown;
                URL = "";
                response = "";
                ResultCode = 0;
                ResultDetail = "";
                httpcode = 0;
                ReturnedObject = null;
                ReturnedObjectType = "";
            }

            /// <summary>
            /// Builds a result that already carries a code and detail. Every other field keeps the
            /// defaults set by the parameterless constructor it chains to.
            /// </summary>
            public TxnResult(CloudResult cr, string detail)
                : this()
            {
                ResultCode = cr;
                ResultDetail = detail;
            }

            public void SetResult(CloudResult rslt)
            {
                ResultCode = rslt;
            }

            public void SetResultDetail(string detail)
            {
                ResultDetail = detail;
            }

            /// <summary>
            /// Sets code and detail together. Passing an empty detail, as SetResultSuccess does,
            /// clears any earlier detail text.
            /// </summary>
            public void SetResult(CloudResult rslt, string detail)
            {
                SetResult(rslt);
                SetResultDetail(detail);
            }

            public void SetResultSuccess()
            {
                SetResult(CloudResult.Success, "");
            }

            /// <summary>
            /// Returns the reply payload as T, or default(T) when the call failed, no ServerResult
            /// came back, the payload is null, or its runtime type is not exactly T.
            /// </summary>
            public T GetSafeResultData<T>()
            {
                T o = default(T);

                if (ResultCode.IsSuccess())
                {
                    ServerResult sr = ReturnedObject as ServerResult;
                    // The test is exact type equality, not assignability. Asking for
                    // ServerResultData.Base when the payload is a ServerResultData.Int therefore
                    // fails and returns default, so callers must name the concrete payload class.
                    if (sr != null && sr.rsltdata != null && sr.rsltdata.GetType() == typeof(T))
                    {
                        // The runtime type already equals T, so ChangeType hands back the same
                        // payload object instead of converting it.
                        o = (T)Convert.ChangeType(sr.rsltdata, typeof(T));
                    }
                }
                return o;
            }

            /// <summary>
            /// Reads an integer payload as a record id. RecordId.Invalid comes back whenever
            /// GetSafeResultData yields null, meaning a failed call or a payload that is not
            /// exactly ServerResultData.Int.
            /// </summary>
            public RecordId GetSafeResultDataAsDbRecordId()
            {
                RecordId r = RecordId.Invalid;

                ServerResultData.Int o = GetSafeResultData<ServerResultData.Int>();
                if (o != null)
                {
                    r = new RecordId(o.Value);
                }
                return r;
            }

            /// <summary>
            /// Records the exception with a label for where it happened, forces the code to
            /// Exception and prints the exception text to the console. In _callServer, the
            /// XML-parse and WebException paths then override the code with NetworkIssues, so
            /// Exception remains only from the general catch and the async helper.
            /// </summary>
            public void SetExceptionInfo(Exception ex, string loc)
            {
                ExInfo = new ExceptionInfo(ex, loc);
                ResultCode = CloudResult.Exception;
                Console.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Passed to OnHttpPreRequest just before the request goes out. Post and Data are filled
        /// only when arguments exist, and Data is their query string after _callServer has already
        /// added the fcn, dbauth and userauth keys.
        /// </summary>
        public class HttpPreRequestEventArgs : EventArgs
        {
            public readonly uint CallNum;
            public readonly string URL;
            public readonly bool Post;
            public readonly string Data;

            public HttpPreRequestEventArgs(uint callNum, string url, HttpRequestArgs postArgs)
            {
                CallNum = callNum;
                URL = url;
                Post = false;
                if (postArgs != null)
                {
                    Post = true;
                    Data = postArgs.ToQueryString();
                }
            }
        }
        /// <summary>
        /// Passed to OnHttpResult once a request has finished or failed. CallNum matches the
        /// pre-request event of the same call, so a listener can pair the two.
        /// </summary>
        public class HttpResultEventArgs : EventArgs
        {
            public readonly uint CallNum;
            public readonly HttpStatusCode HttpCode;
            /// <summary>
            /// Measured from just before _callServer adds its own keys until the reply has been
            /// parsed, so the time includes XML and JSON handling as well as network time.
            /// </summary>
            public readonly long ElapsedMilliseconds;

            public HttpResultEventArgs(uint callNum, HttpStatusCode httpCode, long elapsedMilliseconds)
            {
                CallNum = callNum;
                HttpCode = httpCode;
                ElapsedMilliseconds = elapsedMilliseconds;
            }
        }
        public delegate void HttpPreRequestEventHandler(object sender, HttpPreRequestEventArgs e);
        /// <summary>
        /// Raised only from _callServer, after the required-key check passes. GetClientVersions and
        /// calls rejected with BadArgs never raise it.
        /// </summary>
        public event HttpPreRequestEventHandler OnHttpPreRequest;
        public delegate void HttpResultEventHandler(object sender, HttpResultEventArgs e);
        public event HttpResultEventHandler OnHttpResult;

        public DbAuth.Clients Client { get; private set; }
        /// <summary>
        /// Sent as the userauth key on every call whose arguments do not already carry one. The
        /// base constructor sets it to an empty string, so an instance starts with an empty value
        /// rather than null.
        /// </summary>
        private string _userAuthData;
        private string _scheme;
        private string _host;
        /// <summary>
        /// Defaults to 80 with plain http in the base constructor. The environment and string
        /// constructors may change it.
        /// </summary>
        private int _port;
        /// <summary>
        /// Server path of the API endpoint, fixed by the client kind. BuildUrl joins it to scheme,
        /// host and port for every _callServer request.
        /// </summary>
        private string _apipath;
        /// <summary>
        /// May be null, for example through the constructors that take no log. _logException then
        /// records nothing.
        /// </summary>
        private ServerLog _log;
        /// <summary>
        /// Raised once per _callServer attempt, including attempts rejected for missing keys, and
        /// copied into both event argument types.
        /// </summary>
        private uint _callNum;
        /// <summary>
        /// Sets the client kind and the defaults of http on port 80 and an empty user auth, then
        /// chooses the API path by client kind. _host is left null here; the other constructors
        /// chain through this one and then set it.
        /// </summary>
        public ServerInterface(DbAuth.Clients client, ServerLog log)
        {
            Client = client;
            _log = log;
            _scheme = Uri.UriSchemeHttp;
            _port = 80;
            _callNum = 0;

            switch (Client)
            {
                case DbAuth.Clients.MT4:
                    _apipath = "/mt4/mt4_api.aspx";
                    break;
                case DbAuth.Clients.BasicApp:
                    _apipath = "/basic/basic_api.aspx";
                    break;
                case DbAuth.Clients.PiRelay:
                    _apipath = "/pirelay/pirelay_api.aspx";
                    break;
                case DbAuth.Clients.Titan:
                    _apipath = "/titan/titan_api.aspx";
                    break;
                default:
                    // Any client kind without a path case stops construction at once, so an
                    // instance never exists without an API path.
                    throw new NotImplementedException("ServerInterface for" + Client.ToString());

            }
            Server_SetUserAuthenticationData("");
        }

        /// <summary>
        /// Chains to the base constructor and then picks the host for the named environment.
        /// Production also switches to https on port 443, and Localhost changes the port to 12345
        /// while keeping http. Environment.Custom sets a host that the string constructor
        /// overwrites straight after.
        /// </summary>
        public ServerInterface(DbAuth.Clients client, ServerLog log, Environment server)
            : this(client, log)
        {
            switch (server)
            {
                case Environment.Unknown:
                    _host = "zzz.unknown.zzz"; break;

                case Environment.Localhost:
                    _host = "localhost";
                    _port = 12345;
                    break;
                case Environment.Development:
                    _host = "dev.cloud-service.example";
                    break;

                case Environment.Production:
                    _host = "cloud-service.example";
                    _scheme = Uri.UriSchemeHttps;
                    _port = 443;
                    break;

                case Environment.Custom:
                    _host = "zzz.custom.zzz";
                    break;
                default:
                    throw new NotImplementedException(server.ToString());
            }
        }
        /// <summary>
        /// Same as the environment constructor but without a log, so exceptions are not sent to any
        /// ServerLog.
        /// </summary>
        public ServerInterface(DbAuth.Clients client, Environment server)
            : this(client, null, server)
        {
        }

        public ServerInterface(DbAuth.Clients client, ServerLog log, string schemeHostPort)
            : this(client, log, Environment.Custom)
        {
            int i = schemeHostPort.IndexOf(Uri.SchemeDelimiter);
            // The test is i > 0, so a string that begins with "://" counts as having no scheme and
            // goes on to host parsing whole.
            if (i > 0)
            {
                _scheme = schemeHostPort.Substring(0, i);
                if (_scheme != Uri.UriSchemeHttp && _scheme != Uri.UriSchemeHttps)
                {
                    throw new Exception("Invalid scheme");
                }
                // Only the https branch changes the port. An explicit http scheme keeps the
                // earlier value of 80, and any ":port" suffix that follows replaces either
                // default.
                if (_scheme == Uri.UriSchemeHttps)
                {
                    _port = 443;
                }
                schemeHostPort = schemeHostPort.Substring(i + Uri.SchemeDelimiter.Length);
            }

            i = schemeHostPort.IndexOf(':');

            if (i > 0)
            {
                string portstr = schemeHostPort.Substring(i + 1);
                // Everything after the first colon is parsed as the port, so "srv:8443/x" or
                // "srv:" makes Int32.Parse throw a FormatException out of the constructor.
                _port = Int32.Parse(portstr);
                _host = schemeHostPort.Substring(0, i);
            }
            else
            {
                _host = schemeHostPort;
            }
        }

        public ServerInterface(DbAuth.Clients client, string schemeHostPort)
            : this(client, null, schemeHostPort)
        {
        }



        /// <summary>
        /// The stored value is used only when a call's own arguments lack userauth. The Auth_*
        /// methods pass their own auth explicitly and are not affected by it.
        /// </summary>
        public void Server_SetUserAuthenticationData(string authdata)
        {
            _userAuthData = authdata;
        }

        /// <summary>
        /// The body is passed through ToBase64CompressedString and sent under the email_b64body
        /// key, while the recipient and subject go as they are. The result is reduced to a
        /// CloudResult, so a server-side result code replaces the transport code.
        /// </summary>
        public CloudResult Server_SendEmail(string to, string subject, string body)
        {
            HttpRequestArgs args = new HttpRequestArgs(ApiDefs.Keys.email_to, to);
            args.Add(ApiDefs.Keys.email_subject, subject);
            string zbody = body.ToBase64CompressedString();
            args.Add(ApiDefs.Keys.email_b64body, zbody);

            TxnResult tr = _callServer(ApiDefs.Fcns.ServerSendEmail, args);

            return _getCloudResultFromTxnResult(tr);
        }


        /// <summary>
        /// Among the callers of _callServer, only this method and User_Login pass a
        /// LoginAbortDelegate, so they are the only ones whose call can end with OperationAborted
        /// when the delegate returns true.
        /// </summary>
        public TxnResult Auth_Validate(string auth, LoginAbortDelegate del)
        {
            HttpRequestArgs args = new HttpRequestArgs(ApiDefs.Keys.userauth, auth);

            return _callServer(ApiDefs.Fcns.AuthValidate, args, del);
        }

        public TxnResult Auth_GetUserAccountInfo(string auth)
        {
            HttpRequestArgs args = new HttpRequestArgs(ApiDefs.Keys.userauth, auth);

            return _callServer(ApiDefs.Fcns.AuthGetUserAccountInfo, args);
        }
        public TxnResult Auth_GetAccountUsersInfo(string auth)
        {
            HttpRequestArgs args = new HttpRequestArgs(ApiDefs.Keys.userauth, auth);

            return _callServer(ApiDefs.Fcns.AuthGetAccountUsersInfo, args);
        }

        public TxnResult Auth_GetAuthInfo(string auth)
        {
            var args = new HttpRequestArgs(ApiDefs.Keys.userauth, auth);

            return _callServer(ApiDefs.Fcns.AuthGetAuthInfo, args);
        }

        public TxnResult WebPage_Visited(int userId, WebPages webPage)
        {
            // The page is sent as the enum's integer value, not its name. AddIfNotNull always adds
            // it here because the string is never null.
            var args = new HttpRequestArgs(ApiDefs.Keys.userid, userId.ToString());
            args.AddIfNotNull(ApiDefs.Keys.webpage, ((int)webPage).ToString());

            return _callServer(ApiDefs.Fcns.WebPageVisited, args);
        }

        /// <summary>
        /// Returns null when the call fails or when the payload is not exactly
        /// ServerResultData.UserInfo. cr still reports the server's own result code whenever a
        /// ServerResult came back.
        /// </summary>
        public ServerResultData.UserInfo User_TestExistance(string email, out CloudResult cr)
        {
            ServerResultData.UserInfo userinfo = null;
            HttpRequestArgs args = new HttpRequestArgs(ApiDefs.Keys.email, email);

            TxnResult tr = _callServer(ApiDefs.Fcns.UserTestExistance, args);
            cr = _getCloudResultFromTxnResult(tr);
            if (cr.IsSuccess())
            {
                userinfo = tr.GetSafeResultData<ServerResultData.UserInfo>();
            }
            return userinfo;
        }
        /// <summary>
        /// Reduces the lookup to a yes or no answer. flags stays UserFlags.None unless user info
        /// was returned, and cr is passed through unchanged from the first overload.
        /// </summary>
        public bool User_TestExistance(string email, out ModelDefs.UserFlags flags, out CloudResult cr)
        {
            bool rc = false;
            flags = ModelDefs.UserFlags.None;
            var rslt = User_TestExistance(email, out cr);
            if (rslt != null)
            {
                rc = true;
                flags = rslt.Flags;
            }
            return rc;
        }


        /// <summary>
        /// Goes through _post, which builds the same arguments as the _callServer(kvd, fcn)
        /// overload but does not print each key to the console.
        /// </summary>
        public TxnResult User_CreateBasic(KeyValDictionary kvd)
        {
            return _post(ApiDefs.Fcns.UserCreateBasic, kvd);
        }

        public TxnResult User_Login(KeyValDictionary kvd, LoginAbortDelegate del)
        {
            HttpRequestArgs args = new HttpRequestArgs(kvd);

            return _callServer(ApiDefs.Fcns.Login, args, del);
        }

        /// <summary>
        /// Returns AcctMigrationStatus.Unknown whenever the user lookup gives null. The lookup's
        /// CloudResult is discarded, so a network failure and a missing user cannot be told apart
        /// here.
        /// </summary>
        public ModelDefs.AcctMigrationStatus User_GetMigrationStatus(string email)
        {
            ModelDefs.AcctMigrationStatus status = ModelDefs.AcctMigrationStatus.Unknown;
            CloudResult cr;

            ServerResultData.UserInfo ui = User_TestExistance(email, out cr);
            if (ui != null)
            {
                status = ui.AccountInfo.MigrationStatus;
            }
            return status;
        }


        /// <summary>
        /// Parameterless calls send no arguments of their own, so the server sees only the
        /// function, database auth and stored user auth.
        /// </summary>
        public TxnResult User_GetInfo()
        {
            return _callServer(ApiDefs.Fcns.UserGetInfo);
        }

        public TxnResult User_SaveInfo(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.UserSaveInfo);
        }

        public TxnResult User_SetVerified(string email)
        {
            HttpRequestArgs args = new HttpRequestArgs(ApiDefs.Keys.email, email);
            return _callServer(ApiDefs.Fcns.UserSetVerified, args);
        }

        public TxnResult User_SetSetting(KeyValDictionary kvd)
        {
            return _post(ApiDefs.Fcns.UserSetSetting, kvd);
        }

        public TxnResult User_PasswordInitiateReset(KeyValDictionary kvd)
        {
            return _post(ApiDefs.Fcns.UserPasswordInitiateReset, kvd);
        }

        public TxnResult User_PasswordTokenValidate(KeyValDictionary kvd)
        {
            return _post(ApiDefs.Fcns.UserPasswordTokenValidate, kvd);
        }

        public TxnResult User_PasswordRecoveryChangepwd(KeyValDictionary kvd)
        {
            return _post(ApiDefs.Fcns.UserPasswordRecoveryChangepwd, kvd);
        }

        /// <summary>
        /// The reply is reduced to a CloudResult, so the server's own result code wins over the
        /// transport code whenever a ServerResult came back.
        /// </summary>
        public CloudResult User_Kill(string email)
        {
            HttpRequestArgs args = new HttpRequestArgs(ApiDefs.Keys.email, email);

            TxnResult tr = _callServer(ApiDefs.Fcns.UserKill, args);

            return _getCloudResultFromTxnResult(tr);
        }


        public TxnResult Account_Cancel()
        {
            return _callServer(ApiDefs.Fcns.AccountCancel);
        }
        public TxnResult Account_GetInfo()
        {
            return _callServer(ApiDefs.Fcns.AccountGetInfo);
        }
        public TxnResult Account_GetOwnedLoggers()
        {
            return _callServer(ApiDefs.Fcns.AccountGetOwnedLoggers);
        }
        /// <summary>
        /// Sends the same function code as GetAvailableLoggers, so this method and that one issue
        /// identical requests for the same dictionary.
        /// </summary>
        public TxnResult Account_GetLoggersByLoggerGroup(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.GetAvailableLoggers);
        }

        /// <summary>
        /// Passes a null relay serial number, which makes _addLogger choose the direct account
        /// function instead of the relay one.
        /// </summary>
        public CloudResult Account_AddLogger(VelleNix.Device device)
        {
            return _addLogger(device, null);
        }

        public CloudResult MT4_RemoveLoggerFromAccount(string lgrSerialnum)
        {
            HttpRequestArgs args = new HttpRequestArgs(ApiDefs.Keys.serialnum, lgrSerialnum);
            var tr = _callServer(ApiDefs.Fcns.MT4RemoveLoggerFromAccount, args);
            return _getCloudResultFromTxnResult(tr);
        }

        /// <summary>
        /// Each dictionary entry becomes a child element named by its key, for example
        /// {"City","Oslo"} gives &lt;City&gt;Oslo&lt;/City&gt;. A key that is not a valid XML name,
        /// such as one with a space or a leading digit, makes XElement throw before any request is
        /// sent.
        /// </summary>
        public TxnResult Account_BillingInfoUpdate(int biId, Dictionary<string, string> fields)
        {
            HttpRequestArgs args = new HttpRequestArgs(ApiDefs.Keys.biid, biId.ToString());

            var rootElem = new XElement(ApiDefXmlTags.Roots.ACCOUNTBILLINGINFOUPDATE);
            foreach (var kvp in fields)
            {
                var childElem = new XElement(kvp.Key, kvp.Value);
                rootElem.Add(childElem);
            }

            args.AddEncXml(rootElem);

           return _callServer(ApiDefs.Fcns.AccountBillingInfoUpdate, args);
        }
        public TxnResult GetAvailableLoggers(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.GetAvailableLoggers);
        }
        public TxnResult Account_GetLoggerSummary(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.GetLoggerSummary);
        }

        public TxnResult Account_GetLoggerLoggers(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.AccountGetLoggers);
        }

        public TxnResult Account_ListClaimedRelays(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.AccountListClaimedRelays);
        }

        public TxnResult Account_ListLoggerGroups(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.AccountListLoggerGroups);
        }

        public TxnResult Account_SaveLoggerGroup(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.AccountSaveLoggerGroup);
        }

        public TxnResult Account_DeleteLoggerGroup(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.AccountDeleteLoggerGroup);
        }

        public TxnResult Account_SaveLoggerGroupAlarm(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.AccountSaveLoggerGroupAlarm);
        }

        public TxnResult Account_ClearLoggerGroupAlarm(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.AccountClearLoggerGroupAlarm);
        }

        public TxnResult Account_DeleteLoggerGroupAlarm(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.AccountDeleteLoggerGroupAlarm);
        }

        public TxnResult Account_DeleteLoggerGroupAlarmContact(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.AccountDeleteLoggerGroupAlarmContact);
        }

        public TxnResult Account_AddLoggerGroupAlarmContact(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.AccountAddLoggerGroupAlarmContact);
        }

        public TxnResult Account_UpdateLoggerGroupLogger(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.UpdateLoggerGroupLogger);
        }

        public TxnResult Account_UpdateLoggerGroupLoggerBySerialNum(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.UpdateLoggerGroupLoggerBySerialNum);
        }

        public TxnResult Account_ClaimRelay(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.AccountClaimRelay);
        }

        public TxnResult Account_ReleaseRelay(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.AccountReleaseRelay);
        }

        public TxnResult Account_GetAlarmContacts(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.AccountGetAlarmContacts);
        }

        public TxnResult Account_GetAlarmContactInfo(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.AccountGetAlarmContactInfo);
        }

        public TxnResult Account_SaveAlarmContact(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.AccountSaveAlarmContact);
        }

        public TxnResult Account_TestAlarmContact(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.AccountTestAlarmContact);
        }

        public TxnResult Account_DeleteAlarmContact(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.AccountDeleteAlarmContact);
        }

        public TxnResult Account_GetAlarmDefs(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.AccountGetAlarmDefs);
        }

        public TxnResult Account_GetAlarmDefsByLogger(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.AccountGetAlarmDefsByLogger);
        }

        public TxnResult Account_GetAlarmDefsByLoggerGroup(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.AccountGetAlarmDefsByLoggerGroup);
        }

        public TxnResult Account_CreateLoggerAlarmDef(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.AccountCreateAlarmDef);
        }

        public TxnResult Account_DeleteAlarmDef(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.AccountDeleteAlarmDef);
        }

        public TxnResult Account_GetLoggerAlarms(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.AccountGetLoggerAlarms);
        }

        public TxnResult Account_AddLoggerAlarm(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.AccountAddLoggerAlarm);
        }

        public TxnResult Account_UpdateLoggerAlarm(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.AccountUpdateLoggerAlarm);
        }

        public TxnResult Account_RemoveLoggerAlarm(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.AccountRemoveLoggerAlarm);
        }

        public TxnResult Account_ClearLoggerAlarm(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.AccountClearLoggerAlarm);
        }

        public TxnResult Account_AddLoggerAlarmContact(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.AccountAddLoggerAlarmContact);
        }

        public TxnResult Account_RemoveLoggerAlarmContact(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.AccountRemoveLoggerAlarmContact);
        }


        /// <summary>
        /// dds stays null on failure or when the payload is of another type. The `as` cast accepts
        /// subclasses of DataDownloadSummary, unlike the exact-type test in GetSafeResultData.
        /// </summary>
        public CloudResult Account_GetDataDownloadSummary(out ServerResultData.DataDownloadSummary dds)
        {
            dds = null;
            TxnResult tr = _callServer(ApiDefs.Fcns.AccountGetDataDownloadSummary);
            CloudResult cr = _getCloudResultFromTxnResult(tr);
            if (cr.IsSuccess())
            {
                ServerResult sr = tr.ReturnedObject as ServerResult;
                if (sr != null)
                {
                    dds = sr.rsltdata as ServerResultData.DataDownloadSummary;
                }
            }
            return cr;
        }

        /// <summary>
        /// The bounds are sent as raw DateTime ticks, and their Kind is not checked or converted,
        /// so the caller must pass UTC values. NumReadings stays 0 unless the server returns a
        /// ServerResultData.Int payload.
        /// </summary>
        public CloudResult Account_GetDataDownloadCount(string LoggerSerialNumber, DateTime dtUtcLow, DateTime dtUtcHigh, out int NumReadings)
        {
            NumReadings = 0;
            var args = new HttpRequestArgs(ApiDefs.Keys.loggerserialnum, LoggerSerialNumber);
            args.Add(ApiDefs.Keys.minticks, dtUtcLow.Ticks);
            args.Add(ApiDefs.Keys.maxticks, dtUtcHigh.Ticks);

            TxnResult tr = _callServer(ApiDefs.Fcns.AccountGetDataDownloadCount, args);
            CloudResult rsltCode = _getCloudResultFromTxnResult(tr);
            if (rsltCode.IsSuccess())
            {
                ServerResult sr = tr.ReturnedObject as ServerResult;
                if (sr != null)
                {
                    ServerResultData.Int o = sr.rsltdata as ServerResultData.Int;
                    if (o != null)
                    {
                        NumReadings = o.Value;
                    }
                }
            }
            return rsltCode;
        }

        /// <summary>
        /// Uses the same serial number and tick-range arguments as Account_GetDataDownloadCount. dd
        /// stays null unless the call succeeds and the payload is a DataDownload.
        /// </summary>
        public CloudResult Account_GetDataDownload(string LoggerSerialNumber, DateTime dtUtcLow, DateTime dtUtcHigh, out ServerResultData.DataDownload dd)
        {
            dd = null;
            var args = new HttpRequestArgs(ApiDefs.Keys.loggerserialnum, LoggerSerialNumber);
            args.Add(ApiDefs.Keys.minticks, dtUtcLow.Ticks);
            args.Add(ApiDefs.Keys.maxticks, dtUtcHigh.Ticks);

            TxnResult tr = _callServer(ApiDefs.Fcns.AccountGetDataDownload, args);
            CloudResult rsltCode = _getCloudResultFromTxnResult(tr);
            if (rsltCode.IsSuccess())
            {
                ServerResult sr = tr.ReturnedObject as ServerResult;
                if (sr != null)
                {
                    dd = sr.rsltdata as ServerResultData.DataDownload;
                }
            }
            return rsltCode;
        }


        public TxnResult Account_SaveInfo(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.AccountSaveInfo);
        }

        public TxnResult Logger_Start(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.LoggerStart);
        }

        public TxnResult Logger_Stop(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.LoggerStop);
        }

        public TxnResult Logger_Rename(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.LoggerRename);
        }

        public TxnResult Logger_NumberReadingsGraph(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.LoggerSetNumberReadingsGraph);
        }

        public TxnResult Logger_GetInfo(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.LoggerGetInfo);
        }

        public TxnResult Logger_GetReadingTimestampMinMaxAndCount(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.LoggerGetReadingTimestampMinMaxAndCount);
        }

        public TxnResult Logger_BuildDownload(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.LoggerBuildDownload);
        }

        public TxnResult Logger_DeleteReadings(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.LoggerDeleteReadings);
        }

        /// <summary>
        /// Only the logger serial number must be present. A null relay serial, model data or
        /// configuration is left out of the request instead of being sent empty.
        /// </summary>
        public CloudResult Logger_UpdateInfo(string relaySerialnum, string serialnum, byte[] modelinfo, byte[] config)
        {
            HttpRequestArgs args =
                new HttpRequestArgs(
                    ApiDefs.Keys.serialnum, serialnum);

            args.AddIfNotNull(ApiDefs.Keys.relayserialnum, relaySerialnum);
            args.AddIfNotNull(ApiDefs.Keys.modeldata, modelinfo);
            args.AddIfNotNull(ApiDefs.Keys.configdata, config);

            TxnResult tr = _callServer(ApiDefs.Fcns.LoggerUpdateInfo, args);

            return _getCloudResultFromTxnResult(tr);
        }

        /// <summary>
        /// The state travels as bool.ToString(), so the server receives "True" or "False".
        /// </summary>
        public CloudResult Logger_SetSeriesState(string rlySernum, string lgrSernum, bool start)
        {
            HttpRequestArgs args = new HttpRequestArgs(ApiDefs.Keys.serialnum, lgrSernum);
            args.AddIfNotNull(ApiDefs.Keys.relayserialnum, rlySernum);
            args.Add(ApiDefs.Keys.state, start.ToString());
            TxnResult tr = _callServer(ApiDefs.Fcns.LoggerSetSeriesState, args);

            return _getCloudResultFromTxnResult(tr);
        }

        /// <summary>
        /// The readings are serialized into a single string by DbReadingValue.Serializer and sent
        /// under readingdata. The relay serial is added only when it is not null.
        /// </summary>
        public CloudResult Logger_AddReadings(string rlySernum, string lgrSernum, ReadingValue[] readings)
        {
            string recs = DbReadingValue.Serializer.Serialize(readings);
            HttpRequestArgs args =
                new HttpRequestArgs(
                    ApiDefs.Keys.serialnum, lgrSernum);
            args.AddIfNotNull(ApiDefs.Keys.relayserialnum, rlySernum);
            args.Add(ApiDefs.Keys.readingdata, recs);

            var tr = this._callServer(ApiDefs.Fcns.LoggerAddReadings, args);
            return _getCloudResultFromTxnResult(tr);
        }
        /// <summary>
        /// Wraps one logger in a one-element list so it shares the batch path and XML format of
        /// Logger_SetLoggerStates.
        /// </summary>
        public CloudResult Logger_SetLoggerState(string serialNumber, ModelDefs.LoggerStates state)
        {
            List<LoggerStateInfo> lsis = new List<LoggerStateInfo>();
            lsis.Add(new LoggerStateInfo(serialNumber, state));
            return Logger_SetLoggerStates(lsis);
        }
        /// <summary>
        /// Builds one XML element per logger, named by its serial number and holding the state name
        /// as text. The element is then sent through AddEncXml. An empty sequence still sends a
        /// root with no children.
        /// </summary>
        public CloudResult Logger_SetLoggerStates(IEnumerable<LoggerStateInfo> lsis)
        {
            HttpRequestArgs args = new HttpRequestArgs();

            var rootElem = new XElement(ApiDefs.Xml.Tags.Roots.LOGGERSETLOGGERSTATES);
            foreach (LoggerStateInfo lsi in lsis)
            {
                // The serial number is used as an element name, so one that starts with a digit or
                // contains characters not allowed in XML names makes XElement throw an
                // XmlException.
                var childElem = new XElement(lsi.SerialNumber, lsi.State.ToString());
                // Loggers in the OptedOut state are sent with no battery-life or RSSI attributes.
                // Every other state carries both.
                if (lsi.State != ModelDefs.LoggerStates.OptedOut)
                {
                    childElem.SetAttributeValue(ApiDefs.Xml.Attrs.B, lsi.BatteryLifePercentage);
                    childElem.SetAttributeValue(ApiDefs.Xml.Attrs.L, lsi.RSSI);
                }
                rootElem.Add(childElem);
            }

            args.AddEncXml(rootElem);

            return _getCloudResultFromTxnResult(_callServer(ApiDefs.Fcns.LoggerSetLoggerStates, args));
        }

        /// <summary>
        /// Expects a comma-separated text payload of unit type names. Tokens that do not parse as
        /// UnitType are skipped, so "A,X,B" with X unknown gives two entries. An empty array comes
        /// back on any failure.
        /// </summary>
        public UnitType[] Server_GetSupportedUnitTypes()
        {
            UnitType[] types = new UnitType[0];
            TxnResult tr = _callServer(ApiDefs.Fcns.ServerGetSupportedUnitTypes);
            if (tr.ResultCode.IsSuccess())
            {
                ServerResultData.Text r = tr.GetSafeResultData<ServerResultData.Text>();
                if (r != null)
                {
                    List<UnitType> l = new List<UnitType>();
                    foreach (var str in r.Value.Split(','))
                    {
                        UnitType type;
                        // ignoreCase is false, so the names must match the enum's casing exactly.
                        // Enum.TryParse also accepts numeric strings, which then become their
                        // matching enum value.
                        if (UnitType.TryParse(str, false, out type))
                        {
                            l.Add(type);
                        }
                    }

                    types = l.ToArray();
                }
            }
            return types;
        }

        /// <summary>
        /// Sends one audit entry as XML and discards the TxnResult. A failure shows only through
        /// the log, the console and the HTTP events, never to the caller.
        /// </summary>
        public void Audit_Add(EntryBase ent)
        {
            var auditXml = ent.ToXml();

            var auditArgs = new HttpRequestArgs();
            auditArgs.AddEncXml(auditXml);
            _callServer(ApiDefs.Fcns.AuditAddEntry, auditArgs);
        }

        #region Relay commands

        public TxnResult Relay_Reboot(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.RelayReboot);
        }

        /// <summary>
        /// The task list is taken whenever a ServerResult came back, whatever rc says. It stays
        /// null when the payload is not a RelayTaskList.
        /// </summary>
        public CloudResult Relay_Heartbeat(string relaySerialNum, string xml, out ServerResultData.RelayTaskList tasklist)
        {
            tasklist = null;
            object obj;
            CloudResult rc = this._sendXml(ApiDefs.Fcns.RelayHeartbeat, relaySerialNum, xml, out obj);
            ServerResult sr = obj as ServerResult;
            if (sr != null)
            {
                tasklist = sr.rsltdata as ServerResultData.RelayTaskList;
            }
            return rc;
        }

        /// <summary>
        /// Sends the dbg text as an extra key next to the XML, which goes through AddCmpXml rather
        /// than the AddEncXml used by _sendXml.
        /// </summary>
        public CloudResult Relay_UpdateAttachedDevices(string relaySerialNum, string xml, string dbg)
        {
            var keyPairs = new Dictionary<ApiDefs.Keys, string>();
            keyPairs[ApiDefs.Keys.dbg] = dbg;
            return this._sendCmpXml(ApiDefs.Fcns.RelayUpdateAttachedDevices, relaySerialNum, xml, keyPairs);
        }

        /// <summary>
        /// Adds the logger serial number and info text as separate keys. The readings themselves
        /// travel in the XML passed through AddCmpXml.
        /// </summary>
        public CloudResult Relay_UploadReadings(string relaySerialNum, string xml, string lgrsernum, string info)
        {
            var keyPairs = new Dictionary<ApiDefs.Keys, string>();
            keyPairs[ApiDefs.Keys.loggerserialnum] = lgrsernum;
            keyPairs[ApiDefs.Keys.dbg] = info;
            return this._sendCmpXml(ApiDefs.Fcns.RelayUploadReadings, relaySerialNum, xml, keyPairs);
        }

        /// <summary>
        /// The task ids are sent as one string under idlist. The shown code does not split or check
        /// them.
        /// </summary>
        public CloudResult Relay_NotifyCompletedTasks(string relaySerialNum, string ids)
        {
            KeyValDictionary kvd = new KeyValDictionary();

            kvd.Add(ApiDefs.Keys.relayserialnum, relaySerialNum);
            kvd.Add(ApiDefs.Keys.idlist, ids);

            TxnResult tr = _callServer(kvd, ApiDefs.Fcns.RelayNotifyCompletedTasks);

            return _getCloudResultFromTxnResult(tr);
        }

        /// <summary>
        /// version stays -1 unless the call succeeds and the payload is a ServerResultData.Int. The
        /// console lines trace which branch was taken, and the failure line includes the raw
        /// response text.
        /// </summary>
        public CloudResult Relay_LatestVersion(out int version)
        {
            version = -1;
            Console.WriteLine("R Before calling _callServer(CCDB.ApiDefs.Fcns.RelayLatestVersion);");
            TxnResult tr = _callServer(ApiDefs.Fcns.RelayLatestVersion);
            CloudResult rc = _getCloudResultFromTxnResult(tr);
            if (rc.IsSuccess())
            {
                Console.WriteLine("R Success after calling _callServer(CCDB.ApiDefs.Fcns.RelayLatestVersion);");
                ServerResult sr = tr.ReturnedObject as ServerResult;
                if (sr != null)
                {
                    ServerResultData.Int o = sr.rsltdata as ServerResultData.Int;
                    if (o != null)
                    {
                        version = o.Value;
                        return rc;
                    }
                }
            }
            else
            {
                Console.WriteLine("R Failure after calling _callServer(CCDB.ApiDefs.Fcns.RelayLatestVersion) Response: " + tr.response);
            }
            return rc;
        }

        /// <summary>
        /// Each item turns itself into an element through ToXElement, and all the elements go under
        /// one root sent with AddEncXml, together with the relay serial number.
        /// </summary>
        public CloudResult Relay_NotifyProcessedTasks(string relaySerialNum, IEnumerable<ProcessedTaskAndDeviceInfo> lisns)
        {
            HttpRequestArgs args = new HttpRequestArgs(ApiDefs.Keys.relayserialnum, relaySerialNum);

            var rootElem = new XElement(ApiDefXmlTags.Roots.IDSERIALNUMBERSTATE);
            foreach (ProcessedTaskAndDeviceInfo lfc in lisns)
            {
                XElement childElem = lfc.ToXElement();
                rootElem.Add(childElem);
            }

            args.AddEncXml(rootElem);

            return _getCloudResultFromTxnResult(this._callServer(ApiDefs.Fcns.RelayNotifyProcessedTasks, args));
        }

        /// <summary>
        /// A non-null relay serial number makes _addLogger choose the relay function and add the
        /// relayserialnum key.
        /// </summary>
        public CloudResult Relay_AddLogger(VelleNix.Device device, string relaySerialnum)
        {
            return _addLogger(device, relaySerialnum);
        }

        public  TxnResult Relay_Running(string relaySerialNum, string state, string message)
        {
            var kvd = new KeyValDictionary();

            kvd.Add(ApiDefs.Keys.relayserialnum, relaySerialNum);
            kvd.Add(ApiDefs.Keys.state, state);
            kvd.Add(ApiDefs.Keys.dbg, message);
            return _callServer(kvd, ApiDefs.Fcns.RelayRunning);
        }

        /// <summary>
        /// Sends the log text and its total line count, then discards the result, so the caller
        /// cannot tell whether the upload reached the server.
        /// </summary>
        public void Relay_UploadLog(string relaySerialNum, string log, int totalLogLines)
        {
            var kvd = new KeyValDictionary();

            kvd.Add(ApiDefs.Keys.relayserialnum, relaySerialNum);
            kvd.Add(ApiDefs.Keys.relaylog, log);
            kvd.Add(ApiDefs.Keys.relaytotalloglines, totalLogLines.ToString());

            _callServer(kvd, ApiDefs.Fcns.RelayUploadLog);
        }

        public TxnResult Relay_GetLog(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.UiGetRelayLog);
        }

        /// <summary>
        /// Reports the updated version under the svnver key, and the result is discarded just as in
        /// Relay_UploadLog.
        /// </summary>
        public void Relay_Updated(string relaySerialNum, string updver)
        {
            var kvd = new KeyValDictionary();

            kvd.Add(ApiDefs.Keys.relayserialnum, relaySerialNum);
            kvd.Add(ApiDefs.Keys.svnver, updver);
            _callServer(kvd, ApiDefs.Fcns.RelayUpdated);
        }

        #endregion
        #region Ui commands

        /// <summary>
        /// The Ui_* methods below pass the caller's dictionary straight to _callServer(kvd, fcn).
        /// Each key name is printed to the console, and the only difference between the methods is
        /// the function code.
        /// </summary>
        public TxnResult Ui_GetRelayInfo(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.UiGetRelayInfo);
        }

        public TxnResult Ui_AddRelayTestRun(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.UiAddRelayTestRun);
        }

        public TxnResult Ui_ClearRelayTestActionResult(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.UiClearRelayTestActionResult);
        }

        public TxnResult Ui_DeleteRelayTestRun(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.UiDeleteRelayTestRun);
        }
 
        public TxnResult Ui_GetRelayTestActionResult(KeyValDictionary kvd)
        {
            return _callServer(kvd,ApiDefs.Fcns.UiGetRelayTestActionResult);
        }
        public TxnResult Ui_GetRelayTestRunsByRelayAndTest(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.UiGetRelayTestRunsByRelayAndTest);
        }

 
        public TxnResult Ui_GetRelayTestList(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.UiGetRelayTestList);
        }

        public TxnResult Ui_GetLoggerMissingReadings(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.UiGetLoggerReadingsMissing);
        }

        public TxnResult Ui_SetRelayName(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.UiSetRelayName);
        }

        public TxnResult Ui_SetRelayRebootInterval(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.UiSetRelayRebootInterval);
        }

        public TxnResult Ui_SetRelayTimeZone(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.UiSetRelayTimeZone);
        }

        public TxnResult Ui_SetRelayWriteToLog(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.UiSetRelayWriteToLog);
        }

        public TxnResult Ui_ClaimRelayLogger(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.UiClaimRelayLogger);
        }

        public TxnResult Ui_ReleaseRelayLogger(KeyValDictionary kvd)
        {
            return _callServer(kvd, ApiDefs.Fcns.UiReleaseRelayLogger);
        }
        #endregion

        /// <summary>
        /// Chooses the function by whether a relay serial number was given: null means the direct
        /// account function, anything else the relay function. The serial number, model info,
        /// configuration and running flag are always sent.
        /// </summary>
        private CloudResult _addLogger(VelleNix.Device device, string relaySerialnum)
        {
            var fcn = (relaySerialnum == null) ? ApiDefs.Fcns.MT4AddLoggerToUserAccount : ApiDefs.Fcns.RelayAddLoggerToUserAccount;

            var args = new HttpRequestArgs(ApiDefs.Keys.serialnum, device.SerialNumber);

            // Add is used here rather than AddIfNotNull, so a device with null model info or
            // configuration still passes those values on to HttpRequestArgs.
            args.Add(ApiDefs.Keys.modeldata, device.ModelInfo);
            args.Add(ApiDefs.Keys.configdata, device.Configuration);
            args.Add(ApiDefs.Keys.running, device.IsRealtimeReading.YN());
            if (relaySerialnum != null)
            {
                args.Add(ApiDefs.Keys.relayserialnum, relaySerialnum);
            }

            TxnResult tr = _callServer(fcn, args);

            return _getCloudResultFromTxnResult(tr);
        }

        private CloudResult _sendXml(ApiDefs.Fcns fcn, string relaySerialNum, string xml)
        {
            object obj;

            return this._sendXml(fcn, relaySerialNum, xml, out obj);
        }
        /// <summary>
        /// Copies the raw ReturnedObject out before reducing the result to a CloudResult.
        /// Relay_Heartbeat depends on this to reach the task list that the CloudResult cannot
        /// carry.
        /// </summary>
        private CloudResult _sendXml(ApiDefs.Fcns fcn, string relaySerialNum, string xml, out object returnedObject)
        {
            HttpRequestArgs args = new HttpRequestArgs(ApiDefs.Keys.relayserialnum, relaySerialNum);
            args.AddEncXml(xml);

            TxnResult tr = _callServer(fcn, args);
            returnedObject = tr.ReturnedObject;
            return _getCloudResultFromTxnResult(tr);
        }

        private CloudResult _sendCmpXml(ApiDefs.Fcns fcn, string relaySerialNum, string xml)
        {
            object obj;
            return this._sendCmpXml(fcn, relaySerialNum, xml, out obj);
        }

        /// <summary>
        /// Same shape as the _sendXml overload with an out parameter, but it attaches the XML with
        /// AddCmpXml.
        /// </summary>
        private CloudResult _sendCmpXml(ApiDefs.Fcns fcn, string relaySerialNum, string xml, out object returnedObject)
        {
            HttpRequestArgs args = new HttpRequestArgs(ApiDefs.Keys.relayserialnum, relaySerialNum);
            args.AddCmpXml(xml);

            TxnResult tr = _callServer(fcn, args);
            returnedObject = tr.ReturnedObject;
            return _getCloudResultFromTxnResult(tr);
        }
        /// <summary>
        /// Adds every dictionary entry as a key before the XML is attached. The returned object is
        /// not exposed, so callers see only the CloudResult.
        /// </summary>
        private CloudResult _sendCmpXml(ApiDefs.Fcns fcn, string relaySerialNum, string xml, Dictionary<ApiDefs.Keys, string> dict)
        {
            HttpRequestArgs args = new HttpRequestArgs(ApiDefs.Keys.relayserialnum, relaySerialNum);
            foreach (var k in dict.Keys)
            {
                args.Add(k, dict[k]);
            }
            args.AddCmpXml(xml);

            var tr = this._callServer(fcn, args);
            return _getCloudResultFromTxnResult(tr);
        }

        /// <summary>
        /// Calls without arguments still get a fresh HttpRequestArgs, so _callServer can add its
        /// own keys to it. No abort delegate is used.
        /// </summary>
        private TxnResult _callServer(ApiDefs.Fcns fcn)
        {
            return _callServer(fcn, new HttpRequestArgs(), null);
        }

        private TxnResult _callServer(ApiDefs.Fcns fcn, HttpRequestArgs args)
        {
            return _callServer(fcn, args, null);
        }

        /// <summary>
        /// Public, unlike the other overloads. It prints every key name to the console and then
        /// builds the same arguments that _post does.
        /// </summary>
        public TxnResult _callServer(KeyValDictionary kvd, ApiDefs.Fcns fcn)
        {
            foreach (ApiDefs.Keys key in kvd.Keys)
            {
                Console.WriteLine("R In PRIRONOR.Cloud.DB.API.ServerInterface._callServer - kvd[" + key.ToString() + "]");
            }
            HttpRequestArgs args = new HttpRequestArgs(kvd);
            return _callServer(fcn, args);
        }

        private TxnResult _post(ApiDefs.Fcns fcn, KeyValDictionary kvd)
        {
            HttpRequestArgs args = new HttpRequestArgs(kvd);
            return _callServer(fcn, args, null);
        }

        /// <summary>
        /// The single path for API calls. It numbers the call, checks the required keys for this
        /// function and client, adds the standard keys, raises the pre-request event, runs the
        /// request, reads the reply, sorts failures into result codes and raises the result event.
        /// A TxnResult comes back in every case; exceptions are caught here, not passed to the
        /// caller.
        /// </summary>
        private TxnResult _callServer(ApiDefs.Fcns fcn, HttpRequestArgs args, LoginAbortDelegate del)
        {
            ApiDefs.Keys k;
            // Numbered before the key check, so a call rejected with BadArgs still uses up a
            // number even though it raises no events.
            _callNum++;
            TxnResult tr = new TxnResult();
            // On failure k names the first missing key, which becomes the BadArgs detail. No
            // request is sent and neither event is raised.
            if (args.HasAllRequiredKeys(fcn, Client, out k))
            {
                Stopwatch sw = new Stopwatch();
                sw.Start();
                string url = "";
                try
                {
                    if (args == null)
                    {
                        args = new HttpRequestArgs();
                    }
                    // The function code and a fresh DbAuth token for this client kind are added to
                    // every call, after the required-key check has passed.
                    args.Add(ApiDefs.Keys.fcn, fcn);
                    args.Add(ApiDefs.Keys.dbauth, DbAuth.Create(Client));

                    // An explicit userauth from the caller, as in the Auth_* methods, takes
                    // priority over the stored value.
                    if (!args.HasKey(ApiDefs.Keys.userauth))
                    {
                        args.Add(ApiDefs.Keys.userauth, _userAuthData);
                    }

                    url = BuildUrl(_apipath);
                    if (OnHttpPreRequest != null)
                    {
                        // Handlers receive the arguments after the standard keys were added, so
                        // Data includes the dbauth and userauth values.
                        OnHttpPreRequest(this, new HttpPreRequestEventArgs(_callNum, url, args));
                    }
                    Console.WriteLine("Before _asyncRequestUsingHttpWebRequest");
                    // The helper's TxnResult replaces the one created above. Its code is Success
                    // only for HTTP 200, OperationAborted after an abort, or Exception with ExInfo
                    // when the request failed.
                    tr = _asyncRequestUsingHttpWebRequest(url, args, del);
                    Console.WriteLine("HttpStatusCode = " + tr.httpcode);
                    // Only a 200 reply is parsed. Any other outcome keeps the code the helper set,
                    // and ReturnedObject stays null.
                    if (tr.httpcode == HttpStatusCode.OK)
                    {
                        try
                        {
                            XmlDocument xmlDoc = new XmlDocument();
                            // For the PiRelay and Titan clients the body is HTML-decoded before
                            // XML loading. A reply sent as "&lt;ServerResult&gt;..." therefore
                            // becomes "<ServerResult>..." and loads as XML.
                            if (Client == DbAuth.Clients.PiRelay || Client == DbAuth.Clients.Titan)
                            {
                                string FixedXml = WebUtility.HtmlDecode(tr.response);
                                xmlDoc.LoadXml(FixedXml);
                            }
                            else
                            {
                                xmlDoc.LoadXml(tr.response);
                            }
                            tr.ReturnedObjectType = xmlDoc.DocumentElement.Name;
                            // A ServerResult or ServerResultUi root counts as transport success.
                            // The JSON in its text is parsed into a ServerResult, whose apirslt
                            // later replaces this code in _getCloudResultFromTxnResult.
                            if (xmlDoc.DocumentElement.Name == typeof(ServerResult).Name || xmlDoc.DocumentElement.Name == typeof(ServerResultUi).Name)
                            {
                                tr.ReturnedObject = _deserializeJsonToServerResult(xmlDoc.DocumentElement.InnerText);
                                tr.SetResultSuccess();
                            }
                            else if (xmlDoc.DocumentElement.Name == typeof(SerializedException).Name)
                            {
                                // A SerializedException root is read with
                                // DataContractJsonSerializer. Its Detail becomes the result detail
                                // under the Exception code.
                                SerializedException oEx = _deserializeJson<SerializedException>(xmlDoc.DocumentElement.InnerText);
                                tr.SetResult(CloudResult.Exception, oEx.Detail);
                                Console.WriteLine(oEx.Detail);
                            }
                            else
                            {
                                // Any other root name leaves ReturnedObject null and gives
                                // UnexpectedServerResponse, although ReturnedObjectType still
                                // records the name.
                                tr.SetResult(CloudResult.UnexpectedServerResponse);
                            }
                        }
                        catch (Exception fe)
                        {
                            // Parse failures are logged and labelled by exception type: "json
                            // parse" for a SerializationException, as DataContractJsonSerializer
                            // raises, and "xml load" for the rest. The label goes into ExInfo, and
                            // the code ends as NetworkIssues because it is set after
                            // SetExceptionInfo.
                            _logException(fe);
                            string sdOpn = "xml load";
                            if (fe is ObjectDisposedException)
                            {
                                sdOpn = "Object already disposed";
                            }
                            else if (fe is SerializationException)
                            {
                                sdOpn = "json parse";
                            }
                            tr.SetExceptionInfo(fe, sdOpn);
                            tr.SetResult(CloudResult.NetworkIssues);
                        }
                    }
                }
                catch (WebException we)
                {
                    // The function, URL and a rebuilt query string are attached to the exception's
                    // Data before logging. The query string joins every argument as key=value
                    // without URL-encoding, auth values included, for example
                    // url?fcn=...&userauth=....
                    we.Data.Add("Fcn", fcn.ToString());
                    we.Data.Add("URL", url);
                    string qs = url;
                    for (int i = 0; i < args.Collection.AllKeys.Length; i++)
                    {
                        var k1 = args.Collection.AllKeys[i];
                        qs += ((i == 0) ? "?" : "&") + k1 + "=" + args.Collection[k1];
                    }
                    we.Data.Add("Server Call", qs);
                    _logException(we, tr);
                    tr.SetExceptionInfo(we, "_callServer");
                    tr.SetResult(CloudResult.NetworkIssues);
                    // When the server sent an error response, its status code and body are copied
                    // into the result, and the body becomes the detail. Any failure while reading
                    // it is swallowed, which leaves NetworkIssues with the detail set so far.
                    if (we.Response != null)
                    {
                        using (var er = (HttpWebResponse)we.Response)
                        {
                            try
                            {
                                using (var sr = new StreamReader(er.GetResponseStream()))
                                {
                                    string sd = sr.ReadToEnd();
                                    bool isMono = false;
                                    try
                                    {
                                        tr.httpcode = er.StatusCode;
                                    }
                                    catch (Exception)
                                    {
                                        isMono = true;
                                    }
                                    if (sr == null)
                                    {
                                        if (isMono)
                                        {
                                            tr.SetResultDetail(er.StatusDescription);
                                        }
                                    }
                                    else
                                    {
                                        tr.SetResultDetail(sd);
                                    }
                                }
                            }
                            catch { }
                        }
                    }
                    else
                    {
                        // A WebException without a response, such as a connection failure thrown
                        // while the request body is written, gives a detail such as
                        // "WebExceptionStatus.ConnectFailure". The helper's own polling timeout
                        // does not come here, because it is stored in the request state and
                        // returned as an Exception result.
                        tr.SetResultDetail("WebExceptionStatus." + we.Status.ToString());
                    }
                }
                catch (Exception cs)
                {
                    _logException(cs);
                    // Any other exception keeps the Exception code from SetExceptionInfo, since no
                    // later SetResult replaces it.
                    tr.SetExceptionInfo(cs, "_post");
                }
                {
                    // This block runs after the try and its catches whatever happened in them. The
                    // stopwatch is stopped only when a handler is attached, and the event reports
                    // the final HTTP code, which stays 0 when no response status was read.
                    if (OnHttpResult != null)
                    {
                        sw.Stop();
                        OnHttpResult(this, new HttpResultEventArgs(_callNum, tr.httpcode, sw.ElapsedMilliseconds));
                    }
                }
            }
            else
            {
                // Prints every argument key to the console before returning BadArgs, so the
                // rejected request can be inspected.
                foreach (var o in args.Collection)
                {
                    Console.WriteLine("Arg: " + o.ToString());
                }
                tr.SetResult(CloudResult.BadArgs, k.ToString());
            }

            // The function code is stamped on every result, including BadArgs ones, because the
            // helper's TxnResult does not carry it.
            tr.fcn = fcn;
            return tr;
        }

        /// <summary>
        /// Prints the certificate's fields, chain and policy errors to the console. It accepts the
        /// certificate only when the SSL policy errors are None.
        /// </summary>
        private bool ServerCertificateValidationCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            Console.WriteLine("Certificate Cert Data: " + certificate.GetRawCertDataString());
            Console.WriteLine("Certificate Hash: " + certificate.GetCertHashString());
            Console.WriteLine("Certificate Issuer: " + certificate.Issuer);
            Console.WriteLine("Certificate Key Algorithm: " + certificate.GetKeyAlgorithm());
            Console.WriteLine("Certificate Public Key: " + certificate.GetPublicKeyString());
            Console.WriteLine("Certificate Serial #: " + certificate.GetSerialNumberString());
            Console.WriteLine("Certificate Subject: " + certificate.Subject);
            Console.WriteLine("Certificate Chain: " + chain.ToString());
            Console.WriteLine("SSL Policy Error: " + sslPolicyErrors.ToString());
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        /// <summary>
        /// Shared between the thread that polls in _asyncRequestUsingHttpWebRequest and the
        /// callbacks that run when the asynchronous response and reads complete. The callbacks
        /// signal Done once the body has been read to its end or an exception has been stored.
        /// </summary>
        public class RequestState
        {
            // This class stores the State of the request.
            public ManualResetEvent Done;
            /// <summary>
            /// The size of each asynchronous read and of the char buffer each read is decoded into.
            /// </summary>
            public const int BufferSize = 1024;
            public StringBuilder ResponseData;
            public byte[] BufferRead;
            public WebRequest Request;
            public Stream ResponseStream;
            public Exception Exception;
            /// <summary>
            /// One decoder is kept for the whole response because it holds partial byte sequences
            /// between calls. A 3-byte UTF-8 character split 2 bytes and 1 byte across two reads is
            /// emitted whole on the second read, not as two broken characters.
            /// </summary>
            public Decoder StreamDecode = Encoding.UTF8.GetDecoder();
            public RequestState()
            {
                Done = new ManualResetEvent(false);
                BufferRead = new byte[BufferSize];
                ResponseData = new StringBuilder(string.Empty);
                Request = null;
                ResponseStream = null;
                Exception = null;
            }
        }

        /// <summary>
        /// Sends one request and blocks until the asynchronous callbacks signal completion, the
        /// abort delegate returns true, or the timeout passes. The caller gets a TxnResult with the
        /// response text and HTTP status, or the stored exception.
        /// </summary>
        private TxnResult _asyncRequestUsingHttpWebRequest(string url, HttpRequestArgs postArgs, LoginAbortDelegate del)
        {
            TxnResult tr = new TxnResult();
            RequestState state = new RequestState();            // Create the request object.
            state.Request = WebRequest.Create(new Uri(url));
            // GetClientVersions is the caller that passes null arguments, making a GET.
            // _callServer always supplies arguments, so its calls are POSTs.
            if (postArgs == null)
            {
                state.Request.Method = "GET";
            }
            else
            {
                string postData = postArgs.ToQueryString();
                // ContentLength must equal the number of encoded bytes actually written, so it is
                // taken from the byte array and not from the string length.
                byte[] postBytes = Encoding.ASCII.GetBytes(postData);
                state.Request.Method = "POST";
                state.Request.ContentType = "application/x-www-form-urlencoded";
                state.Request.ContentLength = postBytes.Length;
                // POSTs get a 3,600,000 ms, or one-hour, timeout for both the whole request and
                // stream reads and writes. GETs keep HttpWebRequest's default Timeout of 100
                // seconds, which the polling loop also enforces.
                state.Request.Timeout = 3600000;
                ((HttpWebRequest)state.Request).ReadWriteTimeout = state.Request.Timeout;
                // The body is written synchronously before the response is requested. A failure to
                // connect throws here, out to _callServer's catch blocks, and is not stored in the
                // state.
                using (var stream = state.Request.GetRequestStream())
                {
                    stream.Write(postBytes, 0, postBytes.Length);
                }
            }
            // Completion is reported only through the callbacks, which may run on another thread.
            // They write to the shared RequestState and set Done.
            state.Request.BeginGetResponse(new AsyncCallback(_respCallback), state);

            bool abortRun = false;
            Stopwatch timeoutWatch = Stopwatch.StartNew();
            // Wakes every 10 ms to check for completion, the abort delegate and elapsed time. The
            // timeout is enforced by hand because the Timeout property does not apply to
            // asynchronous BeginGetResponse calls.
            while (!state.Done.WaitOne(10) && !abortRun)
            {
                if (del != null)
                {
                    abortRun = del();
                }
                if (!abortRun && state.Request.Timeout != Timeout.Infinite && timeoutWatch.ElapsedMilliseconds > state.Request.Timeout)
                {
                    // The timeout is stored as a WebException with status Timeout, so the code
                    // below returns it through SetExceptionInfo instead of throwing it.
                    state.Exception = new WebException("The operation has timed out", WebExceptionStatus.Timeout);
                    state.Request.Abort();
                    break;
                }
            }
            if (state.Exception == null)
            {
                // On abort the response is not read, and the result is OperationAborted with HTTP
                // code 0.
                if (abortRun)
                {
                    tr.SetResult(CloudResult.OperationAborted);
                }
                else
                {
                    tr.response = state.ResponseData.ToString();


                    // The status code is read from the request's response once the body is
                    // complete. Only 200 sets Success; any other status is recorded while the code
                    // keeps its initial value.
                    HttpWebResponse resp = (HttpWebResponse)state.Request.GetResponse();

                    tr.httpcode = resp.StatusCode;

                    if (tr.httpcode == HttpStatusCode.OK)
                    {
                        tr.SetResultSuccess();
                    }

                }
            }
            else
            {
                tr.SetExceptionInfo(state.Exception, "_asyncRequestUsingHttpWebRequest");
            }
            return tr;
        }

        /// <summary>
        /// Runs when response headers arrive. It stores the response stream and starts the first
        /// read. An exception, such as the WebException that EndGetResponse throws for an error
        /// status, is stored and Done is set so the polling loop ends.
        /// </summary>
        private static void _respCallback(IAsyncResult ar)
        {
            // Get the Base object state from the result object.
            RequestState rs = (RequestState)ar.AsyncState;
            try
            {
                Stream r = rs.Request.EndGetResponse(ar).GetResponseStream();

                rs.ResponseStream = r;
                r.BeginRead(rs.BufferRead, 0, RequestState.BufferSize, new AsyncCallback(_readCallBack), rs);
            }
            catch (Exception ex)
            {
                rs.Exception = ex;
                rs.Done.Set();
            }
        }

        /// <summary>
        /// Decodes each finished read through the shared decoder, appends it, then starts the next
        /// read from inside this callback, so the reads form a chain. A zero-byte read marks the
        /// end: the stream is closed and Done is set.
        /// </summary>
        private static void _readCallBack(IAsyncResult asyncResult)
        {
            RequestState rs = (RequestState)asyncResult.AsyncState;
            try
            {
                int read = rs.ResponseStream.EndRead(asyncResult);
                if (read > 0)
                {
                    char[] charRead = new char[RequestState.BufferSize];

                    int len = rs.StreamDecode.GetChars(rs.BufferRead, 0, read, charRead, 0);

                    string str = new string(charRead, 0, len);

                    rs.ResponseData.Append(str);

                    rs.ResponseStream.BeginRead(rs.BufferRead, 0, RequestState.BufferSize, new AsyncCallback(_readCallBack), rs);
                }
                else
                {
                    rs.ResponseStream.Close();

                    rs.Done.Set();
                }
            }
            catch (Exception ex)
            {
                rs.Exception = ex;
                rs.Done.Set();
            }
        }

        /// <summary>
        /// Fetches ClientVersions.FILENAME from the server root with a plain GET through the async
        /// helper, bypassing _callServer. No function or auth keys are sent, no events are raised
        /// and the call counter is not advanced. cv is never null; Success requires both HTTP 200
        /// and Parse returning true, and otherwise UnexpectedServerResponse is returned.
        /// </summary>
        public CloudResult GetClientVersions(out ClientVersions cv, LoginAbortDelegate del)
        {
            cv = new ClientVersions();
            CloudResult rc;
            string url = BuildUrl(ClientVersions.FILENAME);
            var tr = _asyncRequestUsingHttpWebRequest(url, null, del);
            rc = tr.ResultCode;
            if (rc.IsSuccess())
            {
                rc = CloudResult.UnexpectedServerResponse;
                if (cv.Parse(tr.response))
                {
                    rc = CloudResult.Success;
                }
            }
            return rc;
        }

        /// <summary>
        /// Does nothing when no ServerLog was given. Otherwise it hands the exception to the log's
        /// Append.
        /// </summary>
        private void _logException(Exception ex, TxnResult txnrslt = null)
        {
            if (_log != null)
            {
                string[] data = null;
                _log.Append(ex, data);
                if (txnrslt != null && data != null && !string.IsNullOrEmpty(data[0]))
                {
                    txnrslt.httpcode = (HttpStatusCode)Enum.Parse(typeof(HttpStatusCode), data[0]);
                    txnrslt.SetResultDetail(data[2]);
                }
            }
        }

        public string BuildUrl(string path)
        {
            var ub = new UriBuilder(_scheme, _host, _port, path);
            return ub.ToString();
        }

        /// <summary>
        /// Starts with the transport code and lets the server's apirslt replace it whenever a
        /// ServerResult came back. A reply with HTTP 200 whose apirslt is a failure therefore
        /// reports the failure, while BadArgs, network and abort results pass through unchanged.
        /// </summary>
        public static CloudResult _getCloudResultFromTxnResult(TxnResult tr)
        {
            CloudResult rc = 0;
            rc = tr.ResultCode;
            if (tr.ReturnedObject is ServerResult)
            {
                ServerResult sr = (ServerResult)tr.ReturnedObject;
                rc = sr.apirslt;
            }
            return rc;
        }

        /// <summary>
        /// The string is encoded as UTF-16 bytes, which DataContractJsonSerializer detects when
        /// reading the stream. A type mismatch or malformed JSON throws a SerializationException to
        /// the caller.
        /// </summary>
        public static T _deserializeJson<T>(string jsonString)
        {
            using (MemoryStream stream = new MemoryStream(Encoding.Unicode.GetBytes(jsonString)))
            {
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(T));
                return (T)serializer.ReadObject(stream);
            }
        }

        /// <summary>
        /// Parses the reply JSON twice. Newtonsoft reads the outer ServerResult, then the rsltdata
        /// fragment is serialized again and read by DataContractJsonSerializer into the concrete
        /// class named by its "__type" hint, which replaces rsltdata. Without a usable hint,
        /// rsltdata stays as Newtonsoft produced it.
        /// </summary>
        public static ServerResult _deserializeJsonToServerResult(string jsonString)
        {
            var svrResult = JsonConvert.DeserializeObject<ServerResult>(jsonString);
            dynamic resultPart = JObject.Parse(jsonString);

            dynamic rsltFragment = resultPart.Property("rsltdata");
            if (rsltFragment != null && rsltFragment.Value != null)
            {
                // The fragment is serialized again with the default JSON formatter settings of a
                // new Web API HttpConfiguration, not Newtonsoft's global defaults.
                JsonSerializerSettings settings = new HttpConfiguration().Formatters.JsonFormatter.SerializerSettings;
                string rsltJson = JsonConvert.SerializeObject(rsltFragment.Value, settings);
                if (rsltJson != "")
                {
                    dynamic prop = resultPart.rsltdata.Property("__type");
                    if (prop != null && prop.Value != null)
                    {
                        string jtype = prop.Value.ToString();
                        // The hint has the data-contract form "Name:#Namespace". For
                        // "Int:#Ns.ServerResultData" the parts are "Int:" and
                        // "Ns.ServerResultData", giving "Ns.ServerResultData.Int:", and trimming
                        // colons from both ends gives "Ns.ServerResultData.Int".
                        var typeNamePieces = jtype.Split('#');
                        if (typeNamePieces.Length == 2)
                        {
                            var fullTypeName = (typeNamePieces[1] + "." + typeNamePieces[0]).Trim(':');

                            // Reflection names nested classes with '+', so
                            // "Ns.ServerResultData.Int" must become "Ns.ServerResultData+Int"
                            // before GetType can find the class nested inside ServerResultData.
                            fullTypeName = fullTypeName.Replace(".ServerResultData.", ".ServerResultData+");

                            // The lookup searches only the assembly that defines
                            // ServerResultData.Base, so a hint naming a class from another
                            // assembly gives null and takes the failure branch below.
                            var nestedType = typeof(ServerResultData.Base).Assembly.GetType(fullTypeName);
                            if (nestedType != null)
                            {
                                using (MemoryStream stream = new MemoryStream(Encoding.Unicode.GetBytes(rsltJson)))
                                {
                                    DataContractJsonSerializer serializer = new DataContractJsonSerializer(nestedType);
                                    ServerResultData.Base theSvrRslt = null;
                                    try
                                    {
                                        // The `as` cast yields null for a result that is not a
                                        // ServerResultData.Base, and null is also left in place
                                        // when ReadObject throws.
                                        theSvrRslt = serializer.ReadObject(stream) as ServerResultData.Base;
                                    }
                                    catch (Exception ex)
                                    {
                                        new Exception(ex.Message + " rsltdata: " + rsltJson + " jtype: " + jtype);
                                    }
                                    if (theSvrRslt == null)
                                    {
                                        MTCSDebug.Break();
                                    }
                                    // Keeps the original apirslt and replaces the data with the
                                    // typed object. When the read failed, that object is null.
                                    svrResult.SetResult(svrResult.apirslt, theSvrRslt);
                                }
                            }
                            else
                            {
                                Console.WriteLine("FAILED to GetType() for " + fullTypeName);
                                MTCSDebug.Break();
                            }
                        }
                        else
                        {
                            Console.WriteLine("FAILED to parse jtype(" + jtype + ")");
                            MTCSDebug.Break();
                        }
                    }
                }
            }
            return svrResult;
        }
        
        /// <summary>
        /// Wraps a tag in quotes and adds a colon, so "id" becomes "\"id\":", the form of a JSON
        /// property name.
        /// </summary>
        static string __qtag(string tag)
        {
            string str = "\"" + tag + "\":";
            return str;
        }
        /// <summary>
        /// Returns the text between the first occurrence of start and the first occurrence of end
        /// anywhere in str. Both searches begin at index 0, so end must first occur after start.
        /// With "x[abc]", "[" and "]", i0 is 1 and i1 is 5, and the result is "abc".
        /// </summary>
        static string __extractBetween(string str, string start, string end)
        {
            string result = ""; ;
            int i0 = str.IndexOf(start);
            int i1 = str.IndexOf(end);
            // The test is i0 > 0, so a start found at index 0 counts as not found. "[abc]" with
            // the same markers therefore returns an empty string and prints the failure line.
            if (i0 > 0 && i1 > i0)
            {
                i0 += start.Length;
                result = str.Substring(i0, i1 - i0);
            }
            else
            {
                Console.WriteLine("FAILED to __extractBetween(" + str + ", " + start + ", " + end + ", )");

                MTCSDebug.Break();
            }
            return result;
        }
    }
}
