/*
 * Handles shutdown of the main window, communication-manager events, error logging, drag-and-drop
 * import and logger removal. When the window is visible, Window_Closing lets the user cancel the
 * close. It asks about realtime reading, busy downloads and unsaved reports. When the window is
 * hidden it saves modified reports to the database instead. It then persists layout, preferences
 * and settings, and tears down devices, managers, database and tray icon. AppendLogError is the
 * shared error sink: it queues each error to the errors view model and writes it to the
 * notifications log, until OnClosed sets _isClosed. Device_LoggerRemoved runs on the UI thread
 * under addRemoveLock to keep Devices, selection and offline tracking consistent.
 */
using ActiproSoftware.Windows;
using ActiproSoftware.Windows.Controls.Docking;
using ActiproSoftware.Windows.Controls.Docking.Serialization;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using LORRIRIA.Database;
using LORRIRIA.DirectoryClasses;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using LORRIRIA.PrivateLabel;
using LORRIRIA.Reports;
using LORRIRIA.Reports.Grid;
using LORRIRIA.Security;
using VelleNix;
using VelleNix.Communications;
using PRIRONOR.Cloud.Common;
using PRIRONOR.Cloud.DB.API;
using MTCommon.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Shell;
using System.Windows.Threading;
using System.Windows.Xps.Packaging;
using DeviceList = System.Collections.Generic.Dictionary<int, System.Collections.Generic.IEnumerable<VelleNix.Device>>;
using Directory = System.IO.Directory;

namespace LORRIRIA
{
    public partial class MainWindow : ActiproSoftware.Windows.Controls.Ribbon.RibbonWindow
    {
        /// <summary>
        /// Each cancel path sets e.Cancel and returns before any layout, settings or teardown work
        /// runs.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Only assigned inside the hidden-window loop below.
            MTReport currentReport = null;

            if (Secure.IsEnabled)
            {
                Secure.TrialCheckInitialized -= Secure_TrialCheckInitialized;
            }

            // Taken once, so the realtime check and the realtime stop further down both work on
            // this list even if Devices changes meanwhile.
            List<Device> remainingTasks = Devices.ToList();

            // A visible window gets three prompts in order: realtime, busy download, unsaved
            // reports. The first refusal cancels. A hidden window gets no prompts.
            if (Visibility != Visibility.Hidden)
            {
                // Prompts only when some device owned here is reading realtime over a COM
                // connection. Any answer other than Yes cancels the close.
                if (remainingTasks.Any(a => a != null && a.IsMine() && a.IsRealtimeReading && a.COMConnected) &&
                   System.Windows.MessageBox.Show(Properties.Resources.ConfirmCloseDuringRealTimeMessage, Properties.Resources.ConfirmCloseDuringRealTimeTitle, MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                {
                    e.Cancel = true;
                    return;
                }

                if (!ConfirmDownloadAndSave())
                {
                    e.Cancel = true;
                    return;
                }

                if (!ConfirmMultiSave())
                {
                    e.Cancel = true;
                    return;
                }
            }
            else
            {
                // Without prompting, each modified report is saved to the database and an audit
                // trail entry is written with its title. ToList copies the window collection
                // first.
                foreach (var r in dockSite.DocumentWindows.ToList().OfType<ReportWindow>().Where(a => a.ReportItem.Modified).Select(a => a.ReportItem))
                {
                    currentReport = r;
                    currentReport.Save(SaveDestination.Database, null);
                    Secure.WriteToAuditTrail(string.Format(AuditTrailRes.SavedReportToDBFormat, currentReport.Title));
                }
            }

            // The layout, dock and recent-file writes below all target this folder, so it must
            // exist first.
            if (!Directory.Exists(Preferences.PrefDir))
            {
                Directory.CreateDirectory(Preferences.PrefDir);
            }

            //save our layout
            SaveTreeState(DirViewTree.Tree, Preferences.PrefDir + DirTreeLayout);
            //save preferences
            try
            {
                //Save dock layout
                new DockSiteLayoutSerializer().SaveToFile(Preferences.PrefDir + DockLayout, dockSite);

                //Save list of most recent documents
                System.IO.File.WriteAllText(Preferences.PrefDir + RecentFiles, recentDocManager.Serialize());
            }
            catch { }

            interopManager.Dispose();

            // Column layout is copied into Preferences before SaveGridColumnInfo persists it.
            Preferences.DeviceGridColumnInfo = lstDevices.ColumnInfo;
            Preferences.SaveGridColumnInfo();

            // Applied to the two layout files written above; the recent-files file is not
            // included.
            Helpers.ResetFilePermissions(Preferences.PrefDir + DockLayout);
            Helpers.ResetFilePermissions(Preferences.PrefDir + DirTreeLayout);

            Settings.Default.WindowHeight = ActualHeight;
            Settings.Default.WindowWidth = ActualWidth;
            // Size is stored unconditionally, but a minimized state is never stored, so the
            // previously saved state is kept.
            if (WindowState != WindowState.Minimized)
            {
                Properties.Settings.Default.WindowState = WindowState;
            }

            Settings.Default.Save();

            if (Secure.IsEnabled)
            {
                Secure.SaveSettings();
            }

            // Realtime is stopped only for non-MiWi devices. MiWi managers are disabled and
            // disposed a few lines below.
            foreach (var d in remainingTasks.Where(a => !(a is MiWiDevice) && a.IsRealtimeReading))
            {
                d.StopRealtime();
            }

            delayStartTimers.Clear();
            MTDB.Dispose();
            // Interfaces are turned off before the COM search is stopped, then each MiWi manager
            // is disabled before disposal.
            CommManager.EnabledInterfaces = SearchInterfaces.None;
            CommManager.StopCOMSearch();
            foreach (var manager in Providers.ToList().OfType<MiWiManager>())
            {
                manager.Enabled = false;
                manager.Dispose();
            }
            
            Secure.LogoutCurrentUser();

            LORRIRIA.Email.EmailSettingsTestTimer.Stop();

            //must properly dispose our notification icon
            trayIcon.MouseDoubleClick -= trayIcon_MouseDoubleClick;
            // The handler is detached before disposal, and the field is nulled afterwards.
            trayIcon.Dispose();
            trayIcon = null;

            // Detaches the cloud handlers this window subscribed, so the shared manager no longer
            // calls into a closed window.
            LORRIRIA.Cloud.CloudManager.Manager.ApiPropertyChanged -= Cloud_ApiPropertyChanged;
            LORRIRIA.Cloud.CloudManager.Manager.QueryLoggerStates -= Cloud_QueryLoggerStates;
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Set after the base call; AppendLogError checks it and drops any error raised from
            // here on.
            _isClosed = true;
        }

        /// <summary>
        /// Returns true without a prompt when no device is Busy. Otherwise it returns false unless
        /// the user answers Yes.
        /// </summary>
        private bool ConfirmDownloadAndSave()
        {
            if (Devices.Any(a => a != null && a.Status == VelleNix.DeviceStatus.Busy))
            {
                if (System.Windows.MessageBox.Show(Properties.Resources.ConfirmCloseDuringDownload, Properties.Resources.DownloadInProgress, MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// With windows null, every report window in dockSite is checked. If none is modified, it
        /// returns true without showing a dialog.
        /// </summary>
        private bool ConfirmMultiSave(IEnumerable<ReportWindow> windows = null)
        {
            List<MTReport> reports = new List<MTReport>();

            foreach (var w in windows ?? dockSite.DocumentWindows.OfType<ReportWindow>())
            {
                if (w.ReportItem.Modified)
                {
                    reports.Add(w.ReportItem);
                }
            }

            if (reports.Count > 0)
            {
                MultisaveDialog save = new MultisaveDialog();
                save.SetItems(reports);
                // A dialog result of false or null counts as refusal, since GetValueOrDefault maps
                // null to false.
                if (!save.ShowDialog().GetValueOrDefault())
                {
                    return false;
                }
            }

            return true;
        }

        #region Common Manager Event Handlers

        /// <summary>
        /// Device-not-supported exceptions are reported once per ModelInformation value and dropped
        /// after that. Other exceptions are logged as errors naming the provider's stream.
        /// </summary>
        private void CommManager_ExceptionThrown(Exception e, object provider)
        {
            //stop spamming the screen for multiple models with the same error type
            if (e is DeviceNotSupportedException deviceNotSupported && alreadyWarnedModelbytes.Contains(deviceNotSupported.ModelInformation))
            {
                return;
            }

            if (e is DeviceNotSupportedException deviceNS)
            {
                // Recording the model here is what lets the check above suppress later repeats for
                // the same model.
                alreadyWarnedModelbytes.Add(deviceNS.ModelInformation);
                // The revision subtype is checked first so it gets the "recognized but not
                // supported" message rather than the generic unrecognized one.
                if (e is DeviceRevisionNotSupportedException)
                {
                    AppendLogError(new MTError(Properties.Resources.DeviceNotSupported, e, "Information", string.Format(Properties.Resources.DeviceRecognizedButIsNotSupportedByThisVersionOfSoftwareFormat, e.Message)));
                }
                else
                {
                    AppendLogError(new MTError(Properties.Resources.ADeviceAttachedToTheSystemWasNotRecognized, e, "Information", e.Message));
                }
            }
            else
            {
                AppendLogError(new MTError(string.Format(Properties.Resources.ProblemOccurredWithInterfaceFormat, (provider as ICOMStreamProvider).Stream.Name), e, "Error", e.Message));
            }
        }

        /// <summary>
        /// Only one MiWi manager may be attached. A second one is logged and returns before it is
        /// added or subscribed.
        /// </summary>
        private void CommManager_InterfaceAttached(DeviceProviderBase manager)
        {
            var mw = manager as MiWiManager;
            if (mw != null)
            {
                if (Providers.OfType<MiWiManager>().Any())
                {
                    var label = PrivateLabel.PrivateLabel.LabelingInformation.GetInterfaceLabel("MiWIPHYInterface");
                    AppendLogError(new MTError(string.Format(Properties.Resources.OnlyOneRFCCanBeConnectedFormat, label)));
                    return;
                }
            }

            // Invoke blocks until the collection change runs on the window's thread, so the
            // manager is in Providers before its logger events are hooked.
            Dispatcher.Invoke(new Action(() => Providers.Add(manager as ICOMStreamProvider)));
            manager.LoggerAttached += Device_LoggerAttached;
            manager.LoggerRemoved += Device_LoggerRemoved;

            // AnnounceMe is called only for a MiWi manager that is already enabled.
            if (mw != null && manager.Enabled)
            {
                mw.AnnounceMe();
            }
        }

        private void CommManager_InterfaceRemoved(DeviceProviderBase provider)
        {
            Dispatcher.Invoke(new Action(() => Providers.Remove(provider as ICOMStreamProvider)));
        }

        #endregion

        /// <summary>
        /// Runs Settings.Upgrade once: the CallUpgrade flag is cleared after the upgrade so later
        /// calls skip it.
        /// </summary>
        private void InitializeFile()
        {
            if (Settings.Default.CallUpgrade)
            {
                Settings.Default.Upgrade();
                Settings.Default.CallUpgrade = false;
            }
        }

        private void UpdateUIStatus(string text)
        {
            this.StatusText = text;
        }

        private void AppendLogError(string error)
        {
            AppendLogError(new MTError(error));
        }

        /// <summary>
        /// Returns immediately once the window has closed. Otherwise it queues the error for
        /// display without waiting, then builds the log text. The description is added on a new
        /// line if it has non-whitespace content, then the exception text if there is one. For
        /// message "A", description "B" and no exception, the logged text is "A", newline, "B".
        /// </summary>
        public void AppendLogError(MTError error)
        {
            if (_isClosed)
            {
                return;
            }

            errorDlg.Dispatcher.BeginInvoke(new Action(delegate { ErrorsVM.AddError(error); }));

            StringBuilder logError = new StringBuilder();
            logError.Append(error.Message);
            if (!string.IsNullOrWhiteSpace(error.Description))
            {
                logError.AppendLine();
                logError.Append(error.Description);
            }
            if (error.Exception != null)
            {
                logError.AppendLine();
                logError.Append(error.Exception.ToString());
            }

            try
            {
                notificationsLogWriter.WriteLine(logError.ToString(), false);
            }
            catch (Exception ex)
            {
                // A failed log write is shown in the view model only and not routed back through
                // AppendLogError, so a broken writer cannot recurse.
                MTError logError1 = new MTError(ExceptionsRes.UnableToSaveNotificationLogColon + Environment.NewLine + ex.GetInnerMessage(), ex, null, string.Empty);
                errorDlg.Dispatcher.BeginInvoke(new Action(delegate
                {
                    ErrorsVM.AddError(logError1);
                }));
            }
        }

        /// <summary>
        /// Adds a fixed sample error with a description through the normal logging path.
        /// </summary>
        private void btnMakeError_Click(object sender, ExecuteRoutedEventArgs e)
        {
            AppendLogError(new MTError("Made an error", null, "Error", "Description Here."));
        }

        /// <summary>
        /// Builds the destination path by walking from the target folder up through its parents,
        /// prepending each name with a trailing backslash. The walk stops at the folder whose
        /// ParentID is not above zero, so that folder is left out. For a chain Root, A, B with B as
        /// the target, the path becomes "B\" and then "A\B\". If the target is not found, the path
        /// stays empty.
        /// </summary>
        private void DatasetViewTree_ExplorerDragImport(DirectoryTreeView sender, ExplorerDragImportEventArgs e)
        {
            string destinationFolderPath = string.Empty;
            for (var folder = FindDirectory(MTDB.DSRoot, e.DestinationFolderID); folder != null && folder.ParentID > 0; folder = folder.Parent)
                destinationFolderPath = folder.Name + @"\" + destinationFolderPath;
            Import(e.Files, e.Folders, destinationFolderPath);
        }

        /// <summary>
        /// Depth-first search by DirectoryID. A folder whose Children are not loaded yields null,
        /// so unloaded subtrees are never searched.
        /// </summary>
        private static LORRIRIA.Database.Directory FindDirectory(LORRIRIA.Database.Directory folder, long id)
        {
            return folder.DirectoryID == id ? folder : !folder.Children.IsLoaded ? null : folder.Children.Select(a => FindDirectory(a, id)).FirstOrDefault(a => a != null);
        }

        private void Import(IEnumerable<string> files, IEnumerable<string> folders, string destinationFolderPath = "")
        {
            // The database is reset before the import dialog starts, with taskbar progress wired
            // to the two handlers below.
            MTDB.Reset();
            ImportResultsDialog.Import(this, files, folders, destinationFolderPath, ProgressDialog_ProgressChanged, ProgressDialog_Completed);
        }

        private void ProgressDialog_Completed(object sender, EventArgs e)
        {
            // Clears the taskbar indicator that the progress handler turned on.
            taskbarInfo.ProgressState = TaskbarItemProgressState.None;
            taskbarInfo.ProgressValue = 0;
        }

        /// <summary>
        /// The percentage is scaled to the 0–1 range the taskbar expects, so 45 becomes 0.45. The
        /// state is switched to Normal on the first report.
        /// </summary>
        private void ProgressDialog_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (taskbarInfo.ProgressState != TaskbarItemProgressState.Normal)
            {
                taskbarInfo.ProgressState = TaskbarItemProgressState.Normal;
            }

            taskbarInfo.ProgressValue = e.ProgressPercentage / 100.0;
        }
            
        #region Device Event Handlers

        /// <summary>
        /// When called off the UI thread, it re-invokes itself synchronously on the dispatcher, so
        /// all list and selection changes happen on the window's thread.
        /// </summary>
        private void Device_LoggerRemoved(Device device)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new Action(delegate { Device_LoggerRemoved(device); }));
                return;
            }

            lock (addRemoveLock)
            {
                //Realtime cloud device - start updating us offline
                if (device.IsCloudEnabled())
                {
                    // The cloud offline update runs on a background task that is not awaited. It
                    // starts before the Devices check, so it also runs for a device that was never
                    // added.
                    Task.Factory.StartNew(() => Cloud_UpdateDeviceOnline(device, false, null));
                }

                //Device was removed before it was ever added - I.E. AddNewDevice doesn't finish before the device attaches
                if (!Devices.Contains(device))
                {
                    DebugOut.WriteLine(DebugSeverity.Debug, "Device ({0}) was removed before it was ever added", device.SerialNumber);
                    return;
                }

                // The selection is cleared and then rebuilt without the removed device.
                List<Device> selectedItems = lstDevices.SelectedItems.OfType<Device>().ToList();

                //do this so the selection removed event doesn't enable and disable the device options unnecessarily
                lstDevices.SelectedIndex = -1;

                foreach (var selection in selectedItems)
                {
                    //don't select the removed device
                    if (!selection.Equals(device))
                    {
                        lstDevices.SelectedItems.Add(selection);
                    }
                }

                var miwiDevice = device as MiWiDevice;
                // For a non-MiWi device, removal happens only if the matching entry in Devices is
                // not a MiWiDevice. This way a USB removal leaves a wireless instance of the same
                // logger in place.
                var singleDevice = Devices.FirstOrDefault(a => a.Equals(device));
                if (miwiDevice == null)
                {
                    if (singleDevice == null || singleDevice is MiWiDevice)
                    {
                        DebugOut.WriteLine(DebugSeverity.Debug, "Device ({0}) was a MiWiDevice in the Devices list (but is now USB), but was attempting to removed", device.SerialNumber, device.GetHashCode());
                    }
                    else
                    {
                        DebugOut.WriteLine(DebugSeverity.Debug, "Device ({0}) ({1}) was removed", device.SerialNumber, device.GetHashCode());
                        Devices.Remove(device);
                    }
                }
                else
                {
                    // A MiWi device not owned here is dropped from Devices. An owned one stays
                    // listed and its removal time is recorded for offline timeout.
                    if (!miwiDevice.IsMine)
                    {
                        var addr = miwiDevice.MyEndPointAddress;
                        DebugOut.WriteLine(DebugSeverity.Debug, "MiWi Device ({0}) ({1}) ({2}) was removed from the Devices list since it is not mine", miwiDevice.SerialNumber, miwiDevice.GetHashCode(), addr.LongAddress);
                        Devices.Remove(device);
                    }
                    else
                    {
                        lock (_offlineTimeoutDictionary)
                        {
                            // Only the first removal is timestamped. A second removal keeps the
                            // original time.
                            if (!_offlineTimeoutDictionary.ContainsKey(miwiDevice))
                            {
                                DebugOut.WriteLine(DebugSeverity.Debug, "Device ({0}) ({1}) will go offline", miwiDevice.SerialNumber, miwiDevice.GetHashCode());
                                _offlineTimeoutDictionary.Add(miwiDevice, DateTime.UtcNow);
                            }
                            else
                            {
                                DebugOut.WriteLine(DebugSeverity.Debug, "Device ({0}) ({1}) will NOT go offline after removing the second instance", miwiDevice.SerialNumber, miwiDevice.GetHashCode());
                            }
                        }

                        if (Settings.Default.WirelessNotifyOnOffline)
                        {
                            // An Unknown online status reports lost contact for the device.
                            // Otherwise the offline message shows serial number and ID.
                            if (miwiDevice.OnlineStatus == enumDeviceOnlineStatus.Unknown)
                            {
                                AppendLogError(new MTDeviceError(device, Properties.Resources.LostContactWithDevice));
                            }
                            else
                            {
                                AppendLogError(new MTError(string.Format(Properties.Resources.DeviceWentOfflineFormat, device.SerialNumber, device.ID)));
                            }
                        }
                    }
                }

                // Only non-MiWi devices have realtime stopped here; the loss is both logged and
                // written to the audit trail.
                if (device.IsRealtimeReading && miwiDevice == null)
                {
                    device.StopRealtime();
                    AppendLogError(new MTDeviceError(device, Properties.Resources.LostContactWithDeviceDuringRealTime));
                    Secure.WriteToAuditTrail(string.Format(AuditTrailRes.LostContactWithDeviceDuringRealTimeFormat, device.SerialNumber, device.ID));
                }

                // Runs for every device found in Devices, including owned MiWi devices that remain
                // listed.
                UnsubscribeDeviceEvents(device);
                CheckRemoveFromDelayStartQueue(device);
                this.lstStopDateDevices.Remove(device);
            }
        }
        #endregion
    }
}
