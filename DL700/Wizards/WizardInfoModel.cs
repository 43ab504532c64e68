/*
 * Two bindable models that raise a change notification when their values are set. The first pairs
 * a device with a current index; the second holds a gain/offset flag, a channel number and a
 * reference channel.
 */
using VelleNix.Channels;
using MTCommon;

namespace LORRIRIA.Wizards
{

    public class WizardInfoModel : NotifyPropertyChangedBase
    {
        private int _currentIndex = 0;

        private VelleNix.Device device;

        public VelleNix.Device Device { get { return device; } set { device = value; } }

        public int CurrentIndex
        {
            get { return _currentIndex; }
            set
            {
                _currentIndex = value;
                // Raised after the field is stored, so listeners read the new index.
                OnPropertyChanged("CurrentIndex");
            }
        }
    }

    public class WizardSettingModel : NotifyPropertyChangedBase
    {
        private bool _isGainOffset;

        public bool IsGainOffset { get { return _isGainOffset; } set { _isGainOffset = value; OnPropertyChanged("IsGainOffset"); } }

        private int _channelIndex;

        /// <summary>
        /// Stored in the field _channelIndex but published under the name ChannelNumber.
        /// </summary>
        public int ChannelNumber { get { return _channelIndex; } set { _channelIndex = value; OnPropertyChanged("ChannelNumber"); } }

        private Channel _referenceChannel;

        public Channel ReferenceChannel { get { return _referenceChannel; } set { _referenceChannel = value; OnPropertyChanged("ReferenceChannel"); } }
    }
}
