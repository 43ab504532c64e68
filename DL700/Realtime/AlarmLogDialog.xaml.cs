using LORRIRIA.Alarming;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA.Realtime
{
    /// <summary>
    /// Provides an object to record instances of alarming in the alarm log.
    /// </summary>
    [Serializable]
    public class AlarmLogDialogEntry : ISerializable
    {
        private const string AlarmRuleSerializationName = "AlarmRule";
        private const string MetConditionsSerializationName = "MetConditions";
        private const string TriggerTimeSerializationName = "TriggerTime";

        /// <summary>
        /// Temporary value to store the deserialized condition viewmodels.
        /// These are evaluated in <see cref="OnDeserialized(StreamingContext)"/>
        /// </summary>
        private IEnumerable<AlarmConditionViewModel> _deserializedMetConditions;
        /// <summary>
        /// Gets the conditions.
        /// </summary>
        private IEnumerable<AlarmConditionViewModel> _conditions;

        /// <summary>
        /// Gets the alarm rule.
        /// </summary>
        private AlarmRule _alarmRule;
        /// <summary>
        /// Gets the trigger time.
        /// </summary>
        private DateTime _triggerTime;

        public AlarmLogDialogEntry(AlarmRule rule, DateTime triggerTime, IEnumerable<AlarmConditionViewModel> metConditions)
        {
            _alarmRule = rule;
            _triggerTime = triggerTime;
            _conditions = metConditions;
        }

        /// <summary>
        /// The conditions are parked in _deserializedMetConditions until OnDeserialized. During an
        /// ISerializable constructor, objects from the graph are not guaranteed to be fully
        /// populated.
        /// </summary>
        public AlarmLogDialogEntry(SerializationInfo info, StreamingContext context)
        {
            foreach (SerializationEntry entry in info)
            {
                switch (entry.Name)
                {
                    case AlarmRuleSerializationName:
                        _alarmRule = (AlarmRule)info.GetValue(entry.Name, typeof(AlarmRule));
                        break;
                    case MetConditionsSerializationName:
                        _deserializedMetConditions = (IEnumerable<AlarmConditionViewModel>)info.GetValue(entry.Name, typeof(IEnumerable<AlarmConditionViewModel>));
                        break;
                    case TriggerTimeSerializationName:
                        _triggerTime = info.GetDateTime(entry.Name);
                        // This relies on AlarmRule being read before TriggerTime. GetObjectData
                        // adds AlarmRule first, so keep that order there.
                        _alarmRule.LastTrigger = _triggerTime;
                        break;
                }
            }
        }

        // Keep this <summary> property description comment single-line so it shows up as a tooltip in XAML editing
        /// <summary>
        /// Gets the alarm rule.
        /// </summary>
        public AlarmRule AlarmRule => this._alarmRule;
		// Keep this <summary> property description comment single-line so it shows up as a tooltip in XAML editing
		/// <summary>
		/// Gets the trigger time.
		/// </summary>
		public DateTime TriggerTime => this._triggerTime;
		// Keep this <summary> property description comment single-line so it shows up as a tooltip in XAML editing
		/// <summary>
		/// Gets the conditions.
		/// </summary>
		public IEnumerable<AlarmConditionViewModel> Conditions => this._conditions;

		/// <summary>
		/// The names must match the serialization constructor's cases. AlarmRule must stay ahead of
		/// TriggerTime.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(AlarmRuleSerializationName, _alarmRule);
            info.AddValue(MetConditionsSerializationName, _conditions);
            info.AddValue(TriggerTimeSerializationName, _triggerTime);
        }

        /// <summary>
        /// Method called when deserialization is complete.
        /// </summary>
        /// <param name="context">Streaming context.</param>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // Conditions stays null until this point. It also stays null if no MetConditions entry
            // was saved.
            _conditions = _deserializedMetConditions;
            _deserializedMetConditions = null;
        }
    }
}
