/*
 * Edits a workflow through copies. The constructor clones its triggers and actions and copies its
 * name, trigger mode, manual-start flag and settings, and the commands change only those copies.
 * Save checks the copies; when they pass, it writes them back into the workflow and closes the
 * dialog with a true result. When a check fails, it shows a message and leaves the workflow as it
 * was.
 */
namespace LORRIRIA.Workflows.VMs
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using ObdaLio.Helpers;
    using LORRIRIA.Helper_Classes;
    using LORRIRIA.Properties;
    using LORRIRIA.Workflows.WorkFlowActions;
    using LORRIRIA.Workflows.WorkFlowTriggers;

    /// <summary>
    /// The view model of the workflow edit dialog: name, triggers with their targets, how they combine, the actions in order
    /// and the workflow's own settings. Save checks them and writes them to the workflow.
    /// </summary>
    public class EditWorkFlowVM : ViewModelViewServiceBase
    {
        private readonly WorkFlow _workflow;
        private readonly ObservableCollection<WorkFlowTriggerVM> _triggers;
        private readonly ObservableCollection<WorkFlowAction> _actions;
        private readonly WorkflowSettingsVM _settings;
        private string _name;
        private bool _anyTrigger;
        private bool _allowManualStart;

        public EditWorkFlowVM(WorkFlow workflow, ViewService service, bool isNew)
            : base(service)
        {
            _workflow = workflow;
            IsNew = isNew;
            _name = workflow.Name;
            _anyTrigger = workflow.TriggerMode == WorkFlowTriggerMode.Or;
            _allowManualStart = workflow.AllowManualStart;
            // The triggers are cloned, so the workflow's own triggers stay untouched until Save
            // puts the clones in their place.
            _triggers = new ObservableCollection<WorkFlowTriggerVM>(workflow.Triggers.Select(a => new WorkFlowTriggerVM(a.Clone(), service)));
            // A workflow without triggers still gets one empty row to fill in.
            if (_triggers.Count == 0)
                _triggers.Add(new WorkFlowTriggerVM(null, service));
            _actions = new ObservableCollection<WorkFlowAction>(workflow.Actions.Select(a => a.Clone()));
            // These are templates to copy from, taken from ActivatorHelper; any
            // WorkflowFailureAction is kept out of the list the user picks from.
            AvailableActions = ActivatorHelper.Activate<WorkFlowAction>().Where(a => !(a is WorkflowFailureAction)).ToList();
            // A workflow with no settings of its own is shown with the default workflow settings.
            _settings = new WorkflowSettingsVM(service, workflow.Settings ?? Preferences.DefaultWorkflowSettings, null, workflow.OverrideDefaultSettings);

            AddTriggerCommand = new RelayCommand(_ => _triggers.Add(new WorkFlowTriggerVM(null, service)));
            // Disabled while only one row is left, so there is always at least one trigger row.
            RemoveTriggerCommand = new RelayCommand(a => _triggers.Remove((WorkFlowTriggerVM)a), a => a is WorkFlowTriggerVM && _triggers.Count > 1);
            // Adds a clone, so a template from AvailableActions never enters the workflow and the
            // same kind can be added more than once as separate actions.
            AddActionCommand = new RelayCommand(a => _actions.Add(((WorkFlowAction)a).Clone()), a => a is WorkFlowAction);
            RemoveActionCommand = new RelayCommand(a => _actions.Remove((WorkFlowAction)a), a => a is WorkFlowAction);
            SaveCommand = new RelayCommand(_ => Save());
        }

        public bool IsNew { get; private set; }

        public string Name
        {
            get { return _name; }
            set
            {
                if (_name == value)
                    return;
                _name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>Run the actions when any trigger fires (otherwise all must).</summary>
        public bool AnyTrigger
        {
            get { return _anyTrigger; }
            set
            {
                if (_anyTrigger == value)
                    return;
                _anyTrigger = value;
                OnPropertyChanged("AnyTrigger");
            }
        }

        public bool AllowManualStart
        {
            get { return _allowManualStart; }
            set
            {
                if (_allowManualStart == value)
                    return;
                _allowManualStart = value;
                OnPropertyChanged("AllowManualStart");
            }
        }

        public ObservableCollection<WorkFlowTriggerVM> Triggers
        {
            get { return _triggers; }
        }

        public ObservableCollection<WorkFlowAction> Actions
        {
            get { return _actions; }
        }

        /// <summary>One of each action kind, to add a copy of.</summary>
        public IList<WorkFlowAction> AvailableActions { get; private set; }

        public WorkflowSettingsVM Settings
        {
            get { return _settings; }
        }

        public ICommand AddTriggerCommand { get; private set; }
        public ICommand RemoveTriggerCommand { get; private set; }
        public ICommand AddActionCommand { get; private set; }
        public ICommand RemoveActionCommand { get; private set; }
        public ICommand SaveCommand { get; private set; }

        private void Save()
        {
            string error = null;
            // The checks run in this order, and only the first failure's message is shown. They
            // reject a blank name, then a trimmed name equal, ignoring case in the current
            // culture, to another workflow's name. Next come any trigger row lacking a valid
            // trigger or a valid target, and last an empty or invalid action list.
            if (string.IsNullOrWhiteSpace(Name))
                error = WorkflowsRes.IncompleteInfo;
            else if (Preferences.Workflows.Any(a => a != _workflow && string.Equals(a.Name, Name.Trim(), System.StringComparison.CurrentCultureIgnoreCase)))
                error = WorkflowsRes.WorkflowExists;
            else if (_triggers.Any(a => a.SelectedTrigger == null || !a.SelectedTrigger.IsValid() || a.TargetVM.SelectedTarget == null || !a.TargetVM.SelectedTarget.IsValid()))
                error = WorkflowsRes.ConditionsNotValid;
            else if (_actions.Count == 0 || _actions.Any(a => !a.IsValid()))
                error = WorkflowsRes.ActionsNotValid;
            if (error != null)
            {
                ViewService.ShowMessage(error, WorkflowsRes.WorkflowPropertiesTitle, MessageBoxButton.OK);
                return;
            }

            // Stored trimmed, the same form that the duplicate check compared.
            _workflow.Name = Name.Trim();
            _workflow.TriggerMode = AnyTrigger ? WorkFlowTriggerMode.Or : WorkFlowTriggerMode.And;
            _workflow.AllowManualStart = AllowManualStart;
            // Triggers and actions are replaced as a whole, in the order shown in the dialog.
            _workflow.Triggers.Clear();
            foreach (var trigger in _triggers)
            {
                // SelectedTrigger cannot be null here, because the checks rejected any row without
                // one; the row's chosen target is attached to it.
                trigger.SelectedTrigger.Target = trigger.TargetVM.SelectedTarget;
                // Each saved trigger takes the workflow's current enabled state.
                trigger.SelectedTrigger.IsEnabled = _workflow.Enabled;
                _workflow.Triggers.Add(trigger.SelectedTrigger);
            }
            _workflow.Actions.Clear();
            foreach (var action in _actions)
                _workflow.Actions.Add(action);
            _workflow.OverrideDefaultSettings = _settings.OverrideDefaultSettings;
            // Without the override no settings are stored, and the constructor will then show the
            // defaults again.
            _workflow.Settings = _settings.OverrideDefaultSettings ? _settings.ToSettings() : null;
            // Closes with a true result only after the write-back is done.
            ViewService.Close(true);
        }
    }
}
