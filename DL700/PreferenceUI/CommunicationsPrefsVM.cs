/*
 * Backs the communications section: it lists a view model for each registered device provider and
 * exposes USB and serial search switches that read and write CommManager.EnabledInterfaces
 * directly. A listener on CommProviders.Providers keeps the list in step as providers are added or
 * removed. LoadSettings rebuilds the enabled interfaces from the stored flags, and SaveChanges
 * writes the current switches back; IP search is always reported off and always saved as false.
 */
using VelleNix;
using VelleNix.Communications;
using ObdaLio.Helpers.WeakEventListener;
using LORRIRIA.Properties;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using MTCommon.Extensions;

namespace LORRIRIA.PreferenceUI
{
    /// <summary>
    /// CommunicationsPrefsVM Preferences
    /// </summary>
    public class CommunicationsPrefsVM : PrefsVM
    {
        #region Properties

        public ObservableCollection<DeviceProviderVM> Providers { get; private set; }

        #region SearchModes

        /// <summary>
        /// IP search is fixed off: the getter always returns false and the setter ignores its
        /// value.
        /// </summary>
        public bool SearchForIP
        {
            get
            {
                return false;
            }

            set
            {
            }
        }

        /// <summary>
        /// Toggling takes effect on CommManager at once, before SaveChanges stores it. Add and
        /// Remove change only the USB flag and leave the others as they are.
        /// </summary>
        public bool SearchForUSB
        {
            get
            {
                return CommManager.EnabledInterfaces.HasFlag(SearchInterfaces.USB);
            }

            set
            {
                if (value)
                {
                    CommManager.EnabledInterfaces = CommManager.EnabledInterfaces.Add(SearchInterfaces.USB);
                }
                else
                {
                    CommManager.EnabledInterfaces = CommManager.EnabledInterfaces.Remove(SearchInterfaces.USB);
                }
            }
        }

        public bool SearchForSerial
        {
            get
            {
                return CommManager.EnabledInterfaces.HasFlag(SearchInterfaces.Serial);
            }

            set
            {
                if (value)
                {
                    CommManager.EnabledInterfaces = CommManager.EnabledInterfaces.Add(SearchInterfaces.Serial);
                }
                else
                {
                    CommManager.EnabledInterfaces = CommManager.EnabledInterfaces.Remove(SearchInterfaces.Serial);
                }
            }
        }

        #endregion SearchModes

        #endregion Properties

        #region Constructors

        public CommunicationsPrefsVM()
        {
            // Each provider is cast with "as", so an entry that is not a DeviceProviderBase
            // reaches the factory as null.
            Providers = new ObservableCollection<DeviceProviderVM>(CommProviders.Providers.Select(a => (DeviceProviderVMFactory.GetVM(a as DeviceProviderBase))));


            _sourceChanged = new CollectionChangedWeakEventSource();
            _sourceChanged.CollectionChanged += _sourceChanged_CollectionChanged;
            // Subscribed only after Providers is filled from the current list, so existing
            // providers are not added twice.
            _sourceChanged.SetEventSource(CommProviders.Providers);
        }

        #endregion Constructors

        #region Events

        /// <summary>
        /// Adds a view model for each new provider and removes the one whose Provider matches each
        /// old one. A Replace does both, putting the new model at the end. A Reset carries neither
        /// list and changes nothing. First throws when no view model matches.
        /// </summary>
        private void _sourceChanged_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            DeviceProviderBase item;
            if (e.NewItems != null)
            {
                foreach (var provider in e.NewItems.OfType<DeviceProviderBase>())
                {
                    item = provider;
                    Providers.Add(DeviceProviderVMFactory.GetVM(item));
                }
            }
            if (e.OldItems != null)
            {
                foreach (var item2 in e.OldItems.OfType<DeviceProviderBase>())
                {
                    Providers.Remove(Providers.First(a => a.Provider == item2));
                }
            }
        }

        #endregion Events

        #region Weak Event Handlers

        private CollectionChangedWeakEventSource _sourceChanged;

        #endregion Weak Event Handlers

        #region Methods

        #region Cached Preference Updates

        public override void SaveChanges()
        {
            Settings.Default.AllowSerialSearch = SearchForSerial;
            Settings.Default.AllowUSBSearch = SearchForUSB;
            Settings.Default.AllowIPSearch = false;
        }

        public override void LoadSettings()
        {
            // Starts from no interfaces, so the assignment below replaces the whole set; the IP
            // flag is never added.
            SearchInterfaces newInterfaces = 0;

            if (Settings.Default.AllowSerialSearch)
                newInterfaces |= SearchInterfaces.Serial;

            if (Settings.Default.AllowUSBSearch)
                newInterfaces |= SearchInterfaces.USB;

            CommManager.EnabledInterfaces = newInterfaces;
        }

        #endregion Cached Preference Updates

        #endregion Methods
    }
}
