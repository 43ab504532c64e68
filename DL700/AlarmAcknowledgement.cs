/*
 * Holds the action name and free-text comments of an alarm acknowledgement, raising a
 * property-change notification through the base class only when either value actually changes.
 */
using MTCommon;

namespace LORRIRIA
{
    /// <summary>
    /// Acknowledgement containing an action and comments
    /// </summary>
    public class AlarmAcknowledgement : NotifyPropertyChangedBase
    {
        private string _actionName;
        private string _comments;

        /// <summary>
        /// Fixit or ignore
        /// </summary>
        public string ActionName
        {
            get { return _actionName; }
            set
            {
                // Equals here is the static object.Equals, so a null value compares safely, and
                // assigning the same value again (including null over null) returns without
                // raising a notification.
                if (Equals(_actionName, value))
                    return;
                _actionName = value;
                OnPropertyChanged("ActionName");
            }
        }

        /// <summary>
        /// comments
        /// </summary>
        public string Comments
        {
            get { return _comments; }
            set
            {
                if (Equals(_comments, value))
                    return;
                _comments = value;
                OnPropertyChanged("Comments");
            }
        }
    }
}
