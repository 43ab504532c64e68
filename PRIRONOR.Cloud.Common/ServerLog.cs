using System;
using System.Collections.Generic;
using System.Text;

namespace PRIRONOR.Cloud.Common {
    // The log of one server call: what it was handed, what went wrong and how it ended.
    public class ServerLog {
        private readonly List<string> _lines = new List<string>();


        public void Append(string text, bool indent) {
            // Indented lines get four spaces, the same depth used for exception data entries.
            _lines.Add(indent ? "    " + text : text);
        }

        public void Append(Exception ex) {
            string[] data = null;
            Append(ex, data);
        }

        public void Append(Exception ex, string[] data) {
            // Writes one line with the type name and message, then one indented "key = value" line
            // for each entry in ex.Data.
            _lines.Add(ex.GetType().Name + ": " + ex.Message);
            foreach (System.Collections.DictionaryEntry de in ex.Data) {
                _lines.Add("    " + de.Key + " = " + de.Value);
            }
        }

        public void SetResult(CloudResult rslt, long ms) {
            // Example: "=> Success in 120 ms".
            _lines.Add("=> " + rslt + " in " + ms + " ms");
        }

        public override string ToString() {
            return string.Join(System.Environment.NewLine, _lines);
        }
    }

    public static class MTCSDebug {
        // Stops in the debugger where the code meets a state it should not reach.
        public static void Break() {
            // Does nothing unless a debugger is attached, so calls can stay in normal code paths.
            if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();
        }
    }
}
