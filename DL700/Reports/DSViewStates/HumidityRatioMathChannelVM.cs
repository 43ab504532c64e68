/*
 * Edits a humidity-ratio math channel by keeping dry-bulb, wet-bulb and pressure selections in
 * step with the MathChannel's dataset slots 0, 1 and 2. The constructor builds filtered,
 * device-grouped views over ReportChannels and restores the saved selections, reverting a source
 * setting to its fallback when its channel cannot be found. The selection setters push each choice
 * into its slot through AssignDataset. The source setters decide whether the pressure slot is
 * filled or cleared, and whether the temperature slots are taken from one chosen device.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using VelleNix;
using VelleNix.Units;
using Model = VelleNix.Device.DeviceModel;

namespace LORRIRIA.Reports.DSViewStates
{
    public class HumidityRatioMathChannelVM : MathChannelVM<HumidityRatioMathChannel>
    {
        #region Fields

        /// <summary>
        /// Three separate views over the same ReportChannels, so each combo box keeps its own
        /// filter, grouping and current item.
        /// </summary>
        private readonly ICollectionView _drybulbChannelsView;
        private readonly ICollectionView _wetbulbChannelsView;
        private readonly ICollectionView _pressureChannelsView;
        private readonly ICollectionView _pressureUnitsView;

        private DatasetViewState _selectedDryBulbChannel;
        private DatasetViewState _selectedWetBulbChannel;
        private DatasetViewState _selectedPressureChannel;
        /// <summary>
        /// Only meaningful while TemperatureSource is Device; the setter ignores writes otherwise.
        /// </summary>
        private Device _selectedLCSDevice;

        private readonly IEnumerable<Device> _lcsDevices;

        #endregion Fields

        #region Constructors

        public HumidityRatioMathChannelVM(HumidityRatioMathChannel mathChannel,
                             IEnumerable<DatasetViewState> channels) : base(mathChannel, channels)
        {
            // Each CollectionViewSource creates a distinct view, unlike GetDefaultView, which
            // would share one view of the collection.
            _drybulbChannelsView = new CollectionViewSource { Source = ReportChannels }.View;
            _wetbulbChannelsView = new CollectionViewSource { Source = ReportChannels }.View;
            _pressureChannelsView = new CollectionViewSource { Source = ReportChannels }.View;

            _drybulbChannelsView.GroupDescriptions.Add(new PropertyGroupDescription("Dataset.Device.SerialNumber"));
            _wetbulbChannelsView.GroupDescriptions.Add(new PropertyGroupDescription("Dataset.Device.SerialNumber"));
            _pressureChannelsView.GroupDescriptions.Add(new PropertyGroupDescription("Dataset.Device.SerialNumber"));

            // Both temperature views share this filter: a channel is listed if its unit can be
            // converted to Temperature, not only if its base unit is a temperature.
            _drybulbChannelsView.Filter = 
            _wetbulbChannelsView.Filter = a =>
            {
                var ds = a as DatasetViewState;
                if (ds == null)
                    return false;

                return ds.ViewBaseUnit.ConversionTypes.Contains(UnitType.Temperature);
            };

            // Items that are not a DatasetViewState are tested as default(UnitType) rather than
            // rejected outright.
            _pressureChannelsView.Filter = a =>
            {
                var ds = a as DatasetViewState;
                var types = new[] { UnitType.Air_Pressure, UnitType.Differential_Pressure };

                var type = ds != null
                    ? ds.ViewBaseUnit.Type
                    : default(UnitType);


                return types.Contains(type);
            };

            // Only the devices of datasets in this report whose model is EL_WIFI are offered as
            // whole-device temperature sources.
            var devices = ReportChannels.Select(a => a.Dataset).Distinct().Select(a => a.Device);
            _lcsDevices = devices.Where(a => a.ModelInformation.Model == Model.EL_WIFI).ToList();
            // Pressure units are those whose type is Air_Pressure or that convert to it, grouped
            // by their ConversionTypes.
            _pressureUnitsView = CollectionViewSource.GetDefaultView(Unit.AllUnits.Where(a => a.Type == UnitType.Air_Pressure || a.ConversionTypes.Contains(UnitType.Air_Pressure)).ToList());
            _pressureUnitsView.GroupDescriptions.Add(new PropertyGroupDescription("ConversionTypes"));

            // The fields are set directly rather than through the setters, so restoring the saved
            // state writes nothing back to the MathChannel. Datasets and ChannelIndices must have
            // entries at 0 and 1 here.
            _selectedDryBulbChannel = DryBulbChannelsView.OfType<DatasetViewState>().FirstOrDefault(ds =>
                ds.Dataset == MathChannel.Datasets[0] && ds.ChannelIndex == MathChannel.ChannelIndices[0]);

            _selectedWetBulbChannel = DryBulbChannelsView.OfType<DatasetViewState>().FirstOrDefault(ds =>
                ds.Dataset == MathChannel.Datasets[1] && ds.ChannelIndex == MathChannel.ChannelIndices[1]);

            // If neither saved temperature channel is in the report, no device can be inferred, so
            // the source falls back to Channels.
            if (MathChannel.TemperatureSource == TemperatureSource.Device)
            {
                _selectedLCSDevice =
                    _selectedDryBulbChannel?.Dataset.Device ??
                    _selectedWetBulbChannel?.Dataset.Device;

                if (_selectedLCSDevice == null)
                    MathChannel.TemperatureSource = TemperatureSource.Channels;
            }

            // Slot 2 is only read when the pressure source is Channel; a missing channel switches
            // the source to Value.
            if (MathChannel.PressureSource == PressureSource.Channel)
            {
                _selectedPressureChannel = ReportChannels.FirstOrDefault(ds =>
                    ds.Dataset == MathChannel.Datasets[2] && ds.ChannelIndex == MathChannel.ChannelIndices[2]);

                if (_selectedPressureChannel == null)
                    MathChannel.PressureSource = PressureSource.Value;
            }
        }
        #endregion Constructors

        #region Properties
        public ICollectionView DryBulbChannelsView
        {
            get { return _drybulbChannelsView; }
        }

        public ICollectionView WetBulbChannelsView
        {
            get { return _wetbulbChannelsView; }
        }

        public ICollectionView PressureChannelsView
        {
            get { return _pressureChannelsView; }
        }

        public ICollectionView PressureUnitsView
        {
            get { return _pressureUnitsView; }
        }

        public IEnumerable<Device> LCSDevices
        {
            get { return _lcsDevices; }
        }

        public TemperatureSource TemperatureSource
        {
            get { return MathChannel.TemperatureSource; }
            set
            {
                if (MathChannel.TemperatureSource == value)
                    return;

                MathChannel.TemperatureSource = value;

                // Switching to Device re-derives both temperature channels from the current
                // device; if no device is selected, both selections are cleared.
                if (value == TemperatureSource.Device)
                    UpdateTemperatureChannelsFromDevice();

                OnPropertyChanged("TemperatureSource");
            }
        }

        public PressureSource PressureSource
        {
            get { return MathChannel.PressureSource; }
            set
            {
                if (MathChannel.PressureSource == value)
                    return;

                // Slot 2 is updated before PressureSource is stored. _selectedPressureChannel
                // survives a switch to Value, so switching back to Channel reassigns the same
                // channel, or null with index -1 if none was chosen.
                if (value == PressureSource.Channel)
                    MathChannel.AssignDataset(
                        _selectedPressureChannel?.Dataset,
                        _selectedPressureChannel?.ChannelIndex ?? -1,
                        2);
                else
                    MathChannel.ClearDataset(2);

                MathChannel.PressureSource = value;

                OnPropertyChanged("PressureSource");
            }
        }

        public DatasetViewState SelectedDryBulbChannel
        {
            get { return _selectedDryBulbChannel; }
            set
            {
                if (Equals(_selectedDryBulbChannel, value))
                    return;

                _selectedDryBulbChannel = value;
                OnPropertyChanged("SelectedDryBulbChannel");

                // Re-applies the wet-bulb view's filter and sorting after the dry-bulb choice
                // changes.
                WetBulbChannelsView.Refresh();

                // A null selection is written as a null dataset with channel index -1 in slot 0.
                MathChannel.AssignDataset(
                    _selectedDryBulbChannel?.Dataset,
                    _selectedDryBulbChannel?.ChannelIndex ?? -1,
                    0);
            }
        }

        public DatasetViewState SelectedWetBulbChannel
        {
            get { return _selectedWetBulbChannel; }
            set
            {
                if (Equals(_selectedWetBulbChannel, value))
                    return;

                _selectedWetBulbChannel = value;
                OnPropertyChanged("SelectedWetBulbChannel");

                DryBulbChannelsView.Refresh();

                MathChannel.AssignDataset(
                    _selectedWetBulbChannel?.Dataset,
                    _selectedWetBulbChannel?.ChannelIndex ?? -1,
                    1);
            }
        }

        public DatasetViewState SelectedPressureChannel
        {
            get { return _selectedPressureChannel; }
            set
            {
                // Writes are ignored unless the pressure source is Channel, so a selection made
                // while using a fixed value is dropped.
                if (Equals(_selectedPressureChannel, value) ||
                    MathChannel.PressureSource != PressureSource.Channel)
                    return;

                _selectedPressureChannel = value;
                OnPropertyChanged("SelectedPressureChannel");

                MathChannel.AssignDataset(
                    _selectedPressureChannel?.Dataset,
                    _selectedPressureChannel?.ChannelIndex ?? -1,
                    2);
            }
        }

        public Device SelectedLCSDevice
        {
            get { return _selectedLCSDevice; }
            set
            {
                // Ignored unless the temperature source is Device; otherwise SelectedLCSDevice
                // keeps its old value.
                if (Equals(_selectedLCSDevice, value) ||
                    MathChannel.TemperatureSource != TemperatureSource.Device)
                    return;

                _selectedLCSDevice = value;
                OnPropertyChanged("SelectedLCSDevice");

                UpdateTemperatureChannelsFromDevice();
            }
        }

        /// <summary>
        /// Searches all ReportChannels, not the filtered views: channel 0 of the device becomes dry
        /// bulb and channel 1 wet bulb. Each pick goes through the public setters, so slots 0 and 1
        /// are rewritten and the views refreshed; a channel not present becomes null.
        /// </summary>
        private void UpdateTemperatureChannelsFromDevice()
        {
            if (_selectedLCSDevice != null)
            {
                SelectedDryBulbChannel =
                    ReportChannels.FirstOrDefault(c => c.ChannelIndex == 0 && c.Dataset.Device == _selectedLCSDevice);

                SelectedWetBulbChannel =
                    ReportChannels.FirstOrDefault(c => c.ChannelIndex == 1 && c.Dataset.Device == _selectedLCSDevice);
            }
            else
            {
                SelectedWetBulbChannel = null;
                SelectedDryBulbChannel = null;
            }
        }

        #endregion Properties
        
    }
}
