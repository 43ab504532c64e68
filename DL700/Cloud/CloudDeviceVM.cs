using VelleNix;
using MTCommon;

namespace LORRIRIA.Cloud
{
    public class CloudDeviceVM : NotifyPropertyChangedBase
    {
        #region Fields
        private bool _isSelected;
        private Device _device;
        private int _readings;
        #endregion

        #region Constructors
        /// <summary>
        /// Starts selected. The device and reading count are stored as given, without checks.
        /// </summary>
        public CloudDeviceVM(Device device, int readings)
        {
            _device = device;
            _readings = readings;
            _isSelected = true; //selected by default
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets whether device is selected.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // Returning on an unchanged value means bindings are notified only on a real
                // change.
                if (Equals(_isSelected, value)) return;

                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// Gets device serial number.
        /// </summary>
        public string SerialNumber
        {
            // Reads from whichever device was passed in last, so a null device makes this getter
            // and ID throw.
            get { return _device.SerialNumber; }
        }

        /// <summary>
        /// Gets device ID.
        /// </summary>
        public string ID
        {
            get { return _device.ID; }
        }

        /// <summary>
        /// Gets the number of readings set for download.
        /// </summary>
        public int Readings
        {
            get { return _readings; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Updates the device.
        /// </summary>
        /// <param name="device">Device info.</param>
        public void UpdateDevice(Device device)
        {
            // Null is not rejected here.
            _device = device;
            OnPropertyChanged("SerialNumber");
        }

        /// <summary>
        /// Sets the readings.
        /// </summary>
        /// <param name="readings">Readings.</param>
        public void UpdateReadings(int readings)
        {
            // Any int is accepted, including zero or negative counts.
            _readings = readings;
            OnPropertyChanged("Readings");
        }
        #endregion
    }
}
