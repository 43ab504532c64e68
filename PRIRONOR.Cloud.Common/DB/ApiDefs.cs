/*
 * Declares the shared vocabulary for a request API: numeric limits, XML tag, attribute and value
 * names, and the Fcns and Keys enums whose members carry per-function policy as custom attributes.
 * A Fcns member can be tagged with AllowedClients (which DbAuth.Clients may call it), one or more
 * RequiredKeys (which Keys must accompany it, either for every client or for one specific client)
 * and Audited. Each of the three attribute classes has internal static helpers that take an enum
 * value, find its field by name through reflection, read the attribute and return a default of
 * false or an empty array when the value or attribute is absent. The helpers read only
 * compile-time attributes and keep no state, so they can be called in any order. Keys members also
 * carry Audited flags, which are read through the same Audited.IsAudited helper.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using MTCommon;

namespace PRIRONOR.Cloud.Common.DB
{
    /// <summary>
    /// Has no instance members; every member is static or a nested type, so everything is reached
    /// through the type name.
    /// </summary>
    public class ApiDefs
    {
        #region Constants

        /// <summary>
        /// DateTime ticks are 100 nanoseconds each, so one millisecond is 10 * 1000 = 10,000 ticks;
        /// for example 1,500 ms multiplied by this value gives 15,000,000 ticks. Like the other
        /// constants here it is a public static field that is not readonly, so code can reassign it
        /// at run time.
        /// </summary>
        public static Int32 DATETIME_TICKS_PER_MS = 10 * 1000;

        /// <summary>
        /// A count limit of 1000, named for adding readings; nothing in this class compares against
        /// it.
        /// </summary>
        public static Int32 MAX_ADD_READINGS = 1000;

        /// <summary>
        /// A negative value, so it cannot coincide with any real logger count, which is zero or
        /// more; code that reads a logger limit has to test for -1 before treating the value as a
        /// count.
        /// </summary>
        public static Int32 UNLIMITED_LOGGERS = -1;
        /// <summary>
        /// The BASIC_ limits form one group of numbers: loggers in steps of 5, a single user and
        /// 250 readings for the UI.
        /// </summary>
        public static Int32 BASIC_LOGGER_INCREMENT = 5;
        public static Int32 BASIC_MAX_USERS = 1;
        public static Int32 BASIC_MAX_UI_READINGS = 250;
        /// <summary>
        /// Static field initializers run in textual order, so this computes 250 + 10 = 260 only
        /// because BASIC_MAX_UI_READINGS is declared above it; moved above that line, it would read
        /// the default 0 and yield 10. The sum is taken once, during type initialization, so
        /// reassigning BASIC_MAX_UI_READINGS later does not change this value.
        /// </summary>
        public static Int32 BASIC_MAX_DB_READINGS = BASIC_MAX_UI_READINGS + 10;
        /// <summary>
        /// A count of days, not ticks or milliseconds: 180 days is 180 * 86,400 * 1000 =
        /// 15,552,000,000 ms, which exceeds Int32.MaxValue, so any conversion to milliseconds or
        /// ticks must be done in a 64-bit type.
        /// </summary>
        public static Int32 BASICPLUS_MAX_READING_AGE_DAYS = 180;

        /// <summary>
        /// Lower-case names for the parts of an alarm definition; each value is distinct, so they
        /// can serve as keys in one dictionary without collision.
        /// </summary>
        public static class AlarmDefKeys
        {
            public static String ALTYPE = "altype";
            public static String CHANNEL = "channel";
            public static String TTYPE = "ttype";
            public static String THRESHOLD = "threshold";
            public static String UNITS = "units";
            public static String QTYPE = "qtype";
            public static String QVAL = "qval";
        }

        #endregion

        #region Fcns Enum

        /// <summary>
        /// Marks a Fcns member with the DbAuth.Clients allowed to call it. AttributeUsage limits it
        /// to fields, which is what enum members are, and AllowMultiple keeps its default of false,
        /// so a member carries at most one list; to admit another client, extend the existing list,
        /// since a second AllowedClients on the same member does not compile.
        /// </summary>
        [AttributeUsage(AttributeTargets.Field)]
        public class AllowedClients : Attribute
        {
            /// <summary>
            /// Holds the params array passed to the constructor; with no arguments it is empty, and
            /// IsAllowed then returns false for every client.
            /// </summary>
            DbAuth.Clients[] _clients;
            public AllowedClients(params DbAuth.Clients[] clients)
            {
                _clients = clients;
            }

            /// <summary>
            /// Returns true when the attribute on the enum value lists the tested client or
            /// DbAuth.Clients.Any. It takes object so any enum can be passed, but only fields
            /// carrying AllowedClients can return true: a null value, a value with no defined name,
            /// or a member without the attribute (such as Fcns.Unknown) all fall through to false.
            /// Example: IsAllowed(Fcns.AccountGetOwnedLoggers, DbAuth.Clients.Browser) is false
            /// because only MT4 is listed.
            /// </summary>
            internal static Boolean IsAllowed(object enm, DbAuth.Clients test)
            {
                if (enm != null)
                { 
                    // An enum value's ToString is its member name, so GetMember finds the field
                    // that holds the attributes; an undefined value such as (Fcns)999 formats as
                    // "999", matches no member and yields an empty array.
                    MemberInfo[] memberInfos = enm.GetType().GetMember(enm.ToString());
                    
                    if( memberInfos != null && memberInfos.Length > 0 )
                    {
                        // GetCustomAttribute returns null when the field has no AllowedClients, so
                        // the as-cast and the null check keep that case at false instead of
                        // throwing.
                        AllowedClients a = System.Attribute.GetCustomAttribute( memberInfos[0],  typeof(AllowedClients) ) as AllowedClients;
                        if( a != null )
                        {
                            // A list made of DbAuth.Clients.None alone triggers MTCSDebug.Break,
                            // and the same membership test below still runs on that list
                            // afterwards.
                            if( a._clients.Length == 1 && a._clients[ 0 ] == DbAuth.Clients.None ) MTCSDebug.Break();
                            // Any acts as a wildcard and is checked first; otherwise the tested
                            // client must appear literally. Example: for Fcns.LoggerUpdateInfo the
                            // list is MT4, PiRelay, Titan, so PiRelay passes and Browser does not.
                            return a._clients.Contains( DbAuth.Clients.Any ) || a._clients.Contains( test );
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Names the Keys a Fcns member needs. AllowMultiple = true lets one member carry a common
        /// list (client Any) plus lists that apply only to a specific client, as
        /// Fcns.LoggerUpdateInfo does.
        /// </summary>
        [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
        public class RequiredKeys : Attribute
        {
            /// <summary>
            /// The client this list applies to; DbAuth.Clients.Any marks the common list. Lookup
            /// compares this field by equality, so Any here is not a wildcard the way it is in
            /// AllowedClients.
            /// </summary>
            DbAuth.Clients _client;
            Keys[] _keys;
            /// <summary>
            /// The keys-only form stores client Any, making the list common to every caller.
            /// </summary>
            public RequiredKeys(params Keys[] keys )
            {
                _client = DbAuth.Clients.Any;
                _keys = keys;
            }
            /// <summary>
            /// Client-specific form; _getKeys returns these keys only when asked for this exact
            /// client.
            /// </summary>
            public RequiredKeys(DbAuth.Clients client, params Keys[] keys)
            {
                _client = client;
                _keys = keys;
            }

            /// <summary>
            /// Returns only the list tagged with client Any, or an empty array when the member has
            /// none; client-specific lists are ignored.
            /// </summary>
            internal static Keys[] GetCommonKeys( object enm )
            {
                return _getKeys( enm, DbAuth.Clients.Any );
            }

            /// <summary>
            /// Puts the common keys first, then the client's own keys, into a new array. Example:
            /// for Fcns.LoggerUpdateInfo and PiRelay the result is serialnum, relayserialnum,
            /// serialnum, with serialnum present twice because both lists name it; for MT4, which
            /// has no list of its own, it is just serialnum. Passing Any yields the common list
            /// twice. AllowedClients is not consulted, so Fcns.LoggerAddReadings with PiRelay still
            /// returns serialnum, readingdata, relayserialnum.
            /// </summary>
            internal static Keys[] GetCommonPlusClientKeys( object enm, DbAuth.Clients client )
            {
                List<Keys> keys = new List<Keys>();

                Keys[] commonKeys = _getKeys(enm, DbAuth.Clients.Any);
                keys.AddRange(commonKeys);

                Keys[] clientKeys = _getKeys(enm, client);
                keys.AddRange(clientKeys);

                return keys.ToArray();
            }

            /// <summary>
            /// Checks only the common (Any) list for the given Fcns member, so a key that appears
            /// only in a client-specific list reports false: for Fcns.LoggerUpdateInfo,
            /// Keys.relayserialnum gives false while Keys.serialnum gives true.
            /// </summary>
            internal static Boolean IsKeyRequired(Fcns fcn, Keys key)
            {
                return _getKeys(fcn, DbAuth.Clients.Any).Contains(key);
            }


            /// <summary>
            /// Shared lookup behind the three helpers above. It returns the keys of the first
            /// RequiredKeys whose client equals the requested one, or an empty array when the value
            /// is null, has no defined member name, or carries no matching attribute, so callers
            /// never receive null.
            /// </summary>
            private static Keys[] _getKeys(object enm, DbAuth.Clients client)
            {
                if (enm != null)
                {
                    MemberInfo[] memberInfos = enm.GetType().GetMember(enm.ToString());
                    if (memberInfos != null && memberInfos.Length > 0)
                    {
                        // GetCustomAttributes returns every RequiredKeys on the field because
                        // AllowMultiple is true; the loop stops at the first client match, and
                        // keys from any other attribute for the same client are not added.
                        foreach (Attribute a in System.Attribute.GetCustomAttributes(memberInfos[0], typeof(RequiredKeys)))
                        {
                            RequiredKeys r = a as RequiredKeys;
                            if (r != null && r._client == client)
                            {
                                return r._keys;
                            }
                        }
                    }
                }

                // A new empty array, so callers can use Length, Contains and AddRange on the
                // result without a null check.
                return new Keys[0];

            }

        }

        /// <summary>
        /// Flags whether an enum member is audited; it is applied to both Fcns and Keys members,
        /// only to fields, and at most once per member.
        /// </summary>
        [AttributeUsage(AttributeTargets.Field)]
        public class Audited : Attribute
        {
            bool _audited;
            public Audited(bool audit)
            {
                _audited = audit;
            }

            /// <summary>
            /// Returns the member's Audited flag, and false when the value is null, has no defined
            /// member name, or lacks the attribute, so an untagged member such as Fcns.RelayUpdated
            /// counts as not audited. It accepts any enum, so the same call serves Fcns and Keys
            /// values.
            /// </summary>
            internal static Boolean IsAudited(object enm)
            {
                if (enm != null)
                {
                    MemberInfo[] memberInfos = enm.GetType().GetMember(enm.ToString());

                    if (memberInfos != null && memberInfos.Length > 0)
                    {
                        Audited a = System.Attribute.GetCustomAttribute(memberInfos[0], typeof(Audited)) as Audited;
                        if (a != null)
                        {
                            return a._audited;
                        }
                    }
                }

                return false;
            }
        }

        #endregion

        #region Xml

        /// <summary>
        /// String constants for XML payloads: placeholder conversions, element names, attribute
        /// names and fixed attribute values.
        /// </summary>
        public static class Xml
        {
            public static class Tags
            {
                /// <summary>
                /// Maps two placeholder names to literal fragments that open and close a
                /// ServerResult element around a CDATA section; placed around a payload P they give
                /// &lt;ServerResult&gt;&lt;![CDATA[P]]&gt;&lt;/ServerResult&gt;. Under XML rules P
                /// must not contain the sequence ]]&gt;, since that ends the CDATA section early.
                /// </summary>
                public static Dictionary<String, String> Conversion = new Dictionary<string, string>()
                                        {
                                            { "BeginServerResultTag&CDATA"      , "<ServerResult><![CDATA[" },
                                            { "EndCDATA&ServerResultTag"        , "]]></ServerResult>" }
                                        };

                public static String R = "r";                   // Relay
                public static String L = "l";                   // Logger

                /// <summary>
                /// Root element names, written in full rather than shortened like the first group
                /// in Attrs.
                /// </summary>
                public static class Roots
                {
                    public static String ACCOUNTBILLINGINFOUPDATE = "AccountBillingInfoUpdateData";
                    public static String IDSERIALNUMBERSTATE = "IdSerialNumberStateData";
                    public static String LOGGERSETLOGGERSTATES = "LoggerSetLoggerStatesData";
                    /// <summary>
                    /// These three roots use a short form, while the others spell the name out and
                    /// end in Data or List; XML names are case-sensitive, so they must be matched
                    /// exactly as written.
                    /// </summary>
                    public static String RLYATTDVS = "RlyAttDvs";
                    public static String RLYHB = "RlyHb";
                    public static String RLYRDGS = "RlyRdgs";
                    public static String LOGGERLIST = "LoggerList";


                }


                }

            /// <summary>
            /// Attribute names; the first group are one to three letters long, and most of the rest
            /// have values equal to their field names, with the exceptions noted below.
            /// </summary>
            public static class Attrs
            {
                #region Attrs Made Shorter
                /// <summary>
                /// Attrs.R and Attrs.L hold the same strings as Tags.R and Tags.L but are separate
                /// fields, so changing one set leaves the other as it is.
                /// </summary>
                public static String A = "a";
                public static String B = "b";
                public static String O = "o";
                public static String P = "p";
                public static String S = "s";
                public static String N = "n";
                public static String M = "m";
                public static String R = "r";
                public static String RRS = "rrs";
                public static String DS = "ds";
                public static String L = "l"; 
                public static String T = "t";
                #endregion


                public static String Model = "Model";
                public static String ClaimKey = "ClaimKey";
                public static String RelayName = "RelayName";
                public static String Version = "Version";

                /// <summary>
                /// RfcChannel holds "Channel", the same string as the Channel field below, so both
                /// refer to one XML attribute and a value written under one name is read back under
                /// the other.
                /// </summary>
                public static String RfcChannel = "Channel";
                public static String RfcSerial = "RfcSerial";
                public static String RfcRevision = "RfcRevision";
                public static String RfcRelayTimeOffset = "RfcRelayTimeOffset";
                public static String MacAddr = "MacAddr";
                public static String IpAddr = "IpAddr";
                public static String LocalIpAddr = "LocalIpAddr";
                public static String HwRev = "HwRev";
                public static String Channel = "Channel";

                public static String SvnVer = "SvnVer";
                public static String HardwareVersion = "HardwareVersion";
                public static String OSVersion = "OSVersion";
                public static String KernelVersion = "KernelVersion";
                /// <summary>
                /// The value differs from the field name: the XML attribute is "SSLVersion", so
                /// match payloads on that string, not on OpenSSLVersion.
                /// </summary>
                public static String OpenSSLVersion = "SSLVersion";
                /// <summary>
                /// The text "serialnum" is also what Keys.serialnum.ToString() returns; this field
                /// is a string constant, the other an enum member.
                /// </summary>
                public static String serialnum = "serialnum";

                /// <summary>
                /// Holds "fcn", the same text as Keys.fcn.ToString().
                /// </summary>
                public static String Fcn = "fcn";
                public static String Id = "Id";
                public static String Acct = "Acct";
                public static String State = "State";
                public static String RlyId = "RlyId";
                public static String WriteToLog = "WriteToLog";
                public static String LogAttachedDevices = "LogAttachedDevices";
                public static String LogDebugOut = "LogDebugOut";
                public static String LogFile = "LogFile";
                public static String DebugOutFiles = "DebugOutFiles";
                public static String LogFiles = "LogFiles";
                public static String LogFileName = "LogFileName";
                public static String LogFileDate = "LogFileDate";
                public static String TimeZone = "TimeZone";


                

                /// <summary>
                /// Attribute names for logger update data; the values are camelCase and equal their
                /// field names.
                /// </summary>
                public static class LoggerUpdateInfo
                {
                    public static String startDate = "startDate";
                    public static String stopDate = "stopDate";
                    public static String calibrationDate = "calibrationDate";
                    public static String readingInterval = "readingInterval";

                    public static String analogFirmwareVersion = "analogFirmwareVersion";
                    public static String digitalHardwareVersion = "digitalHardwareVersion";
                    public static String digitalSoftwareVersion = "digitalSoftwareVersion";
                    public static String kernelVersion = "kernelVersion";

                    public static String utcOffset = "utcOffset";


                }

                /// <summary>
                /// Attribute names for per-channel logger settings, in camelCase; "flags" is also
                /// the text of Keys.flags.
                /// </summary>
                public static class LoggerChannelUpdateInfo
                {
                    public static String flags = "flags";
                    public static String mode = "mode";
                    public static String gain = "gain";
                    public static String offset = "offset";
                    public static String aboveAlarmLimit = "aboveAlarmLimit";
                    public static String belowAlarmLimit = "belowAlarmLimit";
                    public static String engUnitLongName = "engUnitLongName";
                    public static String engUnitShortName = "engUnitShortName";
                    public static String engUnitOffset = "engUnitOffset";
                }

                public static class PiRelay
                {
                    /// <summary>
                    /// Attribute names for PiRelay reading series. ReadingSeries is a non-static
                    /// class, unlike its siblings, but it holds only static fields, so it is used
                    /// the same way through the type name.
                    /// </summary>
                    public class ReadingSeries
                    {
                        public static String rlysn = "rlysn";
                        public static String lgsn = "lgsn";
                        public static String tsbase = "tsbase";
                    }
                    /// <summary>
                    /// Per-reading attribute names; data and status hold the short strings "d" and
                    /// "st", so match on those values, not on the field names.
                    /// </summary>
                    public static class Reading
                    {
                        public static String tsofs = "tsofs";
                        public static String data = "d";
                        public static String status = "st";
                    }

                }

            }

            /// <summary>
            /// Fixed attribute values, all lower case.
            /// </summary>
            public static class Vals
            {
                public static String All = "all";
                public static String Update = "update";
                public static String DetachAll = "detachall";
            }


        }

        #endregion

        #region Enums

        /// <summary>
        /// Every callable function, each with an explicit number, so reordering the declarations
        /// never renumbers them, while changing a number changes which member an integer converts
        /// to. The attributes on each member feed the helpers above: AllowedClients for IsAllowed,
        /// RequiredKeys for the key lookups, Audited for IsAudited; a member missing an attribute
        /// gets that helper's default of false or an empty key list.
        /// </summary>
        public enum Fcns
        {

            #region Random HTML Debug "Outputs"

            /// <summary>
            /// Declared before Unknown but valued 1; declaration order has no effect on values. It
            /// requires three email keys from every client, and only Browser and BasicApp may call
            /// it.
            /// </summary>
            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.email_to, Keys.email_subject, Keys.email_b64body)]
            ServerSendEmail = 1,


            #endregion

            #region Misc

            /// <summary>
            /// Value 0 is the default of any uninitialized Fcns field. It carries only Audited, so
            /// IsAllowed is false for every client and every key lookup returns an empty array.
            /// </summary>
            [Audited(false)]
            Unknown = 0,


            #endregion

            #region Account/Auth

            /// <summary>
            /// Audited, and needs email and password from every client; there is no client-specific
            /// RequiredKeys, so GetCommonPlusClientKeys returns the same two keys for each of the
            /// four listed clients.
            /// </summary>
            [Audited(true)]
            [AllowedClients(DbAuth.Clients.MT4, DbAuth.Clients.Browser, DbAuth.Clients.BasicApp, DbAuth.Clients.Titan)]
            [RequiredKeys(Keys.email, Keys.password)]
            Login = 2,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.MT4, DbAuth.Clients.Browser, DbAuth.Clients.BasicApp, DbAuth.Clients.Titan)]
            AuthValidate = 3,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.MT4, DbAuth.Clients.Browser, DbAuth.Clients.BasicApp, DbAuth.Clients.Titan)]
            AuthGetUserAccountInfo = 4,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            AuthGetAccountUsersInfo = 5,

            /// <summary>
            /// Limited to BasicApp alone; with no RequiredKeys both key lookups return an empty
            /// array.
            /// </summary>
            [Audited(false)]
            [AllowedClients(DbAuth.Clients.BasicApp)]
            AuthGetAuthInfo = 6,


            // Titan and MT4 don't get to create accounts, that should be done via signup page

            [Audited(true)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp )]
            [RequiredKeys(
                Keys.ac_email, 
                Keys.ac_pwd, 
                Keys.ac_pwdcnf, 
                Keys.ai_fname, 
                Keys.ai_lname, 
                Keys.ai_company, 
                Keys.ai_phone)]
            AccountCreateBasic = 7,

            [Audited(true)]
            [AllowedClients(DbAuth.Clients.Browser)]
            [RequiredKeys(Keys.token)]
            AccountVerify = 8,

            [Audited(true)]
            [AllowedClients(DbAuth.Clients.Browser)]
            [RequiredKeys(Keys.email)]
            AccountSendValidationEmail = 9,

            [Audited(true)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            AccountCancel = 10,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.MT4, DbAuth.Clients.Browser, DbAuth.Clients.BasicApp, DbAuth.Clients.Titan)]
            AccountGetInfo = 11,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.MT4)]
            AccountGetOwnedLoggers = 12,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.BasicApp, DbAuth.Clients.Browser, DbAuth.Clients.MT4)]
            AccountGetLoggers = 13,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.BasicApp, DbAuth.Clients.Browser, DbAuth.Clients.MT4)]
            [RequiredKeys( Keys.loggerid, Keys.jsts )]
            GetLoggerSummary = 14,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.MT4, DbAuth.Clients.Browser, DbAuth.Clients.BasicApp, DbAuth.Clients.Titan)]
            [RequiredKeys(Keys.company)]
            AccountSaveInfo = 15,

            [Audited(true)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.accountid, Keys.encxml)]
            AccountBillingInfoUpdate = 16,

            /// <summary>
            /// Has AllowedClients but no Audited or RequiredKeys, so IsAudited returns false and no
            /// keys are listed.
            /// </summary>
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            AccountUpdateCreditcard_DEAD = 17,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            AccountListClaimedRelays = 18,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.loggergroupid, Keys.getdetaildata, Keys.hierarchical)]
            AccountListLoggerGroups = 19,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.loggergroupid, Keys.name, Keys.description, Keys.parentloggergroupid)]
            AccountSaveLoggerGroup = 20,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.loggergroupid)]
            AccountDeleteLoggerGroup = 21,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.loggergroupalarmid)]
            AccountClearLoggerGroupAlarm = 22,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.loggergroupalarmid)]
            AccountDeleteLoggerGroupAlarm = 23,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.loggergroupid, Keys.alarmdefid, Keys.enabled, Keys.interval)]
            AccountSaveLoggerGroupAlarm = 24,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.loggergroupalarmid, Keys.alarmcontactid)]
            AccountAddLoggerGroupAlarmContact = 25,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.loggergroupalarmid, Keys.alarmcontactid)]
            AccountDeleteLoggerGroupAlarmContact = 26,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.loggerid)]
            UpdateLoggerGroupLogger = 27,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.serialnum)]
            UpdateLoggerGroupLoggerBySerialNum = 28,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.relayserialnum, Keys.claimkey)]
            AccountClaimRelay = 29,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.relayserialnum, Keys.claimkey)]
            AccountReleaseRelay = 30,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.relayserialnum)]
            RelayReboot = 31,


            [Audited(false)]
            [AllowedClients(DbAuth.Clients.MT4)]
            AccountGetDataDownloadSummary = 32,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.MT4)]
            [RequiredKeys(Keys.loggerserialnum, Keys.minticks, Keys.maxticks)]
            AccountGetDataDownloadCount = 33,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.MT4)]
            [RequiredKeys(Keys.loggerserialnum, Keys.minticks, Keys.maxticks)]
            AccountGetDataDownload = 34,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            AccountGetAlarmContacts = 35,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.acid)]
            AccountGetAlarmContactInfo = 36,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.acid, Keys.name, Keys.method, Keys.email)]
            AccountSaveAlarmContact = 37,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.acid)]
            AccountTestAlarmContact = 38,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.acid)]
            AccountDeleteAlarmContact = 39,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            AccountGetAlarmDefs = 40,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.serialnum)]
            AccountGetAlarmDefsByLogger = 41,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.loggergroupid, Keys.loggerids)]
            AccountGetAlarmDefsByLoggerGroup = 42,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            GetAvailableLoggers = 43,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            AccountGetAvailableUnitTypeGroups = 44,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.parms)]
            AccountCreateAlarmDef = 45,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.id)]
            AccountDeleteAlarmDef = 46,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.loggerserialnum)]
            AccountGetLoggerAlarms = 47,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.loggerserialnum, Keys.adid)]
            AccountAddLoggerAlarm = 48,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.laid, Keys.state, Keys.alarminterval  )]
            AccountUpdateLoggerAlarm = 49,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.laid)]
            AccountRemoveLoggerAlarm = 50,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.laid)]
            AccountClearLoggerAlarm = 51,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.laid, Keys.acid)]
            AccountAddLoggerAlarmContact = 52,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.laid, Keys.acid)]
            AccountRemoveLoggerAlarmContact = 53,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.email)]
            UserTestExistance = 54,

            [Audited(true)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.ac_email, Keys.ac_pwd, Keys.ai_fname, Keys.ai_lname, Keys.ai_phone, Keys.ai_company)]
            UserCreateBasic = 55,

            /// <summary>
            /// Carries no attributes at all: IsAllowed is false for every client, IsAudited is
            /// false and no keys are listed, while the number 56 stays taken.
            /// </summary>
            UserMigrateTwxToSql_ZZDEAD = 56,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.email)]
            UserKill = 57,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.MT4, DbAuth.Clients.Browser, DbAuth.Clients.BasicApp, DbAuth.Clients.Titan)]
            [RequiredKeys(Keys.fname, Keys.lname, Keys.email, Keys.securitylevel)]
            UserSaveInfo = 58,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.MT4, DbAuth.Clients.Browser, DbAuth.Clients.BasicApp, DbAuth.Clients.Titan)]
            UserGetInfo = 59,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.MT4, DbAuth.Clients.Browser, DbAuth.Clients.BasicApp, DbAuth.Clients.Titan)]
            UserGetAccountContactInfo = 60,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.cat, Keys.grp, Keys.item, Keys.val)]
            UserSetSetting = 61,

            [Audited(true)]
            [AllowedClients( DbAuth.Clients.Browser, DbAuth.Clients.BasicApp) ]
            [RequiredKeys(Keys.email)]
            UserSetVerified = 62,

            #endregion

            #region MT4 RPCs

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.MT4, DbAuth.Clients.Titan)]
            [RequiredKeys(Keys.serialnum, Keys.modeldata, Keys.configdata)]
            MT4AddLoggerToUserAccount = 63,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.MT4, DbAuth.Clients.PiRelay, DbAuth.Clients.Titan)]
            [RequiredKeys(Keys.serialnum)]
            MT4RemoveLoggerFromAccount = 64,

            /// <summary>
            /// Has two RequiredKeys: serialnum for every client, and relayserialnum plus serialnum
            /// for PiRelay. GetCommonKeys gives serialnum; GetCommonPlusClientKeys with PiRelay
            /// gives serialnum, relayserialnum, serialnum; IsKeyRequired for relayserialnum is
            /// false because it reads only the common list.
            /// </summary>
            [Audited(false)]
            [AllowedClients(DbAuth.Clients.MT4, DbAuth.Clients.PiRelay, DbAuth.Clients.Titan)]
            [RequiredKeys(Keys.serialnum)]
            [RequiredKeys(DbAuth.Clients.PiRelay, Keys.relayserialnum, Keys.serialnum)]
            LoggerUpdateInfo = 65,

            /// <summary>
            /// The PiRelay-specific RequiredKeys is still returned by GetCommonPlusClientKeys,
            /// while IsAllowed(LoggerAddReadings, PiRelay) is false because PiRelay is not in
            /// AllowedClients; the key lookups and the client check are independent.
            /// </summary>
            [Audited(false)]
            [AllowedClients(DbAuth.Clients.MT4, DbAuth.Clients.Titan)]
            [RequiredKeys(Keys.serialnum, Keys.readingdata)]
            [RequiredKeys(DbAuth.Clients.PiRelay, Keys.relayserialnum )]
            LoggerAddReadings = 66,

            /// <summary>
            /// Here PiRelay is both allowed and given an extra key, so for PiRelay the combined
            /// list is serialnum, state, relayserialnum.
            /// </summary>
            [Audited(false)]
            [AllowedClients(DbAuth.Clients.MT4, DbAuth.Clients.PiRelay, DbAuth.Clients.Titan)]
            [RequiredKeys(Keys.serialnum, Keys.state)]
            [RequiredKeys(DbAuth.Clients.PiRelay, Keys.relayserialnum )]
            LoggerSetSeriesState = 67,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.MT4, DbAuth.Clients.Titan)]
            [RequiredKeys(Keys.encxml)]
            LoggerSetLoggerStates = 68,

            #endregion

            #region Logger Ops

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.serialnum, Keys.rdgintvl, Keys.deloldrdgs)]
            LoggerStart = 69,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.serialnum)]
            LoggerStop = 70,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.serialnum, Keys.name)]
            LoggerRename = 71,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.serialnum, Keys.numrdgsgrph)]
            LoggerSetNumberReadingsGraph = 72,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.serialnum, Keys.getloggergroups)]
            LoggerGetInfo = 73,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.serialnums)]
            LoggerGetReadingTimestampMinMaxAndCount = 74,

            /// <summary>
            /// Needs eight keys from every client: serialnum, the startJsMs and endJsMs pair,
            /// tzOffsetMins, and four include or header flags; GetCommonKeys returns all eight in
            /// this order.
            /// </summary>
            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(
                Keys.serialnum,
                Keys.startJsMs,
                Keys.endJsMs,
                Keys.tzOffsetMins,
                Keys.includedevicedata,
                Keys.includeaggregations,
                Keys.includecolumnheaders,
                Keys.tworowcolumnheaders

                )]
            LoggerBuildDownload = 75,

            /// <summary>
            /// The only Logger Ops entry limited to Browser alone.
            /// </summary>
            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser)]
            [RequiredKeys(Keys.filename, Keys.numrdgs, Keys.startJsMs)]
            LoggerCheckDownload = 76,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.serialnum, Keys.startJsMs, Keys.endJsMs)]
            LoggerDeleteReadings = 77,

            #endregion

            #region Debug From Browser

            /// <summary>
            /// Audited and Browser-only; its required key, newnum, is itself tagged Audited(true).
            /// </summary>
            [Audited(true)]
            [AllowedClients(DbAuth.Clients.Browser)]
            [RequiredKeys(Keys.newnum)]
            SetAllowedLoggers = 78,

            #endregion

            [Audited(true)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.email)]
            UserPasswordInitiateReset = 79,

            [Audited(true)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.token)]
            UserPasswordTokenValidate = 80,

            [Audited(true)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.token, Keys.newpasswd)]
            UserPasswordRecoveryChangepwd = 81,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.encxml)]
            AuditAddEntry = 82,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.MT4)]
            ServerGetSupportedUnitTypes = 83,

            #region PiRelay

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.PiRelay)]
            RelayLatestVersion = 84,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.PiRelay)]
            [RequiredKeys(Keys.relayserialnum, Keys.state, Keys.dbg)]
            RelayRunning = 85,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.PiRelay)]
            [RequiredKeys(Keys.relayserialnum, Keys.encxml)]
            RelayHeartbeat = 86,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.PiRelay)]
            [RequiredKeys(Keys.relayserialnum, Keys.cmpxml)]
            RelayUpdateAttachedDevices = 87,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.PiRelay)]
            [RequiredKeys(Keys.relayserialnum, Keys.relaylastbooted)]
            RelayUpdateLastBooted = 88,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.PiRelay)]
            [RequiredKeys(Keys.relayserialnum, Keys.cmpxml)]
            RelayUploadReadings = 89,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.PiRelay)]
            [RequiredKeys(Keys.relayserialnum, Keys.relaylog)]
            RelayUploadLog = 90,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.relayserialnum)]
            UiGetRelayInfo = 91,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.relayserialnum, Keys.name)]
            UiSetRelayName = 92,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.relayserialnum, Keys.relayfilename)]
            UiGetRelayLog = 93,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.relayid, Keys.relaytestid)]
            UiAddRelayTestRun = 94,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.relaytestactionresultid)]
            UiClearRelayTestActionResult = 95,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.relaytestrunid)]
            UiDeleteRelayTestRun = 96,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.relaytestactionresultid)]
            UiGetRelayTestActionResult = 97,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            UiGetRelayTestList = 98,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.relayid, Keys.relaytestid)]
            UiGetRelayTestRunsByRelayAndTest = 99,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.relayserialnum, Keys.relaytimezone)]
            UiSetRelayTimeZone = 100,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.relayserialnum, Keys.relaylogsetting, Keys.relaywritetolog)]
            UiSetRelayWriteToLog = 101,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.relayserialnum, Keys.rebootinterval)]
            UiSetRelayRebootInterval = 102,


            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.relayserialnum, Keys.loggerserialnum)]
            UiClaimRelayLogger = 103,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.relayserialnum, Keys.loggerserialnum)]
            UiReleaseRelayLogger = 104,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.Browser, DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.loggerserialnum, Keys.rdgintvl, Keys.mindatetime, Keys.maxdatetime )]
            UiGetLoggerReadingsMissing = 105,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.PiRelay)]
            [RequiredKeys(Keys.relayserialnum, Keys.idlist)]
            RelayNotifyCompletedTasks = 106,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.PiRelay)]
            [RequiredKeys(Keys.relayserialnum, Keys.idlist)]
            RelayNotifyTasksFailed = 107,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.PiRelay)]
            [RequiredKeys(Keys.relayserialnum, Keys.idlist)]
            RelayNotifyTasksSentToLogger = 108,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.PiRelay)]
            [RequiredKeys(Keys.relayserialnum, Keys.encxml)]
            RelayNotifyProcessedTasks = 109,

            [Audited(false)]
            [AllowedClients(DbAuth.Clients.PiRelay)]
            [RequiredKeys(Keys.serialnum, Keys.relayserialnum, Keys.modeldata, Keys.configdata, Keys.running)]
            RelayAddLoggerToUserAccount = 110,

            /// <summary>
            /// Has AllowedClients and RequiredKeys but no Audited, so IsAudited reports false.
            /// </summary>
            [AllowedClients(DbAuth.Clients.PiRelay)]
            [RequiredKeys(Keys.relayserialnum, Keys.svnver)]
            RelayUpdated = 111,

            #endregion

            #region Web Page Access

            /// <summary>
            /// The highest value; 0 to 112 are all in use. Two members with the same number
            /// compile, but ToString of that value yields only one name, so the helpers could reach
            /// only that member's attributes.
            /// </summary>
            [AllowedClients(DbAuth.Clients.BasicApp)]
            [RequiredKeys(Keys.webpage)]
            WebPageVisited = 112,

            #endregion

        }

        /// <summary>
        /// Request key names, valued 0 to 132 without gaps; each member's ToString text is the
        /// key's name, and each carries an Audited flag readable through Audited.IsAudited. The
        /// RequiredKeys attributes on Fcns list members of this enum.
        /// </summary>
        public enum Keys
        {
            [Audited(false)]
            dbauth = 0,
            [Audited(false)]
            userauth = 1,
            [Audited(false)]
            fcn = 2,
            [Audited(false)]
            sessiondata = 3,
            [Audited(true)]
            email = 4,
            /// <summary>
            /// password is Audited(false) while email is Audited(true), so IsAudited separates the
            /// two even though Login requires both.
            /// </summary>
            [Audited(false)]
            password = 5,
            [Audited(false)]
            currentpw = 6,
            [Audited(false)]
            newpw = 7,
            [Audited(true)]
            userid = 8,
            [Audited(true)]
            contactids = 9,
            [Audited(true)]
            contactinfoid = 10,
            [Audited(true)]
            filename = 11,
            [Audited(true)]
            fname = 12,
            [Audited(true)]
            lname = 13,
            [Audited(true)]
            company = 14,
            [Audited(true)]
            address1 = 15,
            [Audited(true)]
            address2 = 16,
            [Audited(true)]
            address3 = 17,
            [Audited(true)]
            city = 18,
            [Audited(true)]
            stateprov = 19,
            [Audited(true)]
            zip = 20,
            [Audited(true)]
            country = 21,
            [Audited(true)]
            securitylevel = 22,
            [Audited(true)]
            phone = 23,
            [Audited(true)]
            sms = 24,
            [Audited(true)]
            accountname = 25,
            [Audited(true)]
            accountid = 26,
            [Audited(true)]
            enabled = 27,
            [Audited(true)]
            interval = 28,
            [Audited(true)]
            alarmdefid = 29,
            [Audited(false)]
            flags = 30,
            [Audited(false)]
            serialnum = 31,
            [Audited(false)]
            serialnums = 32,
            [Audited(false)]
            relayid = 33,
            [Audited(false)]
            relayserialnum = 34,
            [Audited(false)]
            relaytestid = 35,
            [Audited(false)]
            relaytestrunid = 36,
            [Audited(false)]
            loggerreadinghistory = 37,
            [Audited(false)]
            loggergroupid = 38,
            [Audited(false)]
            loggergroupalarmid = 39,
            [Audited(false)]
            loggergroupalarmcontactid = 40,
            [Audited(false)]
            alarmcontactid = 41,
            [Audited(false)]
            getdetaildata = 42,
            [Audited(false)]
            hierarchical = 43,
            [Audited(false)]
            getloggergroups = 44,
            [Audited(false)]
            parentloggergroupid = 45,
            [Audited(false)]
            loggerserialnum = 46,
            [Audited(false)]
            loggerid = 47,
            [Audited(false)]
            jsts = 48,
            [Audited(false)]
            loggerids = 49,
            [Audited(false)]
            loggerchannelpairs = 50,
            [Audited(false)]
            mindatetime = 51,
            [Audited(false)]
            maxdatetime = 52,
            [Audited(false)]
            modeldata = 53,
            [Audited(false)]
            configdata = 54,
            [Audited(false)]
            readingdata = 55,
            [Audited(false)]
            channel = 56,
            [Audited(false)]
            state = 57,
            [Audited(false)]
            alarminterval = 58,
            [Audited(false)]
            cat = 59,
            [Audited(false)]
            grp = 60,
            [Audited(false)]
            item = 61,
            [Audited(false)]
            val = 62,
            /// <summary>
            /// The only Audited(true) key between values 30 and 112; it is the key
            /// SetAllowedLoggers requires.
            /// </summary>
            [Audited(true)]
            newnum = 63,
            [Audited(false)]
            token = 64,
            [Audited(false)]
            newpasswd = 65,
            [Audited(false)]
            encxml = 66,
            [Audited(false)]
            cmpxml = 67,
            [Audited(false)]
            reactivate = 68,
            [Audited(false)]
            luid = 69,
            [Audited(false)]
            count = 70,
            [Audited(false)]
            rdginfo = 71,
            [Audited(false)]
            claimkey = 72,
            [Audited(false)]
            name = 73,
            [Audited(false)]
            description = 74,
            [Audited(false)]
            idlist = 75,
            [Audited(false)]
            running = 76,
            [Audited(false)]
            rdgintvl = 77,
            [Audited(false)]
            numrdgs = 78,
            [Audited(false)]
            numrdgsgrph = 79,
            [Audited(false)]
            relaylastbooted = 80,
            [Audited(false)]
            relaytestactionresultid = 81,
            [Audited(false)]
            relaywritetolog = 82,
            [Audited(false)]
            relaylogsetting = 83,
            [Audited(false)]
            relayfilename = 84,
            [Audited(false)]
            relaylog = 85,
            [Audited(false)]
            relaytotalloglines = 86,
            [Audited(false)]
            relaytimezone = 87,
            [Audited(false)]
            rebootinterval = 88,
            [Audited(false)]
            deloldrdgs = 89,
            [Audited(false)]
            minticks = 90,
            [Audited(false)]
            maxticks = 91,
            [Audited(false)]
            method = 92,
            [Audited(false)]
            getall = 93,
            [Audited(false)]
            acid = 94,
            [Audited(false)]
            parms = 95,
            [Audited(false)]
            id = 96,
            [Audited(false)]
            laid = 97,
            [Audited(false)]
            adid = 98,
            [Audited(false)]
            startJsMs = 99,
            [Audited(false)]
            endJsMs = 100,
            [Audited(false)]
            maxrdgs = 101,
            [Audited(false)]
            tzOffsetMins = 102,
            [Audited(false)]
            dbg = 103,
            [Audited(false)]
            svnver = 104,
            [Audited(false)]
            downloadtype = 105,
            [Audited(false)]
            includedevicedata = 106,
            [Audited(false)]
            includeaggregations = 107,
            [Audited(false)]
            includecolumnheaders = 108,
            [Audited(false)]
            tworowcolumnheaders = 109,
            [Audited(false)]
            channelnumberinheader = 110,
            [Audited(false)]
            channeltypeinheader = 111,
            [Audited(false)]
            unitofmeasureinheader = 112,
            /// <summary>
            /// The three keys ServerSendEmail requires are all Audited(true), although that
            /// function itself is Audited(false).
            /// </summary>
            [Audited(true)]
            email_to = 113,
            [Audited(true)]
            email_subject = 114,
            [Audited(true)]
            email_b64body = 115,
            /// <summary>
            /// The ac_ and ai_ keys are what AccountCreateBasic and UserCreateBasic require; of
            /// them only ac_email is Audited(true).
            /// </summary>
            [Audited(true)]
            ac_email = 116,
            [Audited(false)]
            ac_pwd = 117,
            [Audited(false)]
            ac_pwdcnf = 118,
            [Audited(false)]
            ai_fname = 119,
            [Audited(false)]
            ai_lname = 120,
            [Audited(false)]
            ai_company = 121,
            [Audited(false)]
            ai_phone = 122,
            [Audited(false)]
            test_replace_acct = 123,
            [Audited(false)]
            maxauthdvcs = 124,
            [Audited(false)]
            maxbilldvcs = 125,
            [Audited(false)]
            userflags = 126,
            [Audited(false)]
            acctflags = 127,
            [Audited(false)]
            trialexp_tt = 128,
            [Audited(false)]
            lastbill_tt = 129,
            [Audited(false)]
            acctbal = 130,
            [Audited(false)]
            webpage = 131,
            [Audited(false)]
            biid = 132,
        }

        public enum RelayModels
        {
            PiKit = 0,
            /// <summary>
            /// Implicitly 1, one more than PiKit; inserting a member above it would shift this
            /// value.
            /// </summary>
            WinSvc,
        }

        /// <summary>
        /// Explicit values 0, 1 and 2; the leading-comma layout has no effect on them.
        /// </summary>
        public enum RelayRunningState
        {
            Started = 0
            , Stopped = 1
            , Reboot = 2
        }




        /// <summary>
        /// No explicit values: Busy is 0 and each following name adds one, so Unclaimed is 4;
        /// adding or reordering names changes the numbers of those after them.
        /// </summary>
        public enum AttachedDeviceStatus
        {
            Busy, Disconnected, Running, Stopped, Unclaimed
        }



        /// <summary>
        /// Each member passes a string equal to its own name, with the same Resources type, to
        /// LocalizableDescription; the string is a literal, so renaming a member leaves its
        /// attribute argument unchanged.
        /// </summary>
        public enum enumOwner
        {
            [LocalizableDescription("Me", typeof(global::VelleNix.Properties.Resources))]
            Me,
            [LocalizableDescription("NotMe", typeof(global::VelleNix.Properties.Resources))]
            NotMe,
            [LocalizableDescription("Nobody", typeof(global::VelleNix.Properties.Resources))]
            Nobody,
        }

        #endregion
    }
}
