/*
 * Gives a sterilization math channel the title "FD" and its constants: the same Tmin and
 * trefSeconds as F0, but Tref 250 and Z 46.4.
 */
namespace LORRIRIA.Reports.DSViewStates
{
    [System.Serializable]
    public class FdSterilizationSingleMathChannel : SterilizationSingleMathChannel
    {
        public FdSterilizationSingleMathChannel() { }

        /// <summary>
        /// Needed so that a serialized FD channel comes back as this type; all stored state is read
        /// by the base class.
        /// </summary>
        protected FdSterilizationSingleMathChannel(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }

        protected override void SetTitle()
        {
            this.Title = "FD";
        }

        protected override void InitializeSterilizationValues()
        {
            this.Tmin = 100;
            this.Tref = 250;
            this.Z = 46.4;
            this.trefSeconds = 60;
        }
    }
}
