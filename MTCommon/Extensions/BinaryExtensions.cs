namespace MTCommon.Extensions
{
    public static class BinaryExtensions
    {
        /// <summary>True when bit number <paramref name="bit"/> (0 = lowest) is set.</summary>
        public static bool BitTest(this uint value, int bit)
        {
            return (value & (1u << bit)) != 0;
        }
    }
}
