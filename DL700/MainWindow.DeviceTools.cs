/*
 * Handles the main window's device actions: batch download, reset, claim and release, firmware
 * update, serial programming, diagnostic dialogs, list filtering and calibration reminders.
 * DoDownload builds one batch group per call and sorts each selected device into a skip list or an
 * asynchronous download. Skipped devices go to MarkDownloadComplete and are reported in one toast.
 * Reset and firmware update raise the shared busyThreads counter, and
 * device_FirmwareUpdateCompleted lowers it. Calibration reminders use the _shownPopups map of
 * serial number to last UTC notice, so each serial is reported at most once per day.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Xml.Serialization;
using ActiproSoftware;
using ActiproSoftware.Windows.Controls.Docking;
using VelleNix;
using VelleNix.Communications;
using Microsoft.Win32;
using PRIRONOR.Cloud.DB;
using PRIRONOR.Cloud.DB.API;
using MTCommon.Extensions;
using LORRIRIA.Controls;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using LORRIRIA.Security;
using LORRIRIA.UsageStatistics;
using LORRIRIA.Wizards;
using WPFLocalizeExtension.Engine;

namespace LORRIRIA
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : ActiproSoftware.Windows.Controls.Ribbon.RibbonWindow
    {
        #region General

        /// <summary>
        /// Reads the selection through the dispatcher, so it can run off the UI thread, and sorts
        /// each device into one of four skip lists or starts a download. downloadAll skips the
        /// no-data check.
        /// </summary>
        private void DoDownload(bool downloadAll = false)
        {
            List<string> dupes = new List<string>();
            List<string> unclaimed = new List<string>();
            List<string> fastOrBusyDevices = new List<string>();
            MessageBoxResult downloadWhileRunningResult = MessageBoxResult.OK;
            List<string> noDataDevices = new List<string>();
            List<Device> devices = null;

            //get the selected devices before we call the async method
            Dispatcher.Invoke(new Action(() => { devices = GetSelectedDevices(); }));
            if (downloadWhileRunningResult == MessageBoxResult.Cancel)
                return;
            List<Device> toRefresh = new List<Device>(devices); //copy of devices
            bool downloadWhileRunning = downloadWhileRunningResult == MessageBoxResult.Yes;

            bool firstRefresh = false;
            // Each device gets one DeviceDownloadStatus, keyed with DeviceEqualityComparer. Add
            // throws if two selected devices compare equal under that comparer.
            Dictionary<Device, List<DeviceDownloadStatus>> batchDownloadDeviceGroup = new Dictionary<Device, List<DeviceDownloadStatus>>(new DeviceEqualityComparer());
            foreach (Device device in toRefresh)
            {
                List<DeviceDownloadStatus> downloadStatuses = new List<DeviceDownloadStatus>();
                downloadStatuses.Add(new DeviceDownloadStatus());
                batchDownloadDeviceGroup.Add(device, downloadStatuses);
            }
            // The group joins the shared batchDownloadDeviceGroups list before any device is
            // handled, so MarkDownloadComplete calls below can already find it.
            batchDownloadDeviceGroups.Add(batchDownloadDeviceGroup);
            foreach (Device device in devices)
            {
                // Reset for each device, so only a refresh made in this iteration stops the second
                // refresh below.
                firstRefresh = false;

                // Unclaimed MiWi devices are skipped first, before any refresh or data check
                // touches them.
                if (device is MiWiDevice && !((MiWiDevice)device).IsMine)
                {
                    unclaimed.Add(device.ToDisplayString());
                    MarkDownloadComplete(device);
                }
                else
                {
                    // An armed device whose start time has passed may have begun logging, so its
                    // cached state is refreshed. Both sides are compared in UTC.
                    if (device.IsArmed && device.StartDate.ToUniversalTime() <= DateTime.UtcNow)
                    {
                        try //check if the device state has changed, and if so, update it.
                        {
                            device.Refresh();
                        }
                        catch (Exception refreshEx)
                        {
                            AppendLogError(new MTDeviceError(device, string.Format(LORRIRIA.Properties.Resources.ErrorRefreshingFormat, refreshEx.Message)));
                            // A failed refresh logs an error and drops the device from every list,
                            // so it is neither downloaded nor reported in the toast.
                            continue; //Skip to next device since we're not sure what happened with this one
                        }
                        firstRefresh = true;
                    }
                    
                    if (device.IsRunning)
                    {
                        // Running devices that must stop to download, or whose ReadingRate.Seconds
                        // is below 2, are reported as busy or too fast instead of being
                        // downloaded.
                        if (device.Features.RequiresStopOnDownload || device.ReadingRate.Seconds < 2)
                        {
                            fastOrBusyDevices.Add(device.ToDisplayString());
                            MarkDownloadComplete(device);
                            continue;
                        }

                        // Refreshes only if the armed-start branch above did not already do so in
                        // this iteration.
                        if (!firstRefresh)  //HasData will be inaccurate if we haven't refreshed
                        {
                            try //check if the device state has changed
                            {
                                device.Refresh();
                            }
                            catch (Exception refreshEx)
                            {
                                AppendLogError(new MTDeviceError(device, string.Format(LORRIRIA.Properties.Resources.ErrorRefreshingFormat, refreshEx.Message)));
                                continue; //Skip to next device since we're not sure what happened with this one
                            }
                        }
                    }

                    // Order matters here: the no-data check runs before the duplicate-dataset
                    // lookup, so a device with no data never reaches MTDB.
                    if (!device.HasData && !downloadAll) //HasData could be inaccurate if we haven't refreshed device
                    {
                        noDataDevices.Add(device.ToDisplayString());
                        MarkDownloadComplete(device);
                    }
                    else if (MTDB.CheckForDuplicateDataset(device))
                    {
                        dupes.Add(device.ToDisplayString());
                        MarkDownloadComplete(device);
                    }  
                    else
                    {
                        // MiWi devices download through their own DownloadAsync. Other devices
                        // each get a new BackgroundWorker.
                        if (device is MiWiDevice)
                        {
                            device.DownloadAsync(downloadAll);
                            Secure.WriteToAuditTrail(string.Format(AuditTrailRes.DownloadingDataFromDeviceFormat, device.SerialNumber, device.ID));
                        }
                        else
                        {
                            BackgroundWorker workerDownload = new BackgroundWorker();
                            workerDownload.DoWork += new DoWorkEventHandler(workerDownload_DoWork);
                            workerDownload.RunWorkerCompleted += new RunWorkerCompletedEventHandler(workerDownload_RunWorkerCompleted);
                            // The worker gets the device, the calling thread's culture and both
                            // flags in one object array, which workerDownload_DoWork receives as
                            // its argument.
                            workerDownload.RunWorkerAsync(new object[] { device, Thread.CurrentThread.CurrentCulture, downloadWhileRunning, downloadAll });
                            Secure.WriteToAuditTrail(string.Format(AuditTrailRes.DownloadingDataFromDeviceFormat, device.SerialNumber, device.ID));
                            // Only this worker branch raises busyThreads. The MiWi branch above
                            // does not.
                            busyThreads++;
                        }
                    }
                }
            }

            // Runs on the UI thread. Each non-empty list adds one paragraph in the order
            // duplicates, unclaimed, no data, busy or too fast, separated by a blank line. For
            // example, one duplicate and one unclaimed device give two paragraphs.
            Dispatcher.Invoke(new Action(() =>
            {
                string list = "";
                if (dupes.Count > 0)
                {
                    list = string.Format(LORRIRIA.Properties.Resources.DevicesNotDownloadedFormat, string.Join(", ", dupes), LORRIRIA.Properties.Resources.DuplicateReadings.ToLower());
                }

                if (unclaimed.Count > 0)
                {
                    if (list.Length > 0) list += "\n\n";
                    list += string.Format(LORRIRIA.Properties.Resources.DevicesNotDownloadedFormat, string.Join(", ", unclaimed), LORRIRIA.Properties.Resources.NotClaimed.ToLower());
                }

                if (noDataDevices.Count > 0)
                {
                    if (list.Length > 0) list += "\n\n";
                    list += string.Format(LORRIRIA.Properties.Resources.DevicesNotDownloadedFormat, string.Join(", ", noDataDevices), LORRIRIA.Properties.Resources.ContainsNoLoggedData.ToLower());
                }

                if (fastOrBusyDevices.Count > 0)
                {
                    if (list.Length > 0) list += "\n\n";
                    list += string.Format(LORRIRIA.Properties.Resources.DevicesNotDownloadedFormat, string.Join(", ", fastOrBusyDevices), LORRIRIA.Properties.Resources.BusyOrLoggingTooFast.ToLower());
                }

                // The toast appears only when at least one device was skipped for one of these
                // four reasons.
                if (list.Length > 0)
                {
                    ToastNotifyBox toast = new ToastNotifyBox(LORRIRIA.Properties.Resources.DevicesNotDownloaded, list);
                    toast.Show();
                }
            }));
        }

        /// <summary>
        /// Writes an audit trail entry listing the alarm conditions active on the device.
        /// </summary>
        [Conditional("SECURE")]
        private void CheckDeviceAlarm(Device device)
        {

            // low means some alarm channel is active without its low or high flag set, which is
            // reported as a plain alarm.
            bool low = false;
            if (device.Features.AlarmFeatures.HasAlarm)
            {
                // Only channels with alarm settings are checked. The query is lazy and is
                // re-enumerated by each Any call below.
                var supportedChannels = device.Channels.Where(a => a.HasAlarmSettings);
                low = supportedChannels.Any(a => a.AlarmSettings.Status.IsActive) && !(supportedChannels.Any(a => a.AlarmSettings.Status.IsLowActive) || supportedChannels.Any(a => a.AlarmSettings.Status.IsHighActive));

                bool outOfRange = supportedChannels.Any(a => a.AlarmSettings.Status.IsLowActive);
                bool inRange = supportedChannels.Any(a => a.AlarmSettings.Status.IsHighActive);
                bool warning = supportedChannels.Any(a => a.AlarmSettings.Status.IsWarnActive);

                List<string> alarmConditions = new List<string>();
                // The generic alarm and the low alarm are mutually exclusive. High alarm and
                // warning are added on their own.
                if (low && !outOfRange && !inRange) alarmConditions.Add(LORRIRIA.Properties.Resources.AlarmLowercase); //Only add 'Alarm', not 'Low Alarm'
                else if (outOfRange) alarmConditions.Add(LORRIRIA.Properties.Resources.LowAlarmLowercase);

                if (inRange) alarmConditions.Add(LORRIRIA.Properties.Resources.HighAlarmLowercase);
                if (warning) alarmConditions.Add(LORRIRIA.Properties.Resources.AlarmWarningLowercase);

                // Aggregate throws on an empty sequence, so this count check must stay. The join
                // uses the culture's list separator plus a space, e.g. "low alarm, warning" where
                // the separator is a comma.
                if (alarmConditions.Count > 0)
                {
                    Secure.WriteToAuditTrail(string.Format(AuditTrailRes.DeviceHadActiveAlarmSettingsOnDownloadFormat, device.SerialNumber, device.ID, alarmConditions.Aggregate((a, b) => a + LocalizeDictionary.CurrentCulture.TextInfo.ListSeparator + " " + b)));
                }
            }
        }
        #endregion

        #region Menu Item

        /// <summary>
        /// Checks permission first, then asks for one confirmation for the whole selection. It then
        /// resets each selected device that has readings, passes its password prompt, is claimed if
        /// MiWi, and is not busy.
        /// </summary>
        private void Reset_Click(object sender, RoutedEventArgs e)
        {
            if (!Secure.CurrentUserHasPermission(UserPermissions.Resetdevice))
            {
                MessageBox.Show(LORRIRIA.Properties.SecurityRes.NoPermissionReset);
                return;
            }

            if (lstDevices.SelectedItems.Count > 0)
            {
                if (MessageBox.Show(Properties.Resources.ConfirmResetDevice, Properties.Resources.AreYouSure, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    List<string> unclaimedSerials = new List<string>();
                    // ToArray copies the selection, so changes to the list during resets do not
                    // affect the loop.
                    foreach (Device device in lstDevices.SelectedItems.OfType<Device>().ToArray())
                    {
                        // Devices with zero readings are skipped without a prompt or message.
                        if (device.Readings != 0)
                        {
                            if (PromptPassword(device))
                            {
                                if (device is MiWiDevice && !((MiWiDevice)device).IsMine)
                                {
                                    // Unclaimed MiWi devices are gathered as "serial, ID:id" for
                                    // one summary after the loop.
                                    unclaimedSerials.Add(string.Format("{0}, ID:{1}", device.SerialNumber, device.ID));
                                    continue;
                                }

                                // Busy devices are skipped without a message. Each started reset
                                // raises busyThreads.
                                if (!device.IsBusy)
                                {
                                    device.ResetAsync();
                                    Secure.WriteToAuditTrail(string.Format(AuditTrailRes.ResetDeviceFormat, device.SerialNumber, device.ID));
                                    busyThreads++;
                                }
                            }
                        }
                    }

                    // Called even when the list is empty.
                    DisplayUnclaimedDevices(unclaimedSerials);
                }
            }
        }

        private void ManageRealtimeAlarmRules_Click(object sender, RoutedEventArgs e)
        {
            // Opens the dialog modally and owned by this window, with the full Devices collection.
            Window dialog = new RealtimeDialog(DialogType.AlarmRules, Devices);
            dialog.Owner = this;
            dialog.ShowDialog();
        }

        private void ManageEngineeringUnits_Click(object sender, RoutedEventArgs e)
        {
            Window dialog = new EngineeringUnitsDialog(Devices);
            dialog.Owner = this;
            dialog.ShowDialog();
        }

        /// <summary>
        /// Acts only on the single primary selection. A selection that is not a Device does
        /// nothing.
        /// </summary>
        private void cmiApplyEngineeringUnits_Click(object sender, RoutedEventArgs e)
        {
            Device device = lstDevices.SelectedItem as Device;
            if (device == null)
                return;
            Window window = new EngineeringUnitsWizard(device);
            window.Owner = this;
            window.ShowDialog();
        }

        private void LCDScreenshot_Click(object sender, RoutedEventArgs e)
        {
            // Only Device_2000Series supports screenshots. Other types return here without a
            // message.
            Device_2000Series device = lstDevices.SelectedItem as Device_2000Series;
            if (device == null)
                return;
            
            if (!device.Features.HasDisplay)
            {
                MessageBox.Show(LORRIRIA.Properties.Resources.TheSelectedDeviceDoesNotHaveADisplay);
                return;
            }
            LCDScreenshotDialog lcdDialog = new LCDScreenshotDialog(device);
            lcdDialog.Owner = this;
            lcdDialog.ShowDialog();
        }

        private void ProgramSerial_Click(object sender, RoutedEventArgs e)
        {
            Device device = lstDevices.SelectedItem as Device;
            if (device == null)
                return;

            // Returns silently unless advanced or serial-set mode is on.
            if (!IsAdvancedModeEnabled && !IsSerialSetModeEnabled) return;

            InputDialog dialog = new InputDialog(Properties.Resources.EnterSerialNumberColon, Properties.Resources.EnterSerialNumber);
            if (dialog.ShowDialog() == true)
            {
                try
                {
                    // The selection is cleared before the write, so it stays cleared even if the
                    // write fails.
                    lstDevices.SelectedItems.Clear();
                    device.WriteSerialNumber(dialog.Input);
                }
                catch (Exception ex)
                {
                    // Critical exceptions are rethrown. Any other failure is shown with its
                    // message.
                    if (VelleNix.Utils.IsCriticalException(ex))
                        throw;

                    MessageBox.Show(string.Format(Properties.Resources.UnableToWriteSerialNumberFormat, ex.Message), LORRIRIA.Properties.Resources.UnableToWriteSerialNumber);
                }
            }
        }

        private void MonitorCommunications_Click(object sender, RoutedEventArgs e)
        {
            // The user picks a stream from the communication providers. Cancelling returns null
            // and nothing opens.
            object comstream = ObdaLio.ComboBoxSelectionWindow.ShowDialog(VelleNix.Communications.Communication.ProviderStreams.Select(a => a.Stream), LORRIRIA.Properties.Resources.InterfaceMonitor, LORRIRIA.Properties.Resources.SelectAnInterfaceColon);
            if (comstream != null)
            {
                var vm = new CommunicationsPacketViewModel(comstream as VelleNix.Communications.CommStream);
                // Show is modeless, so several monitor windows can be open at once.
                new DirectCommunicationDialog() { DataContext = vm }.Show();
            }
        }

        private void Claim_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult result;

            // A lazy query over the current selection. Count, Any and the foreach each
            // re-enumerate it.
            IEnumerable<MiWiDevice> devices = lstDevices.SelectedItems.OfType<MiWiDevice>();

            //prompt stuff
            if (devices.Count() > 0)
            {
                // Confirmation is asked only when some selected device belongs to someone else.
                // Otherwise every selected MiWi device is claimed without a prompt.
                if (devices.Any(d => d.BelongsTo == MiWiDevice.enumOwner.Other))
                {
                    result = MessageBox.Show(LORRIRIA.Properties.Resources.ConfirmClaimFromSomeoneElse, LORRIRIA.Properties.Resources.DevicesAlreadyClaimed, MessageBoxButton.YesNo);
                    if (result != MessageBoxResult.Yes)
                        return;
                }
            }

            foreach (MiWiDevice device in devices)
            {
                // Each claim writes its own audit entry.
                device.Claim();
                Secure.WriteToAuditTrail(string.Format(AuditTrailRes.ClaimedDeviceFormat, device.SerialNumber, device.ID));
            }
        }

        private void Release_Click(object sender, RoutedEventArgs e)
        {
            // Releases every selected MiWi device without confirmation and writes one audit entry
            // each. Other device types are ignored.
            IEnumerable<VelleNix.MiWiDevice> devices = lstDevices.SelectedItems.OfType<MiWiDevice>();
            foreach (var device in devices)
            {
                device.Release();
                Secure.WriteToAuditTrail(string.Format(AuditTrailRes.ReleasedDeviceFormat, device.SerialNumber, device.ID));
            }
        }



        /// <summary>
        /// Needs a selected device and tech support mode. Advanced mode skips the warning and also
        /// allows hex and all files.
        /// </summary>
        private void UpdateFirmwareManual_Click(object sender, RoutedEventArgs e)
        {
            Device device = lstDevices.SelectedItem as Device;
            if (device == null) return;

            if (!IsTechSupportModeEnabled) return;

            OpenFileDialog dialog = new OpenFileDialog();
            if (IsAdvancedModeEnabled)
            {
                dialog.Filter = LORRIRIA.Properties.Resources.VelleNixRcMDevColon + LORRIRIA.Properties.Resources.FirmwareFilesFileFilter + "|*.mtf;*.xml;*.hex|All files (*.*)|*.*";
            }
            else
            {
                // Cancel is the default button, so dismissing the warning aborts the update.
                if (MessageBox.Show(LORRIRIA.Properties.Resources.FirmwareUpgradeMessage, LORRIRIA.Properties.Resources.FirmwareUpgrade, MessageBoxButton.OKCancel, MessageBoxImage.Warning, MessageBoxResult.Cancel) == MessageBoxResult.Cancel)
                    return;

                string orderedFileFormat = String.Format(LORRIRIA.Properties.Resources.FileFormatDisplayOrder, LORRIRIA.Properties.Resources.FirmwareFilesFileFilter, LORRIRIA.Properties.Resources.XMLFilesFileFilter);
                dialog.Filter = string.Format("{0} (*.mtf;*.xml)|*.mtf;*.xml", orderedFileFormat);        
            }
            dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

            if (dialog.ShowDialog() == true)
            {
                FileInfo file = new FileInfo(dialog.FileName);
                
                // Runs asynchronously. The busyThreads increment is balanced by
                // device_FirmwareUpdateCompleted.
                device.FirmwareUpdateAsync(file.FullName);
                busyThreads++;
            }
        }

        private void device_FirmwareUpdateCompleted(Device sender, AsyncCompletedEventArgs e)
        {
            // Lowers the counter before the error check, so it stays balanced whether or not the
            // update failed.
            busyThreads--;

            #region error checking

            if (e.Error != null)
            {
                AppendLogError(new MTError(LORRIRIA.Properties.Resources.DeviceFirmwareUpgradeFailed, e.Error, string.Empty, e.Error.Message));
            }

            #endregion
        }

        #endregion

        #region Device Location
        /// <summary>
        /// Collection view filter. Items that are not Device are rejected.
        /// </summary>
        private void FilterDevice(object sender, FilterEventArgs e)
        {
            Device device = e.Item as Device;

            if (device == null)
            {
                e.Accepted = false;
                return;
            }

            string id = device.ID;
            string sn = device.SerialNumber;
            string type = device.Name;

            string searchText = txtSearchDevice.Text.Trim();

            // If the option combo holds no DeviceSearchOptions value, the method returns and
            // leaves e.Accepted as it was.
            if (!(comboDevSearchPref.Value is DeviceSearchOptions))
                return;

            DeviceSearchOptions option = (DeviceSearchOptions)comboDevSearchPref.Value;
            bool none = option == DeviceSearchOptions.None;
            // && binds tighter than ||, so each flag gates its own field. None searches all three
            // fields, and empty text accepts everything. For example, ID|Serial with text "12"
            // matches ID "A12" or serial "0012" but not a name containing "12".
            e.Accepted = (searchText == string.Empty) || ((option & DeviceSearchOptions.ID) == DeviceSearchOptions.ID || none) && id.Contains(searchText, StringComparison.OrdinalIgnoreCase)
                       || ((option & DeviceSearchOptions.Type) == DeviceSearchOptions.Type || none) && type.Contains(searchText, StringComparison.OrdinalIgnoreCase)
                       || ((option & DeviceSearchOptions.Serial) == DeviceSearchOptions.Serial || none) && sn.Contains(searchText, StringComparison.OrdinalIgnoreCase);

            // When the mine-only filter is on, MiWi devices must also be claimed by this user,
            // even if the text matched.
            if (device is MiWiDevice && FilterMiWiMine)
                e.Accepted = e.Accepted && ((MiWiDevice)device).IsMine; 
        }
        #endregion

        #region Search Box

        private void comboDevSearchPref_ValueChanged(object sender, EventArgs e)
        {
            RefreshDeviceView();
        }

        /// <summary>
        /// Counts only non-blank searches, but refreshes the view in every case.
        /// </summary>
        private void DeviceSearchbox_Search(object sender, RoutedEventArgs e)
        {
            // Only save search count if text box has text
            if (!String.IsNullOrWhiteSpace(txtSearchDevice.Text))
            {
                StatisticsManager.UsageStats.DeviceSearchCount++;
            }
            RefreshDeviceView();
        }

        /// <summary>
        /// Re-runs FilterDevice over the ViewDevices collection. Does nothing if the resource or
        /// its view does not exist yet.
        /// </summary>
        private void RefreshDeviceView()
        {
            var view = Resources["ViewDevices"] as CollectionViewSource;
            if (view != null)
            {
                if (view.View != null)
                    view.View.Refresh();
            }
        }
        #endregion

        #region Calibration Popup

        /// <summary>
        /// Several devices produce one combined log entry. One device produces a detailed entry. An
        /// empty list produces nothing.
        /// </summary>
        private void DisplayCalPopups(IList<Device> devices)
        {
            Device device;
            int days;
            TimeSpan timeSinceShown;

            if (!Properties.Settings.Default.EnableCalPopup)
                return;

            if (devices.Count > 1)
            {
                // Set when at least one device was added to the combined list, not only the first.
                bool first = false;
                StringBuilder sbDevices = new StringBuilder();
                sbDevices.AppendLine(Properties.Resources.DevicesApproachingCalibrationDatesListHeader + ":");
                foreach (Device d in devices)
                {
                    device = d;
                    if (NeedsCalPopup(device, out days))
                    {
                        //check how often the popup has been shown
                        if (_shownPopups.ContainsKey(device.SerialNumber))
                        {
                            timeSinceShown = DateTime.UtcNow - _shownPopups[device.SerialNumber];
                            // Skips a serial notified within the last day. For example, a notice
                            // at 09:00 suppresses another until after 09:00 the next day.
                            if (timeSinceShown.TotalDays <= 1) //only notify once per day
                                continue;
                        }

                        // The timestamp is recorded when the device is listed, even though the
                        // entry is written after the loop.
                        if (!_shownPopups.ContainsKey(device.SerialNumber))
                        {
                            _shownPopups.Add(device.SerialNumber, DateTime.UtcNow);
                        }
                        else
                        {
                            _shownPopups[device.SerialNumber] = DateTime.UtcNow;
                        }

                        // Epoch calibration date means never calibrated. days > 1 shows a day
                        // count, exactly 1 shows one day, and 0 or less shows due or overdue.
                        sbDevices.AppendLine(string.Format("{0} (ID:{1}) - {2}", device.SerialNumber, device.ID, ((device.CalibrationDate == VelleNix.Extensions.MTEPOCH) ? Properties.Resources.NeverCalibrated : (days > 1 ? string.Format(LORRIRIA.Properties.Resources.DaysFormat, days) : (days == 1 ? Properties.Resources.OneDay : Properties.Resources.DueOrOverdue)))));
                        first = true;
                    }
                }

                // The combined entry is logged only if some device passed both the due check and
                // the once-per-day check.
                if (first)
                {
                    MTError error = new MTError(LORRIRIA.Properties.Resources.DevicesApproachingCalibrationDates, null, LORRIRIA.Properties.Resources.AlarmsH, sbDevices.ToString());
                    AppendLogError(error);
                }
            }
            else if (devices.Count == 1)
            {
                device = devices[0];
                if (NeedsCalPopup(device, out days))
                {
                    //check how often the popup has been shown
                    if (_shownPopups.ContainsKey(device.SerialNumber))
                    {
                        timeSinceShown = DateTime.UtcNow - _shownPopups[device.SerialNumber];
                        // Same once-per-day rule as above, but it returns because this is the only
                        // device.
                        if (timeSinceShown.TotalDays <= 1) //only notify once per day
                            return;
                    }

                    if (!_shownPopups.ContainsKey(device.SerialNumber))
                    {
                        _shownPopups.Add(device.SerialNumber, DateTime.UtcNow);
                    }
                    else
                    {
                        _shownPopups[device.SerialNumber] = DateTime.UtcNow;
                    }

                    string details = string.Empty;

                    if (device.CalibrationDate == VelleNix.Extensions.MTEPOCH)
                    {
                        details = LORRIRIA.Properties.Resources.DeviceHasNeverBeenCalibrated;
                    }
                    else
                    {
                        // The due date is one year after the last calibration. A negative days
                        // value means that date has passed.
                        string date = device.CalibrationDate.AddYears(1).ToString(Helpers.GetShortDateFormat());
                        if (days < 0)
                            details = string.Format(LORRIRIA.Properties.Resources.CalibrationWasDueOnDateFormat, date);
                        else
                            details = string.Format(LORRIRIA.Properties.Resources.CalibrationIsDueOnDateFormat, date);
                    }

                    MTError error = new MTError(string.Format(LORRIRIA.Properties.Resources.DeviceIsDueForCalibrationFormat, device.SerialNumber, device.ID), null, LORRIRIA.Properties.Resources.AlarmsH, details);
                    AppendLogError(error);
                }

            }
        }

        /// <summary>
        /// Check if the calibration popup should be shown according to the popup settings.
        /// </summary>
        /// <param name="days">Days until calibration is due. Negative value means calibration is overdue</param>
        private bool NeedsCalPopup(Device device, out int days)
        {
            // Set to 0 on every early return so the out parameter is always assigned.
            days = 0;

            // Devices that do not require calibration, or a disabled reminder setting, return
            // false.
            if (!device.Features.RequiresCalibration || !Properties.Settings.Default.EnableCalPopup)
                return false;

            // Days from today's midnight to the calibration date plus one year. Overdue devices
            // give a negative span and always pass the threshold.
            TimeSpan int_time = device.CalibrationDate.AddYears(1) - DateTime.Today;
            if (int_time.TotalDays <= Properties.Settings.Default.CalPopupDays)
            {
                // The cast truncates toward zero. With CalPopupDays 30, a due date 30.4 days away
                // gives 30 and 5.5 days overdue gives -5.
                days = (int)int_time.TotalDays;
                return true;
            }
            return false;
        }
        #endregion
    }
}
