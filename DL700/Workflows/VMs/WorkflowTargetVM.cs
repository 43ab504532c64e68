namespace LORRIRIA.Workflows.VMs
{
    using LORRIRIA.Helper_Classes;
    using LORRIRIA.Workflows.WorkFlowTargets;
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Data;
    using VelleNix;
    using MTCommon.Extensions;
    using LORRIRIA.Properties;

    /// <summary>
    /// A custom workflow target that allows the user to select a new device type at the end of the drop down
    /// </summary>
    public class WorkFlowTargetSelection : WorkFlowTarget
    {
       public override string Name { get { return Resources.ChooseDeviceModel; } }
       public override string GetDescription()
       {
           return String.Empty;
       }
       public override WorkFlowTarget Clone()
       {
           // Returns itself, as the entry holds no state of its own.
           return this;
       }
       /// <summary>
       /// Never matches another target or any device, so the entry can neither be confused with a
       /// real target nor apply to a device.
       /// </summary>
       public override bool IsSimilar(WorkFlowTarget target)
       {
           return false;
       }
       public override bool IncludeInRule(Device d)
       {
           return false;
       }
    }

    /// <summary>
    /// The view model for the workflow target. Handles the business logic of the View.
    /// </summary>
    public class WorkFlowTargetVM : ViewModelViewServiceBase
    {
        #region Members

        private readonly ObservableCollection<WorkFlowTarget> _deviceTargets;
        private CompositeCollection  _AvailableTargets;
        private WorkFlowTarget _SelectedTarget;

        #endregion
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkFlowTargetVM"/> class.
        /// </summary>
        /// <param name="sourceTarget">The source target.</param>
        public WorkFlowTargetVM(ViewService service, WorkFlowTarget sourceTarget) : base(service)
        {
            // List order: all devices, then a serial target for each device where IsMine() holds,
            // then the source target if not already listed; WorkFlowTargetSelection always comes
            // last.
            AvailableTargets = new CompositeCollection();
            _deviceTargets = new ObservableCollection<WorkFlowTarget> { new AllDevicesWorkFlowTarget() };
            var deviceSerialTargets = DeviceFactory.Devices.Where(a => a.IsMine()).Select(a => new DeviceAndSerialWorkFlowTarget(a));
            _deviceTargets.AddMany(deviceSerialTargets);

            if (sourceTarget != null)
            {
                // Matching by Equals selects an equal existing entry instead of adding a
                // duplicate.
                var existingTarget = _deviceTargets.FirstOrDefault(b => b.Equals(sourceTarget));
                if (existingTarget != null)
                {
                    SelectedTarget = existingTarget;
                }
                else
                {
                    _deviceTargets.Add(sourceTarget);
                    SelectedTarget = sourceTarget;
                }
            }
            else
            {
                // Without a source target, the all-devices entry is selected.
                SelectedTarget = _deviceTargets.FirstOrDefault();
            }

            var container = new CollectionContainer { Collection = _deviceTargets };
            AvailableTargets.Add(container);
            // Kept outside _deviceTargets, so targets added later appear above it.
            AvailableTargets.Add(new WorkFlowTargetSelection());
        }

        #endregion

        #region Interface

        #region Properties

        /// <summary>
        /// Gets the available targets.
        /// </summary>
        /// <value>
        /// The available targets.
        /// </value>
        public CompositeCollection AvailableTargets
        {
            get { return _AvailableTargets; }
            private set { _AvailableTargets = value; }
        }

        /// <summary>
        /// Gets the selected target.
        /// </summary>
        public WorkFlowTarget SelectedTarget
        {
            get { return _SelectedTarget; }
            set
            {
                if (value == _SelectedTarget) return;

                var oldWorkflowTarget = _SelectedTarget; // Saves the old selection in case the user cancels on the device model selection window

                _SelectedTarget = value;

                var selection = value as WorkFlowTargetSelection;
                if (selection != null)
                {
                    var dialog = new DeviceSelectionDialog();

                    // Fills the dialog with the model of the previous target, if it had one.
                    var typeTarget = oldWorkflowTarget as DeviceTypeWorkFlowTarget;
                    if (typeTarget != null)
                    {
                        dialog.Model = typeTarget.DeviceModel;
                    }
                    var serialTarget = oldWorkflowTarget as DeviceAndSerialWorkFlowTarget;
                    if (serialTarget != null)
                    {
                        dialog.Model = serialTarget.Model;
                    }

                    WorkFlowTarget newSelection;

                    if (ViewService.ShowDialog(dialog) == true)
                    {
                        WorkFlowTarget newTarget;

                        if (dialog.UseSerial)
                            newTarget = new DeviceAndSerialWorkFlowTarget(dialog.Model, dialog.Serial);
                        else
                            newTarget = new DeviceTypeWorkFlowTarget(dialog.Model);

                        // Try to find the target if it already exists, and select it
                        newSelection = _deviceTargets.FirstOrDefault(b => b.Equals(newTarget));

                        if (newSelection == null)
                        {
                            _deviceTargets.Add(newTarget);
                            newSelection = newTarget;
                        }
                    }
                    else
                    {
                        // Cancelling goes back to the previous target.
                        newSelection = oldWorkflowTarget;
                    }

                    //This is the only way to reset the selected index after deferring the update to the Composite Collection
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        _SelectedTarget = newSelection;
                        OnPropertyChanged("SelectedTarget");

                    }), System.Windows.Threading.DispatcherPriority.ContextIdle, null);
                }
                else
                {
                    // Ordinary targets take effect at once.
                    OnPropertyChanged("SelectedTarget");
                }
            }
        }

        #endregion

        #endregion

    }
}
