using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.Xml;
using System.Linq;
using VelleNix;

namespace LORRIRIA.Exporters
{
    /// <summary>
    /// The root element in xml
    /// </summary>
    [XmlRootAttribute("VelleNix_PocketPC")]
    public class PocketPCXML
    {
        /// <summary>
        /// The length of the model information
        /// </summary>
        public int ModelLength;

        /// <summary>
        /// The check byte of the model information
        /// </summary>
        public int ModelCheck;

        /// <summary>
        /// The model information byte array
        /// </summary>
        public string ModelInfoBytes = String.Empty;

        /// <summary>
        /// The length of the configuration
        /// </summary>
        public int ConfigLength;

        /// <summary>
        /// The check byte of the configuration
        /// </summary>
        public int ConfigCheck;

        /// <summary>
        /// The configuration byte array
        /// </summary>
        public string ConfigurationBytes = String.Empty;

        /// <summary>
        /// The total length of the data
        /// </summary>
        public int TotalDataLength;

        /// <summary>
        /// The length of the data per pack
        /// </summary>
        public int DataLengthPerPack;

        /// <summary>
        /// The number of packets downloaded
        /// </summary>
        public int TotalPacks;

        /// <summary>
        /// The array of packets
        /// </summary>
        [XmlElement]
        public Packet[] Packets;

        /// <summary>
        /// The checksum of the whole data stream
        /// </summary>
        public int DataStreamCheck;

        /// <summary>
        /// Prevents a default instance of the PocketPCXML class from being created.
        /// </summary>
        private PocketPCXML()
        {
        }

        /// <summary>
        /// Serialize binary data into xml
        /// </summary>
        /// <param name="aryReceivedModelInfo">The model information</param>
        /// <param name="aryReceivedConfiguration">The logger configuration</param>
        /// <param name="aryDataStream">The data stream for the device</param>
        /// <param name="FileName">The file path to save the xml</param>
        public static void SerializeToXML(byte[] aryReceivedModelInfo,
            byte[] aryReceivedConfiguration, byte[] aryDataStream, string FileName)
        {
            XmlSerializer xsSerial = new XmlSerializer(typeof(PocketPCXML));
            PocketPCXML myObject = new PocketPCXML();

            string theBytes = string.Empty;
            int checkByte = 0;
            // Each byte is written as decimal text followed by a comma, so {1, 200} becomes
            // "1,200,". stringToBytes skips the empty entry after the trailing comma when reading
            // it back.
            foreach (byte data in aryReceivedModelInfo)
            {
                theBytes += data + ",";
                checkByte += data;
            }
            myObject.ModelInfoBytes = theBytes;
            // The check is the sum of all bytes cut to its low 8 bits. For bytes 200 and 100 the
            // sum is 300, and 300 & 0xFF = 44. An empty array gives 0.
            myObject.ModelCheck = checkByte & 0xFF;
            myObject.ModelLength = aryReceivedModelInfo.Length;

            theBytes = string.Empty;
            checkByte = 0;
            foreach (byte data in aryReceivedConfiguration)
            {
                theBytes += data + ",";
                checkByte += data;
            }
            myObject.ConfigurationBytes = theBytes;
            myObject.ConfigCheck = checkByte & 0xFF;
            myObject.ConfigLength = aryReceivedConfiguration.Length;

            checkByte = 0;
            Packet pack = new Packet();
            // Four characters per byte covers the longest entry, which is three digits plus a
            // comma.
            StringBuilder sb = new StringBuilder(aryDataStream.Length * 4);
            foreach (byte data in aryDataStream)
            {
                sb.Append(data + ",");
                checkByte += data;
            }
            // The whole stream goes into one packet numbered 1. So the per-pack length equals the
            // total length, and the stream check equals that packet's check.
            pack.PackNumber = 1;
            pack.PackData = sb.ToString();
            pack.PackDataCheck = checkByte & 0xFF;
            myObject.TotalDataLength = aryDataStream.Length;
            myObject.DataLengthPerPack = aryDataStream.Length;
            myObject.TotalPacks = 1;
            myObject.Packets = new Packet[1];
            myObject.Packets[0] = pack;
            myObject.DataStreamCheck = pack.PackDataCheck;

            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            // Mapping an empty prefix to an empty namespace stops XmlSerializer from adding the
            // default xsi and xsd declarations to the root element.
            ns.Add(string.Empty, string.Empty);
            // An existing file at FileName is overwritten.
            using (StreamWriter writer = new StreamWriter(FileName))
            {
                xsSerial.Serialize(writer, myObject, ns);
            }
        }

        /// <summary>
        /// Deserializes a PocketPCXML object from a given file
        /// </summary>
        /// <param name="filename">The path of the XML file to deserialize</param>
        /// <returns>A PocketPCXML object that was serialized in the given file.</returns>
        public static PocketPCXML Deserialize(string filename)
        {
            XmlSerializer xsSerial = new XmlSerializer(typeof(PocketPCXML));
            using (StreamReader reader = new StreamReader(filename))
            {
                return xsSerial.Deserialize(reader) as PocketPCXML;
            }
        }

        /// <summary>
        /// Rebuilds a Dataset from a file written by SerializeToXML. The model information and
        /// configuration define a virtual device, which then decodes the packet data joined in
        /// packet order.
        /// </summary>
        public static Dataset DeserializeToDataset(string filename)
        {
            PocketPCXML xml = Deserialize(filename);

            byte[] ModelInfo = stringToBytes(xml.ModelInfoBytes);
            byte[] Configuration = stringToBytes(xml.ConfigurationBytes);
            byte[] data = xml.Packets.SelectMany(a => stringToBytes(a.PackData)).ToArray();

            Device dev = Device.CreateVirtualDevice(ModelInfo, Configuration);

            Dataset ds = dev.TranslateDataToReading(xml.Packets.SelectMany(a => stringToBytes(a.PackData)).ToArray());
            ds = new Dataset(ds.Device, ds.ReadingRate, ds.Readings.ToList(), false);

            return ds;
        }

        /// <summary>
        /// Verifies an array of bytes has a certain length 
        /// and has the same checksum as given
        /// </summary>
        /// <param name="bytes">The array of bytes to verify</param>
        /// <param name="check">The checksum of the bytes</param>
        /// <param name="length">The length of the array</param>
        /// <returns>True if the given length and checksum are true</returns>
        private static bool ValidateBytes(byte[] bytes, byte check, int length)
        {
            if (bytes.Length != length)
                return false;

            if ((byte)bytes.Cast<int>().Sum() != check)
                return false;

            return true;
        }

        /// <summary>
        /// Takes a string of byte's and parses it into a byte array
        /// </summary>
        /// <param name="inStr">The string to convert. Each byte will be separated by a comma</param>
        /// <returns>A byte array representing the given string</returns>
        /// <exception cref="System.Exception">If there's an error parsing the given string into a byte array, an exception will be thrown.</exception>
        private static byte[] stringToBytes(string inStr)
        {
            List<byte> OutBytes;

            // Empty entries are skipped, such as the one after the trailing comma or the one an
            // empty string produces. Every other entry must parse as 0 to 255, or Byte.Parse
            // throws.
            string[] charBytes = inStr.Split(',');
            OutBytes = new List<byte>(charBytes.Length);

            foreach(string charByte in charBytes)
            {
                if (!String.IsNullOrEmpty(charByte))
                    OutBytes.Add(Byte.Parse(charByte));
            }

            return OutBytes.ToArray();
        }
    }
}
