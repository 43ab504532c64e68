namespace LORRIRIA.Reports.Graph
{
    /// <summary>
    /// Only two corners are offered; there is no top-right or bottom-left.
    /// </summary>
    public enum GraphLineLabelPosition
    {
        /// <summary>
        /// Top-Left
        /// </summary>
        TopLeft,
        /// <summary>
        /// Bottom-Right
        /// </summary>
        BottomRight
    }
}
