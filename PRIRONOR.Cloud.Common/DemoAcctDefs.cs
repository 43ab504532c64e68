namespace PRIRONOR.Cloud.Common
{
    /// <summary>
    /// Demo account cred
    /// </summary>
    public static class DemoAcctDefs
    {
        public static string email = "demo@demo.example";
        /// <summary>
        /// Fixed sign-in values for the demo account.
        /// </summary>
        public static string pwd = "<DEMO_PASSWORD>";
    }
}
