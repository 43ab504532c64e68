#region Using Directives

using System;

using VelleNix;
using VelleNix.Units;

#endregion

namespace LORRIRIA.Reports.DSViewStates
{
    /// <summary>
    /// Pasteurization variant of the lethality total. Only the title, description, unit and
    /// reference values differ from the sterilization base.
    /// </summary>
    [Serializable]
    public class PasteurizationSingleMathChannel : SterilizationSingleMathChannel
    {
        public PasteurizationSingleMathChannel() { }

        protected PasteurizationSingleMathChannel(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }

        /// <summary>
        /// gets a description of the mathchannels usage 
        /// </summary>
        public override string Description
        {
            get
            {
                return LORRIRIA.Properties.StatisticsRes.CalculatesPasteurizationUnits;
            }
        }

        /// <summary>
        /// sets the title
        /// </summary>
        protected override void SetTitle()
        {
            Title = LORRIRIA.Properties.StatisticsRes.PasteurizationName;
        }

        /// <summary>
        /// initializes the sterilisation values
        /// </summary>
        protected override void InitializeSterilizationValues()
        {
            // These replace the base defaults. With Tref 60, Z 7 and a 60 s window, one minute at
            // 67 °C adds 10 and one minute at 60 °C adds 1.
            Tmin = 50.0;
            Tref = 60;
            Z = 7;
            trefSeconds = 60;
        }

        /// <summary>
        /// gets the appropriate unit
        /// </summary>
        /// <returns>the unit instance</returns>
        protected override Unit GetUnit()
        {
            return PasteurizationUnits.Instance;
        }
    }
}
