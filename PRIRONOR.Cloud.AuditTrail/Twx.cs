/*
 * Records that an account was disabled, identified by the user's email. The rebuild path gives the
 * Factory the USERNAME tag, and UserName reads the inherited user-name value.
 */
using PRIRONOR.Cloud.Common;
using PRIRONOR.Cloud.Common.DB.ModelDefs;

namespace PRIRONOR.Cloud.AuditTrail {
    public partial class Entries {
        public partial class Twx {

            public partial class AccountDisabled : EntryBase {

                public string UserName { get { return _usernameFieldValue; } }

                public AccountDisabled(string email)
                    : base(Audit.EntryTypes.TwxAccountDisabled) {

                    _setUserEmailField(email);
                }

                public AccountDisabled(FactoryParam f)
                    : base(new Factory(Audit.EntryTypes.TwxAccountDisabled, f, XmlTags.USERNAME)) {
                }
            }
        }
    }
}
