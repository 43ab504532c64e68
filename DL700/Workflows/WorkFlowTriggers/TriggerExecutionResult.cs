using System.Collections.Generic;

using VelleNix;

namespace LORRIRIA.Workflows.WorkFlowTriggers
{
    /// <summary>
    /// Records the status of a trigger's execution against a device.
    /// </summary>
    public class TriggerExecutionResult
    {
        private WorkFlowTrigger _trigger;
        private IList<Device> _devices;
        private bool _triggerPassed;

        /// <summary>
        /// devices must not be null, since its Count is read at once. An empty list yields a result
        /// that did not pass.
        /// </summary>
        public TriggerExecutionResult(WorkFlowTrigger trigger, IList<Device> devices)
        {
            Trigger = trigger;
            Devices = devices;
            // Fixed at construction: true exactly when at least one device was supplied. Nothing
            // changes it later.
            TriggerPassed = devices.Count > 0;
        }

        /// <summary>
        /// The trigger that was executed.
        /// </summary>
        public WorkFlowTrigger Trigger
        {
            get { return _trigger; }
            private set { _trigger = value; }
        }

        /// <summary>
        /// The devices that the trigger checked against.
        /// </summary>
        public IList<Device> Devices
        {
            get { return _devices; }
            private set { _devices = value; }
        }

        /// <summary>
        /// Whether the trigger passed its check.
        /// </summary>
        public bool TriggerPassed
        {
            get { return _triggerPassed; }
            private set { _triggerPassed = value; }
        }
    }
}
