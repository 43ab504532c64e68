/*
 * Gives a sterilization math channel the title "F0" and the constants Tmin 100, Tref
 * 121.11111111111, Z 10 and trefSeconds 60, by overriding two hooks of the base class.
 */
namespace LORRIRIA.Reports.DSViewStates
{
    [System.Serializable]
    public class F0SterilizationSingleMathChannel : SterilizationSingleMathChannel
    {
        public F0SterilizationSingleMathChannel() { }

        /// <summary>
        /// Restores through the base constructor, because this class adds no fields of its own to
        /// serialize.
        /// </summary>
        protected F0SterilizationSingleMathChannel(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }

        protected override void SetTitle()
        {
            this.Title = "F0";
        }

        protected override void InitializeSterilizationValues()
        {
            this.Tmin = 100;
            this.Tref = 121.11111111111;
            this.Z = 10;
            this.trefSeconds = 60;
        }
    }
}
