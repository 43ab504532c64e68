/*
 * A WPF dialog that gathers start mode, stop mode, reading rate and wraparound choices for a set
 * of devices, checks them, and writes them onto templateDevice, a clone of the first device that
 * also serves as the binding source. CalculateLogTime turns the current choices into an expected
 * logging duration, stores it as a TimeSpan in grpLogTime.DataContext, and caps the timed-stop
 * picker. btnStart_Click later reads that stored TimeSpan to warn about filling memory, so it
 * depends on CalculateLogTime having run first. While a timed stop is selected, a one-second timer
 * recomputes the duration. Two multi-value binding converters follow the dialog.
 */
using VelleNix;
using VelleNix.Configuration;
using VelleNix.Units;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

namespace LORRIRIA
{
    /// <summary>
    /// Interaction logic for StartDialog.xaml
    /// </summary>
    public partial class StartDialog : Window
    {
        #region Properties

        /// <summary>
        /// Stays false until Start is clicked; after that it holds the delayed-start radio state
        /// from the last click, even when that click then failed validation.
        /// </summary>
        public bool IsDelay
        {
            get { return _isDelay; }
        }

        /// <summary>
        /// Reads the checkbox even when it is collapsed for a non-batch start; .Value throws if the
        /// checkbox is ever left in the indeterminate state.
        /// </summary>
        public bool WriteSettings
        {
            get{
                return cbBatchWriteSettings.IsChecked.Value;
            }
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// The first entry of currentDevices; used for connection and feature checks.
        /// </summary>
        private Device currentDevice;
        private Device[] currentDevices;
        /// <summary>
        /// The device the dialog edits and configures; btnProperties_Click can replace it.
        /// </summary>
        private Device templateDevice;
        private bool _isDelay;
        /// <summary>
        /// Set in the constructor to tick every second; it runs only while rbStopTimed is checked.
        /// </summary>
        private DispatcherTimer logTimer = new DispatcherTimer();
       
        #endregion

        #region Constructors

        /// <summary>
        /// Non-batch start, so the write-settings checkbox stays collapsed.
        /// </summary>
        public StartDialog(Device[] devices) : this(devices, false)
        {
        }

        /// <summary>
        /// devices must hold at least one element, because devices[0] is read directly.
        /// </summary>
        public StartDialog(Device[] devices, bool isBatchStart)
        {
            InitializeComponent();
            currentDevices = devices;
            currentDevice = devices[0];
            // The clone is both the DataContext for the XAML bindings and the object
            // btnStart_Click configures.
            DataContext = templateDevice = currentDevice.Clone();
            cbBatchWriteSettings.Visibility = (isBatchStart) ? Visibility.Visible : Visibility.Collapsed;

            var rates = currentDevice.SupportedReadingRates;
            comboReadingRate.ItemsSource = rates;
            // Matches by Seconds rather than by reference, so an equal rate from a different
            // instance is still selected; if nothing matches, the first supported rate is used.
            var matchingRate = rates.FirstOrDefault(r => r.Seconds == currentDevice.ReadingRate.Seconds);
            if(matchingRate is null)
                comboReadingRate.SelectedIndex = 0;
            else
                comboReadingRate.SelectedItem = matchingRate;                    

            // The two-minute default meets the minimum delay enforced in btnStart_Click; the timed
            // stop defaults to midnight at the end of today.
            dtDelayStart.Value = DateTime.Now.AddMinutes(2);
            dtDelayStart.Format = dtTimedStop.Format = Helpers.GetDateTimeFormat();
            dtTimedStop.Value = DateTime.Today.AddDays(1);
            // The manual delay panel is shown only for devices whose pushbutton start is timed.
            pnlManualDelay.Visibility = (currentDevice.Features.PushbuttonType == Device.DevicePushbuttonType.Timed) ? Visibility.Visible : Visibility.Collapsed;
            logTimer.Interval = TimeSpan.FromSeconds(1);
            logTimer.Tick += new EventHandler(logTimer_Tick);            
        }
        #endregion

        /// <summary>
        /// Sets the value to null and then back to the same value, so the control sees a value
        /// change on each key press.
        /// </summary>
        private void tsManualDelay_KeyDown(object sender, KeyEventArgs e)
        {
            var value = tsManualDelay.Value;
            tsManualDelay.Value = null;
            tsManualDelay.Value = value;
        }

        private void logTimer_Tick(object sender, EventArgs e)
        {
            CalculateLogTime();
        }

        /// <summary>
        /// Example: if the picker is cleared or set 90 seconds ahead, it is replaced with now plus
        /// two minutes when focus leaves.
        /// </summary>
        private void dtDelayStart_LostFocus(object sender, RoutedEventArgs e)
        {   //forces a date to be selected, defaults to 2 minutes out
            if (!dtDelayStart.Value.HasValue
                || (dtDelayStart.Value.Value - DateTime.Now).TotalMinutes < 2)
                dtDelayStart.Value = DateTime.Now.AddMinutes(2);
        }

        /// <summary>
        /// The two-minute floor is measured from the current time, not from the delayed start time.
        /// </summary>
        private void dtTimedStop_LostFocus(object sender, RoutedEventArgs e)
        {
            //forces a date to be selected, defaults to 2 minutes out
            if (!dtTimedStop.Value.HasValue 
                || (dtTimedStop.Value.Value - DateTime.Now).TotalMinutes < 2 )
                dtTimedStop.Value = DateTime.Now.AddMinutes(2);
        }

        /// <summary>
        /// Checks run in order, and each failure shows a message and returns without setting
        /// DialogResult, so the dialog stays open; templateDevice properties assigned before the
        /// failing check keep their new values.
        /// </summary>
        private void btnStart_Click(object sender, RoutedEventArgs e)
        {
            if (!currentDevice.COMConnected)
            {
                MessageBox.Show(Properties.Resources.DeviceDisconnected);
                return;
            }

            // Recorded before any validation, so IsDelay reflects this click even if a later check
            // fails.
            _isDelay = rbStartDelay.IsChecked ?? false;

            #region Check Start Delay and Set DevicetemplateDevice.StartDate
            if (_isDelay)
            {
                var delayTime = dtDelayStart.Value.GetValueOrDefault();

                if (templateDevice.Features.HasStopDate)
                {                    
                    if (rbStopTimed.IsChecked ?? false)
                    {
                        if (dtTimedStop.Value.GetValueOrDefault() <= delayTime)
                        {   //Stop time must be after the delayed start time
                            MessageBox.Show(Properties.Resources.StopDateMustBeAfterStartDate,
                                Properties.Resources.DateOutOfRange);
                            return;
                        }
                    }                    
                }

                // Milliseconds are dropped before the gap is measured, so the stored StartDate is
                // a whole second.
                delayTime = delayTime.TruncateMilliseconds();

                var secondsBetween = (delayTime - DateTime.Now).TotalSeconds;

                // The gap is rounded up to whole minutes, so anything over 60 seconds passes: 61 s
                // gives ceil(1.02) = 2 and is accepted, while exactly 60 s gives 1 and is
                // rejected.
                if ((int)Math.Ceiling(secondsBetween / 60) < 2)
                {   //Minimum 2 min delay start
                    MessageBox.Show(Properties.StartDialogRes.StartDateTwoMinutes,
                                Properties.Resources.DateOutOfRange);
                    return;
                }

                // MaxStartDelayInterval is compared against seconds here; the message shows it as
                // whole days, for example 2,592,000 / 86,400 = 30.
                if (secondsBetween > templateDevice.Features.MaxStartDelayInterval)
                {   //Maximum delay start supported by the device
                    MessageBox.Show(String.Format(Properties.StartDialogRes.StartDateDayLimitFormat, 
                                    Math.Floor(templateDevice.Features.MaxStartDelayInterval / (24 * 60 * 60))),
                                Properties.Resources.DateOutOfRange);
                    return;
                }

                // Stored explicitly as local time.
                templateDevice.StartDate = new DateTime(delayTime.Ticks, DateTimeKind.Local);
            }
            #endregion

            if (templateDevice.Features.HasPushButtonStart)
            {   //Enable Push Button Start 
                templateDevice.IsPushbuttonEnabled = (rbStartManual.IsChecked ?? false);
            }

            #region Check Stop Date and Set Device templateDevice.StopDate
            // Stop date and stop reading are first reset to their "no limit" values, so a manual
            // stop keeps no old limit; the chosen stop mode below overwrites them.
            if (templateDevice.Features.HasStopDate)
            {
                templateDevice.StopDate = MTCommon.Extensions.DateTimeExtensions.MinValueUTC;
            }

            if (templateDevice.Features.CanStopOnReading)
            {
                templateDevice.StopReading = 0;
            }

            if (rbStopTimed.IsChecked ?? false)
            {                
                if (_isDelay)
                {
                    // Repeats the check done in the delay block above; this copy also covers
                    // devices without HasStopDate.
                    if (dtTimedStop.Value.GetValueOrDefault() <= dtDelayStart.Value.GetValueOrDefault())
                    {   //Stop time must be after the delayed start time
                        MessageBox.Show(Properties.Resources.StopDateMustBeAfterStartDate,
                            Properties.Resources.DateOutOfRange);
                        return;
                    }
                }
                if (!_isDelay)
                {
                    if (dtTimedStop.Value.GetValueOrDefault() <= DateTime.Now)
                    {   //Stop time must be in the future
                        MessageBox.Show(Properties.Resources.StopDateTooEarly,
                            Properties.Resources.DateOutOfRange);
                        return;
                    }
                }

                var startTime = _isDelay ? dtDelayStart.Value.GetValueOrDefault() : DateTime.Now;
                // Expected capacity comes from CalculateLogTime, which limits the duration to
                // memory size; example: 1,000 readings at 60 s gives 60,000 s, so a stop 24 h
                // (86,400 s) away triggers the fill-memory prompt unless wraparound is on.
                if (((TimeSpan)grpLogTime.DataContext).TotalSeconds < (dtTimedStop.Value.GetValueOrDefault() - startTime).TotalSeconds)
                {
                    if (!(cbWrapEnabled.IsChecked ?? false) &&
                        MessageBox.Show(Properties.StartDialogRes.ConfirmStartFillMemory, Properties.StartDialogRes.DeviceWillFillMemory, MessageBoxButton.YesNo, MessageBoxImage.Exclamation) != MessageBoxResult.Yes)
                        return;
                }

                // Like StartDate, the stop time is stored with local kind.
                var stopTime = dtTimedStop.Value.GetValueOrDefault();
                templateDevice.StopDate = new DateTime(stopTime.Ticks, DateTimeKind.Local);

                if (templateDevice.Features.CanStopOnReading)
                {                    
                    templateDevice.StopReading = 0;
                }
                
            }
            else if (rbStopReadings.IsChecked ?? false)
            {
                // An empty reading count counts as 0 and is accepted.
                if (txtStopReadings.Value.GetValueOrDefault() > templateDevice.MaxReadings)
                {
                    MessageBox.Show(Properties.StartDialogRes.StopReadingTooHighMessage,
                            Properties.StartDialogRes.StopReadingTooHighTitle);
                    return;
                }

                templateDevice.StopReading = txtStopReadings.Value.GetValueOrDefault();
                templateDevice.StopDate = MTCommon.Extensions.DateTimeExtensions.MinValueUTC;
            }

            // A manual start on a device with a timed pushbutton uses the entered delay, converted
            // to seconds.
            if ((rbStartManual.IsChecked ?? false) && templateDevice.Features.PushbuttonType == Device.DevicePushbuttonType.Timed)
            {
                templateDevice.SetStartDelay(tsManualDelay.Value.GetValueOrDefault().TotalSeconds);
            }
            #endregion

            // The selected item is stored as the device's reading rate.
            templateDevice.ReadingRate = (Device.ReadingRateInfo)comboReadingRate.SelectedItem;            

            if (templateDevice.Features.HasWraparound)
            {
                templateDevice.IsWrapEnabled = cbWrapEnabled.IsChecked ?? false;
            }

            // Only devices with this wireless status parameter get an update interval; for any
            // other parameter type the "as" cast yields null and the step is skipped.
            var rateConfig = templateDevice.ConfigParameters[ConfigTypes.WirelessStatus1] as MiWiWirelessStatusConfigParameter;

            if (rateConfig != null)
            {
                rateConfig.SlowUpdateInterval = CalculateUpdateRate((int)templateDevice.ReadingRate.Seconds, 
                    Properties.Settings.Default.WirelessUpdateRatePercentage);
            }

            this.DialogResult = true;
        }

        /// <summary>
        /// Maps a 0–100 setting onto an update interval of 10–60 s, piecewise-linear around a
        /// midpoint that depends on the reading rate. Example: readingRate 60 gives minRate 30.4;
        /// 50 % gives 30, 100 % gives 60, 0 % gives 10. At readingRate 300, minRate is 97.6, so
        /// every percentage clamps to 60.
        /// </summary>
        private ushort CalculateUpdateRate(double readingRate, double updatePercent)
        {
            double rate = 0;
            updatePercent = (updatePercent / 50) - 1; // convert 0 to 100 to -1 to 1

            double minRate = readingRate * 0.28 + 13.6; // based on regression with readingRate minRate is at 50 percent rate

            if (updatePercent > 0) // above 50 percent 
                rate = minRate + (60 - minRate) * updatePercent;
            else // below 50 percent
                rate = minRate + (minRate - 10) * updatePercent;

            // Clamping keeps the result inside the 10–60 range even when minRate itself falls
            // outside it.
            if (rate < 10)
                rate = 10;
            if (rate > 60) //device max rate
                rate = 60;

            // Math.Round uses banker's rounding here, so 30.5 becomes 30.
            return (ushort)Math.Round(rate);
        }

        private void btnProperties_Click(object sender, RoutedEventArgs e)
        {
			// The properties dialog gets templateDevice in place of the first device, followed by
			// the remaining devices.
			DevicePropertiesDialog dpd = new DevicePropertiesDialog(new Device[] { templateDevice }.Concat(currentDevices.Skip(1)).ToArray(), true);
            dpd.Owner = (Window)this;
			if (dpd.ShowDialog() ?? false)
			{
				// Clearing the DataContext first makes every binding refresh, even if the dialog
				// returns the same object.
				this.DataContext = null;
				this.templateDevice = dpd.Device;
				this.DataContext = templateDevice;
            }
        }

        private void cbWrap_Click(object sender, RoutedEventArgs e)
        {
			// Devices without a stop date ignore the wraparound checkbox here.
			if (currentDevice.Features.HasStopDate)
			{
				bool isChecked = cbWrapEnabled.IsChecked.Value;

				// With wraparound on, stop-by-readings is disabled, and if it was selected the
				// choice moves to manual stop.
				if (isChecked)
				{
					if (rbStopReadings.IsChecked.Value)
						rbStopManual.IsChecked = isChecked;
				}

				rbStopReadings.IsEnabled = !isChecked;
			}
        }

        private void comboReadingRate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Relies on the feature flag to guarantee the device implements
            // IShockRecordingModeDevice; otherwise the cast below yields null.
            if (templateDevice.Features.HasConfigurableShockRecordingMode)
            {
                var shockRateDevice = templateDevice as IShockRecordingModeDevice;
                // A reading interval at or below the peak sample interval forces Peak mode and
                // locks the shock mode combo.
                if (((Device.ReadingRateInfo)comboReadingRate.SelectedItem).Seconds <= shockRateDevice.PeakSampleRate.Seconds)
                {
                    shockRateDevice.ShockRecordingMode = ShockRecordingMode.Peak;
                    comboShockMode.IsEnabled = false;
                }
                else
                {
                    comboShockMode.IsEnabled = true;
                }
            }
            CalculateLogTime();
        }

        #region Handle the log timer
        /// <summary>
        /// Returns early while templateDevice is unset, which happens during InitializeComponent
        /// because it runs before the constructor assigns the field.
        /// </summary>
        private void CalculateLogTime()
        {
            if (templateDevice is null)
                return;

            var rateInSeconds = ((Device.ReadingRateInfo)comboReadingRate.SelectedItem).Seconds;
            
            // Also writes the pushbutton choice onto the device, so the recalculation has a side
            // effect on templateDevice.
            if (templateDevice.Features.HasPushButtonStart)
                templateDevice.IsPushbuttonEnabled = rbStartManual.IsChecked.Value;

            // Capacity is MaxReadings × interval; example: 32,000 readings at 10 s gives 320,000
            // s, about 3.7 days, capped just below the largest TimeSpan.
            var maxTimeInSeconds = templateDevice.MaxReadings * rateInSeconds;
            var maxLogTime = TimeSpan.FromSeconds(Math.Min(maxTimeInSeconds, TimeSpan.MaxValue.TotalSeconds - 1));
            var logTime = maxLogTime;

            DateTime startTime = DateTime.Now;

            // A manual stop shows full capacity. Otherwise the shown duration comes from the start
            // time and the stop mode, clipped to the range 0 to capacity.
            if (!(rbStopManual.IsChecked.Value))
            {
                if (rbStartDelay.IsChecked.Value)
                    startTime = dtDelayStart.Value.Value;
                else
                    startTime = DateTime.Now;
                startTime = startTime.TruncateMilliseconds();

                var delayAdjustedLogTime = logTime;

                if (rbStopTimed.IsChecked.Value)
                {
                    delayAdjustedLogTime = dtTimedStop.Value.GetValueOrDefault() - startTime;
                }
                else if (rbStopReadings.IsChecked.Value)
                {
                    var timespanFromLogReadings = txtStopReadings.Value.Value * rateInSeconds;
                    delayAdjustedLogTime = TimeSpan.FromSeconds(Math.Min(timespanFromLogReadings, TimeSpan.MaxValue.TotalSeconds - 1));
                }

                //we want to clip the value because we want to disallow floating-point exceptions
                if (delayAdjustedLogTime < TimeSpan.FromSeconds(0))
                    delayAdjustedLogTime = TimeSpan.FromSeconds(0);
                if (delayAdjustedLogTime > logTime)
                    delayAdjustedLogTime = logTime;

                grpLogTime.DataContext = delayAdjustedLogTime;
            }
            else
            {
                grpLogTime.DataContext = logTime;
            }
            
            // Keeps startTime + logTime from overflowing DateTime.MaxValue.
            var timeRemainingToMaximumDateTime = DateTime.MaxValue - startTime;

            //another clipping
            if (logTime > timeRemainingToMaximumDateTime)
                logTime = timeRemainingToMaximumDateTime - TimeSpan.FromSeconds(1);

            // The timed stop cannot pass the moment memory would be full; the Maximum is set one
            // second later than that moment.
            var maximumLogEndDate = startTime + logTime;
            if (dtTimedStop.Value > maximumLogEndDate)
                dtTimedStop.Value = maximumLogEndDate;

            dtTimedStop.Maximum = maximumLogEndDate.AddSeconds(1);
        }
        #endregion

        #region Handle stop and start time options
        /// <summary>
        /// The timer keeps a "now"-based duration current while a timed stop is selected.
        /// </summary>
        private void rbStopTimed_Checked(object sender, RoutedEventArgs e)
        {
            CalculateLogTime();
            logTimer.Start();
        }

        private void rbStopTimed_Unchecked(object sender, RoutedEventArgs e)
        {
            logTimer.Stop();
            CalculateLogTime();
        }

        private void rbStartManual_CheckedToggled(object sender, RoutedEventArgs e)
        {
            CalculateLogTime();
        }

        private void txtStopReadings_ValueChanged(object sender, EventArgs e)
        {
            CalculateLogTime();
        }
        #endregion
    }

    #region Converters

    /// <summary>
    /// Formats values[0] with the label of the Unit in values[1] when the value parses as a number;
    /// otherwise it returns the value's text as it is. values[0] must be non-null.
    /// </summary>
    internal sealed class StatisticValueToStringConverter : IMultiValueConverter
    {
        /// <summary>
        /// One shared instance, exposed through Instance.
        /// </summary>
        private static readonly StatisticValueToStringConverter instance = new StatisticValueToStringConverter();
        public static StatisticValueToStringConverter Instance { get { return instance; } }

        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            object statistic = values[0];
            Unit unit = values[1] as Unit;

            double test = 0;

            // The parse uses the current thread culture, not the culture argument; the parsed
            // number itself is discarded.
            if (double.TryParse(statistic.ToString(), out test))
                return String.Format(Properties.Resources.UnitLabelFormat, statistic, unit.Label);
            else
                return statistic.ToString();
        }

        /// <summary>
        /// Binding is one-way only.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }

    public sealed class StringCompareToBoolConverter : IMultiValueConverter
    {
        private static readonly StringCompareToBoolConverter instance = new StringCompareToBoolConverter();
        public static StringCompareToBoolConverter Instance { get { return instance; } }

        #region IMultiValueConverter Members

        /// <summary>
        /// Returns true when all bound values are equal under default equality (case-sensitive for
        /// strings), and also when there are no values at all.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return (values.Distinct().Count() < 2);
        }

        /// <summary>
        /// Binding is one-way only.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }

    #endregion
}
