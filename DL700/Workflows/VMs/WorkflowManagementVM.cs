/*
 * A view model for managing scheduled workflows: it loads the workflow list from Preferences,
 * refreshes each workflow's next run time, and exposes commands whose availability depends on the
 * current user's permissions and on the selection. Adding, editing, deleting and toggling all
 * change the shared Workflows collection, assign it back to Preferences.Workflows and write an
 * audit trail entry. Add, duplicate and edit go through DisplayEditDialog, and only a saved dialog
 * changes the list. Enable and manual run first pass through ConfirmConflictingWorkflows, which
 * asks the user before going ahead with workflows that share devices with others.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using ObdaLio.Helpers;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Security;
using LORRIRIA.Workflows.UI;
using LORRIRIA.Workflows.WorkFlowTriggers;
using LORRIRIA.Workflows.WorkFlowActions;
using LORRIRIA.Properties;

namespace LORRIRIA.Workflows.VMs {

	public class WorkflowManagementVM : MTCommon.NotifyPropertyChangedBase {
		
        private readonly ViewService _viewService;

        private readonly ObservableCollection<WorkFlow> _workflows;
        /// <summary>
        /// Starts empty and is filled by the view's selection; every command predicate except Add
        /// and Close reads it.
        /// </summary>
        private readonly ObservableCollection<WorkFlow> _selectedWorkflows;

		private readonly ICommand _addCommand;
		private readonly ICommand _editCommand;
        private readonly ICommand _deleteCommand;
        private readonly ICommand _duplicateCommand;
        private readonly ICommand _runCommand;
        private readonly ICommand _enableCommand;
        private readonly ICommand _disableCommand;

		private readonly ICommand _closeCommand;

		/// <summary>
		/// Its save callback converts the settings back with ToSettings and stores them in
		/// Preferences.DefaultWorkflowSettings.
		/// </summary>
		private readonly WorkflowSettingsVM _defaultSettings;

		#region ---------- Properties and setters ---------

        public ObservableCollection<WorkFlow> Workflows {
			get { return _workflows; }
		}

        public ObservableCollection<WorkFlow> SelectedWorkflows {
			get { return _selectedWorkflows; }
		}

		public WorkflowSettingsVM DefaultSettings {
			get { return _defaultSettings; }
		}

		#endregion

		#region ----------- Commands ------------

        public ICommand AddCommand {
			get { return _addCommand; }
		}

		public ICommand EditCommand {
			get { return _editCommand; }
		}

        public ICommand DeleteCommand {
			get { return _deleteCommand; }
		}

        public ICommand DuplicateCommand {
			get { return _duplicateCommand; }
		}

        public ICommand RunCommand {
			get { return _runCommand; }
		}

		public ICommand EnableCommand {
			get { return _enableCommand; }
		}

		public ICommand DisableCommand {
			get { return _disableCommand; }
		}

		public ICommand CloseCommand {
			get { return _closeCommand; }
		}

		#endregion
        
		public WorkflowManagementVM(ViewService viewService) {
			_viewService = viewService;

            _workflows = Preferences.Workflows;
            // Recomputes schedules on load so the list shows current next run times.
            foreach (WorkFlow wf in _workflows)
                wf.UpdateNextRunTime();

            _selectedWorkflows = new ObservableCollection<WorkFlow>();
            
			// The callback reads DefaultSettings only when it is invoked, after the constructor
			// has assigned _defaultSettings.
			_defaultSettings = new WorkflowSettingsVM(viewService, Preferences.DefaultWorkflowSettings, () => { Preferences.DefaultWorkflowSettings = DefaultSettings.ToSettings(); });

			_addCommand = new RelayCommand(AddWorkflow, a => Secure.CurrentUserHasPermission(UserPermissions.ManageWorkflows));
			_editCommand = new RelayCommand(EditWorkflow,
				_ => Secure.CurrentUserHasPermission(UserPermissions.ManageWorkflows) && SelectedWorkflows.Count == 1);
            _deleteCommand = new RelayCommand(DeleteSelectedWorkflows,
				_ => Secure.CurrentUserHasPermission(UserPermissions.ManageWorkflows) && SelectedWorkflows.Count > 0);
            _duplicateCommand = new RelayCommand(DuplicateWorkflow,
				_ => Secure.CurrentUserHasPermission(UserPermissions.ManageWorkflows) && SelectedWorkflows.Count == 1);
            // Every selected workflow must be enabled and not already Running; one disabled or
            // running item blocks the whole run.
            _runCommand = new RelayCommand(RunSelectedWorkflows, 
				_ => Secure.CurrentUserHasPermission(UserPermissions.RunWorkflows) && SelectedWorkflows.Count > 0 && SelectedWorkflows.All(
						e => e.Enabled && e.Status != WorkflowStatus.Running)
					);

			// Either ManageWorkflows or ToggleWorkflows is enough; with one enabled and one
			// disabled workflow selected, Enable is available but Disable is not, since Disable
			// needs all of them enabled.
			_enableCommand = new RelayCommand(_ => ToggleSelectedWorkflows(true), 
					_ => 
					(Secure.CurrentUserHasPermission(UserPermissions.ManageWorkflows) ||
					 Secure.CurrentUserHasPermission(UserPermissions.ToggleWorkflows)) 
					 && SelectedWorkflows.Count > 0 && SelectedWorkflows.Any(e => !e.Enabled)
				);

			_disableCommand = new RelayCommand(_ => ToggleSelectedWorkflows(false), 
					_ => 
					(Secure.CurrentUserHasPermission(UserPermissions.ManageWorkflows) ||
					 Secure.CurrentUserHasPermission(UserPermissions.ToggleWorkflows)) 
					 && SelectedWorkflows.Count > 0 && SelectedWorkflows.All(e => e.Enabled)
				);

			_closeCommand = new RelayCommand(_ => viewService.Close(true));
        }

        private void AddWorkflow(object a) {
            WorkFlow workflow = new WorkFlow();
            // A cancelled dialog discards the new WorkFlow without touching the list.
            if (DisplayEditDialog(workflow, true))
                AddWorkflowToList(workflow);
        }

        private void EditWorkflow(object a) {
            WorkFlow workflow = SelectedWorkflows.FirstOrDefault();
            if (workflow != null) {
                // The name is captured before the dialog so the audit entry records the name the
                // workflow had before any rename.
                string name = workflow.Name;

                if (DisplayEditDialog(workflow, false)) {
                    workflow.UpdateNextRunTime();
                    Preferences.Workflows = Workflows;
                    Secure.WriteToAuditTrail(string.Format(AuditTrailRes.WorkflowModifiedFormat, name, GetWorkflowPropertiesString(workflow)));
                }
            }
        }

        private void DeleteSelectedWorkflows(object a) {
            if (_viewService.ShowMessage(WorkflowsRes.WorkflowDeleteConfirmation, Resources.AreYouSure, System.Windows.MessageBoxButton.YesNo)
                  == System.Windows.MessageBoxResult.Yes) {
                // Each workflow is disabled before removal; Preferences is written once after the
                // loop.
                foreach (WorkFlow workflow in SelectedWorkflows.ToArray()) {
                    workflow.Enabled = false;
                    Workflows.Remove(workflow);
                    Secure.WriteToAuditTrail(string.Format(AuditTrailRes.WorkflowDeletedFormat, workflow.Name));
                }
                Preferences.Workflows = Workflows;
            }
        }

        private void DuplicateWorkflow(object a) {
            WorkFlow original = SelectedWorkflows.FirstOrDefault();
            if (original != null) {
                // The edit dialog works on the clone, so the original is unchanged; a saved clone
                // is added as a new enabled workflow.
                WorkFlow workflow = original.Clone();
                if (DisplayEditDialog(workflow, true))
                    AddWorkflowToList(workflow);
            }
        }

		private void ToggleSelectedWorkflows(bool enabled) {
			WorkFlow[] toToggle = SelectedWorkflows.ToArray();
			string auditFormat;
			
			if (enabled) {
				string msg = WorkflowsRes.EnableWarning;
				// Only enabling checks for conflicts; if the user declines, nothing is changed or
				// audited.
				if (!ConfirmConflictingWorkflows(toToggle, msg, true)) {
					return;
				}
				auditFormat = AuditTrailRes.WorkflowEnabledFormat;
			} else {
				auditFormat = AuditTrailRes.WorkflowDisabledFormat;
			}
			
			foreach (WorkFlow workflow in SelectedWorkflows) {
				workflow.Enabled = enabled;
				Secure.WriteToAuditTrail(string.Format(auditFormat, workflow.Name));
			}
			Preferences.Workflows = Workflows;
		}

		private void RunSelectedWorkflows(object a) {
			WorkFlow[] selected = SelectedWorkflows.ToArray();
			
			string msg = WorkflowsRes.ManualRunWarning;
			// After confirmation the selected workflows run one after another, in selection order,
			// on a background task so the UI is not blocked.
			if (ConfirmConflictingWorkflows(selected, msg, true)) {
				Task.Factory.StartNew(() => {
						// The worker thread takes the culture of the localization engine, so
						// resource strings looked up during the runs use the UI language.
						System.Threading.Thread.CurrentThread.CurrentUICulture = WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture;
						foreach (WorkFlow workflow in selected)
							workflow.Run();
					});
			}
		}

        private void AddWorkflowToList(WorkFlow workflow) {
            // All triggers and the workflow itself are enabled whenever a workflow is added,
            // whatever state they had in the dialog; the next run time is computed after enabling.
            foreach (WorkFlowTrigger trigger in workflow.Triggers)
                trigger.IsEnabled = true;
            Workflows.Add(workflow);
			workflow.Enabled = true;
            workflow.UpdateNextRunTime();
            Preferences.Workflows = Workflows;
            Secure.WriteToAuditTrail(string.Format(AuditTrailRes.WorkflowCreatedFormat, workflow.Name, GetWorkflowPropertiesString(workflow)));
        }

		///<summary>Shows the dialog for editing a WorkFlow, and returns true if the WorkFlow was saved.</summary>
		private bool DisplayEditDialog(WorkFlow workflow, bool isNew) {
			EditWorkFlowDialog dialog = new EditWorkFlowDialog();
			ViewService vs = new ViewService(dialog);
			EditWorkFlowVM vm = new EditWorkFlowVM(workflow, vs, isNew);
			dialog.DataContext = vm;
			// A null dialog result counts as not saved.
			return _viewService.ShowDialog(dialog) ?? false;
		}

		///<summary>Returns a string description of a WorkFlow's triggers and actions.</summary>
		private string GetWorkflowPropertiesString(WorkFlow workflow) {
			StringBuilder properties = new StringBuilder();
			// The text has a name line, a triggers heading with one line per trigger (target and
			// description), then an actions heading followed by each action name on its own line,
			// with no trailing newline.
			properties.AppendLine(String.Format(WorkflowsRes.WorkflowDescNameFormat, workflow.Name));
			properties.AppendLine(WorkflowsRes.WorkflowDescTriggersHeading);
			foreach (WorkFlowTrigger trigger in workflow.Triggers) {
				string target = trigger.Target.GetDescription();
				properties.AppendLine(String.Format(WorkflowsRes.WorkflowDescTriggerItemFormat, target, trigger.Description));
			}
			properties.Append(WorkflowsRes.WorkflowDescActionsHeading);
			foreach (WorkFlowAction action in workflow.Actions) {
				properties.AppendLine();
				properties.Append(action.Name);
			}
			return properties.ToString();
		}

		private bool ConfirmConflictingWorkflows(IEnumerable<WorkFlow> selectedWorkflows, string messageFormat, bool compareSelected) {
				// The comparison set is every enabled workflow plus the selected ones still
				// disabled, so enabling two disabled workflows that share a device flags both.
				IEnumerable<WorkFlow> workflows = Workflows.Where(a => a.Enabled).Concat(selectedWorkflows.Where(a => !a.Enabled));
				// The w != a test stops a workflow conflicting with itself; for example, enabled A
				// and selected B sharing a device makes B conflicting.
				IEnumerable<WorkFlow> conflicting = selectedWorkflows.Where(w => workflows.Any(a => w != a && w.ContainsConflictingDevices(a))).Distinct();

				if (conflicting.Any()) {
					StringBuilder sb = new StringBuilder();
					foreach (WorkFlow workflow in conflicting)
						sb.AppendLine(workflow.Name);
					// The conflicting names, one per line, fill the single placeholder of the
					// caller's message format.
					string msg = String.Format(messageFormat, sb.ToString());

					// Any answer other than Yes cancels the caller's action.
					if (System.Windows.MessageBox.Show(msg, Resources.Warning, System.Windows.MessageBoxButton.YesNo) != System.Windows.MessageBoxResult.Yes)
						return false;
				}

			// True means either no conflicts were found or the user agreed to go ahead anyway.
			return true;
		}
    }
}
