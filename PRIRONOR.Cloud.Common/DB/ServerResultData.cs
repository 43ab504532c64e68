/*
 * Defines the typed payloads a cloud server function can return, all nested here and derived from
 * Base so that one result envelope can hold any of them. Only fields marked [DataMember] are
 * exchanged, and since no Name is given each travels under its field name, so renaming a field
 * changes the data exchanged. The many classes with no members carry nothing beyond their type.
 * List members start as empty lists, so a result built in code can be added to without first
 * creating the list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using PRIRONOR.Cloud.Common.DB.ModelDefs;

namespace PRIRONOR.Cloud.Common.DB {
    // The result data a cloud server function hands back inside a ServerResult; the client
    // names the nested type by the JSON "__type" (ServerResultData.X:#PRIRONOR.Cloud.Common.DB).
    public class ServerResultData {
        // not abstract: the client first reads the envelope with Json.NET, which must make one, then the real type by "__type"
        [DataContract] public class Base { }

        /// <summary>
        /// Int and Text each have a parameterless constructor as well as one taking the value, so
        /// they can be made either empty or already filled.
        /// </summary>
        [DataContract] public class Int : Base { [DataMember] public int Value; public Int() { } public Int(int v) { Value = v; } }
        [DataContract] public class Text : Base { [DataMember] public string Value; public Text() { } public Text(string v) { Value = v; } }

        [DataContract] public class AuthInfo : Base {
            /// <summary>
            /// One [DataMember] on a multi-field declaration applies to each field, so Email and
            /// PwdHash are serialized as two separate members.
            /// </summary>
            [DataMember] public string Email, PwdHash;
            [DataMember] public RecordId AcctId, UserId;
            [DataMember] public UserFlags Flags;
        }

        [DataContract] public class ContactInfo : Base {
            [DataMember] public int ContactInfoId;
            [DataMember] public string Address1, Address2, Address3, City, State, Zip, Country, Phone, Email, Company, Sms;
        }

        [DataContract] public class BillingInfo : Base {
            [DataMember] public int BillingInfoId;
            [DataMember] public long jsmsLastBill, jsmsFreeUntil;
            [DataMember] public double AcctBalance;
            [DataMember] public string CCToken, CCLastFour, CCBrand;
            [DataMember] public short CCExpiryYr;
            [DataMember] public byte CCExpiryMo;
            [DataMember] public int MaxAllowedLoggers, MaxBilledLoggers, MaxUsers;
            /// <summary>
            /// BillingInfo and AccountInfo each embed their own ContactInfo, so one account result
            /// can carry two separate sets of contact details.
            /// </summary>
            [DataMember] public ContactInfo ContactInfo;
        }

        [DataContract] public class AccountInfo : Base {
            [DataMember] public int AccountId;
            [DataMember] public string AcctName, UniqueID;
            [DataMember] public long Created;
            [DataMember] public AcctFlags Flags;
            [DataMember] public AcctMigrationStatus MigrationStatus;
            /// <summary>
            /// These arrays have no initializer, so a newly made AccountInfo holds null here until
            /// they are set, unlike the List members elsewhere that start empty.
            /// </summary>
            [DataMember] public int[] LoggerIds, RelayIds;
            [DataMember] public BillingInfo BillingInfo;
            [DataMember] public ContactInfo ContactInfo;
        }

        [DataContract] public class UserInfo : Base {
            /// <summary>
            /// Settings are kept as a list of key/value Setting objects rather than a dictionary,
            /// so their order is kept and the same key may appear more than once.
            /// </summary>
            [DataContract] public class Setting { [DataMember] public string Key; [DataMember] public string Value; }
            [DataMember] public int UserId;
            [DataMember] public string Email, FirstName, LastName, Auth;
            [DataMember] public UserFlags Flags;
            [DataMember] public bool HasLoggerNotifications, HasTriggeredAlarms, Current;
            [DataMember] public List<Setting> Settings;
            [DataMember] public ContactInfo ContactInfo;
            /// <summary>
            /// UserInfo nests an AccountInfo, which in turn holds BillingInfo and ContactInfo, so
            /// one user result can carry the whole account with it.
            /// </summary>
            [DataMember] public AccountInfo AccountInfo;
        }

        /// <summary>
        /// The members ui and ai are serialized under exactly these lower-case names.
        /// </summary>
        [DataContract] public class UserAccountInfo : Base { [DataMember] public UserInfo ui; [DataMember] public AccountInfo ai; }
        /// <summary>
        /// users starts empty, so an AccountUsersInfo built for an account without users carries an
        /// empty list rather than null.
        /// </summary>
        [DataContract] public class AccountUsersInfo : Base { [DataMember] public AccountInfo ai; [DataMember] public List<UserInfo> users = new List<UserInfo>(); }
        [DataContract] public class AccountSaveResults : Base { }
        [DataContract] public class UserSaveResults : Base { }
        [DataContract] public class PasswordReset : Base { }
        [DataContract] public class TriggeredAlarmInfo : Base { }
        [DataContract] public class UnitTypeGroupInfo : Base { }

        [DataContract] public class LoggerInfo : Base { }
        /// <summary>
        /// SerialNums starts empty, so a LoggerList built with no loggers holds an empty list
        /// rather than null.
        /// </summary>
        [DataContract] public class LoggerList : Base { [DataMember] public List<string> SerialNums = new List<string>(); }
        [DataContract] public class LoggerDataList : Base { }
        [DataContract] public class AttachedLoggerInfo : Base { }
        [DataContract] public class LoggerGroupInfo : Base { }
        [DataContract] public class LoggerGroupList : Base { }
        [DataContract] public class LoggerGroupAlarmInfo : Base { }
        [DataContract] public class LoggerGroupAlarmContactInfo : Base { }
        [DataContract] public class LoggerMissingReadingInfo : Base { }
        [DataContract] public class LoggerMissingReadings : Base { }
        [DataContract] public class LoggerReadingHistory : Base { }
        [DataContract] public class LoggerReadingCount : Base { }
        [DataContract] public class LoggerReadingDownload : Base { }
        [DataContract] public class LoggerSummary : Base { }
        [DataContract] public class OneLoggerSummary : Base { }

        // times are UTC DateTime ticks
        [DataContract] public class DataDownloadSummarySeries : Base {
            [DataMember] public string SerialNum;
            [DataMember] public int NumReadings;
            [DataMember] public long OldestTicks, NewestTicks;
            [DataMember] public byte[] ModelBytes, ConfigBytes;
        }
        [DataContract] public class DataDownloadSummary : Base { [DataMember] public List<DataDownloadSummarySeries> Series = new List<DataDownloadSummarySeries>(); }
        /// <summary>
        /// Each reading carries its own time in Ticks plus Data and Statuses as raw byte arrays;
        /// DataDownloadSeries groups readings under one serial number, sending the model and config
        /// bytes once per series rather than per reading.
        /// </summary>
        [DataContract] public class DataDownloadSeriesReading : Base { [DataMember] public long Ticks; [DataMember] public byte[] Data, Statuses; }
        [DataContract] public class DataDownloadSeries : Base {
            [DataMember] public string SerialNum;
            [DataMember] public byte[] ModelBytes, ConfigBytes;
            [DataMember] public List<DataDownloadSeriesReading> Readings = new List<DataDownloadSeriesReading>();
        }
        [DataContract] public class DataDownload : Base { [DataMember] public List<DataDownloadSeries> Series = new List<DataDownloadSeries>(); }

        [DataContract] public class LogFileInfo : Base { }
        [DataContract] public class RelayInfo : Base { }
        [DataContract] public class ClaimedRelayList : Base { }
        [DataContract] public class RelayLog : Base { }
        [DataContract] public class RelayTaskList : Base { }
        [DataContract] public class RelayTestActionInfo : Base { }
        [DataContract] public class RelayTestActionResultInfo : Base { }
        [DataContract] public class RelayTestActionTypeInfo : Base { }
        [DataContract] public class RelayTestInfo : Base { }
        [DataContract] public class RelayTestList : Base { }
        [DataContract] public class RelayTestRunInfo : Base { }
        [DataContract] public class RelayTestRunList : Base { }

        [DataContract] public class AlarmContact : Base {
            [DataMember] public int ContactId, AccountId;
            [DataMember] public string Name, Address;
            [DataMember] public Alarm.ContactTypes ContactType;
        }
        [DataContract] public class AlarmContactList : Base { [DataMember] public List<AlarmContact> Contacts = new List<AlarmContact>(); }
        [DataContract] public class AlarmDef : Base {
            [DataMember] public int DefId, UnitTypeGroup, ThresholdUnits;
            [DataMember] public Alarm.Types AlarmType;
            [DataMember] public Alarm.Triggers TriggerType;
            [DataMember] public Alarm.Qualifiers Qualifier;
            [DataMember] public double Threshold, QualifierValue;
            [DataMember] public string Description;
        }
        [DataContract] public class AlarmDefList : Base { [DataMember] public List<AlarmDef> Defs = new List<AlarmDef>(); }
        [DataContract] public class LoggerAlarm : Base {
            [DataMember] public int Id, LoggerId, AlarmDefId, Interval;
            /// <summary>
            /// Channel is nullable, so an alarm can be sent with no channel number, while the plain
            /// int fields always hold a value, 0 when unset.
            /// </summary>
            [DataMember] public int? Channel;
            [DataMember] public int[] ContactIds;
            [DataMember] public long jsmsTriggered;
            [DataMember] public bool Enabled;
        }
        [DataContract] public class LoggerAlarmList : Base { [DataMember] public List<LoggerAlarm> Alarms = new List<LoggerAlarm>(); }
    }
}
