namespace LORRIRIA.Properties
{
    /// <summary>Names the statistics report uses: its properties and the header style of its statistic columns.</summary>
    internal static class RES
    {
        public const string StatList = "StatList";
        public const string HEADER_STYLE = "HeaderStyle";
        /// <summary>
        /// At run time only this string counts, not the constant's name.
        /// </summary>
        public const string PROP_DISPLAY_DATA = "DisplayData";
    }
}
