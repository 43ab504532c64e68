/*
 * Collects the form fields of one cloud API call under names taken from ApiDefs.Keys and turns
 * them into a URL-encoded query string. Values go in through Add, which turns byte arrays into
 * base64 and everything else into invariant-culture text, and the XML helpers wrap their payload
 * before adding it. HasAllRequiredKeys checks the collected fields against the keys ApiDefs
 * requires for the function and client.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Web;
using System.Xml.Linq;
using PRIRONOR.Cloud.Common.DB;

namespace PRIRONOR.Cloud.Common {
    // The form fields of one cloud API call (POSTed as application/x-www-form-urlencoded).
    public class HttpRequestArgs {
        public static class Base64 {
            public static string Encode(byte[] data) { return Convert.ToBase64String(data); }
            public static byte[] Decode(string s) { return Convert.FromBase64String(s); }
        }

        public NameValueCollection Collection { get; private set; }

        public HttpRequestArgs() {
            Collection = new NameValueCollection();
        }

        public HttpRequestArgs(ApiDefs.Keys key, string val) : this() {
            Add(key, val);
        }

        public HttpRequestArgs(KeyValDictionary kvd) : this() {
            foreach (ApiDefs.Keys key in kvd.Keys) Add(key, kvd[key]);
        }

        public void Add(ApiDefs.Keys key, object val) {
            byte[] bytes = val as byte[];
            // Setting a key again replaces its value; a null value becomes the empty string, and
            // 1.5 becomes "1.5" whatever the machine's culture.
            Collection[key.ToString()] = (bytes != null) ? Base64.Encode(bytes) : Convert.ToString(val, System.Globalization.CultureInfo.InvariantCulture);
        }

        public void AddIfNotNull(ApiDefs.Keys key, object val) {
            if (val != null) Add(key, val);
        }

        public void AddEncXml(XElement xml) {
            AddEncXml(xml.ToString(SaveOptions.DisableFormatting));
        }

        public void AddEncXml(string xml) {
            // The XML is turned into ASCII bytes before base64, so any non-ASCII character arrives
            // as '?'.
            Add(ApiDefs.Keys.encxml, Base64.Encode(Encoding.ASCII.GetBytes(xml)));
        }

        public void AddCmpXml(string xml) {
            Add(ApiDefs.Keys.cmpxml, xml.ToBase64CompressedString());
        }

        public bool HasKey(ApiDefs.Keys key) {
            // Because Add stores null as an empty string, only keys that were never added report
            // false.
            return Collection[key.ToString()] != null;
        }

        // false, with the first one missing, when a key the function requires of this client is not set
        public bool HasAllRequiredKeys(ApiDefs.Fcns fcn, DbAuth.Clients client, out ApiDefs.Keys missing) {
            missing = default(ApiDefs.Keys);
            foreach (ApiDefs.Keys key in ApiDefs.RequiredKeys.GetCommonPlusClientKeys(fcn, client).Where(k => !HasKey(k))) {
                missing = key;
                return false;
            }
            return true;
        }

        public string ToQueryString() {
            // Only the values are URL-encoded; the keys come from enum names and go as they are.
            return string.Join("&", Collection.AllKeys.Select(k => k + "=" + HttpUtility.UrlEncode(Collection[k])));
        }
    }
}
