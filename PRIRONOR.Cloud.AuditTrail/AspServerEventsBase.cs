/*
 * Base for server-side entries. The live constructor only forwards the entry type, while the
 * rebuild path appends the account-id tag to the tags the derived class gave the Factory.
 */
using PRIRONOR.Cloud.Common;
using PRIRONOR.Cloud.Common.DB.ModelDefs;

namespace PRIRONOR.Cloud.AuditTrail {
    public partial class Entries {
        public class AspServerEntryBase : EntryBase {
            public AspServerEntryBase(Audit.EntryTypes et) : base(et) {

            }
            protected AspServerEntryBase(EntryBase.Factory f) : base(f.AddTags(new string[] { XmlTags.ACCTID })) {
            }
        }
    }
}
