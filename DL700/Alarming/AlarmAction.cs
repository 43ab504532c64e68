/*
 * Holds one alarm action setting: a rule action kind, an executable path and a contact. Each
 * assignment raises a change notification, with no check for an unchanged value. New instances
 * default to the Popup action with an empty path.
 */
using LORRIRIA.Email;
using System;
using MTCommon;

namespace LORRIRIA.Alarming
{
    [Serializable]
    public class AlarmAction : NotifyPropertyChangedBase, IAlarmPart
    {
        private AlarmRuleAction action;
        private string actionText = string.Empty;
        private Contact contact;

        public AlarmAction()
        {
            ExecutablePath = string.Empty;
            Action = AlarmRuleAction.Popup;
        }

        public AlarmRuleAction Action
        {
            get { return action; }
            set
            {
                action = value;
                OnPropertyChanged("Action");
            }
        }
        
        public string ExecutablePath
        {
            get { return actionText; }
            set
            {
                actionText = value;
                OnPropertyChanged("ExecutablePath");
            }
        }

        public Contact Contact
        {
            get { return contact; }
            set { 
                contact = value;
                OnPropertyChanged("Contact");
            }
        }

        /// <summary>
        /// Only the action kind is copied. The clone keeps the constructor's empty path and a null
        /// contact, so it is not a full copy.
        /// </summary>
        public IAlarmPart GetBasicClone()
        {
            AlarmAction clone = new AlarmAction();
            clone.Action = Action;
            
            return clone;
        }
    }
}
