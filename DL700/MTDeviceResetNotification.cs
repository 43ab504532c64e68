using VelleNix;

namespace LORRIRIA
{
    /// <summary>
    /// A logger that lost power (reset) while logging or waiting to start: logged as a device error after a download.
    /// </summary>
    public class MTDeviceResetNotification : MTDeviceError
    {
        /// <summary>
        /// Behaves exactly as MTDeviceError; only the type differs.
        /// </summary>
        public MTDeviceResetNotification(Device device, string message) : base(device, message)
        {
        }
    }
}
