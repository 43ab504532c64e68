using System;
using System.Collections.Generic;
using System.Linq;
using VelleNix;
using LORRIRIA.Reports;
using LORRIRIA.Cloud;
using LORRIRIA.Reports.Graph;
using PRIRONOR.Cloud.Common;
using PRIRONOR.Cloud.Common.DB.ModelDefs;
using MTCommon.Extensions;

namespace LORRIRIA
{
    /// <summary>The cloud login and commands, device events and realtime resume that the main window's other parts call.</summary>
    public partial class MainWindow
    {
        /// <summary>The error log window (hidden on closing; the errors button shows it).</summary>
        private readonly ErrorDialog errorDlg = new ErrorDialog();
        /// <summary>The errors shown to the user, also written to the notifications log in the preferences folder.</summary>
        private readonly TextLogWriter notificationsLogWriter = new TextLogWriter(Preferences.PrefDir + "Notifications.log");

        /// <summary>Wireless loggers started in realtime, in batches, each marked once its data is shown.</summary>
        private readonly List<List<Pair<Device, bool>>> wirelessBatchShowData = new List<List<Pair<Device, bool>>>();

        /// <summary>Shows the cloud login (the cloud page of the options dialog).</summary>
        private void DisplayCloudLogin()
        {
            var dialog = new SettingsDialog();
            dialog.CloudTab.IsSelected = true;
            ShowOptionsDialog(dialog);
        }

        /// <summary>After the cloud account was refused: when the cloud is still enabled and nobody is logged in, asks for a login.</summary>
        private void CheckAccountConnectivity()
        {
            if (Preferences.CloudConfiguration.IsEnabled && !CloudManager.Manager.IsLoggedIn)
                DisplayCloudLogin();
        }

        /// <summary>The loggers selected in the device list.</summary>
        private List<Device> GetSelectedDevices()
        {
            return lstDevices.SelectedItems.Cast<Device>().ToList();
        }

        /// <summary>A click in the folder tree brings the file view forward.</summary>
        private void ViewTree_Activated(object sender, System.Windows.RoutedEventArgs e)
        {
            twFileView.IsSelected = true;
        }

        /// <summary>A logger must be restarted (after a firmware write): the user is told.</summary>
        private void MTDevice_RestartRequired(object sender, EventArgs e)
        {
            // The sender must be a Device, or the cast throws.
            AppendLogError(string.Format(Properties.Resources.DeviceRestartRequiredFormat, ((Device)sender).SerialNumber));
        }

        /// <summary>A logger was started: its audit entry is written where the start completes (device_StartCompleted, the batch start), once.</summary>
        private void MTDevice_DeviceStarted(object sender, EventArgs e)
        {
        }

        /// <summary>A logger's alarms were armed (it started with alarms on): written to the debug log.</summary>
        private void MTDevice_AlarmArmed(object sender, WirelessAlarmEventArgs e)
        {
            DebugOut.WriteLine(debugLogName, "{0}: alarms armed at {1:u}", ((Device)sender).SerialNumber, e.AlarmTimeUTC);
        }

        /// <summary>Cloud monitoring can be added to selected loggers that are not monitored yet (logged in to the cloud).</summary>
        private void CloudAddDevice_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            List<Device> selected = GetSelectedDevices();
            // Loggers already queued in _devicesToCloud stay disabled, so a logger cannot be
            // queued twice. An expired trial blocks adding but not removing.
            e.CanExecute = CloudManager.Manager.IsLoggedIn && !Security.Secure.IsTrialExpired && selected.Count > 0
                && selected.All(d => !d.IsCloudEnabled() && !_devicesToCloud.Contains(d));
        }

        private void CloudAddDevice_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            List<Device> selected = GetSelectedDevices();
            // The loggers are queued before the call, so the command turns disabled while the call
            // runs.
            _devicesToCloud.AddRange(selected);
            AddCloudDevices(selected);
        }

        /// <summary>Cloud monitoring can be removed from selected loggers that are monitored.</summary>
        private void CloudRemoveDevice_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            List<Device> selected = GetSelectedDevices();
            e.CanExecute = CloudManager.Manager.IsLoggedIn && selected.Count > 0 && selected.All(d => d.IsCloudEnabled() && !_devicesToUncloud.Contains(d));
        }

        private void CloudRemoveDevice_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            List<Device> selected = GetSelectedDevices();
            _devicesToUncloud.AddRange(selected);
            RemoveCloudDevices(selected);
        }

        /// <summary>The cloud download dialog opens for the one selected logger (logged in to the cloud).</summary>
        private void CloudDownloadData_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CloudManager.Manager.IsLoggedIn && GetSelectedDevices().Count == 1;
        }

        private void CloudDownloadData_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            // CanExecute guarantees exactly one selected logger.
            var dialog = new CloudDownloadDialog(GetSelectedDevices()[0], Preferences.CloudConfiguration.Username, this);
            if (dialog.ShowDialog() != true)
                return;
            // OK: the chosen loggers' cloud series in the chosen time range become datasets (imported, reports opened).
            var vm = (CloudDownloadVM)dialog.DataContext;
            // Loggers with no cloud readings are left out, so the worker never sees them.
            deviceInfos = vm.CloudDevices.Where(a => a.IsSelected && a.Readings > 0).ToArray();
            startTimeUtc = vm.StartTime.ToUniversalTime();
            endTimeUtc = vm.EndTime.ToUniversalTime();
            // A new checklist and an empty dataset list are created for each run. The worker
            // appends the checklist to batchDownloadDeviceGroups.
            deviceChecklist = new Dictionary<Device, List<Helper_Classes.DeviceDownloadStatus>>();
            downloadedDatasets.Clear();
            new ObdaLio.ProgressDialog(Properties.Resources.DownloadInProgress) { Owner = this }.RunWorkerThreadShowDialog(targetSettingsBackgroundWorker_DoWork);
            // The completion handler is called here rather than from a worker completion event,
            // with null arguments.
            BatchDownload_RunWorkerCompleted(this, null);
        }

        /// <summary>The cloud download the user chose: loggers, time range (UTC), its last cloud result and the datasets per logger.</summary>
        private CloudDeviceVM[] deviceInfos;
        private DateTime startTimeUtc, endTimeUtc;
        private CloudResult result;
        private Dictionary<Device, List<Helper_Classes.DeviceDownloadStatus>> deviceChecklist;
        /// <summary>The open item management dialog.</summary>
        private System.Windows.Window dlg;

        /// <summary>A logger's download status: how many of its datasets were downloaded.</summary>
        private string GetDownloadStatus(List<Helper_Classes.DeviceDownloadStatus> statuses)
        {
            // For example, 2 of 3 complete gives "2/3".
            return string.Format("{0}/{1}", statuses.Count(a => a.IsComplete), statuses.Count);
        }

        /// <summary>Tells the cloud that a cloud-enabled logger came online or went offline (connected, reading in realtime
        /// or disconnected, unless <paramref name="state"/> says which); a failure goes to the error log.</summary>
        private void Cloud_UpdateDeviceOnline(Device device, bool online, LoggerStates? state)
        {
            if (!CloudManager.Manager.IsLoggedIn)
                return;
            // With no explicit state: offline gives Disconnected, online and reading in realtime
            // gives Running, otherwise Connected.
            LoggerStates newState = state ?? (!online ? LoggerStates.Disconnected : device.IsRealtimeReading ? LoggerStates.Running : LoggerStates.Connected);
            CloudResult result = CloudManager.Manager.SetLoggerState(device, newState);
            // A failure is only logged, with the cloud result code added to the message.
            if (result != CloudResult.Success)
                AppendLogError(new MTError(string.Format(Properties.CloudRes.UnableToUpdateDeviceInCloudFormat, device.SerialNumber).AddCloudResultCode(result)));
        }

        /// <summary>
        /// Restarts realtime readings on a logger that came back (reconnected) while its realtime run was still due: at the
        /// run's reading rate until its scheduled end; the readings go on into the same dataset and its open reports.
        /// </summary>
        private void ResumeRealtime(RealtimeDataset dataset)
        {
            // Runs on the UI thread. A logger with this serial that is not connected over COM is
            // skipped, and the dataset status stays as it was.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                Device device = Devices.FirstOrDefault(d => d.SerialNumber == dataset.DatasetSerial && d.COMConnected);
                if (device == null)
                    return;
                try
                {
                    // The MinValueUTC end is passed on as DateTime.MinValue. The status becomes
                    // Running only if StartRealtime does not throw.
                    device.StartRealtime(dataset.ReadingRate, DateTime.Now, dataset.ScheduledEndTime == MTCommon.Extensions.DateTimeExtensions.MinValueUTC ? DateTime.MinValue : dataset.ScheduledEndTime);
                    dataset.Status = Dataset.DatasetStatus.Running;
                }
                catch (Exception ex)
                {
                    // An empty help topic opens the help file at its default page.
                    AppendLogError(new MTError(Properties.Resources.UnableToStartRealTimeMode, ex, string.Empty, ex.Message));
                }
            }));
        }

        /// <summary>
        /// Realtime readings were added to <paramref name="dataset"/>: the open reports of that dataset (whose views took
        /// the points from the dataset) recalculate their cooling flags; a graph shows its first readings whole.
        /// </summary>
        private void AppendReadingsToReports(IList<Device.ReadingValue> readings, RealtimeDataset dataset)
        {
            if (dataset == null || readings.Count == 0)
                return;
            // Iterates over a copy, so the list of open reports may change during recalculation.
            foreach (MTReport report in OpenReports.Where(r => r.Children.Datasets.Contains(dataset.Dataset)).ToList())
            {
                report.RecalculateCoolingFlags(true);
                // The counts match only when these readings are the first in the dataset, so a
                // graph zooms out once, on the first batch.
                if (report is MTGraph && dataset.Dataset.Readings.Count == readings.Count)
                    ((MTGraph)report).ZoomAll();
            }
        }
    }

    /// <summary>Two values, the second one changeable.</summary>
    public class Pair<T1, T2>
    {
        public Pair(T1 first, T2 second)
        {
            First = first;
            Second = second;
        }

        public T1 First { get; }
        /// <summary>
        /// Settable so that an entry can be marked once its data is shown.
        /// </summary>
        public T2 Second { get; set; }
    }

    /// <summary>Writes lines of text to a log file (appending, or replacing what it held).</summary>
    public class TextLogWriter
    {
        private readonly string path;
        private readonly object fileLock = new object();

        public TextLogWriter(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// The lock orders writes made through this instance only. Each line starts with the local
        /// time in sortable "s" format. File errors reach the caller.
        /// </summary>
        public void WriteLine(string text, bool overwrite)
        {
            lock (fileLock)
            {
                string line = DateTime.Now.ToString("s") + " " + text + Environment.NewLine;
                if (overwrite)
                    System.IO.File.WriteAllText(path, line);
                else
                    System.IO.File.AppendAllText(path, line);
            }
        }
    }
}
