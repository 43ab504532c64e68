/*
 * Backs a list of triggered alarm rules with commands to dismiss or acknowledge either the whole
 * list or the selected subset. Each pair of commands shares one worker method and differs only in
 * whether it passes TriggeredAlarms or SelectedTriggers. Every can-execute check needs a non-empty
 * collection, the matching user permission and an unexpired trial. Acknowledgement also needs an
 * alarm whose conditions hold a recorded reading. Both paths write audit-trail and alarm-log
 * entries, remove each handled alarm from TriggeredAlarms and save the alarm log once at the end.
 */
using ObdaLio.Helpers;
using LORRIRIA.Helper_Classes;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LORRIRIA.Database;
using LORRIRIA.Properties;
using VelleNix;
using LORRIRIA.Security;

namespace LORRIRIA
{
    public class RealTimeLogAlarmRuleViewModel : ViewModelViewServiceBase
    {
        private ObservableCollection<AlarmTriggeredViewModel> _TriggeredAlarms = new ObservableCollection<AlarmTriggeredViewModel>();
        /// <summary>
        /// Readonly, so the commands built in the constructor keep the same selection instance.
        /// TriggeredAlarms, by contrast, can be replaced through its setter.
        /// </summary>
        private readonly ObservableCollection<AlarmTriggeredViewModel> _selectedTriggers = new ObservableCollection<AlarmTriggeredViewModel>();

        private readonly RelayCommand _ClearLogCommand;
        private readonly RelayCommand _ClearCurrentCommand;
        private readonly RelayCommand _acknowledgeCommand;
        private readonly RelayCommand _acknowledgeAllCommand;

        public RealTimeLogAlarmRuleViewModel(ViewService service) : base(service)
        {
            // The lambdas read the _TriggeredAlarms field when they run, so a collection assigned
            // later through TriggeredAlarms is the one that gets cleared or acknowledged.
            _ClearLogCommand = new RelayCommand(nullObj => CheckRemoveListIgnoreOnDismiss(_TriggeredAlarms),
                nullObj => CanDismissAlarms(_TriggeredAlarms));
            _ClearCurrentCommand = new RelayCommand(nullObj => CheckRemoveListIgnoreOnDismiss(_selectedTriggers), nullObj => CanDismissAlarms(_selectedTriggers));
            _acknowledgeAllCommand = new RelayCommand(_ => AcknowledgeAlarms(_TriggeredAlarms), _ =>  CanAcknowledgeAlarms(_TriggeredAlarms));
            _acknowledgeCommand = new RelayCommand(_ =>  AcknowledgeAlarms(_selectedTriggers), _ => CanAcknowledgeAlarms(_selectedTriggers));
        }

        public ObservableCollection<AlarmTriggeredViewModel> TriggeredAlarms
        {
            get
            {
                return _TriggeredAlarms;
            }
            set
            {
                // Compares by reference: assigning the same instance raises no change
                // notification.
                if (value == _TriggeredAlarms) return;
                _TriggeredAlarms = value;
                OnPropertyChanged("TriggeredAlarms");
            }
        }

        public ObservableCollection<AlarmTriggeredViewModel> SelectedTriggers
        {
            get { return _selectedTriggers; }
        }

        public RelayCommand ClearLogCommand
        {
            get
            {
                return _ClearLogCommand;
            }
        }

        public RelayCommand ClearCurrentCommand
        {
            get
            {
                return _ClearCurrentCommand;
            }
        }

        public RelayCommand AcknowledgeCommand
        {
            get
            {
                return _acknowledgeCommand;
            }
        }

        public RelayCommand AcknowledgeAllCommand
        {
            get
            {
                return _acknowledgeAllCommand;
            }
        }

        /// <summary>
        /// Visibility depends only on the permission. The commands themselves also require a
        /// non-empty list and an unexpired trial.
        /// </summary>
        public bool AreDismissCommandsVisible
        {
            get
            {
                return Secure.CurrentUserHasPermission(UserPermissions.DismissAlarms);
            }
        }

        public bool AreAcknowledgeCommandsVisible
        {
            get
            {
                return Secure.CurrentUserHasPermission(UserPermissions.AcknowledgeAlarms);
            }
        }

        private bool CanDismissAlarms(IList<AlarmTriggeredViewModel> triggers)
        {
            // Raises the notification each time can-execute is evaluated, before the result is
            // worked out.
            OnPropertyChanged("CanClearLog");
            if (triggers.Count > 0)
            {
                return Secure.CurrentUserHasPermission(UserPermissions.DismissAlarms) && !Secure.IsTrialExpired;
            }
            return false;
        }

        private bool CanAcknowledgeAlarms(IList<AlarmTriggeredViewModel> triggers)
        {
            OnPropertyChanged("CanAcknowledgeAlarms");
            if (triggers.Count > 0)
            {
                // Requires the exact type, so instances of derived types never count. A result
                // counts only when LastReadingIndex is above -1, so a list whose results all hold
                // -1 returns false.
                var containsNormalAlarm = triggers.Any(a => a.GetType() == typeof (AlarmTriggeredViewModel) &&
                                                            a.Conditions.SelectMany(m => m.Results).Any(r => r.LastReadingIndex > -1));
                if (containsNormalAlarm
                    && Secure.CurrentUserHasPermission(UserPermissions.AcknowledgeAlarms))
                {
                    return !Secure.IsTrialExpired;
                }
            }
            return false;
        }

        private void AcknowledgeAlarms(IList<AlarmTriggeredViewModel> alarms)
        {
            // If the modal dialog is not confirmed (ShowDialog returns false or null), nothing is
            // annotated, removed or logged.
            var wnd = new AlarmAcknowledgementWindow();
            var viewModel = new AlarmAcknowledgementVM(new ViewService(wnd));
            wnd.DataContext = viewModel;
            if (wnd.ShowDialog() == true)
            {
                // ToArray takes a snapshot because CheckRemoveIgnoreOnDismiss removes items from
                // _TriggeredAlarms, which may be the very collection passed in. Alarms without a
                // recorded reading are skipped and stay in the list.
                foreach (var alarm in alarms.Where(a => a.Conditions.SelectMany(m => m.Results).Any(r => r.LastReadingIndex > -1)).ToArray())
                {
                    var comments = String.Format(AuditTrailRes.AlarmRuleAcknowledgedFormat,
                                                        alarm.Rule.Name, alarm.TriggerTime, viewModel.Action,
                                                        viewModel.Comments);
                    // The audit trail and alarm log always get the plain text. Only the dataset
                    // annotation gets the variant naming the current user, and only when security
                    // is enabled.
                    var acknowledgementComments = comments;
                    if (Secure.IsEnabled)
                    {
                        acknowledgementComments = String.Format(AlarmRuleRes.AlarmRuleAcknowledgedByUserFormat,
                                                     alarm.Rule.Name, alarm.TriggerTime, Secure.CurrentUser.Username,
                                                     viewModel.Action, viewModel.Comments);
                    }
                    foreach (var condition in alarm.Conditions)
                    {
                        condition.AnnotateDataset(acknowledgementComments);
                    }

                    CheckRemoveIgnoreOnDismiss(alarm);

                    Secure.WriteToAuditTrail(comments);
                    RealtimeAlarming.WriteLogEntry(comments, true);
                }

                RealtimeAlarming.SaveAlarmLog();
            }
        }

        private void CheckRemoveListIgnoreOnDismiss(IList<AlarmTriggeredViewModel> alarms)
        {
            // Descending indices stay valid while each step removes the current item from
            // _TriggeredAlarms. The bounds check skips indices that no longer exist if the list
            // shrank by more than one.
            for (var i = alarms.Count - 1; i >= 0; i--)
            {
                if (i < alarms.Count)
                {
                    var alarm = alarms[i];

                    CheckRemoveIgnoreOnDismiss(alarm);

                    // Uses the alarm reference captured before removal, so the text is still
                    // available after the alarm leaves the list.
                    var comments = String.Format(AuditTrailRes.AlarmRuleDismissedFormat,
                                                 alarm.Rule.Name, alarm.TriggerTime);
                    Secure.WriteToAuditTrail(comments);

                    RealtimeAlarming.WriteLogEntry(comments, true);
                }
            }

            RealtimeAlarming.SaveAlarmLog();
        }

        private void CheckRemoveIgnoreOnDismiss(AlarmTriggeredViewModel alarm)
        {
            // With the setting on, every met no-readings condition adds the device of each of its
            // results' datasets to the ignore list before the alarm is removed.
            if (Settings.Default.IgnoreNoReadingsAlarms)
            {
                foreach (var condition in alarm.Conditions.Where(a => a.IsMet && a.Condition.IsNoReadingsCheck))
                {
                    foreach (var noReadingResult in condition.Results.Select(a => a.Dataset.Device))
                    {
                        RealtimeAlarming.AddNoReadingsIgnoreDevice(noReadingResult);
                    }
                }
            }
            // Runs whether or not the setting is on. Removing an alarm that is not in the
            // collection leaves it unchanged.
            _TriggeredAlarms.Remove(alarm);
        }
    }
}
