namespace LORRIRIA.Reports.Graph
{
    /// <summary>The names a graph line's settings are saved under.</summary>
    public static class GraphLineSurrogateSelector
    {
        /// <summary>
        /// Saved settings are looked up under these strings, so renaming one stops older saved
        /// values for that key from loading.
        /// </summary>
        public const string DISPLAY_LABEL = "DisplayLabel";
        public const string LABEL_POSITION = "LabelPosition";
        public const string THICKNESS = "Thickness";
        public const string VISIBLE = "Visible";
        public const string COLOR = "Color";
    }
}
