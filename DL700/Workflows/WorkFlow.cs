/*
 * Holds a named workflow made of triggers and an ordered list of actions, decides when the
 * triggers allow a run, and executes the actions with retries and failure reporting. A run can
 * start in three ways. A one-shot timer fires just after each minute boundary and calls
 * CheckExecute for the synchronous triggers. An asynchronous trigger's Triggered event calls
 * trigger_Triggered. Run starts a manual run on a background task. All three end in
 * ExecuteActions, which updates LastRunTime, Status and LastRunResult, while custom serialization
 * holds triggers, actions and the enabled flag back until OnDeserialized rebuilds the live state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using VelleNix;
using LORRIRIA.Email;
using LORRIRIA.Properties;
using LORRIRIA.Security;
using LORRIRIA.Workflows.WorkFlowActions;
using LORRIRIA.Workflows.WorkFlowTargets;
using LORRIRIA.Workflows.WorkFlowTriggers;
using MTCommon;
using ObdaLio.Helpers.WeakEventListener;

namespace LORRIRIA.Workflows
{
    [Serializable]
    public class WorkFlow : NotifyPropertyChangedBase, ISerializable
    {
        #region SerializationInfo Keys
        /// <summary>
        /// Entry names shared by GetObjectData and the deserialization constructor; a name written
        /// by one must match the case label read by the other, and several also serve as
        /// PropertyChanged names.
        /// </summary>
        private const string NamePropertyString = "Name";
        private const string EnabledPropertyString = "Enabled";
        private const string TriggerModePropertyString = "TriggerMode";
        private const string AllowManualStartPropertyString = "AllowManualStart";
        private const string NextRunTimePropertyString = "NextRunTime";
        private const string LastRunTimePropertyString = "LastRunTime";
        private const string LastRunResultPropertyString = "LastRunResult";
        private const string TriggersPropertyString = "Triggers";
        private const string ActionsPropertyString = "Actions";
        private const string SettingsPropertyString = "Settings";
        private const string OverrideDefaultSettingsPropertyString = "OverrideDefaultSettings";
        #endregion

        #region Deserialization Variables
        /// <summary>
        /// Holds the stored Enabled value until OnDeserialized, so the Enabled setter, with its
        /// timer start and trigger updates, does not run before triggers exist.
        /// </summary>
        private bool _deserializedEnabled;
        private string _deserializedLastResultResourceString;
        /// <summary>
        /// Triggers and actions read in the constructor are parked here and moved into the live
        /// collections in OnDeserialized.
        /// </summary>
        private IList<WorkFlowTrigger> _deserializedTriggers;
        private IList<WorkFlowAction> _deserializedActions;
        #endregion

        private const int DATA_CHECK_INTERVAL_SECONDS = 60;

        /// <summary>
        /// One-shot timer created on first enable; each tick re-arms it for the next minute
        /// boundary.
        /// </summary>
        public Timer _timer;
        /// <summary>
        /// Every asynchronous trigger currently subscribed to trigger_Triggered, kept so a Reset
        /// notification, which carries no removed items, can still unsubscribe them.
        /// </summary>
        public List<AsyncWorkFlowTrigger> _oldTriggers = new List<AsyncWorkFlowTrigger>();
        private IList<WorkFlowAction> _actions;
        private ObservableCollection<WorkFlowTrigger> _triggers;
        private bool _allowManualStart = true;
        private WorkFlowTriggerMode _TriggerMode;
        private string _Name;
        private bool _Enabled;
        private WorkflowStatus _status;
        private string _triggersSummary;
        private DateTime _nextRunTime;
        private DateTime _lastRunTime;
        private string _lastRunResult;
        private bool _overrideDefaultSettings;
        private WorkflowSettings _settings;
        /// <summary>
        /// Forwards CollectionChanged from Triggers to Triggers_CollectionChanged through a
        /// weak-event source.
        /// </summary>
        private CollectionChangedWeakEventSource _weakListener = new CollectionChangedWeakEventSource();
        /// <summary>
        /// Set by ExecuteActions when an action exhausts its tries; used to build the failure
        /// message.
        /// </summary>
        private WorkFlowAction _lastFailedAction;
        private Exception _lastException;

        public WorkFlow()
        {
            // Starts in Or mode with empty collections; Triggers must exist before SetEventSource
            // so that later additions, including those in OnDeserialized, get their event handlers
            // attached.
            this.Name = string.Empty;
            this.TriggerMode = WorkFlowTriggerMode.Or;
            this.Actions = new List<WorkFlowAction>();
            this.Triggers = new ObservableCollection<WorkFlowTrigger>();
            this._weakListener.CollectionChanged += Triggers_CollectionChanged;
            this._weakListener.SetEventSource(this.Triggers);
            this.TriggersSummary = string.Empty;
            this.LastRunResult = string.Empty;
        }

        #region Deserialization Constructors
        /// <summary>
        /// Reads entries by name, so their order does not matter and unknown names are skipped.
        /// Triggers, actions and Enabled are only stored here, because nested objects may not be
        /// fully deserialized until the graph completes.
        /// </summary>
        private WorkFlow(SerializationInfo info, StreamingContext context)
            : this()
        {
            SerializationInfoEnumerator serializationInfoEnumerator = info.GetEnumerator();
            while (serializationInfoEnumerator.MoveNext())
            {
                SerializationEntry serializationEntry = serializationInfoEnumerator.Current;
                switch (serializationEntry.Name)
                {
                    case NamePropertyString:
                        this.Name = info.GetString(serializationEntry.Name);
                        break;
                    case EnabledPropertyString:
                        _deserializedEnabled = info.GetBoolean(serializationEntry.Name);
                        break;
                    case TriggerModePropertyString:
                        this.TriggerMode = (WorkFlowTriggerMode)info.GetValue(serializationEntry.Name, typeof(WorkFlowTriggerMode));
                        break;
                    case AllowManualStartPropertyString:
                        this.AllowManualStart = info.GetBoolean(serializationEntry.Name);
                        break;
                    case TriggersPropertyString:
                        _deserializedTriggers = (IList<WorkFlowTrigger>)info.GetValue(serializationEntry.Name, typeof(IList<WorkFlowTrigger>));
                        break;
                    case ActionsPropertyString:
                        this._deserializedActions = (IList<WorkFlowAction>)info.GetValue(serializationEntry.Name, typeof(IList<WorkFlowAction>));
                        break;
                    case SettingsPropertyString:
                        // Written straight to the field, so no PropertyChanged is raised during
                        // deserialization.
                        _settings = (WorkflowSettings)info.GetValue(serializationEntry.Name, typeof(WorkflowSettings));
                        break;
                    case OverrideDefaultSettingsPropertyString:
                        _overrideDefaultSettings = info.GetBoolean(serializationEntry.Name);
                        break;
                }
            }

        }
        #endregion

        public IList<WorkFlowAction> Actions
        {
            get { return this._actions; }
            private set { this._actions = value; }
        }

        public ObservableCollection<WorkFlowTrigger> Triggers
        {
            get { return this._triggers; }
            private set { this._triggers = value; }
        }

        public WorkFlowTriggerMode TriggerMode
        {
            get { return _TriggerMode; }
            set
            {
                // Each setter below returns early on an unchanged value, so PropertyChanged fires
                // only on a real change.
                if (value == _TriggerMode)
                    return;

                _TriggerMode = value;
                this.OnPropertyChanged(TriggerModePropertyString);
            }
        }

        public string Name
        {
            get { return _Name; }
            set
            {
                if (value == _Name)
                    return;

                _Name = value;
                this.OnPropertyChanged(NamePropertyString);
            }
        }

        public bool Enabled
        {
            get { return _Enabled; }
            set
            {
                // The early return also means setting false on an already disabled workflow leaves
                // Status untouched; OnDeserialized sets Status itself for that reason.
                if (value == _Enabled)
                    return;

                _Enabled = value;
                if (value)
                {
                    // Arms the timer for the next minute boundary, then marks the workflow Ready
                    // and recomputes NextRunTime from its time trigger.
                    this.StartTimer();
                    this.Status = WorkflowStatus.Ready;
                    this.UpdateNextRunTime();
                }
                else
                {
                    this.StopTimer();
                    this.Status = WorkflowStatus.Disabled;
                }
                // Every trigger follows the workflow's enabled state.
                foreach (var trigger in Triggers)
                    trigger.IsEnabled = value;
                this.OnPropertyChanged(EnabledPropertyString);
            }
        }

        public bool AllowManualStart
        {
            get { return _allowManualStart; }
            set
            {
                if (this._allowManualStart.Equals(value))
                    return;

                this._allowManualStart = value;
                this.OnPropertyChanged(AllowManualStartPropertyString);
            }
        }

        public WorkflowStatus Status
        {
            get { return _status; }
            private set
            {
                if (_status.Equals(value))
                    return;

                _status = value;
                this.OnPropertyChanged("Status");
            }
        }

        public string TriggersSummary
        {
            get
            {
                // The summary is recomputed on every read, so the getter itself can raise
                // PropertyChanged when the trigger list has changed.
                this.UpdateTriggersSummary();
                return _triggersSummary;
            }
            private set
            {
                if (object.Equals(_triggersSummary, value))
                    return;

                _triggersSummary = value;
                this.OnPropertyChanged("TriggersSummary");
            }
        }

        public DateTime NextRunTime
        {
            get { return this._nextRunTime; }
            private set
            {
                if (_nextRunTime.Equals(value))
                    return;

                _nextRunTime = value;
                this.OnPropertyChanged("NextRunTime");
            }
        }

        public DateTime LastRunTime
        {
            get { return this._lastRunTime; }
            private set
            {
                if (_lastRunTime.Equals(value))
                    return;

                _lastRunTime = value;
                this.OnPropertyChanged("LastRunTime");
            }
        }

        public string LastRunResult
        {
            get { return this._lastRunResult; }
            private set
            {
                if (object.Equals(_lastRunResult, value))
                    return;

                _lastRunResult = value;
                this.OnPropertyChanged("LastRunResult");
            }
        }

        public bool OverrideDefaultSettings
        {
            get { return _overrideDefaultSettings; }
            set
            {
                if (_overrideDefaultSettings == value)
                    return;

                _overrideDefaultSettings = value;
                OnPropertyChanged(OverrideDefaultSettingsPropertyString);
            }
        }

        public WorkflowSettings Settings
        {
            get { return _settings; }
            set
            {
                if (object.Equals(_settings, value))
                    return;

                _settings = value;
                OnPropertyChanged("Settings");
            }
        }

        #region Private Properties
        internal WorkFlowAction LastFailedAction
        {
            get { return this._lastFailedAction; }
            private set { this._lastFailedAction = value; }
        }

        internal System.Exception LastException
        {
            get { return this._lastException; }
            private set { this._lastException = value; }
        }
        #endregion

        /// <summary>
        /// Only AsyncWorkFlowTrigger items are wired to trigger_Triggered; synchronous triggers are
        /// polled by CheckExecute and trigger_Triggered instead. The summary is refreshed for every
        /// notification.
        /// </summary>
        private void Triggers_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                foreach (AsyncWorkFlowTrigger trigger in e.NewItems.OfType<AsyncWorkFlowTrigger>())
                {
                    trigger.Triggered += this.trigger_Triggered;
                    this._oldTriggers.Add(trigger);
                }
            }
            else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            {
                foreach (AsyncWorkFlowTrigger trigger in e.OldItems.OfType<AsyncWorkFlowTrigger>())
                {
                    trigger.Triggered -= this.trigger_Triggered;
                    this._oldTriggers.Remove(trigger);
                }
            }
            else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            {
                // A Reset clears the collection without listing its old items, so the tracked list
                // is used to detach every handler before it is emptied.
                lock (this._oldTriggers)
                {
                    foreach (AsyncWorkFlowTrigger trigger in this._oldTriggers)
                    {
                        trigger.Triggered -= this.trigger_Triggered;
                    }
                    this._oldTriggers.Clear();
                }
            }

            this.UpdateTriggersSummary();
        }

        private void UpdateTriggersSummary()
        {
            // One trigger shows its own description, two or more show a shared resource text, and
            // none shows an empty string.
            if (this.Triggers.Count == 1)
                this.TriggersSummary = this.Triggers.First().Description;
            else if (this.Triggers.Count > 1)
                this.TriggersSummary = LORRIRIA.Properties.WorkflowsRes.MultipleTriggers;
            else
                this.TriggersSummary = string.Empty;
        }

        private void StartTimer()
        {
            if (_timer == null)
            {
                // The timer is created without a due time and armed by Change below, as a one-shot
                // with no period.
                _timer = new Timer(_timerElapsed);
            }

            _timer.Change(GetTimerInterval(), Timeout.Infinite);
        }

        private int GetTimerInterval()
        {
            DateTime now = DateTime.Now;
            // Truncates the current time to the minute and adds one minute. For example, at
            // 10:15:42.300 the target is 10:16:00, giving 17,700 ms plus 100, so 17,800 ms, just
            // past the boundary.
            DateTime nextTrigger = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0, now.Kind).AddMinutes(1);
            return (int)(nextTrigger - now).TotalMilliseconds + 100;
        }

        private void StopTimer()
        {
            // A due time and period of -1 (Timeout.Infinite) halt the timer without disposing it,
            // so StartTimer can reuse it.
            bool stopResult = this._timer.Change(-1, -1);
        }

        private void _timerElapsed(object state)
        {
            Timer runningTimer = null;

            try
            {
                // NextRunTime is refreshed before the check so it reflects the current time
                // trigger state each minute.
                UpdateNextRunTime();
                CheckExecute();
            }
            finally
            {
                // Re-arming in finally keeps the minute loop going even when CheckExecute throws,
                // but only while the workflow is still enabled.
                runningTimer = _timer;
                if (this.Enabled && runningTimer != null)
                {
                    runningTimer.Change(GetTimerInterval(), Timeout.Infinite);
                }
            }
        }

        #region Execution
        private void trigger_Triggered(object sender, DeviceTriggerEventArgs e)
        {
            if (this.Enabled == false)
                return;

            // Every synchronous trigger is tested at the moment the asynchronous trigger fires,
            // and the results are combined with the firing trigger's own result.
            var results = Triggers.OfType<SyncWorkFlowTrigger>().Select(a => a.Test()).ToList();

            // Stop if the trigger mode is not OR and any trigger failed
            if ((TriggerMode != WorkFlowTriggerMode.Or && !results.All(a => a.TriggerPassed)) == false)
            {
                results.Select(a => a.TriggerPassed).ToList();
                // The firing trigger contributes a result with just the device from the event. In
                // Or mode, failed synchronous results stay in the list passed to the actions.
                results.Add(new TriggerExecutionResult(sender as WorkFlowTrigger, new[] { e.Device }));

                Secure.WriteToAuditTrail(string.Format(AuditTrailRes.WorkflowAutomaticallyStartedFormat, Name));
                this.ExecuteActions(results);                
            }
        }

        /// <summary>
        /// Timer-driven evaluation. In And mode with any asynchronous trigger present, it returns
        /// at once, because those triggers can only pass through their Triggered event.
        /// </summary>
        public void CheckExecute()
        {
            if (this.Enabled == false)
                return;

            if (this.TriggerMode == WorkFlowTriggerMode.And && this.Triggers.OfType<AsyncWorkFlowTrigger>().Any())
                return;

            bool triggered = false;
            // Each synchronous trigger is tested once per call.
            var results = Triggers.OfType<SyncWorkFlowTrigger>().Select(a => a.Test()).ToArray();

            // And needs every result to pass, and Or needs at least one. On an empty array All is
            // true and Any is false, so an And workflow with no triggers runs on each check.
            if (this.TriggerMode == WorkFlowTriggerMode.And)
                triggered = results.All(a => a.TriggerPassed);
            else
                triggered = results.Any(a => a.TriggerPassed);

            if (triggered)
            {
                Secure.WriteToAuditTrail(string.Format(AuditTrailRes.WorkflowAutomaticallyStartedFormat, Name));
                // Only the passing trigger results are handed to the actions.
                this.ExecuteActions(results.Where(a => a.TriggerPassed).ToArray());
            }
        }

        public void Run()
        {
            Secure.WriteToAuditTrail(string.Format(AuditTrailRes.WorkflowManuallyStartedFormat, Name));
            // A manual run bypasses trigger tests; each trigger is paired with all devices its
            // target currently resolves to.
            var results = Triggers.Select(a => new TriggerExecutionResult(a, a.Target.GetTargets().ToArray())).ToArray();
            Task.Factory.StartNew(() =>
                {
                    // The background thread takes the application's resource culture so messages
                    // produced during the run use the same language as the UI.
                    Thread.CurrentThread.CurrentUICulture = LORRIRIA.Properties.Resources.Culture;
                    this.ExecuteActions(results);
                });
        }

        /// <summary>
        /// Runs actions in list order and stops at the first action that still fails after all its
        /// tries. Status is Running during the loop, and the outcome ends in LastRunResult.
        /// </summary>
        private void ExecuteActions(IList<TriggerExecutionResult> triggers)
        {
            //clean failures
            this.LastFailedAction = null;
            this.LastException = null;

            // The workflow's own Settings take precedence; when they are null, the
            // application-wide defaults supply the retry and email options.
            WorkflowSettings defaultSettings = this.Settings ?? Preferences.DefaultWorkflowSettings;
            // For example, with retry enabled and ActionRetryCount 2, each action gets three
            // tries; with retry disabled it gets one.
            int tryCount = 1 + (defaultSettings.IsActionRetryEnabled ? defaultSettings.ActionRetryCount : 0);

            LastRunTime = DateTime.Now;
            UpdateNextRunTime();
            Status = WorkflowStatus.Running;
            // The query is lazy, so the device-busy check below re-reads the trigger devices on
            // every poll.
            var deviceTargets = triggers.SelectMany(a => a.Devices).Distinct();

            WorkFlowExecutionResult workflowResult = new WorkFlowExecutionResult(this, triggers);
            bool ok = true;
            int tries;
            foreach (WorkFlowAction action in this.Actions)
            {
                tries = 0;
                // Disabling the workflow during a run stops it before the next action starts.
                if (this.Enabled == false)
                    break;

                bool succeeded;
                do
                {
                    succeeded = true;
                    try
                    {
                        //wait for device
                        if (action is DeviceWorkFlowAction)
                        {
                            // Device actions wait, polling every 100 ms, while any target device
                            // that is ours and connected reports busy.
                            while (deviceTargets.OfType<MiWiDevice>().Any(a => a.IsMine && a.COMConnected && a.IsBusy))
                            {
                                Thread.Sleep(100);
                            }
                        }

                        action.Execute(workflowResult);
                    }
                    catch (Exception ex)
                    {
                        // Critical exceptions propagate immediately with no retry and no failure
                        // reporting.
                        if (Utils.IsCriticalException(ex))
                            throw;

                        succeeded = false;
                        // The counter is incremented before comparison. With tryCount 3, the first
                        // two failures sleep one second and retry, and the third records the
                        // failed action and exception.
                        if ((tries = tries + 1) >= tryCount)
                        {
                            this.LastFailedAction = action;
                            this.LastException = ex;
                            ok = false;
                        }
                        else
                        {
                            Thread.Sleep(1000);
                        }
                    }

                } while (!succeeded && tries < tryCount);

                // A failed action ends the whole run; later actions are not attempted.
                if (!succeeded)
                    break;
            }

            // A workflow disabled mid-run keeps the Disabled status set by the Enabled setter.
            if (Enabled)
                Status = WorkflowStatus.Ready;

            if (ok)
            {
                LastRunResult = Resources.Success;
            }
            else
            {
                var aggregateException = LastException as AggregateException;
                // Nested AggregateExceptions are flattened so each underlying message appears.
                // Duplicates are dropped and the rest joined with the culture's list separator.
                var innerExceptions = aggregateException != null ? aggregateException.Flatten().InnerExceptions.ToArray() : new[] { LastException };
                string exceptionMessages =
                    string.Join(Utils.GetCurrentCulturesListSeparator(),
                        innerExceptions.Select(a => a.GetInnerMessage()).Distinct());
                
                LastRunResult = string.Format(WorkflowsRes.ActionFailedFormat, LastFailedAction.Name, exceptionMessages);

                List<WorkflowFailureAction> failures = new List<WorkflowFailureAction>();
                // A notification is always raised on failure, and an email action is added for
                // each configured recipient when failure email is enabled.
                failures.Add(new NotificationWorkflowFailureAction());

                foreach (Contact contact in defaultSettings.IsFailureEmailEnabled ? defaultSettings.EmailRecipients.ToArray() : new Contact[0])
                {
                    EmailWorkflowFailureAction action = new EmailWorkflowFailureAction()
                    {
                        Contact = contact
                    };

                    failures.Add(action);
                }

                foreach (var action in failures)
                {
                    // Failure actions run on separate tasks that are not awaited, so
                    // ExecuteActions returns without waiting for notifications or emails.
                    Task.Factory.StartNew(() =>
                        {
                            action.Execute(workflowResult);
                        });
                }
            }

        }

        public void UpdateNextRunTime()
        {
            // Only the first time trigger is consulted; default(DateTime) signals that no
            // scheduled run exists.
            var timeTrigger = this.Triggers.OfType<TimeWorkFlowTrigger>().FirstOrDefault();
            if (timeTrigger != null)
            {
                this.NextRunTime = timeTrigger.GetNextTriggerTime();
            }
            else
            {
                this.NextRunTime = default(DateTime);
            }
        }
        #endregion

        /// <summary>
        /// Compares every target of the given workflow against every target of this one and returns
        /// true on the first pair that IsSimilar reports as matching.
        /// </summary>
        public bool ContainsConflictingDevices(WorkFlow workflow)
        {
            IEnumerable<WorkFlowTarget> thisOtherTargets =
                this.Triggers.Select(a => a.Target);

            return
                workflow.Triggers.Select(a => a.Target).Any(target => thisOtherTargets.Any(a => a.IsSimilar(target)));
        }

        public WorkFlow Clone()
        {
            // The copy starts disabled, and Settings and OverrideDefaultSettings stay at their
            // defaults. Actions and triggers are cloned one by one, and adding each trigger clone
            // goes through CollectionChanged, so asynchronous clones are wired up.
            WorkFlow w = new WorkFlow();
            w.AllowManualStart = this.AllowManualStart;
            w.Name = this.Name;
            foreach (WorkFlowAction action in Actions)
            {
                w.Actions.Add(action.Clone());
            }
            w.TriggerMode = this.TriggerMode;

            foreach (WorkFlowTrigger trigger in Triggers)
            {
                w.Triggers.Add(trigger.Clone());
            }

            return w;
        }

        #region Deserialization Code
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // Each restored trigger is enabled and added to the live collection, which attaches
            // event handlers to asynchronous triggers through Triggers_CollectionChanged.
            foreach (WorkFlowTrigger deserializedTrigger in this._deserializedTriggers)
            {
                var trigger = deserializedTrigger;
                trigger.IsEnabled = true;
                this.Triggers.Add(trigger);
            }
            this._deserializedTriggers.Clear();
            foreach (WorkFlowAction deserializedAction in this._deserializedActions)
            {
                this.Actions.Add(deserializedAction);
            }
            this._deserializedActions.Clear();
            // Status is set explicitly first because, when the stored flag is false, the Enabled
            // setter sees no change and returns early. When the flag is true, the setter starts
            // the timer and enables the triggers.
            this.Status = this._deserializedEnabled ? WorkflowStatus.Ready : WorkflowStatus.Disabled;
            this.Enabled = this._deserializedEnabled;
            this.UpdateNextRunTime();
        }

        /// <summary>
        /// Writes the same keys the deserialization constructor reads, with Enabled taken from the
        /// current live value.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(NamePropertyString, this.Name);
            info.AddValue(EnabledPropertyString, this.Enabled);

            info.AddValue(TriggerModePropertyString, this.TriggerMode);
            info.AddValue(AllowManualStartPropertyString, this.AllowManualStart);
            info.AddValue(TriggersPropertyString, this.Triggers);
            info.AddValue(ActionsPropertyString, this.Actions);
            info.AddValue(SettingsPropertyString, this.Settings);
            info.AddValue(OverrideDefaultSettingsPropertyString, this.OverrideDefaultSettings);
        }
        #endregion
    }
}
