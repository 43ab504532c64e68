/*
 * Forms the base for triggers that are evaluated on demand. Test takes the devices chosen by
 * Target and keeps those that pass the subclass's per-device test, returning them with this
 * trigger.
 */
using VelleNix;
using System.Linq;
using System.Runtime.Serialization;

namespace LORRIRIA.Workflows.WorkFlowTriggers
{
    public abstract class SyncWorkFlowTrigger : WorkFlowTrigger
    {
        protected SyncWorkFlowTrigger()
        {
        }

        protected SyncWorkFlowTrigger(SyncWorkFlowTrigger trigger)
            : base(trigger)
        {
        }

        protected SyncWorkFlowTrigger(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public TriggerExecutionResult Test()
        {
            // ToArray takes a snapshot of the devices that match at this moment. If none match,
            // the result holds an empty array.
            Device[] deviceArray = Target.GetTargets().Where(val =>
            {
                return Test(val);
            }).ToArray();

            return new TriggerExecutionResult(this, deviceArray);
        }

        protected abstract bool Test(Device d);
    }
}
