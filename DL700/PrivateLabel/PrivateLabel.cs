namespace LORRIRIA.PrivateLabel
{
    /// <summary>
    /// Helper class to provide convenient access to the <see cref="PrivateLabelInfo"/> for the current
    /// build.
    /// </summary>
    public static class PrivateLabel
    {
        private static PrivateLabelInfo info;

        static PrivateLabel()
        {
            // The CLR runs this once, thread-safely, before first use, so every caller of
            // LabelingInformation sees this same instance.
            info = GarnonorPrivateLabelInfo.Instance;
        }

        /// <summary>
        /// Gets the current <see cref="PrivateLabelInfo"/>.
        /// </summary>
        /// <value>
        /// The current labeling information.
        /// </value>
        public static PrivateLabelInfo LabelingInformation
        {
            get { return PrivateLabel.info; }
        }
    }
}
