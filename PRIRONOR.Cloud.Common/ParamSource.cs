/*
 * Reads named request parameters from a System.Web HttpRequest, from the query string for GET or
 * from the form for POST. Subclasses supply only the raw lookup and the key list. The base class
 * builds tolerant helpers on top: SafeValue never returns null, and GetByteArrayValue decodes
 * Base64 and returns null for a bad value.
 */
using System;
using System.Linq;
using System.Web;

namespace PRIRONOR.Cloud.Common
{

    public abstract class HttpRequestParamSource: IParamSource
    {
        protected HttpRequest _httprq;
        protected abstract string _value(string key);
        protected abstract string[] _keys();

        protected HttpRequestParamSource(HttpRequest httprq)
        {
            _httprq = httprq;
        }

        public string[] AllKeys { get { return _keys(); } }

        public string Value(string key)
        {
            return _value(key);
        }

        public string SafeValue(string key)
        {
            return SafeValue(key, "");
        }

        public string SafeValue(Enum key )
        {
            // The enum member's name becomes the key, so a member named Token reads the parameter
            // "Token".
            return SafeValue(key.ToString());
        }

        public string SafeValue(string key, string dflt)
        {
            string retval = dflt;
            try
            {
                // A missing key gives null from the collection, so the default is returned; for
                // example, SafeValue("id") with no id parameter yields "".
                retval = Value(key) ?? dflt;
            }
            catch
            {
            }
            return retval;
        }

        public byte[] GetByteArrayValue(string key)
        {
            byte[] retval = null;
            string strval = SafeValue(key);
            if (!strval.IsNullOrEmpty())
            {
                try
                {
                    // Malformed Base64 throws FormatException, which is caught below, so the
                    // method returns null.
                    retval = Convert.FromBase64String(strval);
                }
                catch
                {
                }
            }
            return retval;
        }

        public byte[] GetByteArrayValue(Enum key)
        {
            return GetByteArrayValue(key.ToString());
        }
    }

    public class HttpGetParamSource: HttpRequestParamSource
    {
        public HttpGetParamSource(HttpRequest httprq)
            : base(httprq)
        {
        }

        protected override string _value(string key)
        {
            return _httprq.QueryString[key];
        }

        protected override string[] _keys()
        {
            // Unlike the POST source, this does not filter out null keys.
            return _httprq.QueryString.AllKeys;
        }
    }

    public class HttpPostParamSource: HttpRequestParamSource
    {
        public HttpPostParamSource(HttpRequest httprq)
            : base(httprq)
        {
        }
        protected override string _value(string key)
        {
            return _httprq.Form[key];
        }
        protected override string[] _keys()
        {
            // Drops null keys, which the form collection can hold for entries without a name.
            return _httprq.Form.AllKeys.Where(k => k != null).ToArray();
        }
    }
}
