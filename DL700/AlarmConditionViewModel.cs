using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using LORRIRIA.Alarming;
using System.Linq;
using MTCommon;
using System.Collections.ObjectModel;

namespace LORRIRIA
{
    /// <summary>
    /// The viewmodel for an alarm condition
    /// </summary>
    [Serializable]
    public class AlarmConditionViewModel : NotifyPropertyChangedBase, ISerializable
    {
        /// <summary>
        /// These strings are the keys in the serialized data; renaming them stops earlier stored
        /// objects from being read back.
        /// </summary>
        private const string ConditionSerializationName = "Condition";
        private const string ResultsSerializationName = "Results";
        private const string IsMetSerializationName = "IsMet";

        /// <summary>
        /// Because this is a read only collection, it can't be deserialized into directly,
        /// so we need to store its value as temp before it is somewhere the
        /// deserializer can write to
        /// </summary>
        private IEnumerable<MetAlarmCondition> _deserializedResults;

        private AlarmCondition _condition;

        /// <summary>
        /// The alarm occurrences that fullfil the condition
        /// </summary>
        private ReadOnlyCollection<MetAlarmCondition> _results;

        /// <summary>
        /// Gets whether or not the condition has been met
        /// </summary>
        private bool _isMet;

        /// <summary>
        /// required for serialization
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public AlarmConditionViewModel(SerializationInfo info, StreamingContext context)
        {
            // Walking the entries instead of asking for each key lets a missing key be skipped
            // rather than throw, leaving that field at its default of null or false.
            SerializationInfoEnumerator enumerator = info.GetEnumerator();
            while (enumerator.MoveNext())
            {
                SerializationEntry entry = enumerator.Current;
                switch (entry.Name)
                {
                    case ConditionSerializationName:
                        _condition = info.GetValue(ConditionSerializationName, typeof(AlarmCondition)) as AlarmCondition;
                        break;
                    case ResultsSerializationName:
                        // Results are held in this temp field and wrapped in OnDeserialized; if no
                        // Results entry exists, Results stays null.
                        _deserializedResults = info.GetValue(ResultsSerializationName, typeof(IEnumerable<MetAlarmCondition>)) as IEnumerable<MetAlarmCondition>;
                        break;
                    case IsMetSerializationName:
                        _isMet = info.GetBoolean(IsMetSerializationName);
                        break;
                }
            }
        }

        /// <summary>
        /// Create a new alarm condition viewmodel
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="isMet"></param>
        /// <param name="conditionResults"></param>
        public AlarmConditionViewModel(AlarmCondition condition, bool isMet, IList<MetAlarmCondition> conditionResults)
        {
            _condition = condition;
            _isMet = isMet;
            // ReadOnlyCollection wraps the caller's list without copying it, so later changes to
            // that list show through Results.
            _results = new ReadOnlyCollection<MetAlarmCondition>(conditionResults);
        }

        /// <summary>
        /// The condition that was examined
        /// </summary>
        public AlarmCondition Condition
        {
            get { return _condition; }
        }

        /// <summary>
        /// The alarm occurrences that fullfil the condition
        /// </summary>
        public ReadOnlyCollection<MetAlarmCondition> Results
        {
            get { return _results; }
        }

        /// <summary>
        /// Gets whether or not the condition has been met
        /// </summary>
        public bool IsMet
        {
            get { return _isMet; }
        }

        /// <summary>
        /// Annotates all the datasets that are part of the condition.
        /// </summary>
        /// <param name="annotation"></param>
        public void AnnotateDataset(string annotation)
        {
            foreach (MetAlarmCondition result in Results)
            {
                result.Annotate(annotation);
            }
        }

        #region ISerializable Members
        /// <summary>
        /// required for serialization
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(ConditionSerializationName, Condition);
            // Written as an array, which the deserializing constructor reads back as an
            // IEnumerable of results.
            info.AddValue(ResultsSerializationName, Results.ToArray());
            info.AddValue(IsMetSerializationName, IsMet);
        }
        #endregion

        /// <summary>
        /// On deserialization, it is required that Results be serialized in the temp value,
        /// so we need to move them over to the appropriate location for
        /// getting the value back out.
        /// </summary>
        /// <param name="context"></param>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // Runs once the whole object graph is deserialized; ToList copies the results into a
            // list owned by this object, and the temp field is then cleared.
            if (_deserializedResults != null)
            {
                _results = new ReadOnlyCollection<MetAlarmCondition>(_deserializedResults.ToList());
                _deserializedResults = null;
            }
        }
    }
}
