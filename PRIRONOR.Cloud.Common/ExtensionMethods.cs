/*
 * Extension helpers shared by the cloud code: lenient parsing with defaults, JavaScript-style
 * millisecond times, gzip-plus-base64 string packing, and hex and dictionary helpers. Number and
 * date parsing and formatting use the invariant culture, so results do not depend on the machine's
 * locale. ToBase64CompressedString and FromBase64CompressedString undo each other, as do
 * ToHexString and ToByteArray.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Xml;

namespace PRIRONOR.Cloud.Common {
    public static class ExtensionMethods {
        private static readonly DateTime JsEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static bool IsNullOrEmpty(this string s) {
            return string.IsNullOrEmpty(s);
        }

        // "FourTimesADay" -> "Four Times A Day"; with lowerFollowingWords "Four times a day"
        public static string SplitCamelCase(this string s, bool lowerFollowingWords) {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++) {
                // i > 0 skips the first character, so a leading capital gets no space while every
                // later capital gets one, e.g. "ABC" becomes "A B C".
                if (i > 0 && char.IsUpper(s[i])) sb.Append(' ').Append(lowerFollowingWords ? char.ToLower(s[i]) : s[i]);
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }

        public static int ToInt(this string s, int defaultValue) {
            int v;
            // NumberStyles.Integer allows surrounding spaces and a sign but no separators, so " -7
            // " gives -7, while "1,000" or null gives defaultValue.
            return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }

        // milliseconds since 1970-01-01 of the time as it is (a UTC time stays UTC)
        public static long ToJSUtcMilliseconds(this DateTime dt) {
            // SpecifyKind only relabels the time without shifting the clock; e.g. 1970-01-01
            // 00:00:01.5 gives 1500, and the cast drops any fraction of a millisecond.
            return (long)(DateTime.SpecifyKind(dt, DateTimeKind.Utc) - JsEpoch).TotalMilliseconds;
        }

        // milliseconds since 1970-01-01 of the time shifted into this machine's time zone
        public static long ToJSMilliseconds(this DateTime dt) {
            return ToJSUtcMilliseconds(DateTime.SpecifyKind(dt, DateTimeKind.Utc).ToLocalTime());
        }

        public static string ToUtcISOString(this DateTime? dt) {
            return dt.HasValue ? dt.Value.ToUniversalTime().ToString("o", CultureInfo.InvariantCulture) : "";
        }

        public static DateTime? ToNullableDateTime(this string s) {
            DateTime dt;
            // RoundtripKind keeps the Kind the string states, so a time ending in Z parses as UTC
            // rather than being shifted to local time.
            if (string.IsNullOrEmpty(s) || !DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out dt)) return null;
            return dt;
        }

        public static string ToBase64CompressedString(this string s) {
            var ms = new MemoryStream();
            using (var gz = new GZipStream(ms, CompressionMode.Compress)) {
                byte[] b = Encoding.UTF8.GetBytes(s);
                gz.Write(b, 0, b.Length);
            }
            // ToArray is read after the using block because GZipStream writes its last compressed
            // data only when disposed, and MemoryStream still allows ToArray once closed.
            return Convert.ToBase64String(ms.ToArray());
        }

        public static string FromBase64CompressedString(this string s) {
            // Null passes through as null; text that is not valid base64 throws FormatException.
            if (s == null) return null;
            using (var gz = new GZipStream(new MemoryStream(Convert.FromBase64String(s)), CompressionMode.Decompress))
            using (var r = new StreamReader(gz, Encoding.UTF8)) {
                return r.ReadToEnd();
            }
        }

        public static bool IsSuccess(this CloudResult r) {
            return r == CloudResult.Success;
        }

        public static string YN(this bool b) {
            return b ? "Y" : "N";
        }

        public static string SafeInnerText(this XmlNode node, string childName) {
            // The node indexer returns the first child element of that name, so a null node and a
            // missing child both give null.
            XmlNode child = (node == null) ? null : node[childName];
            return (child == null) ? null : child.InnerText;
        }

        public static double ToDouble(this string s, double defaultValue) {
            double v;
            return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }

        // value of key, or null when it is absent
        public static string SafeVal(this Dictionary<string, string> d, string key) {
            string v;
            return d.TryGetValue(key, out v) ? v : null;
        }

        // adds or replaces
        public static void SafeSet(this Dictionary<string, string> d, string key, string val) {
            d[key] = val;
        }

        public static void Append(this Dictionary<string, string> d, Dictionary<string, string> other) {
            // Entries of other replace entries of d that have the same key.
            foreach (KeyValuePair<string, string> kv in other) d.SafeSet(kv.Key, kv.Value);
        }

        // ticks of 1970-01-01 (DateTime ticks minus this = ticks since the JS epoch)
        public const long EpochTicks = 621355968000000000L;

        // "0A1B..." : two upper-case hex digits a byte, no dashes
        public static string ToHexString(this byte[] b) {
            return BitConverter.ToString(b).Replace("-", "");
        }

        // back from ToHexString
        public static byte[] ToByteArray(this string hex) {
            byte[] b = new byte[hex.Length / 2];
            // Each pair of characters is read as one hex byte in either case; with an odd length
            // the last character is ignored.
            for (int i = 0; i < b.Length; i++) b[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            return b;
        }

        // the key's [Audited(bool)] attribute
        public static bool IsAudited(this DB.ApiDefs.Keys key) {
            return DB.ApiDefs.Audited.IsAudited(key);
        }
    }
}
