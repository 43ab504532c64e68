/*
 * Gives a sterilization math channel the title "FH" and its constants: Tmin 100, Tref 170, Z 20
 * and trefSeconds 60, through the base class's two override hooks.
 */
namespace LORRIRIA.Reports.DSViewStates
{
    [System.Serializable]
    public class FhSterilizationSingleMathChannel : SterilizationSingleMathChannel
    {
        public FhSterilizationSingleMathChannel() { }

        /// <summary>
        /// Only forwards to the base serialization constructor, since this class keeps no extra
        /// state.
        /// </summary>
        protected FhSterilizationSingleMathChannel(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }

        protected override void SetTitle()
        {
            this.Title = "FH";
        }

        protected override void InitializeSterilizationValues()
        {
            this.Tmin = 100;
            this.Tref = 170;
            this.Z = 20.0;
            this.trefSeconds = 60;
        }
    }
}
