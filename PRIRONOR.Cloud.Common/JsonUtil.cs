/*
 * Turns objects into JSON text and back with DataContractJsonSerializer over an in-memory stream.
 * SerializeSafe and Deserialize swallow every exception and return an empty string or default(T)
 * instead.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace PRIRONOR.Cloud.Common
{
    public class JsonUtil
    {
        public static string Serialize(object o)
        {
            string retval = "";
            using ( MemoryStream ms = new MemoryStream() )
            {
                // The serializer is built from the runtime type of o, so a null o throws
                // NullReferenceException here.
                DataContractJsonSerializer dc = new DataContractJsonSerializer(o.GetType());
                dc.WriteObject(ms, o);
                // Rewinds after writing; without this, ReadToEnd starts at the end and returns an
                // empty string.
                ms.Position = 0;
                retval = (new StreamReader(ms)).ReadToEnd();
            }
            return retval;
        }

        public static string SerializeSafe(object o)
        {
            string retval = "";
            try
            {
                retval = Serialize(o);
            }
            catch
            {
            }
            return retval;
        }

        public static T Deserialize<T>(string jsonString)
        {
                T retval;

                retval = default(T);

                try
                {
                    // The text is turned into UTF-16 bytes before parsing. Any parse or cast
                    // failure leaves retval at default(T), for example null for a class or 0 for
                    // int.
                    using (MemoryStream ms = new MemoryStream(
                            Encoding.Unicode.GetBytes(jsonString)))
                    {
                        retval = (T)(new DataContractJsonSerializer(typeof(T))
                                        .ReadObject(ms));
                    }
                }

                catch (Exception)
                {
                }

                return retval;
        }
    }
}
