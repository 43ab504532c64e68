using System;
using System.Collections.Generic;
using System.Xml.Linq;

using PRIRONOR.Cloud.Common;
using PRIRONOR.Cloud.Common.DB.ModelDefs;

namespace PRIRONOR.Cloud.AuditTrail {
    public partial class Entries {

        /// <summary>
        /// An audit entry as a flat set of named string fields. Loaded XML must have a root named
        /// exactly after the entry type and one child element per field.
        /// </summary>
        public class EntryBase {
            public class FactoryParam {
                public string Xml { get; private set; }
                public FactoryParam(string xml) {
                    Xml = xml;
                }
            }
            /// <summary>
            /// Describes one load: the entry type, the XML, the tags that must be present, and
            /// whether other elements are allowed.
            /// </summary>
            protected class Factory {
                public Audit.EntryTypes et { get; private set; }
                public string xml { get; private set; }
                public List<string> tags { get; private set; }
                public bool allowExtraneousTags { get; private set; }

                public Factory(Factory that) {
                    et = that.et;
                    xml = that.xml;
                    // The tag list is copied so that extending this factory never changes the
                    // original's list.
                    tags = new List<string>(that.tags);
                    allowExtraneousTags = that.allowExtraneousTags;
                }
                public Factory(Audit.EntryTypes et, string xml) {
                    this.et = et;
                    this.xml = xml;
                    this.tags = new List<string>();
                }
                public Factory(Audit.EntryTypes et, FactoryParam fp) : this(et, fp.Xml) {
                    tags = new List<string>(tags);
                }
                public Factory(Audit.EntryTypes et, FactoryParam fp, params string[] tags) : this(et, fp) {
                    this.tags.AddRange(tags);
                }
                public Factory(Audit.EntryTypes et, FactoryParam fp, bool allowExtraneousTags, params string[] tags) : this(et, fp) {
                    this.tags.AddRange(tags);
                    this.allowExtraneousTags = allowExtraneousTags;
                }
                public Factory(Audit.EntryTypes et, string xml, string[] tags) : this(et, xml) {
                    this.tags = new List<string>(tags);
                }
                public Factory(Factory f, params string[] tags) : this(f) {
                    this.tags.AddRange(tags);
                }
                public Factory AddTags(params string[] tags) {
                    // Returns a new factory and leaves this one unchanged, so a base class can add
                    // its required tags inside its base call.
                    return new Factory(this, tags);
                }
            }

            public Audit.EntryTypes EntryType { get; private set; }
            protected Dictionary<string, string> _fields;
            public IEnumerable<KeyValuePair<string, string>> Fields { get { return _fields; } }

            protected string _usernameFieldValue { get { return _fields.SafeVal(XmlTags.USERNAME); } }
            protected int _useridFieldValue { get { return _fields.SafeVal(XmlTags.USERID).ToInt(0); } }
            protected int _accountidFieldValue { get { return _fields.SafeVal(XmlTags.ACCTID).ToInt(0); } }

            public EntryBase(Audit.EntryTypes entType) {
                EntryType = entType;
                _fields = new Dictionary<string, string>();
            }
            protected EntryBase(Factory fac)
                : this(fac.et) {
                // Parse throws on malformed text, and Instantiate turns that into a null entry.
                XElement r = XDocument.Parse(fac.xml).Root;
                // Compared with the enum name, so renaming an entry type breaks loading of stored
                // entries.
                if (r.Name.ToString() == fac.et.ToString()) {
                    foreach (string tag in fac.tags) {
                        // Only the first element of each name is read.
                        XElement element = r.Element(tag);
                        if (element != null) {
                            string val = "";
                            // An element with children is kept as its full XML so it can be parsed
                            // again, e.g. the whole <KVD>…</KVD>; a leaf keeps only its text, e.g.
                            // "x" from <SERIAL>x</SERIAL>.
                            if (element.HasElements) {
                                val = element.ToString();
                            } else {
                                val = element.Value.ToString();
                            }
                            _fields.SafeSet(tag, val);
                        } else {
                            // A missing required tag fails the whole load.
                            throw new System.MissingFieldException("Audit." + typeof(Audit.EntryTypes).Name + "." + EntryType.ToString() + " requires " + tag);
                        }
                    }
                    // Every child must be a required tag; e.g. one extra element fails the load
                    // even when all required tags are present.
                    if (!fac.allowExtraneousTags) {
                        foreach (XElement element in r.Elements()) {
                            string name = element.Name.ToString();
                            if (fac.tags.IndexOf(name) < 0) {
                                throw new System.MissingFieldException("Extraneous element '" + name + "' for Audit." + typeof(Audit.EntryTypes).Name + "." + EntryType.ToString());
                            }
                        }
                    }
                } else {
                    throw new System.MissingFieldException("Wrong root tag '" + r.Name.ToString() + "' for Audit." + typeof(Audit.EntryTypes).Name + "." + EntryType.ToString());
                }
            }
            public virtual string ToXml() {
                List<XElement> l = new List<XElement>();
                // Fields are written in dictionary order. A value holding nested XML is written as
                // escaped text, not as child elements.
                foreach (KeyValuePair<string, string> kv in _fields) {
                    XElement f = new XElement(kv.Key.ToString(), kv.Value);
                    l.Add(f);
                }
                return Helpers.CreateXml(EntryType, l);
            }

            /// <summary>
            /// Returns null on any failure: an unlisted type, malformed XML, a wrong root, or
            /// missing or extra tags.
            /// </summary>
            public static EntryBase Instantiate(Audit.EntryTypes et, string xml) {
                EntryBase entry = null;
                try {
                    FactoryParam f = new FactoryParam(xml);
                    switch (et) {
                        // ALL OF THESE MUST BE IMPLEMENTED TO USE THIS METHOD!!!
                        case Audit.EntryTypes.ApiFcn: entry = new Api.Fcn(f); break;

                        case Audit.EntryTypes.AccountCreate: entry = new DbOp.Account.Create(f); break;
                        case Audit.EntryTypes.AccountKill: entry = new DbOp.Account.Kill(f); break;
                        case Audit.EntryTypes.AccountDeactivate: entry = new DbOp.Account.Deactivate(f); break;
                        case Audit.EntryTypes.AccountBillingInfoUpdate: entry = new DbOp.Account.BillingInfoUpdate(f); break;

                        case Audit.EntryTypes.UserCreate: entry = new DbOp.User.Create(f); break;
                        case Audit.EntryTypes.UserKill: entry = new DbOp.User.Kill(f); break;
                        case Audit.EntryTypes.UserMigration: entry = new DbOp.User.Migration(f); break;

                        case Audit.EntryTypes.AnetAuthorizeAndCapture: entry = new Anet.AuthorizeAndCapture(f); break;
                        case Audit.EntryTypes.AnetAuthorizeCard: entry = new Anet.AuthorizeCard(f); break;
                        case Audit.EntryTypes.AnetChangeCard: entry = new Anet.ChangeCard(f); break;

                        case Audit.EntryTypes.TwxAccountDisabled: entry = new Twx.AccountDisabled(f); break;
                        // Types without a case throw here and so also end as null.
                        default: throw new NotImplementedException("Can't instantiate Audit." + typeof(Audit.EntryTypes).Name + "." + et.ToString());
                    }
                }
                catch (Exception) { }
                return entry;
            }

            protected void _setUserEmailField(string username) {
                _fields.SafeSet(XmlTags.USEREMAIL, username);
            }
            protected void _setAcctIdField(int acctid) {
                _fields.SafeSet(XmlTags.ACCTID, acctid.ToString());
            }
            protected void _setUserIdField(int userid) {
                _fields.SafeSet(XmlTags.USERID, userid.ToString());
            }
            protected void _setCcLast4Field(string ccLast4) {
                _fields.SafeSet(XmlTags.CCLAST4, ccLast4);
            }
            protected void _setReasonField(string reason) {
                _fields.SafeSet(XmlTags.REASON, reason);
            }

            /// <summary>
            /// Returns a new array and leaves the input unchanged; e.g. {A, B} plus C gives {A, B,
            /// C}.
            /// </summary>
            protected static string[] _mergeTags(string[] tags, string tag) {
                List<string> l = new List<string>(tags);
                l.Add(tag);
                return (l.ToArray());
            }
        }
    }
}
