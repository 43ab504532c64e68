/*
 * Tracks logger devices as they attach and reacts to their events. Each attached device is kept in
 * the shared Devices list under addRemoveLock and has its handlers subscribed; older wireless or
 * offline entries for the same device are removed, and any realtime dataset it owns is resumed one
 * second later or dropped once its scheduled end has passed. Completion handlers for start, stop,
 * reset, refresh and download log errors, decrement busyThreads and send downloaded datasets to
 * datasetImportQueue. Realtime readings go into realtimeReadingsQueue;
 * AddRealtimeReadingsToDataset filters them and passes them to alarms, the UI, the database,
 * reports and cloudReadingsUploadQueue. ProcessCloudReadings empties that queue once a second
 * through UploadReadingsToCloud, which retries each upload up to five times.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using ActiproSoftware.Windows.Controls.Ribbon;
using VelleNix;
using PRIRONOR.Cloud.Common;
using PRIRONOR.Cloud.DB.API;
using LORRIRIA.Cloud;
using LORRIRIA.Controls;
using static LORRIRIA.Helpers;
using LORRIRIA.PrivateLabel;
using LORRIRIA.Properties;
using LORRIRIA.Reports;
using LORRIRIA.Security;
using LORRIRIA.UsageStatistics;
using LORRIRIA.Wizards;
using MTD = VelleNix.Dataset;
using MES = System.Environment.SpecialFolder;
using Resources = LORRIRIA.Properties.Resources;
using MTCommon.Extensions;
using UserAuth = PRIRONOR.Cloud.Common.UserAuth;
using System.Threading;

namespace LORRIRIA
{
    using CloudResult = PRIRONOR.Cloud.Common.CloudResult;
    using Color = System.Windows.Media.Color;
    using DateTimeExtensions = MTCommon.Extensions.DateTimeExtensions;

    public partial class MainWindow : RibbonWindow
    {
        /// <summary>
        /// Brings an attached device into the list. A device already listed is removed and
        /// re-added, or refreshed in place, so that it never holds duplicate handlers. It may then
        /// push the firmware version to the cloud and restart a realtime dataset that belongs to
        /// the device.
        /// </summary>
        private void Device_LoggerAttached(Device device)
        {
            // Called from another thread, the method re-invokes itself synchronously on the
            // dispatcher thread and then returns, so list changes and subscriptions always happen
            // on the UI thread and the body never runs twice.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new System.Action(() => {
                    Device_LoggerAttached(device);
                }));
                return;
            }

            // addRemoveLock is also taken by d_PropertyChanged, so the two never change Devices at
            // the same time.
            lock (addRemoveLock)
            {
                // Connection statistics are recorded on every attach, including a re-attach of a
                // device that is already listed.
                StatisticsManager.UsageStats.AppendConnectionStatistics(device); 

                // For a wireless device, any equal entry already in the list is removed and its
                // handlers are detached, and the device leaves _offlineTimeoutDictionary, so the
                // add step below always treats it as new.
                if (device is MiWiDevice d)
                {
                    if (Devices.Contains(device))
                    {
                        Devices.Remove(device);

                        UnsubscribeDeviceEvents(device);
                    }

                    if (_offlineTimeoutDictionary.ContainsKey(d))
                    {
                        _offlineTimeoutDictionary.Remove(d);
                    }
                }
                else
                {
                    // Only devices that are not MiWiDevice receive the window's fastTimeout
                    // setting.
                    device.FastTimeoutCheck = fastTimeout;

                    if (device is MiWiDeviceOffline offlineDevice)
                    {
                        DebugOut.WriteLine("Device_LoggerAttached", $"offlineDevice: {offlineDevice.SerialNumber}, hash: {offlineDevice.GetHashCode()}");
                        if (Devices.Contains(offlineDevice))
                        {
                            DebugOut.WriteLine("Device_LoggerAttached", $"Removing offline device, serial: {offlineDevice.SerialNumber}, hash: {offlineDevice.GetHashCode()}");
                            Devices.Remove(offlineDevice);

                            UnsubscribeDeviceEvents(offlineDevice);
                        }

                        // The key is found by Equals on each key rather than by ContainsKey, so an
                        // equal entry with a different instance or hash is still matched.
                        MiWiDevice dupe = _offlineTimeoutDictionary.Keys.FirstOrDefault(x => offlineDevice.Equals(x));
                        if (dupe != null)
                        {
                            //this device is already in the offlineTimeoutDictionary, but it is not in the devices list. This means we have reconnected to it
                            DebugOut.WriteLine("Device_LoggerAttached", $"Removing dupe offline device from theoffline timeout dictionary, serial: {offlineDevice.SerialNumber}, hash: {offlineDevice.GetHashCode()}");
                            _offlineTimeoutDictionary.Remove(dupe);

                            // The matching datasets are copied with ToArray first, so the loop
                            // does not enumerate RealtimeDatasets while RemoveRealtimeDataset
                            // runs.
                            RealtimeDataset[] dupeRealtimeDatasets = RealtimeAlarming.RealtimeDatasets.Where(x => dupe.Equals(x.Device)).ToArray();
                            foreach (RealtimeDataset realtimeDataset in dupeRealtimeDatasets)
                            {
                                RemoveRealtimeDataset(realtimeDataset);
                            }
                        }
                    }
                }

                // On the MiWi and offline paths the earlier removal means this branch re-adds and
                // re-subscribes the device; a different device already in the list is refreshed
                // instead.
                if (!Devices.Contains(device))
                {
                    Devices.Add(device);

                    SubscribeDeviceEvents(device);
                }
                else
                {
                    DebugOut.WriteLine("Device_LoggerAttached", $"Refreshing device serial: {device.SerialNumber}, hash: {device.GetHashCode()}");
                    // If the refresh throws, the error is logged and the method returns, which
                    // skips the cloud firmware update and the realtime resume.
                    try
                    {
                        device.Refresh(); 
                    }
                    catch (Exception ex)
                    {
                        AppendLogError(new MTDeviceError(device, string.Format(LORRIRIA.Properties.Resources.ErrorRefreshingFormat, ex.Message)));
                        return;
                    }
                }

                // For cloud-enabled devices that are not wireless, the firmware version is sent
                // from a background task that nothing awaits; failures are only logged and never
                // reach the caller.
                if (!(device is MiWiDevice) && device.IsCloudEnabled())
                {
                    _ =  Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            CloudManager.Manager.UpdateLoggerFirmwareVersion(device);
                        }
                        catch (Exception ex)
                        {
                            DebugOut.WriteLine(nameof(Device_LoggerAttached), $"Unable to update firmware version in cloud database for {device.SerialNumber}");
                            AppendLogError(new MTError(string.Format(CloudRes.UnableToUpdateDeviceInCloudFormat, device.ToDisplayString()), ex, string.Empty, ex.GetInnerMessage()));
                        }
                    });
                }

                // Only the first realtime dataset whose Device equals this device is considered.
                RealtimeDataset dataset = RealtimeAlarming.RealtimeDatasets.FirstOrDefault(x => device.Equals(x.Device));

                //restart stopped but old realtime datasets
                if (!(device is MiWiDevice) && dataset != null)
                {
                    // MinValueUTC marks a dataset with no scheduled end. For example, with an end
                    // of 10:00 UTC, attaching at 09:30 resumes the dataset and attaching at 10:05
                    // removes it.
                    if (dataset.ScheduledEndTime == DateTimeExtensions.MinValueUTC || dataset.ScheduledEndTime.ToUniversalTime() > DateTime.UtcNow)
                    {
                        // The timer starts disarmed and is set to one second only after it has
                        // been added to restartRealtimeList, so the callback's Remove always finds
                        // it. The variable is declared null first so that the lambda can capture
                        // it and dispose it.
                        Timer resumeTimer = null;
                        resumeTimer = new Timer(o =>
                        {
                            // The callback runs on a thread-pool thread, sets the status to
                            // Stopped and then calls ResumeRealtime, and afterwards disposes the
                            // timer and drops it from the list.
                            dataset.Status = MTD.DatasetStatus.Stopped;

                            ResumeRealtime(dataset);

                            resumeTimer.Dispose();

                            restartRealtimeList.Remove(resumeTimer);
                        }, null, Timeout.Infinite, Timeout.Infinite);

                        restartRealtimeList.Add(resumeTimer);

                        resumeTimer.Change(1000, Timeout.Infinite);
                    }
                    else
                    {
                        // If the scheduled end has already passed, the dataset is removed and not
                        // resumed.
                        RemoveRealtimeDataset(dataset as RealtimeDataset);
                    }

                }
            }
        }

        /// <summary>
        /// Attaches this window's handlers to one device and then logs its details; wireless
        /// devices also get the alarm and PropertyChanged handlers. Each += adds one more
        /// invocation, so callers subscribe only when adding the device to Devices, and
        /// UnsubscribeDeviceEvents must list the same events.
        /// </summary>
        private void SubscribeDeviceEvents(Device device)
        {
            if (device is MiWiDevice miwiDevice)
            {
                miwiDevice.AlarmEventTriggered += new EventHandler<WirelessAlarmEventArgs>(d_AlarmEventTriggered);
                miwiDevice.PropertyChanged += new PropertyChangedEventHandler(d_PropertyChanged);
            }

            device.StartCompleted += new Device.StartCompletedEventHandler(device_StartCompleted);
            device.StopCompleted += new Device.StopCompletedEventHandler(device_StopCompleted);
            device.ResetCompleted += new Device.ResetCompletedEventHandler(device_ResetCompleted);
            device.StatusChanged += new Device.StatusChangedEventHandler(device_StatusChanged);
            device.IsBusyChanged += new EventHandler(device_IsBusyChanged);
            device.ProgressChanged += new Device.ProgressChangedEventHandler(device_ProgressChanged);
            device.RealtimeReadingRetrieved += new EventHandler<RealTimeReadingsRetrievedEventArgs>(Device_RealtimeReadingRetrieved);
            device.ErrorThrown += new Device.ErrorThrownHandler(device_ErrorThrown);
            device.DownloadCompleted += new Device.DownloadCompletedEventHandler(device_DownloadCompleted);

            device.RefreshCompleted += new Device.RefreshCompletedEventHandler(device_RefreshCompleted);
            device.FirmwareUpdateCompleted += new Device.FirmwareUpdateCompletedEventHandler(device_FirmwareUpdateCompleted);
            LogDeviceInformation(device);
        }

        /// <summary>
        /// Mirrors SubscribeDeviceEvents. Removing with a new delegate works because delegates
        /// compare equal when target and method match, and each -= removes one matching
        /// subscription. The device-information log has no counterpart here.
        /// </summary>
        private void UnsubscribeDeviceEvents(Device device)
        {
            if (device is MiWiDevice miwiDevice)
            {
                miwiDevice.AlarmEventTriggered -= new EventHandler<WirelessAlarmEventArgs>(d_AlarmEventTriggered);
                miwiDevice.PropertyChanged -= new PropertyChangedEventHandler(d_PropertyChanged);
            }

            device.StartCompleted -= new Device.StartCompletedEventHandler(device_StartCompleted);
            device.StopCompleted -= new Device.StopCompletedEventHandler(device_StopCompleted);
            device.ResetCompleted -= new Device.ResetCompletedEventHandler(device_ResetCompleted);
            device.StatusChanged -= new Device.StatusChangedEventHandler(device_StatusChanged);
            device.IsBusyChanged -= new EventHandler(device_IsBusyChanged);
            device.ProgressChanged -= new Device.ProgressChangedEventHandler(device_ProgressChanged);
            device.RealtimeReadingRetrieved -= new EventHandler<RealTimeReadingsRetrievedEventArgs>(Device_RealtimeReadingRetrieved);
            device.ErrorThrown -= new Device.ErrorThrownHandler(device_ErrorThrown);
            device.DownloadCompleted -= new Device.DownloadCompletedEventHandler(device_DownloadCompleted);

            device.RefreshCompleted -= new Device.RefreshCompletedEventHandler(device_RefreshCompleted);
            device.FirmwareUpdateCompleted -= new Device.FirmwareUpdateCompletedEventHandler(device_FirmwareUpdateCompleted);
        }

        /// <summary>
        /// Subscribed only for wireless devices. A DeviceStatus change puts the item back into
        /// Devices on the UI thread; any other property change is pushed to the cloud when the
        /// device is cloud-enabled. In every case except a non-Device sender, command states are
        /// requeried.
        /// </summary>
        private void d_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!(sender is Device device))
            {
                return;
            }

            // The cloud flag is read on the raising thread, before the branch decides whether the
            // cloud needs updating.
            bool isCloudEnabled = device.IsCloudEnabled();

            if (e.PropertyName != null && e.PropertyName.Equals("DeviceStatus"))
            {
                Dispatcher.Invoke(new System.Action(() => {
                    DebugOut.WriteLine("CHANGED", $"{device.SerialNumber}: {device.GetHashCode()}");

                    lock (addRemoveLock)
                    {
                        // Only devices that are still in the list are touched, so a device removed
                        // in the meantime is not brought back by a late status change.
                        if (device is MiWiDevice && Devices.Contains(device))
                        {
                            int idx = Devices.IndexOf(device);
                            if (idx == -1)
                            {
                                Devices.Add(device);
                            }
                            else
                            {
                                //rather than Refresh(), replace object so the data grid can make binds again without all the wipe/rebind
                                Devices[idx] = device;
                            }
                        }
                    }
                }));
            }
            else if (isCloudEnabled)
            {
                // The cloud update runs on a background task; any exception is logged and not
                // rethrown.
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        CloudManager.Manager.UpdateLoggerDetails(device);
                    }
                    catch (Exception ex)
                    {
                        DebugOut.WriteLine(nameof(d_PropertyChanged), $"Unable to update changed device in cloud database for {device.SerialNumber}");
                        AppendLogError(new MTError(string.Format(CloudRes.UnableToUpdateDeviceInCloudFormat, device.ToDisplayString()), ex, string.Empty, ex.GetInnerMessage()));
                    }
                });
            }

            // BeginInvoke queues the requery without blocking the raising thread;
            // InvalidateRequerySuggested makes WPF re-check the CanExecute of every command.
            Dispatcher.BeginInvoke(new System.Action(() => CommandManager.InvalidateRequerySuggested()));
        }

        /// <summary>
        /// Only a triggered alarm, not a cleared one, starts a download. The download call is made
        /// synchronously on the UI thread from a pool task, its exceptions are swallowed, and
        /// results arrive later through device_DownloadCompleted.
        /// </summary>
        private void d_AlarmEventTriggered(object sender, WirelessAlarmEventArgs e)
        {
            if (e.Triggered)
            {
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        Dispatcher.Invoke(new System.Action(() => {
                            (sender as Device).Download();
                        }));
                    }
                    catch { }
                });
            }
        }

        /// <summary>
        /// Cancels the pending delayed-start refresh for a device. Under delayLock it scans
        /// delayStartTimers from the end, removes the first entry whose device equals the given
        /// one, and stops and disposes that entry's timer. Only one entry is removed per call.
        /// </summary>
        private void CheckRemoveFromDelayStartQueue(Device device)
        {
            lock (delayLock)
            {
                Tuple<Device, Timer> timer = null;
                Timer delayTimer = null;

                if (delayStartTimers.Count > 0)
                {
                    for (int i = delayStartTimers.Count - 1; -1 < i; i--)
                    {
                        if (i <= delayStartTimers.Count - 1)
                        {
                            timer = delayStartTimers[i];

                            if (timer.Item1.Equals(device))
                            {
                                delayTimer = timer.Item2;
                                delayStartTimers.Remove(timer);
                                break;
                            }
                        }
                    }
                }

                if (delayTimer != null)
                {
                    // The timer is set to Infinite before Dispose so that no further callback is
                    // scheduled; a callback that is already running may still finish.
                    delayTimer.Change(Timeout.Infinite, Timeout.Infinite);
                    delayTimer.Dispose();
                    delayTimer = null;
                }
            }
        }

        #region DeviceEvents

        /// <summary>
        /// The command state is re-evaluated synchronously on the UI thread, so buttons follow the
        /// new device status.
        /// </summary>
        private void device_StatusChanged(Device sender, StatusChangedEventArgs e)
        {
            Dispatcher.Invoke(new System.Action(() => CommandManager.InvalidateRequerySuggested()));
        }

        /// <summary>
        /// Busy changes enable or disable commands the same way that status changes do.
        /// </summary>
        private void device_IsBusyChanged(object sender, EventArgs e)
        {
            Dispatcher.Invoke(new System.Action(() => CommandManager.InvalidateRequerySuggested()));
        }

        /// <summary>
        /// Each progress report refreshes the whole device list on its own dispatcher so that
        /// progress values are shown again.
        /// </summary>
        private void device_ProgressChanged(Device sender, System.ComponentModel.ProgressChangedEventArgs e)
        { 
            lstDevices.Dispatcher.Invoke(new System.Action(() => lstDevices.Items.Refresh()));
        }

        /// <summary>
        /// A device error is logged and also ends the device's realtime session by removing its
        /// dataset, if it has one.
        /// </summary>
        private void device_ErrorThrown(Device sender, Exception exception)
        {
            AppendLogError(new MTDeviceError(sender, exception.Message));

            RealtimeDataset dataset = RealtimeAlarming.RealtimeDatasets.FirstOrDefault(x => sender.Equals(x.Device));

            if (dataset != null)
            {
                RemoveRealtimeDataset(dataset);
            }
        }

        /// <summary>
        /// Readings are only queued here; the consumer of realtimeReadingsQueue processes them
        /// elsewhere. Null readings are ignored, but an empty list still clears the no-readings
        /// ignore state.
        /// </summary>
        private void Device_RealtimeReadingRetrieved(object sender, RealTimeReadingsRetrievedEventArgs e)
        {
            if (e.Readings == null)
            {
                return;
            }

            Device device = sender as Device;

            RealtimeAlarming.RemoveNoReadingsIgnoreDevice(device);
                
            realtimeReadingsQueue.Add(new Tuple<Device, IList <Device.ReadingValue>>(device, e.Readings));
        }

        /// <summary>
        /// Adds a batch of realtime readings to a dataset. Readings not newer than the dataset's
        /// last reading are dropped; the rest update statistics and alarms, are added on the UI
        /// thread, are imported into the database and appended to reports, and are queued for cloud
        /// upload when that applies.
        /// </summary>
        private void AddRealtimeReadingsToDataset(MTD dataset, IList<Device.ReadingValue> readings)
        {
            IList<Device.ReadingValue> acceptedReadings;
            
            //remove overlap
            Device.ReadingValue last = dataset.Readings.LastOrDefault();
            // Comparison is strict and done in UTC. For example, with a last reading at 12:00:10,
            // an incoming batch of 12:00:00, 12:00:10 and 12:00:20 keeps only 12:00:20.
            if (last != null)
            {
                DateTime lastReadingTimestampUtc = last.TimeStamp.ToUniversalTime();
                acceptedReadings = readings.Where(x => x.TimeStamp.ToUniversalTime() > lastReadingTimestampUtc).ToList();
            }
            else
            {
                // An empty dataset accepts the incoming list as it is, without filtering or
                // copying.
                acceptedReadings = readings;
            }

            // A batch with nothing new skips statistics, alarms, database, reports and cloud.
            if (!acceptedReadings.Any())
            {
                return;
            }

            StatisticsManager.UsageStats.AppendRealTimeReadingStatistics(dataset.Device, acceptedReadings);

            RealtimeAlarming.UpdateReadingAlarms(dataset, acceptedReadings);

            // Invoke is synchronous, so the readings are in the UI dataset before the database
            // import below starts.
            Dispatcher.Invoke(new System.Action(() => (dataset as RealtimeDataset).AddReadings(acceptedReadings.ToArray()))); //calls ui thread conversions

            MTDB.ImportRealTimeReadings(acceptedReadings, (dataset as RealtimeDataset).Dataset);

            // Report appends are queued asynchronously and may finish after this method returns.
            Dispatcher.BeginInvoke(new System.Action(() => AppendReadingsToReports(acceptedReadings, dataset as RealtimeDataset)));

            // Upload needs the label's cloud service, cloud enabled in preferences, and the
            // logger's serial among those claimed by the current account; an array copy of the
            // readings is queued.
            if (PrivateLabel.PrivateLabel.LabelingInformation.CloudInfo.HasCloudService && Preferences.CloudConfiguration.IsEnabled)
            {
                if (CloudManager.Manager.LoggersClaimedByMyAccount.Contains(dataset.Device.SerialNumber))
                {
                    Device.ReadingValue[] acceptedReadingsArray = acceptedReadings.ToArray();
                    cloudReadingsUploadQueue.Enqueue(new Tuple<Device, IEnumerable<Device.ReadingValue>>(dataset.Device, acceptedReadingsArray));
                }
            }
        }

        /// <summary>
        /// One-shot timer callback that re-arms itself for one second later on both paths, so runs
        /// never overlap. While logged out the queue is left untouched.
        /// </summary>
        private void ProcessCloudReadings(object a)
        {
            if (!CloudManager.Manager.IsLoggedIn)
            {
                cloudReadingsUploadTimer.Change(1000, Timeout.Infinite);
                return;
            }

            Tuple<Device, IEnumerable<Device.ReadingValue>> tp = null;

            // Drains the queue until it is empty. Items that UploadReadingsToCloud enqueues again
            // can be dequeued again in the same pass.
            while (cloudReadingsUploadQueue.TryDequeue(out tp) && tp != null)
            {
                var device = tp.Item1;
                Device.ReadingValue[] readings = tp.Item2.ToArray();

                try
                {
                    // An exception for one item is logged and the loop moves on to the next item.
                    UploadReadingsToCloud(device, readings);
                }
                catch (Exception ex)
                {
                    AppendLogError(new MTError(string.Format(CloudRes.UnableToUploadReadingsFormat, device.ToDisplayString()), ex, string.Empty, ex.GetInnerMessage()));
                }
            }

            cloudReadingsUploadTimer.Change(1000, Timeout.Infinite);
        }

        /// <summary>
        /// Uploads one batch, with up to five attempts. Depending on the login state and results it
        /// may re-queue the batch, start a new series or give up.
        /// </summary>
        private void UploadReadingsToCloud(Device device, Device.ReadingValue[] readings)
        {
            // It returns early when ArrayAny reports no readings, which also makes the later
            // readings.First() calls valid.
            if (!readings.ArrayAny())
            {
                return;
            }

            const int uploadAttempts = 5;
            int attemptCounter = 0;
            bool writeRetryError = true;
            // Starting at Unsuccessful means the first pass skips the special cases in the switch
            // and logs "Retry Attempt 1 of 5".
            CloudResult uploadResult = CloudResult.Unsuccessful;

            do
            {
                if (!CloudManager.Manager.IsLoggedIn)
                {
                    // If logged out but the session looks recoverable (a valid account, cloud
                    // enabled and stored authentication data), or if disconnected with login
                    // required, the batch is re-queued and this thread sleeps for one second.
                    // Otherwise the batch is dropped.
                    if ((CloudManager.Manager.AccountState == UserAuth.ValidationResults.Valid && Preferences.CloudConfiguration.IsEnabled && !string.IsNullOrWhiteSpace(CloudManager.Manager.AuthenticationData)) || (!CloudManager.Manager.IsConnected && CloudManager.Manager.AccountState == UserAuth.ValidationResults.LoginRequired))
                    {
                        DebugOut.WriteLine(nameof(UploadReadingsToCloud), $"{device.SerialNumber}: cloud manager is logged out ({CloudManager.Manager.ConnectionState}, {CloudManager.Manager.AccountState}).  Readings will be uploaded when the cloud service comes back up and the user logs in.");
                        cloudReadingsUploadQueue.Enqueue(new Tuple<Device, IEnumerable<Device.ReadingValue>>(device, readings));
                        Thread.Sleep(1000);
                        return;
                    }
                    else
                    {
                        DebugOut.WriteLine(nameof(UploadReadingsToCloud), $"{device.SerialNumber}: cloud manager not logged in ({CloudManager.Manager.ConnectionState}, {CloudManager.Manager.AccountState}).  Will not attempt.");
                        return;
                    }
                }

                switch (uploadResult)
                {
                    // After a not-found or not-owned result, upload stops if the device is no
                    // longer cloud-enabled; otherwise it is tried again.
                    case CloudResult.EntityNotFound:
                    case CloudResult.EntityNotOwned:
                        if (!device.IsCloudEnabled())
                        {
                            DebugOut.WriteLine(nameof(UploadReadingsToCloud), $"{device.SerialNumber}: cloud disabled, {nameof(CloudResult)} = {uploadResult}");
                            return;
                        }

                        break;

                    // A missing series triggers StartLoggerSeries. On success the result and the
                    // counter are reset, so the batch gets a full five attempts again; on failure
                    // the error is logged and writeRetryError is cleared, which ends the loop
                    // below.
                    case CloudResult.NoSeries:
                        DebugOut.WriteLine(nameof(UploadReadingsToCloud), $"{device.SerialNumber}: invalid series detected, starting new series");

                        CloudResult r = CloudManager.Manager.StartLoggerSeries(device);

                        if (!HandleGenericCloudResult(r))
                        {
                            DebugOut.WriteLine(nameof(UploadReadingsToCloud), $"{device.SerialNumber}: unable to start new logging series: {r}");

                            AppendLogError(new MTError(string.Format(CloudRes.UnableToUploadReadingsFormat, device.ToDisplayString()).AddCloudResultCode(r)));

                            writeRetryError = false;
                        }
                        else
                        {
                            DebugOut.WriteLine(nameof(UploadReadingsToCloud), $"{device.SerialNumber}: new logging series started");

                            uploadResult = CloudResult.Unsuccessful;

                            attemptCounter = 0;
                        }

                        break;
                }

                // A cleared flag here means starting the series failed, so no upload is attempted;
                // it can still lead to a re-queue after the loop.
                if (!writeRetryError)
                {
                    break;
                }

                var msg = $"{device.SerialNumber}: Writing {readings.Length} readings (first timestamp #{readings.First().TimeStamp}) as part of series";
                if (!uploadResult.IsSuccess())
                {
                    msg += $", Retry Attempt {attemptCounter + 1} of {uploadAttempts}";
                }

                DebugOut.WriteLine(nameof(UploadReadingsToCloud), msg);

                uploadResult = CloudManager.Manager.AddLoggerReadings(device, readings);

                if (uploadResult.IsSuccess())
                {
                    DebugOut.WriteLine(nameof(UploadReadingsToCloud), $"{device.SerialNumber}: successfully wrote {readings.Length} readings (first {readings.First().TimeStamp})");
                }

                // When HandleGenericCloudResult returns true, attempts end without an error entry
                // or a re-queue.
                if (HandleGenericCloudResult(uploadResult))
                {
                    break;
                }

                ++attemptCounter;

                // For example, attempts at counter values 0 to 4 all fail and the counter reaches
                // 5; the error is logged once, the flag is cleared and the loop exits.
                if (attemptCounter >= uploadAttempts)
                {
                    DebugOut.WriteLine(nameof(UploadReadingsToCloud), $"{device.SerialNumber}: retry count exceeded: write {readings.Length} readings (first timestamp #{readings.First().TimeStamp}) as part of series, result: {uploadResult}");

                    AppendLogError(new MTError(string.Format(CloudRes.UnableToUploadReadingsFormat, device.ToDisplayString()).AddCloudResultCode(uploadResult)));

                    writeRetryError = false;
                }
            }
            while (attemptCounter < uploadAttempts);

            // Only a batch that was given up on is re-queued, and only when unlimited retries are
            // enabled; a later ProcessCloudReadings pass tries it again.
            if (!writeRetryError && Preferences.CloudConfiguration.UnlimitedUploadRetries)
            {
                cloudReadingsUploadQueue.Enqueue(new Tuple<Device, IEnumerable<Device.ReadingValue>>(device, readings));
            }
        }

        /// <summary>
        /// On an error or an empty result the download is marked complete and the user is told;
        /// otherwise the dataset goes to import with autoCreateReport true. busyThreads is
        /// decremented on every path.
        /// </summary>
        private void device_DownloadCompleted(Device sender, DownloadCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                MarkDownloadComplete(sender);
                AppendLogError(new MTDeviceError(sender, string.Format(Properties.Resources.ErrorDownloadingDataset, e.Error.Message)));
            }
            else if (e.Result == null)
            {
                MarkDownloadComplete(sender);
                MessageBox.Show(string.Format(Properties.Resources.DeviceDoesNotContainDataFormat, sender.SerialNumber, sender.ID), Properties.Resources.NoDataToDownload);
            }
            else
            {
                ProcessDownload(e.Result,true);
            }

            busyThreads--;
        }

        /// <summary>
        /// The public overload queues the dataset with autoCreateReport false and writes no
        /// audit-trail entry.
        /// </summary>
        public void ProcessDownload(VelleNix.Dataset dataset)
        {
            StatisticsManager.UsageStats.AppendDownloadStatistics(dataset);
            datasetImportQueue.Add(new Tuple<MTD, bool>(dataset,false));
        }

        /// <summary>
        /// Used for device downloads: it records statistics, queues the import and writes an
        /// audit-trail entry naming the device's serial and ID.
        /// </summary>
        private void ProcessDownload(MTD set, bool autoCreateReport)
        {
            StatisticsManager.UsageStats.AppendDownloadStatistics(set);

            datasetImportQueue.Add(new Tuple<MTD, bool>(set,autoCreateReport));

            Secure.WriteToAuditTrail(string.Format(AuditTrailRes.DownloadedDataFromDeviceFormat, set.Device.SerialNumber, set.Device.ID));
        }

        #region Device Actions

        /// <summary>
        /// A successful start is written to the audit trail. If a non-wireless device is not yet
        /// running or has no data, a one-shot refresh is scheduled four seconds after its
        /// StartDate.
        /// </summary>
        private void device_StartCompleted(Device sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                AppendLogError(new MTDeviceError(sender, string.Format(Properties.Resources.ErrorStartingFormat, e.Error.Message)));
            }
            else
            {
                Secure.WriteToAuditTrail(string.Format(AuditTrailRes.StartedDeviceFormat, sender.SerialNumber, sender.ID));

                if (!(sender is MiWiDevice))
                {
                    if (!sender.IsRunning || !sender.HasData)
                    {
                        // For example, a StartDate 1.5 s ahead gives 5500 ms; a StartDate 10 s in
                        // the past gives a negative value, which is clamped to 1 ms below.
                        double delay = (sender.StartDate.ToUniversalTime().AddSeconds(4) - DateTime.UtcNow).TotalMilliseconds;
                        // Timer due times must be non-negative or Infinite (-1), so the delay is
                        // clamped to at least 1 ms.
                        delay = Math.Max(1, (int)delay);
                        // The timer is kept in delayStartTimers so that
                        // CheckRemoveFromDelayStartQueue can cancel it; StartRefreshCallback
                        // receives the device as its state.
                        delayStartTimers.Add(new Tuple<Device, Timer>(sender, new Timer(StartRefreshCallback, sender, (int)delay, Timeout.Infinite)));
                    }
                }
            }

            busyThreads--;
        }

        /// <summary>
        /// A successful stop records statistics and scrolls the device into view on the UI thread;
        /// a failed stop is only logged.
        /// </summary>
        private void device_StopCompleted(Device sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                AppendLogError(new MTDeviceError(sender, string.Format(Properties.Resources.ErrorStoppingFormat, e.Error.Message)));
            }
            else
            {
                StatisticsManager.UsageStats.AppendStopStatistics(sender);
                Dispatcher.Invoke(new System.Action(() => lstDevices.ScrollIntoView(sender)));
            }

            busyThreads--;
        }

        /// <summary>
        /// busyThreads is decremented before anything else, and reset statistics are recorded even
        /// when the reset failed.
        /// </summary>
        private void device_ResetCompleted(Device sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            busyThreads--;

            if (e.Error != null)
            {
                AppendLogError(new MTDeviceError(sender, string.Format(Properties.Resources.ErrorResettingFormat, e.Error.Message)));
            }

            StatisticsManager.UsageStats.AppendResetStatistics(sender);
            
        }

        /// <summary>
        /// Only an error is acted on; a successful refresh just releases the busy count.
        /// </summary>
        private void device_RefreshCompleted(Device sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            busyThreads--;

            if (e.Error != null)
            {
                AppendLogError(new MTDeviceError(sender, string.Format(Properties.Resources.ErrorRefreshingFormat, e.Error.Message)));
            }
        }

        #endregion

        #endregion
    }
}
