/*
 * Turns an exception into an XML element tree for error reports. The element is named after the
 * exception type and holds the message, one Frame per stack-trace line and the Data entries. It
 * also holds a nested element for each loader exception of a type-load failure and for the inner
 * exception, so the whole chain is built recursively. Text has invalid XML characters removed and
 * is escaped before it is added.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Xml;
using System.Xml.Linq;
using MTCommon.Extensions;

namespace LORRIRIA.ErrorReporting
{
    public class ExceptionXElement : XElement
    {
        public ExceptionXElement(Exception exception)
            : this(exception, false)
        {
        }

        public ExceptionXElement(Exception exception, bool omitStackTrace)
            : base(BuildElement(exception, omitStackTrace))
        {
        }

        private static XElement BuildElement(Exception exception, bool omitStackTrace)
        {
            if (exception == null)
            {
                throw new ArgumentNullException("exception");
            }

            // A generic type name such as List`1 becomes List_1, and then any other character not
            // allowed in an XML name is encoded.
            XElement root = new XElement(XmlConvert.EncodeLocalName(exception.GetType().ToString().Replace("`", "_")));

            if (exception.Message != null)
            {
                root.Add(new XElement("Message",
                    SecurityElement.Escape(StringExtensions.RemoveInvalidXMLChars(exception.Message))));
            }

            if (!omitStackTrace && exception.StackTrace != null)
            {
                root.Add(new XElement("StackTrace",
                    exception.StackTrace.Split('\n')
                        .Select(frame => new XElement("Frame",
                            SecurityElement.Escape(StringExtensions.RemoveInvalidXMLChars(frame.Substring(6).Trim()))))));
            }

            if (exception.Data.Count > 0)
            {
                root.Add(new XElement("Data",
                    exception.Data.Cast<DictionaryEntry>().Select(entry =>
                    {
                        string key = XmlConvert.EncodeLocalName(entry.Key.ToString().Replace("`", "_"));
                        // A null value is written as the text null, so every entry still gets an
                        // element.
                        string value = entry.Value == null ? "null" : entry.Value.ToString();
                        return new XElement(key, SecurityElement.Escape(StringExtensions.RemoveInvalidXMLChars(value)));
                    })));
            }

            ReflectionTypeLoadException typeLoadException = exception as ReflectionTypeLoadException;
            if (typeLoadException != null)
            {
                foreach (Exception loaderException in typeLoadException.LoaderExceptions)
                {
                    root.Add(new ExceptionXElement(loaderException, omitStackTrace));
                }
            }

            if (exception.InnerException != null)
            {
                root.Add(new ExceptionXElement(exception.InnerException, omitStackTrace));
            }

            return root;
        }
    }
}
