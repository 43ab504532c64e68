/*
 * Groups alarm conditions and actions with settings for how the conditions combine
 * (AllConditions), how often actions run, and a custom action time span. A new rule starts
 * enabled, requires all conditions, and holds one blank condition and one blank action.
 * HasTriggered and LastTrigger hold run-time trigger state and are marked to be skipped by
 * serialization. Clone builds independent condition and action collections from each item's
 * GetBasicClone, then copies across the fields those clones leave out.
 */
using VelleNix;
using MTCommon.Extensions;
using LORRIRIA.Properties;
using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace LORRIRIA.Alarming
{
    [Serializable]
    public class AlarmRule : MTCommon.NotifyPropertyChangedBase, ICloneable
    {
        private bool _enabled;
        private bool _allConditions;
        private AlarmActionFrequency _actionFrequency;
        private string _name = string.Empty;
        /// <summary>
        /// The custom action span defaults to 1 Minute.
        /// </summary>
        private int _customAlarmActionTime = 1;
        private AlarmRuleThresholdInterval _customAlarmActionInterval = AlarmRuleThresholdInterval.Minutes;
        private ObservableCollection<AlarmCondition> _conditions;
        private ObservableCollection<AlarmAction> _actions;
        /// <summary>
        /// The trigger flag and last trigger time are not serialized.
        /// </summary>
        [NonSerialized]
        private bool _triggered;
        [NonSerialized]
        private DateTime _lastTrigger = MTCommon.Extensions.DateTimeExtensions.MinValueUTC;

        #region Constructors
        public AlarmRule()
        {
            // A rule always starts with one empty condition and one empty action, so there is
            // something to edit in each list.
            AlarmConditions = new ObservableCollection<AlarmCondition>();
            AlarmConditions.Add(new AlarmCondition());
            Actions = new ObservableCollection<AlarmAction>() { new AlarmAction() };
            Enabled = true;
            AllConditions = true;
        }
        #endregion

        #region Properties
        public string Name
        {
            get { return _name; }
            // The change notification is raised even when the name is unchanged.
            set 
            {
                if (value != _name)
                {
                    _name = value; 
                }
                OnPropertyChanged("Name");
            }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
                OnPropertyChanged("Enabled");
            }
        }

        public bool AllConditions
        {
            get { return _allConditions; }
            set
            {
                _allConditions = value;
                OnPropertyChanged("AllConditions");
            }
        }

        public AlarmActionFrequency ActionFrequency
        {
            get { return _actionFrequency; }
            set
            {
                _actionFrequency = value;
                OnPropertyChanged("ActionFrequency");
            }
        }

        public int CustomAlarmActionTime
        {
            get { return _customAlarmActionTime; }
            set
            {
                _customAlarmActionTime = value;
                OnPropertyChanged("CustomAlarmActionTime");
            }
        }

        public AlarmRuleThresholdInterval CustomAlarmActionInterval
        {
            get { return _customAlarmActionInterval; }
            set
            {
                _customAlarmActionInterval = value;
                OnPropertyChanged("CustomAlarmActionInterval");
            }
        }

        /// <summary>
        /// Unlike the other properties, replacing AlarmConditions or Actions raises no change
        /// notification.
        /// </summary>
        public ObservableCollection<AlarmCondition> AlarmConditions
        {
            get { return _conditions; }
            set 
            { 
                _conditions = value; 
            }
        }

        public ObservableCollection<AlarmAction> Actions
        {
            get { return _actions; }
            set 
            { 
                _actions = value; 
            }
        }

        public bool HasTriggered
        {
            get { return _triggered; }
            set { _triggered = value; }
        }

        public DateTime LastTrigger
        {
            get { return _lastTrigger; }
            set { _lastTrigger = value; }
        }
        #endregion

        #region Clone
        /// <summary>
        /// The constructor's default condition and action are discarded and replaced by new
        /// collections, so the clone shares no collection with the source.
        /// </summary>
        public object Clone()
        {
            AlarmRule clone = new AlarmRule();
            clone.Name = this.Name;
            clone.Enabled = this.Enabled;
            clone.AllConditions = this.AllConditions;
            clone.ActionFrequency = this.ActionFrequency;
            clone.CustomAlarmActionTime = this.CustomAlarmActionTime;
            clone.CustomAlarmActionInterval = this.CustomAlarmActionInterval;
            // Trigger state is copied too, so the clone resumes from the same point as the source.
            clone.HasTriggered = this.HasTriggered;
            clone.LastTrigger = this.LastTrigger;
            clone.AlarmConditions = new ObservableCollection<AlarmCondition>();
            foreach (AlarmCondition c in this.AlarmConditions)
            {
                // GetBasicClone leaves out Amount and Reading, so they are copied on the next
                // lines; the unit, threshold and interval come from GetBasicClone.
                AlarmCondition d = (AlarmCondition)c.GetBasicClone();
                // GetBasic Clone only clones the device information, not the readings, so need to set the readings next.
                d.Amount = c.Amount;
                d.Reading = c.Reading;
                clone.AlarmConditions.Add(d);
            }
            clone.Actions = new ObservableCollection<AlarmAction>();
            foreach (AlarmAction r in this.Actions)
            {
                // Contact and ExecutablePath are set from the source action after the basic clone.
                AlarmAction d = (AlarmAction)r.GetBasicClone(); // clone only device information for action
                d.Contact = r.Contact;
                d.ExecutablePath = r.ExecutablePath;
                clone.Actions.Add(d);
            }
            return clone;
        }
        #endregion
    }
}
