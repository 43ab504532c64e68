/*
 * Reads and writes the report file format, with subclasses supplying the report section. A file
 * holds a fixed magic sequence, a length-prefixed PNG preview whose length is 0 when absent, a
 * length-prefixed header, and the subclass's length-prefixed report bytes. Save writes these in
 * that order. Load checks the magic, walks the sections by their lengths, rejects newer file
 * versions and chooses the subclass by the type of the deserialized report object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;

namespace LORRIRIA.FileFormat
{
    public abstract class VelleNixFileFormat
    {
        private static readonly byte[] MTFF_HEADER = new byte[] { 0x42, 0x43, 0x48, 0x48, 0x46, 0x53, 0x57, 0x31, 0x31 };
        /// <summary>
        /// Reads the 4-byte length at offset and copies the bytes after it. For example, a 100-byte
        /// file with offset 13 and length 90 needs 107 bytes, so it throws.
        /// </summary>
        public static byte[] GetHeaderBytes(byte[] fileBytes, int offset, string fileName)
        {
            int headerLength = BitConverter.ToInt32(fileBytes, offset);

            if (headerLength + offset + 4 > fileBytes.Length)
                throw new FileFormatException(new Uri(fileName), ExceptionsRes.UnrecognizedFileFormat);

            byte[] populateContainer = new byte[headerLength];
            Array.Copy(fileBytes, offset + 4, populateContainer, 0, headerLength);
            return populateContainer;
        }
        public static MTFFHeader GetHeader(byte[] fileBytes)
        {
            return MTFFHeader.GetHeader(fileBytes);
        }
        public static string Extension
        {
            get
            {
                return ".mtff";
            }
        }
        public static string Filter
        {
            get
            {
                return Resources.ReportFilesFileType + " (*.mtff)|*.mtff";
            }
        }
        /// <summary>
        /// Accepts file versions up to 1.0. Versions 1.1 and 2.0 throw with the header attached,
        /// while 0.x passes.
        /// </summary>
        public static void ValidateHeader(MTFFHeader header, string fileName)
        {
            if (header.FileVersionMajor > 1 || (header.FileVersionMajor == 1 && header.FileVersionMinor > 0))
                throw new FileVersionException(new Uri(fileName), ExceptionsRes.FileNotCompatible, header);
        }
        public static byte[] GetPreview(byte[] fileBytes, int headerOffset, string fileName)
        {
            int previewLen = BitConverter.ToInt32(fileBytes, headerOffset);
            if (previewLen + headerOffset + 4 > fileBytes.Length)
                throw new FileFormatException(new Uri(fileName), LORRIRIA.Properties.ExceptionsRes.UnrecognizedFileFormat);

            byte[] preview = new byte[previewLen];
            Array.Copy(fileBytes, headerOffset + 4, preview, 0, previewLen);
            return preview;
        }
        private static int GetReportLength(byte[] fileBytes, int offset, string fileName)
        {
            int headerLength = BitConverter.ToInt32(fileBytes, offset);

            if (headerLength + offset + 4 > fileBytes.Length)
                throw new FileFormatException(new Uri(fileName), ExceptionsRes.UnrecognizedFileFormat);

            return headerLength;
        }

        public static VelleNixFileFormat Load(string FileName)
        {
            // The name is unescaped for reading but used as given for the exception Uri and the
            // saved locations.
            byte[] fileBytes = File.ReadAllBytes(Uri.UnescapeDataString(FileName));
            if (!TestHeaderBytes(fileBytes))
                throw new FileFormatException(new Uri(FileName), LORRIRIA.Properties.ExceptionsRes.UnrecognizedFileFormat);

            byte[] previewBytes = GetPreview(fileBytes, MTFF_HEADER.Length, FileName);
            // The header's length follows the magic, the preview's 4-byte length and the preview
            // bytes.
            byte[] headerBytes = GetHeaderBytes(fileBytes, MTFF_HEADER.Length + previewBytes.Length + 4, FileName);
            MTFFHeader header = VelleNixFileFormat.GetHeader(headerBytes);
            ValidateHeader(header, FileName);

            // The report length follows the header and its 4-byte length, and the report bytes
            // start 4 bytes later, which is why the copy offset adds three 4s.
            int reportLength = GetReportLength(fileBytes, MTFF_HEADER.Length + previewBytes.Length + headerBytes.Length + 4 + 4, FileName);
            byte[] reportBytes = new byte[reportLength];
            Array.Copy(fileBytes, headerBytes.Length + previewBytes.Length + MTFF_HEADER.Length + 4 + 4 + 4, reportBytes, 0, reportLength);

            object o = SerializerHelper.DeserializeFromFile(reportBytes);
            // A collection keeps the loaded name as its old file name, and a single report is
            // marked as already saved to this file.
            if (o is LORRIRIA.Reports.MTReportCollection)
                return new MTFFCollectionReport(o as LORRIRIA.Reports.MTReportCollection, header) { Collection = { OldFileName = FileName } };
            else if (o is LORRIRIA.Helper_Classes.ByteBinSerializerHelper)
                return new MTFFReport(o as LORRIRIA.Helper_Classes.ByteBinSerializerHelper, header) { Report = { LastSaveLocation = FileName, Saved = true, LastSaveDestination = Reports.SaveDestination.File } };
            else
                throw new FileFormatException(ExceptionsRes.UnrecognizedFileFormat);
        }
        /// <summary>
        /// A file shorter than the magic yields fewer bytes and so fails the comparison.
        /// </summary>
        private static bool TestHeaderBytes(byte[] fileBytes)
        {
            return fileBytes.Take(MTFF_HEADER.Length).SequenceEqual(MTFF_HEADER);
        }

        public VelleNixFileFormat(System.Windows.Media.Imaging.BitmapImage preview)
        {
            Header = new MTFFHeader();
            _preview = preview;
        }

        /// <summary>A file without preview (keeps the imaging types out of files that have none).</summary>
        protected VelleNixFileFormat()
        {
            Header = new MTFFHeader();
        }

        public MTFFHeader Header { get; protected set; }

        /// <summary>
        /// Only the public constructor sets this, and a null value makes Save write a zero preview
        /// length.
        /// </summary>
        private object _preview;

        public void Save(string FileName)
        {
            // The header is required because Save writes its serialized length and bytes.
            if (Header == null)
                throw new ArgumentException(Properties.ExceptionsRes.HeaderCannotBeNull);

            List<byte> fileBytes = new List<byte>();

            fileBytes.AddRange(MTFF_HEADER);
            // 0u is four bytes, so a file without a preview still has the length field that Load
            // reads right after the magic.
            if (_preview == null)
                fileBytes.AddRange(BitConverter.GetBytes(0u));
            else
            {
                byte[] previewBytes = EncodePreview();
                fileBytes.AddRange(BitConverter.GetBytes(previewBytes.Length));
                fileBytes.AddRange(previewBytes);
            }

            byte[] headerBytes = Header.Serialise();
            fileBytes.AddRange(BitConverter.GetBytes(headerBytes.Length));
            fileBytes.AddRange(headerBytes);

            // The subclass writes its own length prefix, which Load reads through GetReportLength.
            fileBytes.AddRange(this.GetReportBytes());

            File.WriteAllBytes(FileName, fileBytes.ToArray());
        }

        /// <summary>
        /// Encodes the stored bitmap as a single PNG frame in memory.
        /// </summary>
        private byte[] EncodePreview()
        {
            var encoder = new System.Windows.Media.Imaging.PngBitmapEncoder();
            encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create((System.Windows.Media.Imaging.BitmapImage)_preview));
            using (var ms = new MemoryStream())
            {
                encoder.Save(ms);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Must return a 4-byte length followed by that many bytes, which
        /// SerializerHelper.DeserializeFromFile turns back into an object Load recognizes.
        /// </summary>
        protected abstract IEnumerable<byte> GetReportBytes();
        
    }
}
