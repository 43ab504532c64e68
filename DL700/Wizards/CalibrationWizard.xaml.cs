/*
 * Runs a calibration wizard: it builds calibration settings for the channels the user ticks, lets
 * the user enter them as high/low readings or as gain and offset, asks about resetting, then
 * writes the values to the device on a background worker while showing progress. The constructor
 * wraps each device channel in a ChannelCalibration row. Leaving the channel selection page turns
 * the ticked rows into CalibrationModel entries in the shared CalWizardInfo, and the input method
 * buttons then adjust their unit and scale. Entering the applying page starts Calibrate. Its
 * completion handler either moves to the finish page or shows the error with a retry button, and
 * isWriting keeps the window open in the meantime.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VelleNix;
using LORRIRIA.Security;
using ActiproSoftware.Windows;
using ActiproSoftware.Windows.Controls.Wizard;
using ActiproSoftware.Windows.Controls;
using LORRIRIA.Properties;
using System.ComponentModel;
using ActiproSoftware.Windows.Controls.Editors;
using VelleNix.Channels;
using MTCommon;

namespace LORRIRIA.Wizards
{
    /// <summary>
    /// Interaction logic for CalibrationWizard.xaml
    /// </summary>
    public partial class CalibrationWizard : AeroWizardWindow
    {
        /// <summary>
        /// Read only when IsResetOptional is set, where it records whether the user answered Yes to
        /// resetting the device before the calibration is written.
        /// </summary>
        private bool resetBeforeCal = true;
        private CalWizardInfo calibrationInfo;
        /// <summary>
        /// True from the start of Calibrate until the worker completes; the Closing handler cancels
        /// any close while it is set.
        /// </summary>
        private bool isWriting;
        private bool isResetOptional;

        /// <summary>
        /// Decides whether the date picker is shown, whether the confirmation is a three-way reset
        /// question, and which WriteCalibration overload is called, so it should be set before the
        /// confirm page is reached.
        /// </summary>
        public bool IsResetOptional
        {
            get { return isResetOptional; }
            set { isResetOptional = value; }
        }

        public CalibrationWizard(Device device)
        {
            InitializeComponent();

            calibrationInfo = new CalWizardInfo() { Device = device };
            // The same instance is kept in the field and in the wizard's Tag.
            wizard.Tag = calibrationInfo;

            ObservableCollection<ChannelCalibration> channels = new ObservableCollection<ChannelCalibration>();
            for (int i = 0; i < device.Channels.Count; i++)
            {
                // ChannelIndex is 1-based, so the first device channel becomes channel 1, and
                // every channel starts ticked.
                channels.Add(new ChannelCalibration() { Channel = device.Channels[i], ChannelIndex = i + 1, IsSelected = true });
            }

            lstSelectedChannels.ItemsSource = channels;

            // With a single channel there is nothing to choose, so the wizard opens on the input
            // method page with Back disabled, which keeps the selection page out of reach.
            if (channels.Count == 1)
            {
                wizard.SelectedPage = inputMethodPage;
                inputMethodPage.BackButtonEnabled = false;
            }
        }

        private void SelectAll_Click(object sender, RoutedEventArgs e)
        {
            ToggleSelectedChannels(true);
        }

        private void UnselectAll_Click(object sender, RoutedEventArgs e)
        {
            ToggleSelectedChannels(false);
        }

        private void ToggleSelectedChannels(bool select)
        {
            foreach (ChannelCalibration channel in lstSelectedChannels.ItemsSource as ObservableCollection<ChannelCalibration>)
            {
                channel.IsSelected = select;
            }
        }

        private void Channel_SelectedChanged(object sender, RoutedEventArgs e)
        {
            // Next is enabled only while at least one channel is ticked.
            channelSelectionPage.NextButtonEnabled = (lstSelectedChannels.ItemsSource as ObservableCollection<ChannelCalibration>).Where(a => a.IsSelected).Count() > 0;
        }

        /// <summary>
        /// Runs each time this page is left, so coming back here and going forward again rebuilds
        /// the list and discards edits made on later pages.
        /// </summary>
        private void channelSelectionPage_Unselecting(object sender, WizardSelectedPageChangeEventArgs e)
        {
            // generate the calibration settings for selected channels only
            calibrationInfo.CalibrationSettings.Clear();
            foreach (ChannelCalibration cal in (lstSelectedChannels.ItemsSource as ObservableCollection<ChannelCalibration>).Where(a => a.IsSelected))
            {
                CalibrationSetting setting = new CalibrationSetting();
                if (cal.Channel.HasThermocouple)
                    setting.ThermocoupleType = (cal.Channel as IThermocoupleChannel).ThermocoupleType;
                // Thermocouple channels are calibrated in their display unit unless
                // Helpers.IsNetworkInternal is set; all other channels use their sensor unit.
                setting.Unit = (cal.Channel.HasThermocouple && !Helpers.IsNetworkInternal ? cal.Channel.DisplayUnit : cal.Channel.SensorUnit);
                // A thermocouple channel that displays a non-temperature unit gets a 0 to 100
                // scale; every other channel gets its sensor range, with expected and actual
                // scales starting out equal.
                if (cal.Channel.HasThermocouple && cal.Channel.DisplayUnit.Type != VelleNix.Units.UnitType.Temperature)
                {
                    setting.ExpectedScale.Low = setting.ActualScale.Low = 0;
                    setting.ExpectedScale.High = setting.ActualScale.High = 100;
                }
                else
                {
                    setting.ExpectedScale.Low = setting.ActualScale.Low = cal.Channel.SensorRange.Minimum;
                    setting.ExpectedScale.High = setting.ActualScale.High = cal.Channel.SensorRange.Maximum;
                }
                // The count runs before this entry is added, so only the first selected channel of
                // each sensor unit type is flagged; for ticked channels 1 and 3 measuring
                // temperature and 2 measuring voltage, channels 1 and 2 are flagged and 3 is not.
                calibrationInfo.CalibrationSettings.Add(new CalibrationModel() { ChannelNumber = cal.ChannelIndex, IsFirstOfUnitType = calibrationInfo.CalibrationSettings.Count(a => a.ReferenceChannel.SensorUnit.Type == cal.Channel.SensorUnit.Type) == 0, ReferenceChannel = cal.Channel, Setting = setting });
            }
        }

        /// <summary>
        /// Moves every entry to its display unit; pH channels also get their expected and actual
        /// scales reset to 4 to 7 on each click, which replaces the scale set when the channels
        /// were chosen.
        /// </summary>
        private void HighLow_Click(object sender, RoutedEventArgs e)
        {
            calibrationInfo.IsGainOffset = false;
            foreach (CalibrationModel model in calibrationInfo.CalibrationSettings)
            {
                model.Setting.Unit = model.ReferenceChannel.DisplayUnit;

                if (model.Setting.Unit.Base == VelleNix.Units.UnitBase.PH)
                {
                    model.Setting.ExpectedScale.Low = 4;
                    model.Setting.ExpectedScale.High = 7;
                    model.Setting.ActualScale.Low = 4;
                    model.Setting.ActualScale.High = 7;
                }

                model.IsGainOffset = false;
            }
        }

        /// <summary>
        /// Moves every entry to its sensor unit and leaves the scales untouched.
        /// </summary>
        private void GainOffset_Click(object sender, RoutedEventArgs e)
        {
            calibrationInfo.IsGainOffset = true;
            foreach (CalibrationModel model in calibrationInfo.CalibrationSettings)
            {
                model.Setting.Unit = model.ReferenceChannel.SensorUnit;
                model.IsGainOffset = true;
            }
        }

        private void confirmPage_Selecting(object sender, WizardSelectedPageChangeEventArgs e)
        {
            // The date is reset to today each time the page is entered, and the Next button is
            // relabelled Write because leaving forward starts the write.
            dtpCalibrationDate.Value = DateTime.Today;
            if (IsResetOptional)
                dpCalibrationDate.Visibility = Visibility.Visible;
            wizard.NextButtonText = LORRIRIA.Properties.Resources.Write;
        }

        private void confirmPage_Unselecting(object sender, WizardSelectedPageChangeEventArgs e)
        {
            // Only forward moves ask for confirmation. With an optional reset, Yes writes after a
            // reset, No writes without one, and Cancel keeps the page; otherwise only Yes
            // continues. A cancelled move leaves the Write label in place.
            if ((e.SelectionFlags & WizardSelectionFlags.FromForward) == WizardSelectionFlags.FromForward)
            {
                bool doCal = false;
                if (IsResetOptional)
                {
                    MessageBoxResult result = MessageBox.Show(WizardRes.AskResetDeviceBeforeCal, LORRIRIA.Properties.Resources.ConfirmResetDeviceTitle, MessageBoxButton.YesNoCancel);
                    doCal = result != MessageBoxResult.Cancel;
                    resetBeforeCal = result == MessageBoxResult.Yes;
                }
                else
                {
                    doCal = MessageBox.Show(WizardRes.ConfirmResetDeviceCalibration, LORRIRIA.Properties.Resources.ConfirmResetDeviceTitle, MessageBoxButton.YesNo) == MessageBoxResult.Yes;
                }

                if (!doCal)
                {
                    e.Cancel = true;
                    e.Handled = true;
                    return;
                }
                wizard.NextButtonText = LORRIRIA.Properties.Resources.NextButtonText;
            }
            else
            {
                wizard.NextButtonText = LORRIRIA.Properties.Resources.NextButtonText;
            }
        }

        private void applyingPage_Selecting(object sender, WizardSelectedPageChangeEventArgs e)
        {
            Calibrate();
        }

        private void Calibrate()
        {
            Device device = calibrationInfo.Device;
            isWriting = true;
            // An empty picker falls back to today; SpecifyKind only marks the value as UTC and
            // does not shift the clock time.
            DateTime calibrationDate = DateTime.SpecifyKind(dtpCalibrationDate.Value.GetValueOrDefault(DateTime.Today), DateTimeKind.Utc);
            // Subscribed before the worker starts and removed in the completion handler, so a
            // retry never leaves two subscriptions behind.
            device.ProgressChanged += new Device.ProgressChangedEventHandler(device_ProgressChanged);
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += delegate(object s, DoWorkEventArgs args)
            {
                foreach (CalibrationModel item in calibrationInfo.CalibrationSettings)
                {
                    // In gain/offset mode slot 0 takes the offset and slot 1 the gain when the
                    // channel has a second coefficient.
                    if (item.IsGainOffset)
                    {
                        item.ReferenceChannel.Calibration[0] = item.Setting.Offset;
                        if (item.ReferenceChannel.Calibration.Count > 1)
                            item.ReferenceChannel.Calibration[1] = item.Setting.Gain;
                    }
                    else
                    {
                        // High/low values are converted to the sensor unit before any coefficients
                        // are taken from them.
                        item.Setting.ConvertScaleUnit(item.ReferenceChannel.SensorUnit);
                        if (item.ReferenceChannel.Calibration.Count > 1)
                        {
                            item.ReferenceChannel.Calibration[0] = item.Setting.Offset;
                            item.ReferenceChannel.Calibration[1] = item.Setting.Gain;
                        }
                        else
                        {
                            // A channel with one coefficient stores only a shift: an actual low of
                            // 2.5 and an expected low of 2.0 store 0.5.
                            item.ReferenceChannel.Calibration[0] = item.Setting.ActualScale.Low - item.Setting.ExpectedScale.Low;
                        }
                    }
                }
                // Only the optional-reset path passes the chosen date and the reset answer to the
                // device.
                if (IsResetOptional)
                    device.WriteCalibration(calibrationDate, resetBeforeCal);
                else
                    device.WriteCalibration();
                args.Result = device;
            };
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;
            worker.RunWorkerAsync();
        }

        private void device_ProgressChanged(Device sender, ProgressChangedEventArgs e)
        {
            // Progress is raised off the UI thread, so the bar is updated through its Dispatcher.
            progressWrite.Dispatcher.Invoke(new Action(() => progressWrite.Value = e.ProgressPercentage));
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            isWriting = false;
            Device device = calibrationInfo.Device;
            device.ProgressChanged -= new Device.ProgressChangedEventHandler(device_ProgressChanged);
            if (e.Error != null)
            {
                string error = string.Empty;
                // When the device is no longer connected, a device-not-found message replaces the
                // exception text.
                if (!device.COMConnected)
                {
                    error = LORRIRIA.Properties.Resources.DeviceNotFound;
                }
                else
                {
                    error = e.Error.Message;
                }
                txtWriteStatus.Text = string.Format(WizardRes.UnableToWriteCalibrationSettingsFormat, error);
                // Showing Retry and enabling Back and Cancel lets the user try again or leave
                // after a failed write.
                btnRetry.Visibility = Visibility.Visible;
                applyingPage.BackButtonEnabled = true;
                applyingPage.CancelButtonEnabled = true;
            }
            else
            {
                wizard.SelectedPage = finishPage;
            }
        }

        private void wizard_Finish(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        /// <summary>
        /// On forward moves the page just left becomes the new page's PreviousPage, so Back returns
        /// to the page that was actually shown, even when pages were skipped.
        /// </summary>
        private void wizard_SelectedPageChanging(object sender, WizardSelectedPageChangeEventArgs e)
        {
            if (e.NewSelectedPage != null)
                if (e.OldSelectedPage != null)
                    if ((e.SelectionFlags & WizardSelectionFlags.FromForward) == WizardSelectionFlags.FromForward)
                        e.NewSelectedPage.PreviousPage = e.OldSelectedPage;
        }

        /// <summary>
        /// Restores the page to its writing state, hiding Retry and locking Back and Cancel, before
        /// running Calibrate again.
        /// </summary>
        private void btnRetry_Click(object sender, RoutedEventArgs e)
        {
            txtWriteStatus.Text = LORRIRIA.Properties.Resources.WritingCalibrationSettings;
            btnRetry.Visibility = Visibility.Collapsed;
            applyingPage.BackButtonEnabled = false;
            applyingPage.CancelButtonEnabled = false;
            Calibrate();
        }

        /// <summary>
        /// Closing is refused while a write is running.
        /// </summary>
        private void AeroWizardWindow_Closing(object sender, CancelEventArgs e)
        {
            if (isWriting)
            {
                e.Cancel = true;
            }
        }
    }

    /// <summary>
    /// Holds the wizard state shared by its pages: the device, the chosen input method and one
    /// CalibrationModel per selected channel, and raises change notifications when they are
    /// replaced.
    /// </summary>
    public class CalWizardInfo : WizardInfoModel
    {
        private bool _isGainOffset;
        public bool IsGainOffset
        {
            get { return _isGainOffset; }
            set
            {
                _isGainOffset = value;
                this.OnPropertyChanged("IsGainOffset");
            }
        }

        private ObservableCollection<CalibrationModel> _calibrationSettings = new ObservableCollection<CalibrationModel>();
        public ObservableCollection<CalibrationModel> CalibrationSettings
        {
            get { return _calibrationSettings; }
            set
            {
                _calibrationSettings = value;
                this.OnPropertyChanged("CalibrationSettings");
            }
        }
    }

    /// <summary>
    /// One row of the channel selection list; ChannelIndex is set once when the row is created and
    /// raises no change notification.
    /// </summary>
    public class ChannelCalibration : NotifyPropertyChangedBase
    {
        private bool _isSelected;
        private int _channelIndex;
        private Channel _channel;

        public int ChannelIndex
        {
            get { return _channelIndex; }
            set { _channelIndex = value; }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                this.OnPropertyChanged("IsSelected");
            }
        }

        public Channel Channel
        {
            get { return _channel; }
            set
            {
                _channel = value;
                this.OnPropertyChanged("Channel");
            }
        }
    }
}
