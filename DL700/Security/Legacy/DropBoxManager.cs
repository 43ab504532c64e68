namespace LORRIRIA.Security.Legacy
{
    /// <summary>The data files of the legacy programs that can be opened or imported.</summary>
    public static class DropBoxManager
    {
        /// <summary>Signed reports of the legacy instrument software.</summary>
        public const string InstrumentSDFDatafileExtension = ".sdf";

        /// <summary>Audit trails of the legacy instrument software.</summary>
        public const string AuditTrailExtension = ".tsf";
    }
}
