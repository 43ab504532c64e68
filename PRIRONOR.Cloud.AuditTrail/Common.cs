/*
 * Holds the XML tag names shared across the entry types, and a helper that wraps elements in a
 * root element named after the entry type.
 */
using System.Xml.Linq;
using System.Collections.Generic;

using PRIRONOR.Cloud.Common.DB.ModelDefs;

namespace PRIRONOR.Cloud.AuditTrail {
    /// <summary>
    /// These are mutable static fields rather than constants. Reassigning one at run time changes
    /// the tag every later entry writes and every rebuild looks for.
    /// </summary>
    public static class XmlTags {
        public static string FCN = "fcn";
        public static string V = "v";
        public static string RSLT = "rslt";
        public static string DBAPIR = "dbapir";
        public static string KVD = "kvd";
        public static string USERNAME = "UserName";
        public static string USEREMAIL = "UserName";
        public static string USERID = "UserId";
        public static string ACCTID = "AcctId";
        public static string CCLAST4 = "ccLast4";
        public static string REASON = "reason";
        public static string MAXLOGGERS = "MaxAllowedLoggers";
        public static string MSGCODE = "msgCode";
        public static string AMOUNT = "amount";
        public static string ANETCODE = "AnetCode";
        public static string ANETMSG = "AnetMsg";
        public static string ANETDIRECTRESPONSE = "AnetDirectResponse";
        public static string SERIAL = "serial";
        public static string DESC = "desc";
        public static string STATUS = "status";
        public static string RAWRESPONSE = "rawresponse";
        public static string CLIENT = "client";
        public static string SVNVER = "svnver";
    }

    public static class Helpers {
        public static string CreateXml(Audit.EntryTypes et, IEnumerable<XElement> elements) {
            // The root takes the entry type's enum name, so EntryTypes.ApiFcn gives
            // <ApiFcn>…</ApiFcn>. XElement.ToString returns indented text with no XML declaration.
            return (new XElement(et.ToString(), elements)).ToString();
        }
    }
}
