/*
 * Builds an in-memory list of clients from a client-versions XML document, where each client holds
 * companies with a code and two minimum versions, standard and secure. Parse walks the XML and
 * fills the list created by the internal constructor, and the nested Client and Company
 * constructors read their own attributes. Missing attributes read as empty strings and unparsable
 * versions as 0.0, so consumers never see null values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace PRIRONOR.Cloud.DB.API
{
    /// <summary>
    /// Version data object - a direct map to the information in the clientversions.xml file
    /// </summary>
    public class ClientVersions
    {
        /// <summary>
        /// Returns the attribute's value, or an empty string when the attribute is absent, so
        /// callers never get null.
        /// </summary>
        protected static string _safeAttrVal(XElement xe, string attrname)
        {
            var s = "";
            var xa = xe.Attribute(attrname);
            if (xa != null)
            {
                s = xa.Value;
            }
            return s;
        }

        public static string FILENAME = "clientversions.xml";
        /// <summary>
        /// Returns false only when parsing or a later step throws, because the catch swallows the
        /// exception. A well-formed document with a different root name returns true with no
        /// clients added. Clients are appended, so a second call adds to the ones already held.
        /// </summary>
        internal bool Parse(string xml)
        {
            var rv = false;
            try 
            {
                var root = XElement.Parse(xml);
                if (root.Name.LocalName == "clientversions")
                {
                    // Descendants finds client elements at any depth, not only direct children of
                    // the root.
                    var elements = root.Descendants("client").ToArray();
                    foreach (var element in elements)
                    {
                        var client = new Client(element);
                        this._clients.Add(client);
                    }
                }
                rv = true;
            }
            catch {  }            
            return rv;
        }
        public class Client
        {
            public static string MT4 = "mt4";
            public string Id { get; private set; }
            public IEnumerable<Client.Company> Companies { get { return this._companies; } }
            private List<Client.Company> _companies;
            internal Client(XElement xe)
            {
                this._companies = new List<ClientVersions.Client.Company>();
                this.Id = _safeAttrVal(xe, "id");
                var elements = xe.Descendants("company").ToArray();
                foreach (var element in elements)
                {
                    Company c = new Company(element);
                    this._companies.Add(c);
                }                
            }
            public class Company
            {
                public string Code { get; private set; }
                public class Security
                {
                    public System.Version MinimumVersion { get; private set; }
                    /// <summary>
                    /// A version string such as "2.1" becomes 2.1, while an empty or malformed
                    /// string, such as one from a missing attribute, becomes 0.0.
                    /// </summary>
                    internal Security(string verstr)
                    {
                        System.Version ver;
                        if (System.Version.TryParse(verstr, out ver))
                        {
                            MinimumVersion = ver;
                        }
                        else
                        {
                            MinimumVersion = new Version();
                        }
                    }
                }
                public Security Standard { get; private set; }
                public Security Secure { get; private set; }
                internal Company(XElement xe)
                {
                    this.Code = _safeAttrVal(xe, "code");
                    this.Standard = new Security(_safeAttrVal(xe, "standard_minver"));
                    this.Secure = new Security(_safeAttrVal(xe, "secure_minver"));                    
                }
            }
        }
        public IEnumerable<Client> Clients { get { return this._clients; } }
        private List<Client> _clients;
        internal ClientVersions() 
        {
            this._clients = new List<Client>();
        }

        
    }
}
