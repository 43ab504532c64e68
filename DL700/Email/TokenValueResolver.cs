namespace LORRIRIA.Email
{
    /// <summary>The tokens an e-mail's subject and text may hold; each is replaced by its value when the mail is sent.</summary>
    public static class TokenValueResolver
    {
        /// <summary>
        /// Each value is matched literally, brackets included. Changing one means templates that
        /// contain the old spelling no longer get a value.
        /// </summary>
        public const string SerialNumberToken = "[Serial]";
        public const string IDToken = "[ID]";
        public const string NameToken = "[Name]";
        public const string ReadingsToken = "[Readings]";
        public const string IntervalToken = "[Interval]";
        public const string TriggerNameToken = "[Trigger]";
        public const string TriggerDescriptionToken = "[TriggerDescription]";
        public const string TimeToken = "[Time]";
        public const string DateToken = "[Date]";
    }
}
