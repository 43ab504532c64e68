/*
 * Defines the audit entries for database-side operations: alarms triggering and clearing on a
 * logger; account creation, removal, deactivation and billing updates; and user creation, removal
 * and migration. Each class picks its entry type and leaves the shared fields to a base class.
 * AlarmEventBase stores serial and description, AcctEventBase the account id, and UserEventBase
 * the user id. Rebuild constructors pass a FactoryParam plus only the extra tags the class itself
 * adds, because each base appends its own tags through AddTags.
 */
using System.Collections.Generic;

using PRIRONOR.Cloud.Common;
using PRIRONOR.Cloud.Common.DB.ModelDefs;

namespace PRIRONOR.Cloud.AuditTrail {
    public partial class Entries {

        public partial class DbOp {

            public partial class Alarm {
                public partial class Triggered : AlarmEventBase {
                    /// <summary>
                    /// Triggered and Cleared take the same arguments and differ only in the entry
                    /// type they record.
                    /// </summary>
                    public Triggered(string loggerSerial, string alarmDesc)
                        : base(Audit.EntryTypes.AlarmTriggered, loggerSerial, alarmDesc) {
                    }
                }
                public partial class Cleared : AlarmEventBase {
                    public Cleared(string loggerSerial, string alarmDesc)
                        : base(Audit.EntryTypes.AlarmCleared, loggerSerial, alarmDesc) {
                    }
                }
            }
        }

        public partial class DbOp {
            
            public partial class Account {

                public partial class Create : AcctEventBase {
                    public Create(int acctid) : base(Audit.EntryTypes.AccountCreate, acctid) {
                    }
                    /// <summary>
                    /// No extra tags are named, since the account-id tag comes from AcctEventBase's
                    /// AddTags.
                    /// </summary>
                    public Create(EntryBase.FactoryParam f)
                        : base(new EntryBase.Factory(Audit.EntryTypes.AccountCreate, f)) {

                    }
                }

                public partial class Kill : AcctEventBase {
                    public Kill(int acctid) : base(Audit.EntryTypes.AccountKill, acctid) {

                    }
                    public Kill(EntryBase.FactoryParam f) : base(new EntryBase.Factory(Audit.EntryTypes.AccountKill, f)) {
                     
                    }
                }

                public partial class Deactivate : AcctEventBase {

                    /// <summary>
                    /// Unknown is the first member, so it is the value a default Reason holds. The
                    /// entry stores the member's name, not its number.
                    /// </summary>
                    public enum Reason {
                        Unknown,
                        CCAuthFail,
                        CCChargeFail,
                        NoProfile,
                    }

                    /// <summary>
                    /// The reason is stored by name and rawresponse is stored verbatim beside it.
                    /// </summary>
                    public Deactivate(int acctid, Reason reason, string rawresponse) : base(Audit.EntryTypes.AccountDeactivate, acctid) {
                        _setReasonField(reason.ToString());
                        _fields.SafeSet(XmlTags.RAWRESPONSE, rawresponse);
                    }

                    public Deactivate(EntryBase.FactoryParam f) : base(new EntryBase.Factory(Audit.EntryTypes.AccountDeactivate, f, XmlTags.REASON, XmlTags.RAWRESPONSE)) {

                    }
                }

                public partial class BillingInfoUpdate : AcctEventBase {

                    /// <summary>
                    /// The caller's dictionary is merged into the fields as given, so the stored
                    /// keys vary between entries. For that reason the rebuild constructor names no
                    /// tags of its own beyond the account id added by AcctEventBase.
                    /// </summary>
                    public BillingInfoUpdate(int acctid, Dictionary<string,string> fields) : base(Audit.EntryTypes.AccountBillingInfoUpdate, acctid) {
                        _fields.Append(fields);
                    }

                    public BillingInfoUpdate(EntryBase.FactoryParam f)
                        : base(new EntryBase.Factory(Audit.EntryTypes.AccountBillingInfoUpdate, f, true, new string[] { })) {
                    }
                }                
            }

            public partial class User {
                public partial class Create : UserEventBase {
                    /// <summary>
                    /// User Create and Kill store only the user id set by UserEventBase.
                    /// </summary>
                    public Create(int userid) : base(Audit.EntryTypes.UserCreate, userid) {

                    }
                    public Create(EntryBase.FactoryParam f) : base(new EntryBase.Factory(Audit.EntryTypes.UserCreate, f)) {
                      
                    }
                }

                public partial class Kill : UserEventBase {
                    public Kill(int userid) : base(Audit.EntryTypes.UserKill, userid) {
                       
                    }

                    public Kill(EntryBase.FactoryParam f) : base(new EntryBase.Factory(Audit.EntryTypes.UserKill, f)) {
                      
                    }
                }

                public partial class Migration : UserEventBase {
                    public Migration(int userid, AcctMigrationStatus status) : base(Audit.EntryTypes.UserMigration, userid) {
                        // The migration status is stored as its enum member name.
                        _fields.SafeSet(XmlTags.STATUS, status.ToString());
                    }

                    public Migration(EntryBase.FactoryParam f) : base(new EntryBase.Factory(Audit.EntryTypes.UserMigration, f, true, XmlTags.USERID, XmlTags.STATUS)) {
                      
                    }
                }
            }
        }
    }
}
