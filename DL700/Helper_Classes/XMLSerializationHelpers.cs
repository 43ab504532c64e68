using System;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace LORRIRIA.Helper_Classes
{
    /// <summary>
    /// Class that contains helper functions that will convert the data to or from serialized XML strings or T object types
    /// </summary>
    public static class XMLSerializationHelpers
    {
        /// <summary>
        /// Serializes a T object into an XML string
        /// </summary>
        /// <typeparam name="T">The type of the object being serialized</typeparam>
        /// <param name="value">The object to serialize</param>
        /// <returns>the XML string, or null if value is null</returns>
        public static String Serialize<T>(T value)
        {
            // Only reference or nullable values can hit this branch.
            if (value == null)
                return null;

            XmlSerializer ser = new XmlSerializer(typeof(T));
            // When XmlWriter writes to a TextWriter, this Encoding setting is ignored. The
            // declaration reports the StringWriter's UTF-16.
            XmlWriterSettings settings = new XmlWriterSettings
            {
                Encoding = new UnicodeEncoding(false, false),
                Indent = true,
                NewLineOnAttributes = true,
                OmitXmlDeclaration = false
            };

            using (StringWriter textWriter = new StringWriter())
            {
                // Disposing the XmlWriter flushes its buffer, so this must end before ToString
                // reads the text.
                using (XmlWriter xmlWriter = XmlWriter.Create(textWriter, settings))
                {
                    ser.Serialize(xmlWriter, value);
                }
                return textWriter.ToString();
            }
        }

        /// <summary>
        /// Deserializes an XMLSerialized object into a T object
        /// </summary>
        public static T Deserialize<T>(string xml)
        {
            // Null or empty input gives null for reference types and a zeroed value for value
            // types. Malformed XML throws from Deserialize.
            if (string.IsNullOrEmpty(xml))
                return default(T);

            XmlSerializer ser = new XmlSerializer(typeof(T));
            XmlReaderSettings settings = new XmlReaderSettings();

            using (StringReader textReader = new StringReader(xml))
            {
                using (XmlReader xmlReader = XmlReader.Create(textReader, settings))
                {
                    return (T)ser.Deserialize(xmlReader);
                }
            }
        }
    }
}
