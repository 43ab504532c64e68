/*
 * Stores a named, serializable comment template; assigning Name or Comments raises a change
 * notification only when the new value differs from the current one.
 */
using MTCommon;
using System;

namespace LORRIRIA
{
    /// <summary>
    /// An alarm acknowledgment with just a name and a comment for comment templates
    /// </summary>
    [Serializable()]
    public class AlarmAcknowledgementCommentTemplate : NotifyPropertyChangedBase
    {
        private string _name;
        private string _comments;

        public string Name
        {
            get { return _name; }
            set
            {
                if (Equals(_name, value))
                {
                    return;
                }
                _name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// This text is copied into an acknowledgement's comments when the template is picked in
        /// the acknowledgement view model.
        /// </summary>
        public string Comments
        {
            get { return _comments; }
            set
            {
                if (Equals(_comments, value))
                {
                    return;
                }
                _comments = value;
                OnPropertyChanged("Comments");
            }
        }
    }
}
