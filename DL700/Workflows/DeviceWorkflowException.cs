/*
 * A workflow exception that also carries the devices it concerns. It is built either from an inner
 * exception or from a message text.
 */
using System;
using System.Collections.Generic;

namespace LORRIRIA.Workflows
{
    [Serializable]
    public class DeviceWorkflowException : WorkflowException
    {
        private readonly IEnumerable<VelleNix.Device> devices;

        public IEnumerable<VelleNix.Device> Devices { get { return devices; } }

        public DeviceWorkflowException(Exception innerException, IEnumerable<VelleNix.Device> devices)
            : base(innerException)
        {
            this.devices = devices;
        }

        /// <summary>
        /// Puts the single device into a one-element array, so Devices can be enumerated in the
        /// same way as for several devices.
        /// </summary>
        public DeviceWorkflowException(Exception innerException, VelleNix.Device device)
            : this(innerException, new[] { device })
        {
        }

        public DeviceWorkflowException(string message, IEnumerable<VelleNix.Device> devices)
            : base(message)
        {
            this.devices = devices;
        }
    }
}
