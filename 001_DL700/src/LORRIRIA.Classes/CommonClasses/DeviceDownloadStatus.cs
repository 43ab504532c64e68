using VelleNix;

namespace LORRIRIA.Helper_Classes
{
    public class DeviceDownloadStatus
    {
        private bool _complete;
        private Dataset _dataSet;

        /// <summary>
        /// Boolean value indicating whether or not the occurring download has completed, true if completed, vice versa
        /// </summary>
        public bool IsComplete { get { return _complete; } set { _complete = value; } }

        /// <summary>
        /// The downloaded dataset from the device
        /// </summary>
        public Dataset Dataset { get { return _dataSet; } set { _dataSet = value; } }
    }
}
