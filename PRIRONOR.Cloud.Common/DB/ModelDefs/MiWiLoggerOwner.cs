namespace PRIRONOR.Cloud.Common.DB.ModelDefs
{
    /// <summary>
    /// Used to indicate to the UI which user has claimed a specific MiWi logger
    /// </summary>
    public enum MiWiLoggerOwner : byte
    {
        /// <summary>
        /// Unknown is 0, so an unset byte field reads as Unknown.
        /// </summary>
        Unknown,
        Me,
        NotMe,
        Nobody
    }
}
