using System;
using System.Linq;
using VelleNix;
using System.Windows;
using System.IO;
using System.Windows.Threading;
using VelleNix.Units;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System.IO.Compression;
using VelleNix.Configuration;



namespace LORRIRIA.Helper_Classes
{
    /// <summary>
    /// Static class allowing for the serializing and deserializeing of object to the dependent data base or a seperate file
    /// </summary>
    public static class SerializerHelper
    {
        /// <summary>
        /// Method to serialize an object to the dependent database using the compressed stream
        /// </summary>
        /// <param name="set">Array of the dataset</param>
        /// <returns>serialized dataset</returns>
        public static byte[] SerializeToDB(object set)
        {
            // The GZip stream wraps the memory stream, so the compressed bytes land in dataString.
            using (var dataString = new MemoryStream())
            using (GZipStream stream = new GZipStream(dataString, CompressionMode.Compress))
            {
                DBSerializerHelper helper = new DBSerializerHelper();
                // The Persistence context carries a DBSerializerHelper, which lets surrogates tell
                // database data from file data.
                BinaryFormatter serializer = new BinaryFormatter(GetSurrogateSelector(helper), new StreamingContext(StreamingContextStates.Persistence, helper));
                // Simple assembly names omit the version, so stored data can still be read after
                // the assemblies are rebuilt with a new version.
                serializer.AssemblyFormat = FormatterAssemblyStyle.Simple;
                serializer.Binder = new BinderToValidondlyDLL4();
                serializer.Serialize(stream, set);
                // Closing the GZip stream writes its final block; reading dataString before this
                // would give truncated data. MemoryStream.ToArray still works after the stream is
                // closed.
                stream.Close();
                return dataString.ToArray();
            }
        }

        /// <summary>
        /// Method to serialize an object to a file using the compressed stream
        /// </summary>
        /// <param name="set">Array of the dataset</param>
        /// <returns>serialized dataset</returns>
        public static byte[] SerializeToFile(object set)
        {
            byte[] returnValue = null;
            using (var dataString = new MemoryStream())
            using (GZipStream stream = new GZipStream(dataString, CompressionMode.Compress))
            {
                // The file variant gives the surrogates no helper, and its context carries no
                // object, unlike the database variant.
                BinaryFormatter serializer = new BinaryFormatter(GetSurrogateSelector(null), new StreamingContext(StreamingContextStates.File));
                serializer.AssemblyFormat = FormatterAssemblyStyle.Simple;
                serializer.Binder = new BinderToValidondlyDLL4();
                serializer.Serialize(stream, set);
                stream.Close();
                returnValue = dataString.ToArray();
            }
            return returnValue;
        }

        /// <summary>
        /// Method used by the serialize methods to create a surrogate selector using a serializationSurrogate for specific types
        /// </summary>
        /// <param name="helper">Serialization helper type to determine what method to use for dynamic types</param>
        /// <returns>the customized surrogate selector for serialization</returns>
        internal static SurrogateSelector GetSurrogateSelector(ISerializerDestination helper)
        {
            // Chain order: the Dataset surrogate is checked first, then device surrogates, then
            // unit surrogates.
            SurrogateSelector surrogateSelector = new SurrogateSelector();

            //Add serialization surrogate for the Dataset type
            surrogateSelector.AddSurrogate(typeof(Dataset), new StreamingContext(StreamingContextStates.All, helper), new DatasetSerializationHelper());

            var deviceSelector = new DeviceSurrogateSelector();
            var unitSelector = new UnitSurrogateSelector();
            //Add a device serialization selector
            deviceSelector.AddSurrogate(typeof(Device), new StreamingContext(StreamingContextStates.All, helper), new VirtualDeviceSurrogate());
            //Add a unit serialization selector
            unitSelector.AddSurrogate(typeof(VelleNix.Units.Unit), new StreamingContext(StreamingContextStates.All, helper), new UnitSerializationHelper());
            deviceSelector.ChainSelector(unitSelector);
            surrogateSelector.ChainSelector(deviceSelector);
            //this if statement will only need to be changed if there are more than two types of transfer files
            if (helper is DBSerializerHelper) // the database's collection row links the views itself
                deviceSelector.AddSurrogate(typeof(LORRIRIA.Reports.DataViewChildrenCollection), new StreamingContext(StreamingContextStates.All, helper), new DataViewChildrenCollectionSurrogateThree());
            else
                deviceSelector.AddSurrogate(typeof(LORRIRIA.Reports.DataViewChildrenCollection), new StreamingContext(StreamingContextStates.All, helper), new DataViewChildrenCollectionSurrogate());
            return surrogateSelector;
        }

        /// <summary>
        /// Method to deserialize an object from the dependent database using the compressed stream
        /// </summary>
        /// <param name="datastream">Array of the dataset</param>
        /// <returns>deserialized dataset</returns>
        public static object DeserializeFromDB(byte[] datastream)
        {
            using (var dataString = new MemoryStream(datastream))
            using (GZipStream stream = new GZipStream(dataString, CompressionMode.Decompress))
            {
                DBSerializerHelper helper = new DBSerializerHelper();
                // Must mirror SerializeToDB (same context state, helper type, assembly format and
                // binder), or stored blobs will not read back.
                BinaryFormatter deserializer = new BinaryFormatter(GetSurrogateSelector(helper), new StreamingContext(StreamingContextStates.Persistence, helper));
                deserializer.AssemblyFormat = FormatterAssemblyStyle.Simple;
                deserializer.Binder = new BinderToValidondlyDLL4();
                // Failures, including bytes not written by SerializeToDB, propagate to the caller.
                object tmp = deserializer.Deserialize(stream);
                dataString.Close();
                return tmp;
            }
        }
        /// <summary>
        /// Method to deserialize an object from a file using the compressed stream
        /// </summary>
        /// <param name="datastream">Array of the dataset</param>
        /// <returns>deserialized dataset</returns>
        public static object DeserializeFromFile(byte[] datastream)
        {
            using (var dataString = new MemoryStream(datastream))
            using (GZipStream stream = new GZipStream(dataString, CompressionMode.Decompress))
            {
                // Any helper other than DBSerializerHelper makes GetSurrogateSelector pick the
                // file surrogate for DataViewChildrenCollection.
                var helper = new ByteBinSerializerHelper();
                BinaryFormatter deserializer = new BinaryFormatter(GetSurrogateSelector(helper), new StreamingContext(StreamingContextStates.File, helper));
                deserializer.AssemblyFormat = FormatterAssemblyStyle.Simple;
                deserializer.Binder = new BinderToValidondlyDLL4();
                object tmp = deserializer.Deserialize(stream);
                dataString.Close();
                return tmp;
            }
        }

        /// <summary>
        /// Serialize and object to a specified file.  Used for preferences and favorites
        /// </summary>
        /// <param name="fileName">File name to save to</param>
        /// <param name="settings">Object to save</param>
        public static void SerializePreferencesFile(string fileName, object settings, bool useUnitSelector = false)
        {
            // FileMode.Create truncates an existing file first, so a failure during serialization
            // loses the old contents and leaves the file partly written.
            using (Stream stream = File.Open(fileName, FileMode.Create, FileAccess.Write))
            {
                using (GZipStream zipStream = new GZipStream(stream, CompressionMode.Compress))
                {
                    // Load with the same useUnitSelector value, since units go through the
                    // surrogate only when it is true.
                    CreateBinaryFormatter(useUnitSelector).Serialize(zipStream, settings);
                    zipStream.Close();
                }
                stream.Close();
            }
        }

        /// <summary>
        /// Deserialize and object to a specified file.  Used for preferences and favorites
        /// </summary>
        /// <param name="fileName">File name to save to</param>
        public static object DeserializePreferencesFile(string fileName, bool useUnitSelector = false)
        {
            // A missing file gives null, the same result as an unreadable one.
            if (!File.Exists(fileName))
                return null;

            object returnValue = null;
            try
            {
                // FileShare.Read lets other readers open the file at the same time.
                using (Stream stream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    using (GZipStream zipStream = new GZipStream(stream, CompressionMode.Decompress))
                    {
                        returnValue = CreateBinaryFormatter(useUnitSelector)
                            .Deserialize(zipStream);

                        zipStream.Close();
                    }
                    stream.Close();
                }
            }
            catch (IOException)
            {
                // Error reading file, don't load file
                returnValue = null;
            }
            catch (SerializationException)
            {
                // Do not load file, code has changed, not compatible with previously saved file
                returnValue = null;
            }

            // Only IOException and SerializationException are turned into null; any other
            // exception reaches the caller.
            return returnValue;
        }

        /// <summary>
        /// Creates a BinaryFormatter that can serialize devices and units
        /// </summary>
        /// <param name="useUnitSelector">Set to true to serialize units.  Defaults to false</param>
        /// <returns>BinaryFormatter</returns>
        private static BinaryFormatter CreateBinaryFormatter(bool useUnitSelector)
        {
            // Unlike GetSurrogateSelector, this chain has no DataViewChildrenCollection surrogate
            // and passes no helper.
            var surrogateSelector = new SurrogateSelector();
            //Add serialization surrogate for the Dataset type
            surrogateSelector.AddSurrogate(typeof(Dataset), new StreamingContext(StreamingContextStates.All, null), new DatasetSerializationHelper());

            var deviceSelector = new DeviceSurrogateSelector();
            //Add a device serialization selector
            deviceSelector.AddSurrogate(typeof(Device), new StreamingContext(StreamingContextStates.All, null), new VirtualDeviceSurrogate());
            if (useUnitSelector)
            {
                var unitSelector = new UnitSurrogateSelector();
                //Add a unit serialization selector
                unitSelector.AddSurrogate(typeof(VelleNix.Units.Unit), new StreamingContext(StreamingContextStates.All, null), new UnitSerializationHelper());
                deviceSelector.ChainSelector(unitSelector);
            }
            surrogateSelector.ChainSelector(deviceSelector);

            return new BinaryFormatter(surrogateSelector, new StreamingContext(StreamingContextStates.File))
            {
                AssemblyFormat = FormatterAssemblyStyle.Simple,
                Binder = new BinderToValidondlyDLL4()
            };
        }

    }
}
