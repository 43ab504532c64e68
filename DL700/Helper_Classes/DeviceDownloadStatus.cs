using VelleNix;

namespace LORRIRIA.Helper_Classes
{
    public class DeviceDownloadStatus
    {
        private bool _complete;
        private Dataset _dataSet;

        /// <summary>
        /// Leaves the status incomplete, with no dataset and an empty FileName, until the
        /// properties are set.
        /// </summary>
        public DeviceDownloadStatus()
        {
        }

        /// <summary>
        /// A finished download (from the cloud) of the dataset
        /// </summary>
        public DeviceDownloadStatus(Dataset dataset)
        {
            _dataSet = dataset;
            _complete = true;
            // Uses the current culture's long date, so two downloads of one logger on the same day
            // get the same name. Neither dataset nor its Device may be null.
            FileName = string.Format("{0} {1}", dataset.Device.SerialNumber, System.DateTime.Now.ToLongDateString());
        }

        /// <summary>
        /// The name the download is filed under: the logger's serial number and the day it was downloaded
        /// </summary>
        public string FileName { get; private set; } = string.Empty;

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
