/*
 * Wraps a dictionary of string values keyed by ApiDefs.Keys and adds typed reads on top of it:
 * record ids, copies of a chosen set of keys, and the encxml and cmpxml entries decoded from
 * Base64 into text or an XDocument. Writes go through the indexer or Add, and the decoding helpers
 * read through the indexer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace PRIRONOR.Cloud.Common.DB {
    // see: declaration of dictionary type in Api
    // These are our dictionary keys
    public class KeyValDictionary
    {
        private Dictionary<ApiDefs.Keys, string> _dic;

        public string this[ApiDefs.Keys key] {
            get {
                if (_dic.ContainsKey(key)) {
                    // The stored text "null" reads back as a real null. A missing key also returns
                    // null, after calling MTCSDebug.Break.
                    if (_dic[key] == "null") return null;
                    else return _dic[key];
                }
                MTCSDebug.Break();
                return null;
            }
            set { _dic[key] = value; }
        }

        public int RecId(ApiDefs.Keys key) {
            return 
                this[key].ToInt(RecordId.INVALID_RECORD_ID);
        }

        public IEnumerable<ApiDefs.Keys> Keys {
            get { return _dic.Keys; }
        }



        public KeyValDictionary() : base() {
            _dic = new Dictionary<ApiDefs.Keys, string>();
        }

        #region Public

        public bool ContainsKey(ApiDefs.Keys key) {
            foreach (ApiDefs.Keys k in Keys) {
                if (k == key) return true;
            }
            return false;
        }

        /// <summary>
        /// A null val throws ArgumentNullException named after the key. An empty val is still
        /// stored, after MTCSDebug.Break unless allowEmpty is true, and an existing key is
        /// overwritten.
        /// </summary>
        public void Add(ApiDefs.Keys key, string val, bool allowEmpty) {
            if (val == null) {
                MTCSDebug.Break();
                throw new ArgumentNullException(key.ToString());
            }
            if (val.IsNullOrEmpty() && !allowEmpty) {
                MTCSDebug.Break();
            }
            _dic[key] = val;
        }

        public void Add(ApiDefs.Keys key, string val) {
            this.Add(key, val, false);
        }
 

        /// <summary>
        /// A listed key missing here throws MissingFieldException unless it is in
        /// allowedAbsentKeys, in which case the copy simply lacks that key.
        /// </summary>
        public KeyValDictionary Clone(IEnumerable<ApiDefs.Keys> keys, params ApiDefs.Keys[] allowedAbsentKeys) {
            KeyValDictionary dic = new KeyValDictionary();
            foreach (ApiDefs.Keys key in keys) {
                if (this._dic.ContainsKey(key)) {
                    dic[key] = this._dic[key];
                }
                else {
                    if (!allowedAbsentKeys.Contains(key))
                        throw new System.MissingFieldException("Source does not contain the key " + key.ToString());
                }
            }
            return dic;
        }

        public string GetDecodedEncxml() {
            string s = this[ApiDefs.Keys.encxml];
            // A missing or "null" encxml entry is decoded as the empty string.
            if (s == null) {
                s = "";
            }
            byte[] b = HttpRequestArgs.Base64.Decode(s);
            return Encoding.ASCII.GetString(b);
        }

        /// <summary>
        /// Success needs both a successful parse and a root name equal to xmlroot; otherwise the
        /// result is InvalidParam, and xdoc stays set when only the root name differed.
        /// </summary>
        public CloudResult GetDecodedEncxml(string xmlroot, out XDocument xdoc) {
            xdoc = null;
            CloudResult result = CloudResult.InvalidParam;
            string s = GetDecodedEncxml();
            try {
                xdoc = XDocument.Parse(s);
                // Get the results
                if (xdoc.Root.Name.ToString() == xmlroot) {
                    result = CloudResult.Success;
                }                
            }
            catch (Exception) {
                MTCSDebug.Break();
            }
            return result;
        }


        public string GetDecodedCmpxml() {
            return this[ApiDefs.Keys.cmpxml].FromBase64CompressedString();
        }
        #endregion
    }
}
