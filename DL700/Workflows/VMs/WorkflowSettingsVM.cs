/*
 * Holds an editable copy of a workflow's retry and failure-email settings for binding in a view,
 * and reports each edit through a caller-supplied save action. The constructor copies the values
 * out of a WorkflowSettings, and the property setters and recipient commands change those copies
 * and then call SaveChanges. SaveChanges invokes the save action when one was given. ToSettings
 * builds a new WorkflowSettings from the current values, so the original object passed in is never
 * written to.
 */
namespace LORRIRIA.Workflows.VMs
{
    using ObdaLio.Helpers;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;
    using ObdaLio.ViewModels;
    using LORRIRIA.Controls;
    using LORRIRIA.Email;
    using LORRIRIA.Helper_Classes;
    using LORRIRIA.Properties;
    using LORRIRIA.Security;

    public class WorkflowSettingsVM : ViewModelViewServiceBase
    {
        #region Members

        /// <summary>
        /// Unlike the other flags, this one is never passed to the save action and is not part of
        /// ToSettings; it only lives on the view model.
        /// </summary>
        private bool _overrideDefaultSettings;
        private bool _isActionRetryEnabled;
        private int _actionRetryCount;
        private bool _isFailureEmailEnabled;

        /// <summary>
        /// Optional callback run after every persisted edit; it may be null, in which case edits
        /// stay in memory only.
        /// </summary>
        private readonly Action _saveAction;
        private readonly ICommand _addEmailRecipientsCommand;
        private readonly ICommand _removeEmailRecipientsCommand;

        /// <summary>
        /// Computed once at construction, so a permission change later does not update this flag,
        /// whereas the commands re-check permission on every CanExecute.
        /// </summary>
        private readonly bool _areSettingsEditable;
        private readonly ObservableCollection<Contact> _emailRecipients;
        private readonly SelectedItemCollectionVM2<Contact> _emailRecipientsVM;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowSettingsVM"/> class.
        /// </summary>
        public WorkflowSettingsVM(ViewService viewService, WorkflowSettings settings, Action saveAction, bool overrideDefault = false)
            : base(viewService)
        {
            _saveAction = saveAction;

            _overrideDefaultSettings = overrideDefault;

            _isActionRetryEnabled = settings.IsActionRetryEnabled;
            _actionRetryCount = settings.ActionRetryCount;
            _isFailureEmailEnabled = settings.IsFailureEmailEnabled;

            // Recipients are copied into a new collection, so adding or removing here does not
            // alter the list held by the source settings.
            _emailRecipients = new ObservableCollection<Contact>(settings.EmailRecipients);
            // Must follow the assignment above, because the EmailRecipients getter returns
            // _emailRecipients and would be null earlier; the selection view model wraps that same
            // collection.
            _emailRecipientsVM = new SelectedItemCollectionVM2<Contact>(EmailRecipients);

            _areSettingsEditable = Secure.CurrentUserHasPermission(UserPermissions.ManageWorkflows);

            _addEmailRecipientsCommand = new RelayCommand(_ => AddEmailRecipients(),
                a => Secure.CurrentUserHasPermission(UserPermissions.ManageWorkflows));

            // Removing is enabled only when the user has the permission and at least one recipient
            // is selected, so it is disabled on an empty selection.
            _removeEmailRecipientsCommand = new RelayCommand(_ => RemoveEmailRecipients(),
                _ => Secure.CurrentUserHasPermission(UserPermissions.ManageWorkflows) &&
                     _emailRecipientsVM.SelectedItems.Any());
        }

        #endregion

        #region Interface

        #region Properties

        /// <summary>
        /// Gets a value indicating whether [are settings editable].
        /// </summary>
        public bool AreSettingsEditable
        {
            get { return _areSettingsEditable; }
        }

        /// <summary>
        /// Gets or sets if the settings should override the default settings
        /// </summary>
        public bool OverrideDefaultSettings
        {
            get { return _overrideDefaultSettings; }
            set
            {
                if (_overrideDefaultSettings == value)
                    return;

                // Raises the change notification but, unlike the setters below, does not call
                // SaveChanges.
                _overrideDefaultSettings = value;
                OnPropertyChanged("OverrideDefaultSettings");
            }
        }

        /// <summary>
        /// Gets or sets if the actions should be retried on failure.
        /// </summary>
        public bool IsActionRetryEnabled
        {
            get { return _isActionRetryEnabled; }
            set
            {
                if (_isActionRetryEnabled == value)
                    return;

                // The save action runs before the change notification, so listeners see the value
                // already saved; setting an equal value returns above without saving.
                _isActionRetryEnabled = value;
                SaveChanges();
                OnPropertyChanged("IsActionRetryEnabled");
            }
        }

        /// <summary>
        /// Gets or sets the number of times an action should be retried before failing.
        /// </summary>
        public int ActionRetryCount
        {
            get { return _actionRetryCount; }
            set
            {
                if (_actionRetryCount == value)
                    return;

                _actionRetryCount = value;
                SaveChanges();
                OnPropertyChanged("ActionRetryCount");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether emails should be sent when a workflow fails.
        /// </summary>
        public bool IsFailureEmailEnabled
        {
            get { return _isFailureEmailEnabled; }
            set
            {
                if (_isFailureEmailEnabled == value)
                    return;

                _isFailureEmailEnabled = value;
                SaveChanges();
                OnPropertyChanged("IsFailureEmailEnabled");
            }
        }

        /// <summary>
        /// Gets the collection of Email Recipients if the workflow should fail.
        /// </summary>
        public ObservableCollection<Contact> EmailRecipients
        {
            get { return _emailRecipients; }
        }

        /// <summary>
        /// Gets the email recipients VM.
        /// </summary>
        public SelectedItemCollectionVM2<Contact> EmailRecipientsVM
        {
            get { return _emailRecipientsVM; }
        }

        /// <summary>
        /// Gets the add email recipients command.
        /// </summary>
        public ICommand AddEmailRecipientsCommand
        {
            get { return _addEmailRecipientsCommand; }
        }

        /// <summary>
        /// Gets the remove email recipients command.
        /// </summary>
        public ICommand RemoveEmailRecipientsCommand
        {
            get { return _removeEmailRecipientsCommand; }
        }

        #endregion

        #endregion

        #region Implementation

        #region Methods

        private void AddEmailRecipients()
        {
            // The dialog lists only contacts from preferences that are not already recipients,
            // which keeps duplicates from being offered.
            var dialog = new ListSelectionDialog(Preferences.Contacts.Except(EmailRecipients), Resources.AddContacts, false);
            var dialogService = new ViewService(dialog);
            if (ViewService.ShowDialog(dialog) == true)
            {
                foreach (Contact contact in dialog.SelectedItems) 
                    EmailRecipients.Add(contact);
            }

            // Runs whether or not the dialog was confirmed, so cancelling still calls the save
            // action with an unchanged list.
            SaveChanges();
        }

        private void RemoveEmailRecipients()
        {
            // The selection is copied into an array first, so the loop walks a fixed snapshot
            // instead of the live selected items while recipients are removed.
            foreach (var contact in _emailRecipientsVM.SelectedItems.ToArray()) 
                EmailRecipients.Remove(contact);

            SaveChanges();
        }

        /// <summary>
        /// Gets the settings as edited.
        /// </summary>
        public WorkflowSettings ToSettings()
        {
            // Recipients are copied with ToList, so later edits to this view model do not change
            // the returned object.
            return new WorkflowSettings
            {
                IsActionRetryEnabled = IsActionRetryEnabled,
                ActionRetryCount = ActionRetryCount,
                IsFailureEmailEnabled = IsFailureEmailEnabled,
                EmailRecipients = EmailRecipients.ToList()
            };
        }

        private void SaveChanges()
        {
            // With no save action supplied, edits are kept only in this view model until
            // ToSettings is read.
            if (_saveAction == null)
                return;

            _saveAction();
        }

        #endregion

        #endregion
    }
}
