/*
 * Pairs one alarm condition with the met results found for it and renders both as text. The
 * results list starts empty. Callers fill it through DeviceResults, because that property hands
 * out the mutable list itself.
 */
using System.Collections.Generic;
using System.Text;
using LORRIRIA.Alarming;

namespace LORRIRIA
{
    /// <summary>
    /// Combines a condition and its respective results for use in MetTest reports
    /// </summary>
    public class AlarmConditionParametersPair
    {
        private readonly AlarmCondition _condition;
        private readonly IList<MetAlarmCondition> _deviceResults;

        public AlarmConditionParametersPair(AlarmCondition condition)
        {
            _condition = condition;
            _deviceResults = new List<MetAlarmCondition>();
        }

        /// <summary>
        /// The condition
        /// </summary>
        public AlarmCondition Condition
        {
            get { return _condition; }
        }

        /// <summary>
        /// The condition results
        /// </summary>
        public IList<MetAlarmCondition> DeviceResults
        {
            get { return _deviceResults; }
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            builder.AppendLine(_condition.ToString());
            foreach (MetAlarmCondition result in _deviceResults)
            {
                // Each result goes on its own tab-indented line under the condition's line. For
                // example, a condition with two results gives three lines in total.
                builder.AppendLine("\t" + result.ToString());
            }
            return builder.ToString();
        }
    }
}
