/*
 * Downloads cloud readings for each device in deviceInfos between startTimeUtc and endTimeUtc on a
 * background worker, skips any device whose downloaded series overlap readings already stored or
 * held in a live realtime dataset, and rebuilds the rest into datasets that are queued for import
 * and written to the audit trail. Per-device results go into deviceChecklist, which is appended to
 * batchDownloadDeviceGroups once the loop ends; the completion handler then reads and empties that
 * list, starts passivation tests and shows a summary. The work method must therefore finish before
 * the completion handler runs. Two helpers find the visible time span across view states and pick
 * graph providers backed by realtime datasets.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using ActiproSoftware.Windows.Controls.Ribbon;
using VelleNix;
using PRIRONOR.Cloud.Common;
using PRIRONOR.Cloud.DB.API.ApiData;
using LORRIRIA.Cloud;
using LORRIRIA.Controls;
using LORRIRIA.Exporters;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using LORRIRIA.Reports;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Reports.Graph;
using LORRIRIA.Security;
using MessageBox = System.Windows.MessageBox;
using Level = VelleNix.DebugSeverity;

namespace LORRIRIA
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : RibbonWindow
    {
        void targetSettingsBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            int totalDownloadCount = deviceInfos.Length;
            int currentDownloadCount = 0;

            // Shared progress step: each call counts one finished device and reports an integer
            // percentage, e.g. with 3 devices the calls report 33, 66 and 100. The loop never runs
            // when deviceInfos is empty, so the division is never reached with a total of zero.
            Action reportProgress = () =>
            {
                var percentComplete = ++currentDownloadCount * 100 / totalDownloadCount;
                worker.ReportProgress(percentComplete);
            };

            foreach (var deviceInfo in deviceInfos)
            {
                // A cancelled run returns at once, so neither deviceChecklist nor
                // downloadedDatasets is handed on by the steps after the loop.
                if (worker.CancellationPending)
                    return;

                var localDatasetImportQueue = new List<Tuple<Device, DataDownloadSeries>>();

                IEnumerable<DataDownloadSeries> dataDownload;
                result = CloudManager.Manager.GetDataDownload(deviceInfo.SerialNumber, startTimeUtc, endTimeUtc, out dataDownload);

                // A cloud failure ends the whole batch, not just this device, and also skips the
                // steps after the loop.
                if (!HandleGenericCloudResult(result))
                {
                    DebugOut.WriteLine(Level.Warning, "Error while Downloading device '{0}': '{1}'", deviceInfo.SerialNumber, result);
                    return;
                }

                // Empty series are dropped here, so every series used later has at least one
                // reading and the First and Min calls below cannot see an empty list.
                dataDownload = dataDownload.Where(pr => pr.Readings.Count > 0).ToList();

                if (!dataDownload.Any())
                {
                    DebugOut.WriteLine(Level.Warning, "No readings downloaded for device '{0}'.", deviceInfo.SerialNumber);
                    reportProgress();
                    continue;
                }

                // The earliest downloaded timestamp limits the stored-dataset query to data that
                // could overlap.
                var minTime = dataDownload.Min(p => p.Readings.Min(r => r.Timestamp));
                // -1 excludes no stored dataset. A live realtime dataset is excluded from the
                // query and then added from memory, so its current readings are the ones compared.
                long reportKeyToExclude = -1;
                var realtimeDataset = RealtimeAlarming.RealtimeDatasets.FirstOrDefault(p => p.Dataset.Device.SerialNumber.Equals(deviceInfo.SerialNumber));
                if (realtimeDataset != null)
                {
                    reportKeyToExclude = realtimeDataset.Dataset.DatabaseKey;
                }
                var existingDatasets = MTDB.GetDatasets(deviceInfo.SerialNumber, minTime, reportKeyToExclude);
                if (realtimeDataset != null)
                {
                    existingDatasets = existingDatasets.Concat(new[] {realtimeDataset.Dataset});
                }
                // Stored times are converted to UTC and compared with the downloaded timestamps as
                // they are.
                var existingTimestamps =
                    existingDatasets.SelectMany(dev => dev.Readings.Select(r => r.TimeStamp.ToUniversalTime())).Distinct().ToList();

                // A series counts as new if at least one of its readings has a timestamp not found
                // locally.
                var newDataDownload = dataDownload.Where(p => p.Readings.Any(m => !existingTimestamps.Contains(m.Timestamp))).ToList();

                // If even one series is already fully present, the device is skipped entirely, new
                // series included; e.g. 3 series with 1 already stored gives 2 against 3, so
                // nothing is imported for it.
                if (newDataDownload.Count() != dataDownload.Count())
                {
                    var serialNum = string.Format("{0}_{1}", deviceInfo.SerialNumber, deviceInfo.ID);

                    if (!newDataDownload.ListAny())
                    {
                        DebugOut.WriteLine(Level.Warning, "Data already exists for device '{0}'", deviceInfo.SerialNumber);
                    }
                    else
                    {
                        DebugOut.WriteLine(Level.Warning, "Existing reading timestamp in downloaded data for '{0}'", deviceInfo.SerialNumber);
                    }

                    AppendLogError(string.Format(CloudRes.CloudDataAlreadyExistsFormat, serialNum));
                    reportProgress();
                    continue;
                }

                foreach (var lastDownload in newDataDownload)
                {
                    // Each series gets its own virtual device built from the model and
                    // configuration bytes it was recorded with.
                    Device device = Device.CreateVirtualDevice(lastDownload.ModelBytes, lastDownload.ConfigBytes);
                    localDatasetImportQueue.Add(new Tuple<Device, DataDownloadSeries>(device, lastDownload));
                }

                // Series sharing a virtual-device start date are merged into one dataset.
                var deviceDateGroups = localDatasetImportQueue.GroupBy(p => p.Item1.StartDate);

                List<DeviceDownloadStatus> deviceGroup = new List<DeviceDownloadStatus>();
                Device lastDevice = null;
                foreach (var group in deviceDateGroups)
                {
                    // Series are ordered by their first reading; the latest one supplies the
                    // device and the readings are concatenated in that order.
                    var sortDeviceGroup = group.OrderBy(p => p.Item2.Readings.First().Timestamp);
                    var device = sortDeviceGroup.Last().Item1;
                    var readings =
                        sortDeviceGroup.SelectMany(
                            p => p.Item2.Readings);

                    var dataset = new VelleNix.Dataset(device, device.ReadingRate, true);

                    foreach (var reading in readings)
                    {
                        var readingValue = device.TranslateRealTimeReading(reading.Data);
                        // Raw data is decoded by the device, and the stored timestamp is converted
                        // from UTC to local time.
                        readingValue.TimeStamp = reading.Timestamp.ToLocalTime();

                        dataset.AddReading(readingValue);
                    }

                    downloadedDatasets.Add(dataset);
                    deviceGroup.Add(new DeviceDownloadStatus(dataset));
                    lastDevice = device;
                }
                // The checklist entry is keyed by the device of the last date group.
                deviceChecklist.Add(lastDevice, deviceGroup);
                reportProgress();
            }
            batchDownloadDeviceGroups.Add(deviceChecklist);
            
            // Each downloaded dataset is queued with the flag set to true and recorded in the
            // audit trail.
            foreach (var datasetDone in downloadedDatasets)
            {
                datasetImportQueue.Add(new Tuple<VelleNix.Dataset, bool>(datasetDone, true));
                Secure.WriteToAuditTrail(string.Format(AuditTrailRes.DownloadedDataFromDeviceFormat, datasetDone.Device.SerialNumber, datasetDone.Device.ID));
            }
        }

        private void BatchDownload_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (batchDownloadDeviceGroups.ListAny())
            {
                string appendStatus = string.Empty;
                int successfulAttempts = 0, unsuccessfulAttempts = 0;
                var lines = new List<string>();
                // The loop runs over a copy because each group is removed from the list inside it.
                foreach (var downloadGroup in batchDownloadDeviceGroups.ToList())
                {
                    var today = DateTime.Now.ToLongDateString();
                    // Only entries whose first status file name contains today's long date string
                    // are summarised; the whole group is still removed afterwards.
                    var deviceGroup = downloadGroup.Where(p => p.Value.First().FileName.Contains(today)).ToList();
                    
                    foreach (var group in deviceGroup)
                    {
                        // When the device is found, its passivation test starts on a separate
                        // task, so the message box is not delayed.
                        var device = VelleNix.Device_1000R.FindDevice(group.Key.SerialNumber, false);
                        if (device != null)
                        {
                            AppendLogError(new MTDeviceError(device, string.Format(GeneralRes.StartingPassivationTest, device.SerialNumber)));
                            Task.Factory.StartNew(() => device.PassivationTest());
                        }

                        appendStatus = GetDownloadStatus(group.Value);
                        // A device counts as successful only when every one of its dataset
                        // statuses is complete.
                        if (group.Value.All(a => a.IsComplete)) successfulAttempts++; else unsuccessfulAttempts++;
                        lines.Add(group.Key.SerialNumber + ": " + appendStatus);
                    }
                    batchDownloadDeviceGroups.Remove(downloadGroup);
                }
                // The message lists the success count, then the failure count, then one status
                // line per device.
                MessageBox.Show(this, string.Join(Environment.NewLine, new[] { string.Format(CloudRes.AttemptsSuccessFormat, successfulAttempts), string.Format(CloudRes.AttemptsFailFormat, unsuccessfulAttempts) }.Concat(lines)),
                    string.Format(CloudRes.CloudDownloadSuccess, "Downloading"));
            }
        }

        /// <summary>
        /// Clears the dialog reference so that a new dialog can be created later, and returns focus
        /// to the main window.
        /// </summary>
        private void ItemManagementDialog_Closed(object sender, EventArgs e)
        {
            dlg = null;
            this.Activate();
        }

        private void ItemManagementDialogClosed(object sender, EventArgs e)
        {
            dlg = null;
            this.Activate();
        }

        /// <summary>
        /// A view qualifies if it is visible and has a time inside the inclusive UTC tick range.
        /// The start is the earliest time at or after startTicks, and the end is the latest time at
        /// or before endTicks, across qualifying views. Both are returned without conversion. With
        /// no qualifying view it returns false with MinValue and MaxValue.
        /// </summary>
        bool TryGetVisibleTimeRange(IEnumerable<ViewStateBase> viewStates, long startTicks, long endTicks, out DateTime visibleStart, out DateTime visibleEnd)
        {
            var visibleViews = viewStates
                .Where(p => p.Visible && p.Time.Any(t => t.ToUniversalTime().Ticks >= startTicks && !(t.ToUniversalTime().Ticks > endTicks)))
                .ToList();

            if (visibleViews.Count == 0)
            {
                visibleStart = DateTime.MinValue;
                visibleEnd = DateTime.MaxValue;
                return false;
            }

            visibleStart = visibleViews.Min(p => p.Time.Where(t => t.ToUniversalTime().Ticks >= startTicks).Min());
            visibleEnd = visibleViews.Max(p => p.Time.Where(t => t.ToUniversalTime().Ticks <= endTicks).Max());
            return true;
        }

        IEnumerable<DataGraphProvider> GetRealtimeGraphProviders(IEnumerable<DataGraphProvider> providers, List<RealtimeDataset> realTimeDatasets)
        {
            // Keeps only providers whose view is a DatasetViewState whose dataset equals one of
            // the realtime datasets. The result is filtered lazily each time it is enumerated.
            return providers.Where(p => p.View is DatasetViewState &&
                realTimeDatasets.Any(r => r.Dataset.Equals((p.View as DatasetViewState).Dataset)));
        }
    }
}
