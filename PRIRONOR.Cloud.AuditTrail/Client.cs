/*
 * Audits a relay update for a client. It stores the relay serial and a version string alongside
 * the client name that ClientEntryBase records. The rebuild path names the serial and version
 * tags, and ClientEntryBase appends the client tag.
 */
using PRIRONOR.Cloud.Common;
using static PRIRONOR.Cloud.Common.DB.DbAuth;
using PRIRONOR.Cloud.Common.DB.ModelDefs;

namespace PRIRONOR.Cloud.AuditTrail {
    public partial class Entries {

        public partial class Client {

            public partial class RelayUpdated : ClientEntryBase {

                public int AccountId { get { return _accountidFieldValue; } }
                public double Amount { get { return (_fields.SafeVal(XmlTags.AMOUNT).ToDouble(0)); } }

                /// <summary>
                /// Shorthand for the rebuild constructor, wrapping the raw XML in a FactoryParam.
                /// </summary>
                public static RelayUpdated FromXml(string xml) {
                    return (new RelayUpdated(new FactoryParam(xml)));
                }

                public RelayUpdated(FactoryParam f) : base(new Factory(Audit.EntryTypes.RelayUpdated, f, XmlTags.SERIAL, XmlTags.SVNVER)) {
                }

                public RelayUpdated(Clients client, string relayserialnum, string svnver)
                    : base(Audit.EntryTypes.RelayUpdated, client) {
                    _fields.SafeSet(XmlTags.SERIAL, relayserialnum);
                    _fields.SafeSet(XmlTags.SVNVER, svnver);
                }
            }
        }
    }
}
