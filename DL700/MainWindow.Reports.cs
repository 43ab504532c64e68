/*
 * Builds and manages report windows in the main window's docking workspace. Downloaded data,
 * realtime datasets, imported CSV data and saved report files are turned into graph, grid and
 * statistics windows, which can then be saved, exported to Excel and matched with ribbon gallery
 * selections kept in settings. The code reads the report windows from the dock site through
 * MdiWindows on each use, so every query sees the current set. Excel export, cloud enabling and
 * disabling of devices, and writing pressure coefficients run as background workers or queued
 * actions, and they show their dialogs through Dispatcher.Invoke. The cloud handlers remove each
 * device from the shared _devicesToCloud or _devicesToUncloud collection once its request has been
 * handled.
 */
using ActiproSoftware.Windows.Controls.Docking;
using MTCommon.Extensions;
using ActiproSoftware.Windows.Controls.Ribbon;
using PRIRONOR.Cloud.Common;
using LORRIRIA.Cloud;
using LORRIRIA.FileFormat;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using LORRIRIA.Reports;
using LORRIRIA.Reports.Grid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Printing;
using System.Security.Cryptography;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;
using static VelleNix.ExtensionMethods;
using GalleryItem = ActiproSoftware.Windows.Controls.Ribbon.Controls.GalleryItem;

namespace LORRIRIA
{
    /// <summary>
    /// The application's main window.
    /// </summary>
    public partial class MainWindow : RibbonWindow
    {
        /// <summary>
        /// Each access builds a new list from the dock site's document windows, keeping only report
        /// windows. Callers get a snapshot, so opening or closing windows while they iterate a
        /// result does not change it.
        /// </summary>
        private List<ReportWindow> MdiWindows => dockSite.DocumentWindows.OfType<ReportWindow>().ToList();

        /// <summary>
        /// Add reports to the workspace, respecting any settings.
        /// </summary>
        /// <param name="data">Datasets downloaded from the device.</param>
        private void AddReports(VelleNix.Dataset data)
        {
            // Holds the most recently created view. Each later view is built from that report
            // instead of from the raw dataset. With graph and grid both enabled, the grid is
            // constructed from the graph report.
            MTReport currentReport = null;

            if (Settings.Default.ShowGraphOnDownload)
            {
                currentReport = new Reports.Graph.MTGraph(data);
                GenerateReportWindow(currentReport);
            }

            if (Settings.Default.ShowGridOnDownload)
            {
                // If no earlier view exists (for example, graph off and grid on), the grid is
                // built from the dataset itself. Otherwise it is built from the graph report.
                if (currentReport == null)
                    currentReport = new Reports.Grid.MTGrid(data);
                else
                    currentReport = new Reports.Grid.MTGrid(currentReport);

                GenerateReportWindow(currentReport);
            }

            if (Settings.Default.ShowStatisticsOnDownload)
            {
                // Same chaining rule as the grid: the statistics view is built from the dataset
                // only when neither graph nor grid was created first.
                if (currentReport == null)
                    currentReport = new Reports.Statistics.MTStatisticsView(data);
                else
                    currentReport = new Reports.Statistics.MTStatisticsView(currentReport);

                GenerateReportWindow(currentReport);
            }
        }

        internal void GenerateReportWindowFromFilePath(string filePath)
        {
            // Loads the file and opens its report. Unlike AddNewReports, this method does not set
            // the report's LastSaveLocation.
            var file = VelleNixFileFormat.Load(filePath) as MTFFReport;
            GenerateReportWindow(file.Report);
        }

        /// <summary>
        /// Set the RibbonGallery with the most recent option.
        /// </summary>
        public void SetSaveType()
        {
            // Selects the gallery item whose Tag string equals the stored most recent save format.
            // If no item matches, the current selection is left unchanged.
            var tabGallery = (GalleryItem)_recentSaveTypeMdiSplitButton.LogicalChildren.OfType<GalleryItem>().Where(f => (string)f.Tag == Settings.Default.MostRecentSaveFormat).FirstOrDefault();
            if (tabGallery != null)
                _recentSaveTypeMdiSplitButton.Gallery.SelectedItem = tabGallery;
        }

        /// <summary>
        /// Set the RibbonGallery with the most recent option.
        /// </summary>
        public void SetPrinterSaveType()
        {
            string printAsSaveType = Settings.Default.PrintAsSaveType;

            foreach (Control control in _printMdiSplitButton.LogicalChildren)
            {
                // The logical children are scanned only to confirm that an item with a matching
                // Tag exists. The item that gets selected is then looked up again among the
                // gallery's Items.
                if (control is GalleryItem && ((GalleryItem)control).Tag.Equals(printAsSaveType))
                {
                    _printMdiSplitButton.Gallery.SelectedItem = _printMdiSplitButton.Gallery.Items.Cast<GalleryItem>().Where(f => f.Tag.Equals(printAsSaveType)).FirstOrDefault();
                    break;
                }
            }
        }

        /// <summary>
        /// Keeps the type chosen in the Print split button (print or XPS) as the most recent one.
        /// </summary>
        private void PrintSaveType_Selected(object sender, RoutedEventArgs e)
        {
            // Stores the item's Tag string. SetPrinterSaveType later matches this value to restore
            // the selection.
            Settings.Default.PrintAsSaveType = (string)((GalleryItem)sender).Tag;
        }
        /// <summary>
        /// Watches for PropertyChange events on the User object to monitor if any fields have changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void userVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            List<string> changes = new List<string>();
            string param = string.Empty;

            // Maps the changed property name to its localized lowercase label. Any other property
            // name leaves param as an empty string.
            switch (e.PropertyName)
            {
                case "Email":
                    param = Properties.Resources.EmailLowercase;
                    break;
                case "FirstName":
                    param = Properties.Resources.FirstNameLowercase;
                    break;
                case "Group":
                    param = Properties.Resources.GroupLowercase;
                    break;
                case "LastName":
                    param = Properties.Resources.LastNameLowercase;
                    break;
            }

            if (!changes.Contains(param))
                changes.Add(param);
        }

        private void AddNewRealtimeDataItem(RealtimeDataset rtDataset)
        {
            // Realtime datasets always open as a statistics view only. The download settings that
            // AddReports checks are not consulted here.
            MTReport currentReport = new Reports.Statistics.MTStatisticsView(rtDataset.Dataset);

            GenerateReportWindow(currentReport);
        }

        /// <summary>
        /// Determines if there are any graphs and grids open in the Workspace that the user can modify.
        /// </summary>
        /// <returns></returns>
        private bool IsActiveModifiableMdiWindow()
        {
            var mdiWindow = dockSite.ActiveWindow as ReportWindow;
            // True only when the active window is a report window and at least one of its dataset
            // view states holds a dataset. A non-report active window, or one with no datasets,
            // gives false.
            bool active = (mdiWindow != null && mdiWindow.ReportItem.Children.OfType<Reports.DSViewStates.DatasetViewState>().Any(f => f.Dataset != null));
            return active;
        }

        /// <summary>
        /// Determines if a realtime graphw with all the necessary requirements before adding a new Dataset to be logged in realtime.
        /// </summary>
        /// <returns></returns>
        private bool IsActiveRealtimeMdiWindow()
        {
            var mdiWindow = dockSite.ActiveWindow as ReportWindow;
            // The == false binds before &&, so it inverts only the Any. The result is true when
            // the active report window has no dataset view state whose dataset is already among
            // RealtimeAlarming's realtime datasets. If a report is already logging one of them,
            // the result is false. A non-report active window gives false through the
            // short-circuit.
            bool active = (mdiWindow != null && mdiWindow.ReportItem.Children.OfType<Reports.DSViewStates.DatasetViewState>().Any
                (r => RealtimeAlarming.RealtimeDatasets.Any(s => r.Dataset.Equals(s.Dataset))) == false);
            return active;
        }

        /// <summary>
        /// Return whether or not Mdi Windows are open in the workspace.
        /// </summary>
        /// <returns></returns>
        private bool AreGraphWindowsOpened()
        {
            bool opened = (MdiWindows.Count >= 1);
            return opened;
        }

        /// <summary>
        /// Save the active report to excel and disable the control while it is doing work.
        /// </summary>
        /// <param name="currentGridReport"></param>
        private void SaveToExcel(ReportWindow currentGridReport)
        {
            // ExpExcel receives the window's last save path, not the in-memory report.
            var files = new[] { currentGridReport.ReportItem.LastSaveLocation };
            var worker = new BackgroundWorker();
            worker.DoWork += (worker_sender, e) =>
            {
                ExpExcel(files);
            };
            // The worker disposes itself when ExpExcel finishes. SaveToExcel returns as soon as
            // the worker starts.
            worker.RunWorkerCompleted += (workerCompletedSender, completedArgs) =>
            {
                worker.Dispose();
            };
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Save the active reports to excel and disable the controls while they are doing work.
        /// </summary>
        private void ExportMultipleGridsToExcel()
        {
            // Collects the last save paths of every open grid window and skips graph and
            // statistics windows. If no grids are open, a worker still starts, with an empty
            // array.
            var files = MdiWindows.Where(f => f.ReportItem is Reports.Grid.MTGrid).Select(s => s.ReportItem.LastSaveLocation).ToArray();
            var worker = new BackgroundWorker();
            worker.DoWork += (worker_sender, e) =>
            {
                ExpExcel(files);
            };
            worker.RunWorkerCompleted += (worker_sender, e) =>
            {
                worker.Dispose();
            };
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Save all the files in the workspace.
        /// </summary>
        private void SaveAllWorkspaceWindows()
        {
            // The active window's path is set aside and saved after every other window, so the
            // active window is always saved last.
            List<string> onTopFiles = new List<string>();
            foreach (ReportWindow window in MdiWindows)
            {
                if (window != null)
                {
                    if (window == dockSite.ActiveWindow)
                        onTopFiles.Add(((ReportWindow)window).ReportItem.LastSaveLocation);
                    else
                        Save((ReportWindow)window, false);
                }
            }
            foreach (string on in onTopFiles)
            {
                // Finds the active window again by matching its last save path, then saves the
                // first window with that path.
                ReportWindow window = MdiWindows.Where(f => f.ReportItem.LastSaveLocation.Equals(on)).ToArray()[0];
                Save(window, false);
            }
        }

        /// <summary>
        /// Open MTFF files in the workspace.
        /// </summary>
        /// <param name="files"></param>
        public void OpenMTFFFiles(params string[] files)
        {
            // Tracks the paths loaded in this call. A path passed twice in files is loaded once,
            // and each loaded path reaches the MRU list once.
            List<string> opened = new List<string>();

            // Calls the backstage home button handler directly, with null arguments, before any
            // file is processed.
            RibbonBackstageHomeButton_Click(null, null);

            foreach (string file in files)
            {
                if (opened.Contains(file))
                    continue;
                try
                {
                    if (CheckReportIsAlreadyOpened(file))
                        continue;

                    // A window already showing this saved path is brought into view instead of
                    // loading the file a second time.
                    var mdiWindow = MdiWindows.FirstOrDefault(f => f.ReportItem.LastSaveLocation == file);

                    if (mdiWindow != null)
                        mdiWindow.BringIntoView();
                    else
                    {
                        AddNewReports(file);
                        opened.Add(file);
                    }
                }
                catch (System.Xml.XmlException e)
                {
                    // XML and access errors are logged under the same corrupted-file message, and
                    // the loop moves on to the next file.
                    AppendLogError(new MTError(Properties.Resources.XmlCorrupted, e, Properties.Resources.AnErrorOccurred, e.Message));
                }
                catch (UnauthorizedAccessException e)
                {
                    AppendLogError(new MTError(Properties.Resources.XmlCorrupted, e, Properties.Resources.AnErrorOccurred, e.Message));
                }
                catch (FileFormatException)
                {
                    // A FileFormatException skips the file with no log entry.
                    continue;
                }
            }

            // Only files actually loaded in this call are added to the MRU list, in the order they
            // were opened.
            opened.ForEach(SaveToMRU);

            // The save button is enabled only when at least one file was newly loaded.
            if (files.Any() && opened.Any())
                _fileSaveRibbonButton.IsEnabled = true;
        }

        /// <summary>
        /// Add new reports to the workspace.
        /// </summary>
        /// <param name="file"></param>
        private void AddNewReports(string file)
        {
            var report = (VelleNixFileFormat.Load(file) as MTFFReport).Report;
            // Recording the loaded path lets OpenMTFFFiles and SaveAllWorkspaceWindows find this
            // window later by its path.
            report.LastSaveLocation = file;
            GenerateReportWindow(report);
        }

        public void ImportCsv(ImportOptions importOptions, long rowCount, int columnCount, Func<object, int, object> cellValueFunc)
        {
            VelleNix.Dataset dataset = null;

            // ShowFormat selects the Dataset constructor that takes an explicit CSV event type.
            // Otherwise the constructor without an event type is used. Both constructors read
            // cells through cellValueFunc.
            if (importOptions.ShowFormat)
                dataset = new VelleNix.Dataset(VelleNix.EventType.CSV, importOptions.FilePath, cellValueFunc, importOptions.SerialNumber, importOptions.Model);
            else
            {
                dataset = new VelleNix.Dataset(importOptions.FilePath, cellValueFunc, importOptions.SerialNumber, importOptions.Model);
            }

            if (dataset != null)
                ImportDatasetToMTFF(dataset);
        }

        private void ImportDatasetToMTFF(VelleNix.Dataset dataset)
        {
            try
            {
                if (dataset == null)
                    return;

                MTReport currentReport = null;

                // When GetSaveFilePath returns null, the import ends with no message and no
                // window.
                var mtffPath = GetSaveFilePath(dataset, ".mtff");

                if (mtffPath != null)
                {
                    // Saves a graph report for the dataset to the chosen .mtff path. The next call
                    // then reopens that path, so the window shows the report as loaded from disk.
                    new MTFFReport(currentReport ?? new Reports.Graph.MTGraph(dataset)).Save(mtffPath);
                    GenerateReportWindowFromFilePath(mtffPath);
                    SaveToMRU(mtffPath);
                    // Refreshes ribbon state after opening: the save format gallery, the save
                    // buttons, and a requery that makes WPF commands re-check whether they can
                    // execute.
                    SetSaveType();
                    _fileSaveRibbonButton.IsEnabled = true;
                    SetSavebuttons();
                    System.Windows.Input.CommandManager.InvalidateRequerySuggested();
                }
            }
            catch (Exception e)
            {
                // Any failure while saving or reopening is shown in a message box with the
                // exception message appended. It is not logged.
                MessageBox.Show(LORRIRIA.Properties.Resources.UnableToImportCsv + e.Message, LORRIRIA.Properties.Resources.UnableToImport);
            }
        }

        /// <summary>
        /// Returns true for every listed result, meaning the caller needs no further handling.
        /// Wrong owner and network issues show the cloud monitoring error, and a web exception
        /// shows the SSL message box. Success, the already-exists, already-owned and not-found
        /// results, and unauthorized feature pass silently. Any other result, LimitExceeded among
        /// them, returns false so the caller logs it.
        /// </summary>
        private bool HandleGenericCloudResult(CloudResult result)
        {
            switch (result)
            {
                case CloudResult.EntityWrongOwner:
                    ShowCloudMonitoringError(result);
                    break;
                case CloudResult.Success:
                case CloudResult.RequestPendingOrAlreadyExists:
                case CloudResult.EntityAlreadyOwned:
                case CloudResult.EntityAlreadyExists:
                case CloudResult.EntityNotFound:
                    break;
                case CloudResult.UnauthorizedFeature:
                    break;
                case CloudResult.NetworkIssues:
                    ShowCloudMonitoringError(result);
                    break;
                case CloudResult.WebException:
                    MessageBox.Show(this, string.Format(Properties.CloudRes.SSLFormat, "ssl.service.example"), Title, MessageBoxButton.OK, MessageBoxImage.Error);
                    break;
                default:
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Handles the enabling of cloud monitoring for the selected devices.
        /// </summary>
        /// <param name="selected">An <see cref="IEnumerable{VelleNix.Device}"/> of the selected devices to cloud enable.</param>
        private void AddCloudDevices(IEnumerable<VelleNix.Device> selected)
        {
            // Both values are read before the action is built, so the later limit check uses the
            // counts as they were when the request was made.
            int currentDeviceCount = GetCurrentDeviceCount();
            uint maxDeviceCount = MaxDeviceCount;

            Action action = () =>
            {
                var units = new List<Tuple<VelleNix.Device, List<VelleNix.Units.Unit>>>();
                var unrecognizedUnits = new List<VelleNix.Device>();

                Func<IEnumerable<VelleNix.Units.Unit>, string> GetUnitList = new Func<IEnumerable<VelleNix.Units.Unit>, string>(delegate (IEnumerable<VelleNix.Units.Unit> l)
                {
                    List<VelleNix.Units.Unit> nonCloudUnits = new List<VelleNix.Units.Unit>();

                    foreach (var unit in l)
                        nonCloudUnits.Add(unit);

                    // Formats units as a line break, then comma-separated type names, then a
                    // trailing space. For example, two units give a line break followed by "TypeA,
                    // TypeB ".
                    return string.Concat("\r\n", string.Join(", ", nonCloudUnits.Select(n => n.Type.ToString())), " ");
                });

                var supportedUnitTypes = (VelleNix.Units.UnitType[])null;
                const int totalWait = 2000;
                const int waitPerTime = 100;
                int waitTime = 0;

                // Polls the cloud manager for supported unit types up to 20 times, 100 ms apart,
                // for a total of 2000 ms. The loop stops at the first non-empty array.
                while (waitTime < totalWait)
                {
                    supportedUnitTypes = LORRIRIA.Cloud.CloudManager.Manager.GetSupportedUnitTypes();

                    if (supportedUnitTypes != null && supportedUnitTypes.Length > 0)
                        break;

                    Thread.Sleep(waitPerTime);
                    waitTime += waitPerTime;
                }

                // Sorts the devices. A device with any channel unit outside the supported types
                // goes into units, together with those unsupported units. A device whose units are
                // all supported goes into unrecognizedUnits, and only that list is enabled below.
                foreach (var device in selected)
                {
                    var unrecognizedChannelUnits = new List<VelleNix.Units.Unit>();

                    foreach (var channel in device.Channels)
                    {
                        var unit = channel.SensorUnit;
                        if (!supportedUnitTypes.Contains(unit.Type))
                        {
                            unrecognizedChannelUnits.Add(unit);
                        }
                    }

                    if (unrecognizedChannelUnits.Any())
                        units.Add(new Tuple<VelleNix.Device, List<VelleNix.Units.Unit>>(device, unrecognizedChannelUnits));
                    else
                        unrecognizedUnits.Add(device);
                }

                // Devices with unsupported units leave the pending cloud set immediately.
                _devicesToCloud.RemoveMany(units.Select(u => u.Item1));

                // When no device is fully supported, one dialog lists each distinct unsupported
                // unit across all devices, and the whole selection is dropped from the pending
                // set.
                if (!unrecognizedUnits.Any())
                {
                    var unrecognizedUnitList = units.SelectMany(u => u.Item2).Distinct();

                    Action incompleteCloudEnableAction = () =>
                    {
                        string message = Properties.CloudRes.AllDevicesNotCompatible + GetUnitList(unrecognizedUnitList);
                        System.Windows.MessageBox.Show(message, Properties.CloudRes.DevicesNotCompatible);
                    };

                    Dispatcher.Invoke(incompleteCloudEnableAction);
                    _devicesToCloud.RemoveMany(selected);
                    return;
                }

                // Every selected device counts against the account limit, including incompatible
                // ones. For example, 8 current devices plus 3 selected against a limit of 10
                // refuses the whole request, even if one of the three is incompatible.
                if (currentDeviceCount + selected.Count() > maxDeviceCount)
                {
                    Action incompleteCloudEnableAction = () =>
                    {
                        // Dispatcher.Invoke runs this dialog on the window's thread and waits for
                        // it to close before the action continues.
                        CloudAccountMessageBox box = new CloudAccountMessageBox() { Owner = this };
                        var vm = new CloudAccountMessageVM(new ViewService(box), LORRIRIA.Properties.CloudRes.CannotEnableCloudMonitoring, string.Format(LORRIRIA.Properties.CloudRes.CannotCloudEnableCountExceededFormat, maxDeviceCount));
                        box.DataContext = vm;
                        box.ShowDialog();
                    };

                    Dispatcher.Invoke(incompleteCloudEnableAction);
                    _devicesToCloud.RemoveMany(selected);
                    return;
                }

                // Compatible devices are added to the account one at a time. The finally removes
                // each one from the pending set, whatever the outcome.
                foreach (var cloudDevice in unrecognizedUnits)
                {
                    try
                    {
                        VelleNix.DebugOut.WriteLine(this.GetType().Name, "Failed to cloud enable device: {0}", cloudDevice.SerialNumber);
                        var cloudResult = LORRIRIA.Cloud.CloudManager.Manager.AddLoggerToMyAccount(cloudDevice);
                        if (cloudResult.IsSuccess())
                        {

#pragma warning disable 612
                            LORRIRIA.Security.Secure.WriteToAuditTrail(string.Format(Properties.AuditTrailRes.EnabledCloudForDeviceFormat, cloudDevice.ToDisplayString()));
#pragma warning restore 612
                        }
                        else if (!HandleGenericCloudResult(cloudResult))
                        {
                            VelleNix.DebugOut.WriteLine(this.GetType().Name, "Failed to cloud enable device: {0} and result {1}", cloudDevice.SerialNumber, cloudResult);

                            string details = string.Empty;

                            // Only LimitExceeded gets extra detail text. Other unhandled results
                            // are logged with empty details.
                            if (cloudResult == CloudResult.LimitExceeded)
                                details = Properties.CloudRes.DeviceLimitExceeded;

                            MTError error = new MTError(string.Format(LORRIRIA.Properties.CloudRes.UnableToEnableCloudFormat, cloudDevice.ToDisplayString()).AddCloudResultCode(cloudResult), null, null, details);
                            AppendLogError(error);
                        }
                    }
                    catch (Exception ex)
                    {
                        VelleNix.DebugOut.WriteLine(this.GetType().Name, "Failed to cloud enable device: {0} and result {1}", cloudDevice.SerialNumber, Extensions.GetInnerMessage(ex));
                        MTError error = new MTError(string.Format(Properties.CloudRes.UnableToEnableCloudFormat, cloudDevice.ToDisplayString()), ex, string.Empty, Extensions.GetInnerMessage(ex));
                        AppendLogError(error);
                    }
                    finally
                    {
                        _devicesToCloud.Remove(cloudDevice);
                    }
                }

                // Partial success: after the compatible devices are processed, one dialog lists
                // each incompatible device on its own line with its unsupported units.
                if (units.Any())
                {
                    var incompatibleDeviceList = string.Join(Environment.NewLine, units.Select(u => u.Item1.ToDisplayString() + GetUnitList(u.Item2)));

                    Action incompleteCloudEnableAction = () =>
                    {
                        string message = Properties.CloudRes.SomeDevicesNotCompatibleFormat;
                        System.Windows.MessageBox.Show(string.Format(message, incompatibleDeviceList), Properties.CloudRes.DevicesNotCompatible);
                    };

                    Dispatcher.Invoke(incompleteCloudEnableAction);
                }

                // A final sweep removes every selected device from the pending set, including
                // incompatible ones already removed above.
                _devicesToCloud.RemoveMany(selected);
            };

            action.BeginInvokeNonPersistentErrors(this);
        }

        /// <summary>
        /// Handles the removing of cloud monitoring for the selected devices.
        /// </summary>
        /// <param name="selected">An <see cref="IEnumerable{VelleNix.Device}"/> of the selected devices to uncloud.</param>
        private void RemoveCloudDevices(IEnumerable<VelleNix.Device> selected)
        {
            // Removes each device from the account in turn. Successes go to the audit trail.
            // Results that HandleGenericCloudResult does not cover are logged. An exception is
            // logged without stopping the loop for the remaining devices.
            Action action = () =>
            {
                foreach (var device in selected)
                {
                    try
                    {
                        VelleNix.DebugOut.WriteLine(this.GetType().Name, "Failed to cloud enable device: {0}", device.SerialNumber);
                        var result = LORRIRIA.Cloud.CloudManager.Manager.RemoveLoggerFromMyAccount(device);
                        if (result.IsSuccess())
                        {

#pragma warning disable 612
                            LORRIRIA.Security.Secure.WriteToAuditTrail(string.Format(Properties.AuditTrailRes.DisabledCloudForDeviceFormat, device.ToDisplayString()));
#pragma warning restore 612
                        }
                        else if (!HandleGenericCloudResult(result))
                        {
                            VelleNix.DebugOut.WriteLine(this.GetType().Name, "Failed to cloud enable device: {0} and result {1}", device.SerialNumber, result);

                            MTError error = new MTError(string.Format(LORRIRIA.Properties.CloudRes.UnableToDisableCloudFormat, device.ToDisplayString()).AddCloudResultCode(result));
                            AppendLogError(error);
                        }
                    }
                    catch (Exception ex)
                    {
                        VelleNix.DebugOut.WriteLine(this.GetType().Name, "Failed to cloud enable device: {0} and result {1}", device.SerialNumber, Extensions.GetInnerMessage(ex));
                        MTError error = new MTError(string.Format(Properties.CloudRes.UnableToDisableCloudFormat, device.ToDisplayString()), ex, string.Empty, Extensions.GetInnerMessage(ex));
                        AppendLogError(error);
                    }
                    finally
                    {
                        // Each device leaves the pending uncloud set whether or not its removal
                        // succeeded.
                        _devicesToUncloud.Remove(device);
                    }
                }
            };

            action.BeginInvokeNonPersistentErrors(this);
        }

        /// <summary>
        /// Handles the updating of the Pressure Coefficients of a PR140 Device.
        /// </summary>
        /// <param name="device">The <see cref="VelleNix.PR140"/> Device to write the new PressureCoefficeints.</param>
        /// <param name="vm">The <see cref="PressureCoefficientsVM"/> containing the new PressureCoefficeints to write onto the device.</param>
        public void WritePressureCoefficientsFromDevice(VelleNix.PR140 device, PressureCoefficientsVM vm)
        {
            BackgroundWorker worker = new BackgroundWorker();

            worker.DoWork += (object sender, DoWorkEventArgs e) =>
            {
                try
                {
                    // The loop runs over the device's coefficient count, so vm.Coefficients must
                    // have at least that many entries, in the same order as the device's
                    // coefficients.
                    for (int i = 0; i < device.LinearisationCoefficients.Count; i++)
                        device.LinearisationCoefficients[i] = (double)vm.Coefficients[i].Value;

                    device.WriteLinearisationCoefficients(true);
                    // The calibration date, today's, is written only after the coefficient write
                    // returns without throwing.
                    device.WriteCalibration(DateTime.Today);

                }
                catch (Exception ex)
                {
                    // The exception is captured for the dispatched delegate. The warning box,
                    // debug output and error log entry all run on the window's dispatcher.
                    Exception exception = ex;

                    Dispatcher.Invoke(new Action(delegate
                    {
                        string message = Properties.Resources.UnableToWriteDeviceIdentificationFormat;
                        MessageBox.Show(this, message + exception.Message, LORRIRIA.Properties.Resources.UnableToWrite, MessageBoxButton.OK, MessageBoxImage.Warning);

                        VelleNix.DebugOut.WriteLine(this.GetType().Name, exception.Message);
                        AppendLogError(new MTError(LORRIRIA.Properties.Resources.UnableToWrite, exception, Properties.Resources.AppName, exception.Message));
                    }));
                }
            };

            worker.RunWorkerAsync();
        }
    }
}
