namespace LORRIRIA.Workflows.VMs
{
    using LORRIRIA.Helper_Classes;
    using LORRIRIA.Workflows.WorkFlowTriggers;
    using System.Collections.ObjectModel;
    using System.Linq;

    /// <summary>
    /// The View Model for the Workflow Trigger. Handles the business logic of the View
    /// </summary>
    public class WorkFlowTriggerVM : ViewModelViewServiceBase
    {
        #region Members
        
        private Collection<WorkFlowTrigger> _AvailableTriggers;
        private WorkFlowTargetVM _TargetVM;
        private WorkFlowTrigger _SelectedTrigger;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkFlowTriggerVM"/> class.
        /// </summary>
        /// <param name="sourceTrigger">The source trigger.</param>
        public WorkFlowTriggerVM(WorkFlowTrigger sourceTrigger, ViewService service) : base(service)
        {
            // A null source gives the target view model a null target.
            TargetVM = new WorkFlowTargetVM(service, sourceTrigger != null ? sourceTrigger.Target : null);

            AvailableTriggers = new Collection<WorkFlowTrigger>(ActivatorHelper.Activate<WorkFlowTrigger>());

            if (sourceTrigger != null)
            {
                // Swap the freshly activated instance of the same type for the source trigger, so
                // its settings are kept and the list still holds one trigger per type. If no type
                // matches, Remove gets null and does nothing. The source is added at the end
                // either way.
                AvailableTriggers.Remove(AvailableTriggers.FirstOrDefault(a => a.GetType() == sourceTrigger.GetType()));
                AvailableTriggers.Add(sourceTrigger);
                SelectedTrigger = sourceTrigger;
            }
            else
            {
                // This stays null when no triggers were activated.
                SelectedTrigger = AvailableTriggers.FirstOrDefault();
            }
        }

        #endregion

        #region Interface
        #region Properties
        
        /// <summary>
        /// Gets the available triggers.
        /// </summary>
        public Collection<WorkFlowTrigger> AvailableTriggers
        {
            get { return _AvailableTriggers; }
            private set { _AvailableTriggers = value; }
        }

        /// <summary>
        /// Gets the target ViewModel.
        /// </summary>
        public WorkFlowTargetVM TargetVM
        {
            get { return _TargetVM; }
            private set { _TargetVM = value; }
        }

        /// <summary>
        /// Gets the selected trigger.
        /// </summary>
        public WorkFlowTrigger SelectedTrigger
        {
            get { return _SelectedTrigger; }
            set
            {
                // This is a reference comparison, so re-selecting the same instance raises no
                // change notification.
                if (value == _SelectedTrigger) return;
                
                _SelectedTrigger = value;

                OnPropertyChanged("SelectedTrigger");
            }
        }

        #endregion
        #endregion
    }
}
