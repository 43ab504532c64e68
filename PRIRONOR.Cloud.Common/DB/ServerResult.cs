/*
 * Carries the outcome of one server API call: a result code and its name, detail text, captured
 * exception info, a polymorphic payload and a validation result. Handlers first pull inputs from
 * an IParamSource with GetRequiredParam or GetParams, which record MissingParam or InvalidParam
 * here when a value is absent or unparsable. They then set the outcome through a SetResult
 * overload, and ToXml serializes the whole object to JSON inside a CDATA element named after its
 * runtime type. The enum result is not a data member: its name string travels instead and is
 * parsed back after deserialization. A small static table also maps readable reboot-interval names
 * to their enum values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace PRIRONOR.Cloud.Common.DB {
    // KnownType lets a data-contract serializer resolve the runtime subclasses of rsltdata,
    // declared as ServerResultData.Base, and of ei; the fallback text in _xmlify points here when
    // a payload type is not listed.
    [KnownType(typeof(ExceptionInfo))]
    [KnownType(typeof(ServerResultData.Int))]
    [KnownType(typeof(ServerResultData.Text))]
    [KnownType(typeof(ServerResultData.AccountSaveResults))]
    [KnownType(typeof(ServerResultData.UserSaveResults))]
    [KnownType(typeof(ServerResultData.UserInfo))]
    [KnownType(typeof(ServerResultData.AccountInfo))]
    [KnownType(typeof(ServerResultData.UserAccountInfo))]
    [KnownType(typeof(ServerResultData.AccountUsersInfo))]
    [KnownType(typeof(ServerResultData.BillingInfo))]
    [KnownType(typeof(ServerResultData.ContactInfo))]
    [KnownType(typeof(ServerResultData.TriggeredAlarmInfo))]
    [KnownType(typeof(ServerResultData.LoggerInfo))]
    [KnownType(typeof(ServerResultData.LoggerList))]
    [KnownType(typeof(ServerResultData.LoggerDataList))]
    [KnownType(typeof(ServerResultData.LoggerGroupInfo))]
    [KnownType(typeof(ServerResultData.LoggerGroupAlarmInfo))]
    [KnownType(typeof(ServerResultData.LoggerGroupAlarmContactInfo))]
    [KnownType(typeof(ServerResultData.LoggerGroupList))]
    [KnownType(typeof(ServerResultData.LoggerMissingReadingInfo))]
    [KnownType(typeof(ServerResultData.LoggerMissingReadings))]
    [KnownType(typeof(ServerResultData.LoggerReadingHistory))]
    [KnownType(typeof(ServerResultData.LoggerReadingCount))]
    [KnownType(typeof(ServerResultData.LoggerReadingDownload))]
    [KnownType(typeof(ServerResultData.LoggerSummary))]
    [KnownType(typeof(ServerResultData.OneLoggerSummary))]
    [KnownType(typeof(ServerResultData.PasswordReset))]
    [KnownType(typeof(ServerResultData.DataDownloadSummarySeries))]
    [KnownType(typeof(ServerResultData.DataDownloadSummary))]
    [KnownType(typeof(ServerResultData.DataDownloadSeriesReading))]
    [KnownType(typeof(ServerResultData.DataDownloadSeries))]
    [KnownType(typeof(ServerResultData.DataDownload))]
    [KnownType(typeof(RecordId))]
    [KnownType(typeof(ServerResultData.AttachedLoggerInfo))]
    [KnownType(typeof(ServerResultData.LogFileInfo))]
    [KnownType(typeof(ServerResultData.RelayInfo))]
    [KnownType(typeof(ServerResultData.ClaimedRelayList))]
    [KnownType(typeof(ServerResultData.RelayLog))]
    [KnownType(typeof(ServerResultData.RelayTaskList))]
    [KnownType(typeof(ServerResultData.RelayTestList))]
    [KnownType(typeof(ServerResultData.RelayTestActionInfo))]
    [KnownType(typeof(ServerResultData.RelayTestActionResultInfo))]
    [KnownType(typeof(ServerResultData.RelayTestActionTypeInfo))]
    [KnownType(typeof(ServerResultData.RelayTestInfo))]
    [KnownType(typeof(ServerResultData.RelayTestRunInfo))]
    [KnownType(typeof(ServerResultData.RelayTestRunList))]
    [KnownType(typeof(ServerResultData.AlarmContactList))]
    [KnownType(typeof(ServerResultData.AlarmContact))]
    [KnownType(typeof(ServerResultData.AlarmDef))]
    [KnownType(typeof(ServerResultData.AlarmDefList))]
    [KnownType(typeof(ServerResultData.LoggerAlarm))]
    [KnownType(typeof(ServerResultData.LoggerAlarmList))]
    [KnownType(typeof(ServerResultData.AuthInfo))]

    [DataContract]
    public class ServerResult {
        // Not marked DataMember, so it is left out of serialization.
        public ApiDefs.Fcns fcn;
        // apirslt is not serialized; apirsltName carries it instead, every SetResult call keeps
        // the two in step, and SetValuesOnDeserialized rebuilds it from the name.
        public CloudResult apirslt { get; private set; }
        [DataMember] public string apirsltName { get; private set; }
        [DataMember] public string detail { get; private set; }
        [DataMember] public ExceptionInfo ei { get; private set; }
        [DataMember] public ServerResultData.Base rsltdata { get; private set; }
        [DataMember] public UserAuth.ValidationResults valrslt { get; set; }

        // apirsltName stays null until a SetResult call or ToXml fills it from apirslt.
        public ServerResult() {
            this.apirslt = CloudResult.Unknown;
            this.apirsltName = null;
            this.rsltdata = null;
            this.detail = "";
            this.valrslt = UserAuth.ValidationResults.Unknown;
            this.ei = null;
        }

        // SafeValue returning null is the only missing case, so an empty string counts as present;
        // on a miss the key name becomes the detail text.
        public bool GetRequiredParam(IParamSource ps, string key, out string val) {
            val = ps.SafeValue(key, null);
            if (val == null) {
                this.SetResult(CloudResult.MissingParam, key);
                return false;
            }
            return true;
        }

        public bool GetRequiredParam(IParamSource ps, ApiDefs.Keys key, out string val) {
            return this.GetRequiredParam(ps, key.ToString(), out val);
        }

        // The value is base64-decoded; malformed text throws from Convert.FromBase64String rather
        // than setting InvalidParam.
        public bool GetRequiredParam(IParamSource ps, ApiDefs.Keys key, out byte[] data) {
            bool success = false;
            data = null;
            string val;
            if (this.GetRequiredParam(ps, key, out val)) {
                success = true;
                data = Convert.FromBase64String(val);
            }
            return success;
        }
        // bool.TryParse accepts "true" or "false" in any case, so "True" succeeds while "1"
        // records InvalidParam with the key name and leaves val false.
        public bool GetRequiredParam(IParamSource ps, ApiDefs.Keys key, out bool val) {
            bool success = false;
            val = false;
            string sval;
            if (this.GetRequiredParam(ps, key, out sval)) {
                if (bool.TryParse(sval, out val)) {
                    success = true;
                } else {
                    this.SetResult_InvalidParam(key);
                    MTCSDebug.Break();
                }
            }
            return success;
        }
        // For example "42" yields 42, while "4.2" or an out-of-range number records InvalidParam
        // and leaves val at 0.
        public bool GetRequiredParam(IParamSource ps, ApiDefs.Keys key, out int val) {
            bool success = false;
            val = 0;
            string sval;
            if (this.GetRequiredParam(ps, key, out sval)) {
                if (int.TryParse(sval, out val)) {
                    success = true;
                } else {
                    this.SetResult_InvalidParam(key);
                    MTCSDebug.Break();
                }
            }
            return success;
        }
        // Stops at the first missing key, leaving kvd with only the keys read before it and the
        // result set to MissingParam for that key.
        public bool GetRequiredParams(IParamSource ps, ApiDefs.Keys[] rqkeys, out KeyValDictionary kvd) {
            kvd = new KeyValDictionary();

            foreach (ApiDefs.Keys key in rqkeys) {
                string val;
                if (!this.GetRequiredParam(ps, key, out val)) {
                    return false;
                }
                kvd[key] = val;
            }

            return true;
        }

        // Copies every supplied key whose name parses as an ApiDefs.Keys member into kvd, whether
        // required or not. Names that do not parse are logged as an ArgumentException carrying the
        // name under "InvalidParam" but do not fail the call.
        public bool GetParams(IParamSource ps, ApiDefs.Keys[] rqKeys, ServerLog log, out KeyValDictionary kvd) {
            kvd = new KeyValDictionary();

            for (int i = 0; i < ps.AllKeys.Length; ++i) {
                var key = ps.AllKeys[i];
                ApiDefs.Keys k;
                if (Enum.TryParse<ApiDefs.Keys>(key, out k)) {
                    string v;
                    if (rqKeys.Contains(k)) {
                        // This is a required param
                        bool exists = this.GetRequiredParam(ps, key.ToString(), out v);
                        if (!exists) {
                            return false;
                        }
                    }
                    kvd[k] = ps.Value(key);
                } else {
                    var ex = new ArgumentException();
                    ex.Data.Add("InvalidParam", key);
                    log.Append(ex);
                }
            }

            // This second pass catches required keys that never appeared in AllKeys, which the
            // first loop cannot see.
            foreach (ApiDefs.Keys rk in rqKeys) {
                string rv;
                if (!this.GetRequiredParam(ps, rk, out rv)) {
                    return false;
                }
            }

            return true;
        }

        public void SetExceptionInfo(Exception ex, String loc) {
            this.ei = new ExceptionInfo(ex, loc);
        }

        // Every other overload routes through here, so apirsltName always matches apirslt after
        // any SetResult call.
        public void SetResult(CloudResult rslt) {
            this.apirslt = rslt;
            this.apirsltName = this.apirslt.ToString();
        }
        public void SetResult(CloudResult rslt, string detail, ServerResultData.Base data) {
            this.SetResult(rslt);
            this.detail = detail;
            this.rsltdata = data;
        }
        public void SetResult(CloudResult rslt, ServerResultData.Base data) {
            this.SetResult(rslt);
            this.rsltdata = data;
        }
        public void SetResult(CloudResult rslt, string detail) {
            this.SetResult(rslt);
            this.detail = detail;
        }
        public void SetResult_Success() {
            this.SetResult_Success(null);
        }
        public void SetResult_Success(ServerResultData.Base data) {
            this.SetResult(CloudResult.Success);
            this.rsltdata = data;
        }
        // Frame 0 is this method and frame 1 is its caller, so the calling method's name becomes
        // the location recorded in ExceptionInfo.
        public void SetResult_Exception(Exception ex) {
            var st = new System.Diagnostics.StackTrace();
            var sf = st.GetFrame(1);
            this.SetResult_Exception(ex, sf.GetMethod().Name);
        }
        public void SetResult_Exception(Exception ex, String loc) {
            // The full exception text goes to the console as well as into ei.
            Console.WriteLine(ex.ToString());
            this.SetResult(CloudResult.Exception);
            this.ei = new ExceptionInfo(ex, loc);
        }
        public void SetResult_InvalidParam(ApiDefs.Keys key) {
            this.SetResult(CloudResult.InvalidParam, key.ToString());
        }
        // A false outcome maps to DbProblem, and the detail text is left unchanged.
        public void SetResult_DbOp(bool ok) {
            this.SetResult(ok ? CloudResult.Success : CloudResult.DbProblem);
        }
        public void SetResult_DbInsertFailed(Type t) {
            SetResult(CloudResult.DbInsertFailed, t.Name);
        }
        private void _setResultEntityNotFound(string key, string s) {
            SetResult(CloudResult.EntityNotFound, key + "(" + s + ")");
        }
        public void SetResult_EntityNotFound(ApiDefs.Keys key, int? id) {
            // A null id is shown as -666, so the detail reads as the key name followed by
            // "(-666)".
            var s = (id.HasValue) ? id.Value : -666;
            _setResultEntityNotFound(key.ToString(), s.ToString());
        }
        public void SetResult_EntityNotFound(ApiDefs.Keys key, string s) {
            _setResultEntityNotFound(key.ToString(), s);
        }

        // Refreshing the name first covers an object that never called SetResult, whose
        // apirsltName is still null, so "Unknown" is written instead. If _xmlify throws, the error
        // is wrapped in a SerializedException and that is serialized in place of this object.
        public string ToXml() {
            this.apirsltName = this.apirslt.ToString();
            String xml = "<UnknownDbError />";
            try {
                xml = this._xmlify(this);
            } catch (Exception ex) {
                MTCSDebug.Break();
                var sex = new SerializedException(ex);
                xml = _xmlify(sex);
            }
            return xml;
        }
        // For example a tag of ServerResultUi with text {..} gives
        // <ServerResultUi><![CDATA[{..}]]></ServerResultUi>.
        private string _xml(string tag, string text) {
            return "<" + tag + "><![CDATA[" + text + "]]></" + tag + ">";
        }
        // When JSON serialization fails, the element still carries the type name but holds a hint
        // about KnownType registration plus the exception text, so the caller gets XML rather than
        // an exception.
        private string _xmlify(object o) {
            String xml = "";
            try {
                var d = JsonUtil.Serialize(o);
                xml = _xml(o.GetType().Name, d);
            } catch (Exception ex) {
                xml = _xml(o.GetType().Name, "Is the type registered with PRIRONOR.Cloud.Common.DB e.g. - [KnownType(typeof(TypeInQuestion))]?  " + ex.ToString());
            }
            return xml;
        }

        // A null log is ignored; otherwise the result code and elapsed milliseconds are recorded,
        // and any non-empty detail follows on its own entry prefixed with "=> ".
        public void Log(ServerLog log, long ms) {
            if (log != null) {
                log.SetResult(this.apirslt, ms);
                if (!this.detail.IsNullOrEmpty()) {
                    log.Append("=> " + this.detail, true);
                }
            }
        }
        // Appends only when an exception was captured through SetResult_Exception or
        // SetExceptionInfo.
        public void LogException(ServerLog log) {
            if (this.ei != null && this.ei.Ex != null) {
                log.Append(this.ei.Ex);
            }
        }

        // Runs after data-contract deserialization and restores apirslt from the transmitted name,
        // since apirslt itself is not a data member.
        [OnDeserialized()]
        void SetValuesOnDeserialized(StreamingContext context) {
            this.apirslt = (CloudResult)Enum.Parse(typeof(CloudResult), apirsltName);
        }
    }

    [DataContract]
    public class ServerResultUi : ServerResult {
        /// <summary>
        /// An extra data member carrying the user's flags alongside the common result, starting at
        /// None.
        /// </summary>
        [DataMember] public ModelDefs.UserFlags uf { get; set; }

        public ServerResultUi() {
            this.uf = ModelDefs.UserFlags.None;
        }
    }

    public static class RelayRebootInterval {
        public enum RebootIntervals {
            Hourly,
            FourTimesADay,
            TwiceADay,
            Daily,
            BiWeekly,
            Weekly,
            BiMonthly,
        }
        /// <summary>
        /// Keys are the enum names passed through SplitCamelCase(true), and values are the enum
        /// ordinals, Hourly 0 through BiMonthly 6. The static constructor fills the table once,
        /// before its first use, and Add throws if two names split to the same text.
        /// </summary>
        public static Dictionary<string, int> RelayRebootIntervalsConversion;
        static RelayRebootInterval() {
            RelayRebootIntervalsConversion = new Dictionary<string, int>();

            foreach (RebootIntervals ri in (RebootIntervals[])Enum.GetValues(typeof(RebootIntervals))) {
                RelayRebootIntervalsConversion.Add(ri.ToString().SplitCamelCase(true), (int)ri);
            }
        }
    }
}
