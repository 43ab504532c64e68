/*
 * Carries the device that caused an asynchronous trigger to fire.
 */
using VelleNix;

namespace LORRIRIA.Workflows.WorkFlowTriggers
{
    public class DeviceTriggerEventArgs : System.EventArgs
    {
        public DeviceTriggerEventArgs(Device device)
        {
            Device = device;
        }

        public Device Device { get; private set; }
    }
}
