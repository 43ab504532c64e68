using System;
using System.Linq;
using System.Text;
using VelleNix.Units;

namespace VelleNix
{
    /// <summary>
    /// Reads the values of logger files (.mtb headers, legacy .SDF fields) out of their bytes.
    /// </summary>
    public static class FileBytesExtensions
    {
        /// <summary>UTF-16 text up to the first terminator.</summary>
        public static string ToUnicodeString(this byte[] bytes)
        {
            // Encoding.Unicode is UTF-16 little-endian. Everything after the first NUL, including
            // padding, is dropped.
            return Encoding.Unicode.GetString(bytes).Split('\0')[0];
        }

        /// <summary>ASCII text of at most <paramref name="length"/> bytes, up to the first terminator.</summary>
        public static string ToASCIIString(this byte[] bytes, int offset, int length)
        {
            // A field with no NUL keeps all of its length bytes.
            return Encoding.ASCII.GetString(bytes, offset, length).Split('\0')[0];
        }

        /// <summary>An OLE automation date (double), in UTC.</summary>
        public static DateTime OADateToDateTime(this byte[] bytes)
        {
            // The double is read from the first eight bytes in machine byte order. SpecifyKind
            // labels the time as UTC without shifting it.
            return DateTime.SpecifyKind(DateTime.FromOADate(BitConverter.ToDouble(bytes, 0)), DateTimeKind.Utc);
        }

        /// <summary>An OLE colour (0x00BBGGRR).</summary>
        public static System.Windows.Media.Color ToColor(this byte[] bytes)
        {
            // The bytes are red, green and blue in that order. A fourth byte is ignored, and a
            // missing green or blue byte becomes 0.
            return System.Windows.Media.Color.FromRgb(bytes[0], bytes.Length > 1 ? bytes[1] : (byte)0, bytes.Length > 2 ? bytes[2] : (byte)0);
        }

        /// <summary>A boolean stored as a number: any bit set is true.</summary>
        public static bool ToBoolean(this byte[] bytes)
        {
            return bytes.Any(a => a != 0);
        }

        /// <summary>A unit stored as its unit base code.</summary>
        public static Unit ToUnit(this byte[] bytes)
        {
            // Four or more bytes are read as Int32, and two or three as Int16. A one-byte array
            // throws.
            return Unit.GetUnitFromBase((UnitBase)(bytes.Length >= 4 ? BitConverter.ToInt32(bytes, 0) : BitConverter.ToInt16(bytes, 0)));
        }

        /// <summary>A time stored as microseconds since 1970-01-01 (UTC, or local time when the file keeps no time zone).</summary>
        public static DateTime ToFileDateTimeFromLinuxEpoch(this byte[] bytes, int offset, bool isUtc)
        {
            // A .NET tick is 100 ns, so microseconds × 10 gives ticks; e.g. 1,000,000 µs becomes
            // 10,000,000 ticks, one second.
            var time = new DateTime(1970, 1, 1).AddTicks((long)BitConverter.ToUInt64(bytes, offset) * 10);
            return DateTime.SpecifyKind(time, isUtc ? DateTimeKind.Utc : DateTimeKind.Local);
        }

        public static string ToOctProSerialNumber(this byte[] bytes, int offset)
        {
            return BitConverter.ToUInt32(bytes, offset).ToString();
        }

        /// <summary>A two-byte version: major in the high byte, minor in the low byte.</summary>
        public static Version ToVersion(this byte[] bytes, int offset)
        {
            // E.g. bytes 0x05, 0x02 at offset give version 2.5.
            return new Version(bytes[offset + 1], bytes[offset]);
        }

        /// <summary>The double that prints as the single does (no binary widening digits).</summary>
        public static double ToDoubleExact(this float value)
        {
            // The round-trip through "R" text gives e.g. 0.1f as 0.1, where a plain cast gives
            // 0.100000001490116.
            return double.Parse(value.ToString("R", System.Globalization.CultureInfo.InvariantCulture), System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Checks blocks that end with their CRC (two bytes, low byte first).
    /// </summary>
    public sealed class CRCGenerator
    {
        public enum CRCType
        {
            /// <summary>CRC-16 (polynomial 0x8005, reflected, initial value 0).</summary>
            Crc16,
        }

        public CRCGenerator(CRCType type)
        {
        }

        public static ushort Compute(byte[] bytes, int count)
        {
            ushort crc = 0;
            for (int i = 0; i < count; i++)
            {
                crc ^= bytes[i];
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
            }
            return crc;
        }

        /// <summary>True when the last two bytes hold the CRC of the bytes before them.</summary>
        public bool Test(byte[] block)
        {
            // Blocks shorter than two bytes fail. The stored CRC is read low byte first to match
            // the block layout.
            return block.Length >= 2 && Compute(block, block.Length - 2) == BitConverter.ToUInt16(block, block.Length - 2);
        }
    }
}
