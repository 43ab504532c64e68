/*
 * Draws a horizontal line at the mean of every value from all channels that are visible and have
 * data, with names and a default label taken from resources.
 */
using LORRIRIA.Properties;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LORRIRIA.Reports.Graph
{
    /// <summary>
    /// Represents an average calculation line
    /// </summary>
    [Serializable]
    public sealed class AverageValueLine : MultiChannelCalculatedValueLine
    {
        public AverageValueLine() { }

        private AverageValueLine(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }

        #region Properties

        /// <summary>
        ///  Gets the user friendly name of the alarm class
        /// </summary>
        public override string Name
        {
            get { return StatisticsRes.AverageName; }
        }

        public override string Description
        {
            get { return StatisticsRes.AverageDesc; }
        }

        protected override string DefaultDisplayLabel
        {
            get { return LineManagementRes.AverageDefaultLabel; }
        }

        protected override double GetCalculatedValueInternal(IEnumerable<DataGraphProvider> visibleChannelsWithData)
        {
            // Flattens the values of all channels into one sequence before averaging, so a channel
            // with more points weighs more: values 1, 2, 3 and 10 give 16 / 4 = 4. LINQ Average
            // throws on an empty sequence.
            return visibleChannelsWithData
                .SelectMany(a => a.View.Values.Select(e => e.Value))
                .Average();
        }

        #endregion
    }
}
