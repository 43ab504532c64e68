/*
 * Fires when devices are added to DeviceFactory.Devices. Every constructor, including the copy and
 * deserialization constructors, runs Initialize, which builds the description and subscribes to
 * collection changes. Each added device that is mine is passed to OnTriggered, which applies the
 * enabled and target checks and notifies subscribers asynchronously.
 */
using VelleNix;
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.Serialization;
using ObdaLio.Helpers.WeakEventListener;

namespace LORRIRIA.Workflows.WorkFlowTriggers
{
    [Serializable]
    public class DeviceConnectedWorkFlowTrigger : AsyncWorkFlowTrigger
    {
        /// <summary>
        /// Kept out of serialization and created by the field initializer, which runs for every
        /// constructor before Initialize subscribes through it.
        /// </summary>
        [NonSerialized]
        private CollectionChangedWeakEventSource _weakListener = new CollectionChangedWeakEventSource();

        public DeviceConnectedWorkFlowTrigger()
        {
            Initialize();
        }

        protected DeviceConnectedWorkFlowTrigger(DeviceConnectedWorkFlowTrigger trigger)
            : base(trigger)
        {
            Initialize();
        }

        protected DeviceConnectedWorkFlowTrigger(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            Initialize();
        }

        public override string Name => LORRIRIA.Properties.WorkflowsRes.ConnectTriggerName;

        /// <summary>
        /// The handler is attached before the source is set, so no change notification arrives
        /// before the handler is attached.
        /// </summary>
        private void Initialize()
        {
            UpdateDescription();

            _weakListener.CollectionChanged += AttachedDevices_CollectionChanged;
            _weakListener.SetEventSource(DeviceFactory.Devices);
        }

        private void AttachedDevices_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add actions fire the trigger. Remove, Replace, Move and Reset are ignored, and
            // each added device that is mine fires separately.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                var added = e.NewItems.OfType<Device>().Where(a => a.IsMine());

                foreach (var device in added)
                {
                    OnTriggered(device);
                }
            }
        }

        public override WorkFlowTrigger Clone() => new DeviceConnectedWorkFlowTrigger(this);

        protected override void UpdateDescription()
        {
            // Null and all-devices targets share a generic text, and device-type targets show
            // their model string. Any other target is described by its GetDescription output; for
            // a serial target, that is the serial itself.
            if (Target == null || Target is WorkFlowTargets.AllDevicesWorkFlowTarget)
                Description = LORRIRIA.Properties.WorkflowsRes.ConnectTriggerDescAll;
            else if (Target is WorkFlowTargets.DeviceTypeWorkFlowTarget)
                Description = string.Format(LORRIRIA.Properties.WorkflowsRes.ConnectTriggerDescType, (Target as WorkFlowTargets.DeviceTypeWorkFlowTarget).ModelString);
            else
                Description = string.Format(LORRIRIA.Properties.WorkflowsRes.ConnectTriggerDescFormat, Target.GetDescription());
        }
    }
}
