/*
 * Records one database API call as an audit entry. Its XML nests the function name and the result
 * under a dbapir element, and the audited request keys under a kvd element. The live constructor
 * builds that XML itself and keeps it in _xml, which ToXml returns in place of the base
 * serialization. The rebuild constructor keeps the root of the stored XML. The read accessors
 * instead parse the text held in the inherited field dictionary under the dbapir and kvd tags.
 */
using System;
using System.Xml.Linq;
using System.Collections.Generic;
using PRIRONOR.Cloud.Common;
using PRIRONOR.Cloud.Common.DB;
using static PRIRONOR.Cloud.Common.DB.ApiDefs;
using PRIRONOR.Cloud.Common.DB.ModelDefs;

namespace PRIRONOR.Cloud.AuditTrail {
    public partial class Entries {
        public class Api {

            public class Fcn : ApiEventBase {
                private string _xml;

                public Fcns ApiFcn {
                    // Parses the dbapir text, takes the v attribute of its fcn child and converts
                    // it by enum member name. A missing field, malformed XML, a missing element or
                    // an unknown name all return the enum's default value instead of throwing.
                    get {
                        Fcns f = default(Fcns);
                        try {
                            string s = (XDocument.Parse(_fields[XmlTags.DBAPIR]).Root.Element(XmlTags.FCN).Attribute(XmlTags.V).Value);
                            f = (Fcns)Enum.Parse(typeof(Fcns), s);
                        }
                        catch { }
                        return f;
                    }
                }
                public CloudResult Result {
                    // Same lookup as ApiFcn, but reading the rslt child and converting to
                    // CloudResult.
                    get {
                        CloudResult r = default(CloudResult);
                        try {
                            string s = (XDocument.Parse(_fields[XmlTags.DBAPIR]).Root.Element(XmlTags.RSLT).Attribute(XmlTags.V).Value);
                            r = (CloudResult)Enum.Parse(typeof(CloudResult), s);
                        }
                        catch { }
                        return r;
                    }
                }
                /// <summary>
                /// Returns the text of the kvd child named key. Elements are named after Keys
                /// members, so key must match a member name. Returns an empty string when the
                /// field, the element or valid XML is missing.
                /// </summary>
                public string KvdValue(string key) {
                    string s = "";
                    try {
                        s = (XDocument.Parse(_fields[XmlTags.KVD]).Root.Element(key).Value);
                    }
                    catch { }
                    return s;
                }

                public Fcn(Fcns fcn, CloudResult apirslt, KeyValDictionary kvd) : base(Audit.EntryTypes.ApiFcn) {
                    List<XElement> l = new List<XElement>();
                    // Only keys that pass IsAudited are written, each as an element named after
                    // the key with its dictionary value as text, so unaudited values never reach
                    // the entry.
                    foreach (Keys key in kvd.Keys) {
                        if (key.IsAudited()) {
                            XElement x = new XElement(key.ToString(), kvd[key]);
                            l.Add(x);
                        }
                    }
                    XElement[] z = {
                        new XElement(XmlTags.DBAPIR,
                            new XElement(XmlTags.FCN, new XAttribute(XmlTags.V, fcn.ToString())),
                            new XElement(XmlTags.RSLT, new XAttribute(XmlTags.V, apirslt.ToString()))),
                        new XElement(XmlTags.KVD, l)
                    };
                    // The result has the shape <ApiFcn><dbapir><fcn v="…"/><rslt
                    // v="…"/></dbapir><kvd>…</kvd></ApiFcn>, with the root taking the entry type's
                    // name.
                    _xml = Helpers.CreateXml(Audit.EntryTypes.ApiFcn, z);
                }
                public override string ToXml() {
                    return (_xml);
                }

                public Fcn(FactoryParam f) : base(new Factory(Audit.EntryTypes.ApiFcn, f, XmlTags.DBAPIR, XmlTags.KVD)) {
                    // Reparsing and taking Root.ToString keeps only the root element, so any XML
                    // declaration in the stored text is dropped. Malformed text throws here.
                    _xml = XDocument.Parse(f.Xml).Root.ToString();
                }
            }
        }
    }
}
