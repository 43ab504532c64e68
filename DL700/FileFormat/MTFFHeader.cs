/*
 * Describes a report file's format and the environment that wrote it, and converts it to and from
 * bytes. A new instance is filled from the running program. Serialise writes a fixed layout of
 * integers, versions and flags followed by the serialized OS version, and GetHeader reads that
 * layout back at fixed offsets. GetHeader tells this layout apart from a header stored as one
 * serialized object by the marker integer in its first four bytes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace LORRIRIA.FileFormat
{
    [Serializable]
    public class MTFFHeader
    {
        public const int HEADER_SERIALIZATION_MANUAL = 0xACE348;

        public const int FILE_VERSION_MAJOR = 1;
        public const int FILE_VERSION_MINOR = 0;
        public const int HEADER_VERSION = 1;

        /// <summary>A header for a file written now: this file version and the versions of the program and its host.</summary>
        public MTFFHeader()
        {
            FileVersionMajor = FILE_VERSION_MAJOR;
            FileVersionMinor = FILE_VERSION_MINOR;
            HeaderVersion = HEADER_VERSION;
            AppVersion = typeof(MTFFHeader).Assembly.GetName().Version;
            MTVersion = typeof(MTCommon.NotifyPropertyChangedBase).Assembly.GetName().Version;
            CLRVersion = Environment.Version;
            OSVersion = Environment.OSVersion;
            Is64BitOS = Environment.Is64BitOperatingSystem;
            Is64BitProcess = Environment.Is64BitProcess;
        }

        public int FileVersionMajor { get; private set; }
        public int FileVersionMinor { get; private set; }
        public int HeaderVersion { get; private set; }

        public System.Version AppVersion { get; private set; }
        public System.Version MTVersion { get; private set; }
        public System.Version CLRVersion { get; private set; }

        public OperatingSystem OSVersion { get; private set; }
        /// <summary>
        /// The constructor doesn't set EECount, so a new header writes 0, and only GetHeader fills
        /// it from a file.
        /// </summary>
        public int EECount { get; private set; }

        public bool Is64BitOS { get; private set; }
        public bool Is64BitProcess { get; private set; }

        public byte[] Serialise()
        {
            List<byte> data = new List<byte>();
            // Layout, with integers in the machine's byte order: marker at 0, versions at 4, 8 and
            // 12, three 16-byte versions at 16, 32 and 48, EECount at 64, flag bytes at 68 and 69,
            // and the OS version from 70 to the end.
            data.AddRange(BitConverter.GetBytes(HEADER_SERIALIZATION_MANUAL));

            data.AddRange(BitConverter.GetBytes(this.FileVersionMajor));
            data.AddRange(BitConverter.GetBytes(this.FileVersionMinor));
            data.AddRange(BitConverter.GetBytes(this.HeaderVersion));

            data.AddRange(MTFFHeader.VersionToBytes(this.AppVersion));
            data.AddRange(MTFFHeader.VersionToBytes(this.MTVersion));
            data.AddRange(MTFFHeader.VersionToBytes(this.CLRVersion));

            data.AddRange(BitConverter.GetBytes(this.EECount));

            data.Add((byte)(Is64BitOS ? 1 : 0));
            data.Add((byte)(Is64BitProcess ? 1 : 0));

            // The OS version has no fixed size, so it goes last and GetHeader gives it every
            // remaining byte.
            data.AddRange(LORRIRIA.Helper_Classes.SerializerHelper.SerializeToFile(this.OSVersion));

            return data.ToArray();
        }
        public static MTFFHeader GetHeader(byte[] headerBytes)
        {
            // Any other first integer means the bytes hold a whole serialized MTFFHeader, which is
            // handed to the helper unchanged.
            if (BitConverter.ToInt32(headerBytes, 0) == MTFFHeader.HEADER_SERIALIZATION_MANUAL)
            {
                // Starts from a header of the running environment and then overwrites every field
                // from the bytes, so nothing of the current environment remains.
                MTFFHeader header = new MTFFHeader();
                header.FileVersionMajor = BitConverter.ToInt32(headerBytes, 4);
                header.FileVersionMinor = BitConverter.ToInt32(headerBytes, 8);
                header.HeaderVersion = BitConverter.ToInt32(headerBytes, 12);
                header.AppVersion = MTFFHeader.VersionFromBytes(headerBytes, 16);
                header.MTVersion = MTFFHeader.VersionFromBytes(headerBytes, 32);
                header.CLRVersion = MTFFHeader.VersionFromBytes(headerBytes, 48);
                header.EECount = BitConverter.ToInt32(headerBytes, 64);
                header.Is64BitOS = headerBytes[68] == 0x01;
                header.Is64BitProcess = headerBytes[69] == 0x01;
                header.OSVersion = (System.OperatingSystem)LORRIRIA.Helper_Classes.SerializerHelper.DeserializeFromFile(headerBytes.Skip(70).ToArray());
                return header;
            }
            else
                return (MTFFHeader)LORRIRIA.Helper_Classes.SerializerHelper.DeserializeFromFile(headerBytes);
        }

        /// <summary>
        /// Writes the four components as 4-byte integers, 16 bytes in all, which is the size
        /// VersionFromBytes and GetHeader's offsets expect.
        /// </summary>
        public static byte[] VersionToBytes(Version v)
        {
            List<byte> data = new System.Collections.Generic.List<byte>();
            data.AddRange(BitConverter.GetBytes(v.Major));
            data.AddRange(BitConverter.GetBytes(v.Minor));
            data.AddRange(BitConverter.GetBytes(v.Build));
            data.AddRange(BitConverter.GetBytes(v.Revision));
            return data.ToArray();
        }
        /// <summary>
        /// Reads 16 bytes from offset. For example, at offset 16 it takes major from 16, minor from
        /// 20, build from 24 and revision from 28.
        /// </summary>
        public static Version VersionFromBytes(byte[] bytes, int offset)
        {
            int
                major = BitConverter.ToInt32(bytes, offset + 0),
                minor = BitConverter.ToInt32(bytes, offset + 4),
                build = BitConverter.ToInt32(bytes, offset + 8),
                revis = BitConverter.ToInt32(bytes, offset + 12);
            return new Version(major, minor, build, revis);
        }
    }
}
