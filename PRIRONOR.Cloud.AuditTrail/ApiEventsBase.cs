/*
 * Shared base for API-call entries that adds no fields or tags and forwards the entry type or
 * rebuild Factory straight to EntryBase.
 */
using PRIRONOR.Cloud.Common.DB;
using static PRIRONOR.Cloud.Common.DB.ApiDefs;
using PRIRONOR.Cloud.Common.DB.ModelDefs;

namespace PRIRONOR.Cloud.AuditTrail {
    public partial class Entries {
        public class ApiEventBase : EntryBase {
            public ApiEventBase(Audit.EntryTypes entType) : base(entType) { }
            protected ApiEventBase(EntryBase.Factory f) : base(f) { }
        }
    }
}
