/*
 * Exposes an alarm acknowledgement to a view. Action and Comments pass straight through to a
 * privately held AlarmAcknowledgement. The list of comment templates is read from Preferences each
 * time it is requested. Choosing a template copies its comment text into Comments, which
 * overwrites whatever was typed before.
 */
using LORRIRIA.Helper_Classes;
using System;
using System.Collections.ObjectModel;

namespace LORRIRIA
{
    /// <summary>
    /// A view model connecting an AlarmAcknowledgementWindow to an AlarmAcknowledgement
    /// </summary>
    public class AlarmAcknowledgementVM : ViewModelViewServiceBase
    {
        private AlarmAcknowledgement _acknowledgement;
        private AlarmAcknowledgementCommentTemplate _selectedCommentTemplate;

        public AlarmAcknowledgementVM(ViewService service)
            : base(service)
        {
            _acknowledgement = new AlarmAcknowledgement();
        }


        /// <summary>
        /// the action (fixit or ignore)
        /// </summary>
        public string Action
        {
            get { return _acknowledgement.ActionName; }
            set
            {
                _acknowledgement.ActionName = value;
                // This raises the view model's own property name, and does so on every assignment,
                // even when the wrapped model ignored an unchanged value.
                base.OnPropertyChanged("Action");
            }
        }

        /// <summary>
        /// comments
        /// </summary>
        public string Comments
        {
            get { return _acknowledgement.Comments; }
            set
            {
                _acknowledgement.Comments = value;
                base.OnPropertyChanged("Comments");
            }
        }

        /// <summary>
        /// list of all comment templates that exist in preferences
        /// </summary>
        public ObservableCollection<AlarmAcknowledgementCommentTemplate> CommentTemplates
        {
            get { return Preferences.AlarmCommentTemplates; }

        }

        /// <summary>
        /// the selected comment template
        /// </summary>
        public AlarmAcknowledgementCommentTemplate SelectedTemplate
        {
            get { return _selectedCommentTemplate; }
            set
            {
                if (Equals(_selectedCommentTemplate, value))
                    return;
                _selectedCommentTemplate = value;
                // A null selection keeps the existing comments instead of clearing them. Setting
                // Comments through the property also raises its notification.
                if (_selectedCommentTemplate != null)
                    Comments = _selectedCommentTemplate.Comments;
                OnPropertyChanged("SelectedTemplate");

            }
        }
    }
}
