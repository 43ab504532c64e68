namespace MTCommon.Extensions
{
    public static class BinaryExtensions
    {
        /// <summary>True when bit number <paramref name="bit"/> (0 = lowest) is set.</summary>
        public static bool BitTest(this uint value, int bit)
        {
            return (value & (1u << bit)) != 0;
        }

        /// <summary>The bytes read as ASCII text.</summary>
        public static string GetString(this byte[] bytes)
        {
            return System.Text.Encoding.ASCII.GetString(bytes);
        }

        /// <summary>True when both arrays hold the same bytes.</summary>
        public static bool ByteArraySequenceEqual(this byte[] first, byte[] second)
        {
            if (first == null || second == null)
                throw new System.ArgumentNullException();
            return first == second || System.Linq.Enumerable.SequenceEqual(first, second);
        }
    }
}
