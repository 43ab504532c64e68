/*
 * Base for entries tied to a client. The live constructor stores the client enum's member name
 * under the client tag. The rebuild path appends that same tag to the Factory's list, so derived
 * classes need not name it.
 */
using PRIRONOR.Cloud.Common;
using static PRIRONOR.Cloud.Common.DB.DbAuth;
using PRIRONOR.Cloud.Common.DB.ModelDefs;

namespace PRIRONOR.Cloud.AuditTrail {
    public partial class Entries {

        public class ClientEntryBase : EntryBase {

            public ClientEntryBase(Audit.EntryTypes et, Clients client)
                : base(et) {
                _fields.SafeSet(XmlTags.CLIENT, client.ToString());
            }

            protected ClientEntryBase(EntryBase.Factory f)
                : base(f.AddTags(new string[] { XmlTags.CLIENT })) {
            }
        }
    }
}
