using System.ComponentModel;

namespace LORRIRIA.Alarming
{
    /// <summary>
    /// Defines the actions the system can take when an alarm is triggered.
    /// </summary>
    public enum AlarmRuleAction
    {
        /// <summary>
        /// Description attributes hold display text, and the values are explicit, so reordering
        /// members keeps their numbers.
        /// </summary>
        [Description("Show on-screen notification")]
        Popup = 0,

        [Description("Send email or text")]
        EmailText = 1,

        [Description("Run program")]
        Execute = 2,

        /// <summary>
        /// By its description, this action ignores further alarm rules rather than notifying.
        /// </summary>
        [Description("Ignore further alarm rules")]
        IgnoreFurtherRules = 3
    }
}
