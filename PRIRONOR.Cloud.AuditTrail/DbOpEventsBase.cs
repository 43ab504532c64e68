/*
 * Supplies the three base classes behind the database-operation entries, each owning a fixed set
 * of fields. The public constructors write those fields. The protected rebuild constructors append
 * the matching tags to the Factory a derived class passes in, so derived classes list only their
 * extra tags.
 */
using PRIRONOR.Cloud.Common;
using PRIRONOR.Cloud.Common.DB.ModelDefs;

namespace PRIRONOR.Cloud.AuditTrail {
    public partial class Entries {

        public class UserEventBase : EntryBase {
            public int UserId { get { return _useridFieldValue; } }

            public UserEventBase(Audit.EntryTypes entType, int userid) : base(entType) {
                _setUserIdField(userid);
            }
            protected UserEventBase(EntryBase.Factory f) : base(f.AddTags((new string[] { XmlTags.USERID }))) { }
        }

        public class AcctEventBase : EntryBase {
            public int AccountId { get { return _accountidFieldValue; } }

            public AcctEventBase(Audit.EntryTypes entType, int acctid) : base(entType) {
                // The account id is stored as its decimal text.
                _fields.SafeSet(XmlTags.ACCTID, acctid.ToString());
            }
            protected AcctEventBase(EntryBase.Factory f) : base(f.AddTags(new string[] { XmlTags.ACCTID })) { }
        }

        public class AlarmEventBase : EntryBase {
            public AlarmEventBase(Audit.EntryTypes entType, string loggerSerial, string alarmDesc) : base(entType) {
                _fields.SafeSet(XmlTags.SERIAL, loggerSerial);
                _fields.SafeSet(XmlTags.DESC, alarmDesc);
            }
            /// <summary>
            /// Appends both alarm tags, matching the two fields the live constructor sets.
            /// </summary>
            protected AlarmEventBase(EntryBase.Factory f) : base(f.AddTags(new string[] { XmlTags.SERIAL, XmlTags.DESC })) { }
        }
    }
}
