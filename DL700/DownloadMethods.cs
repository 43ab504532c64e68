/*
 * Downloads a logger's stored or realtime dataset on a BackgroundWorker and tracks batch progress.
 * The worker receives an object array of device, culture, clear flag and realtime flag, and hands
 * a successful download to ProcessDownload. batchDownloadDeviceGroups holds one checklist per
 * batch, mapping each device to its expected downloads. Failed or empty downloads are ticked off
 * through MarkDownloadComplete, and a batch's checklist is dropped once every entry is complete.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;


using VelleNix;

using PRIRONOR.Cloud.Common;

using LORRIRIA.Database;
using LORRIRIA.DirectoryClasses;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports;

using Device = VelleNix.Device;
using Dataset = VelleNix.Dataset;

namespace LORRIRIA
{
    public partial class MainWindow
	{
        private int busyThreads;
        /// <summary>
        /// Each dictionary is one batch: every device maps to one status per expected dataset, and
        /// the dictionary leaves this list when all statuses are complete.
        /// </summary>
        private readonly List<Dictionary<VelleNix.Device, List<DeviceDownloadStatus>>> batchDownloadDeviceGroups = new List<Dictionary<VelleNix.Device, List<DeviceDownloadStatus>>>();

        /// <summary>
        /// Download data from the device on a separate thread
        /// </summary>
        private void workerDownload_DoWork(object sender, DoWorkEventArgs e)
        {
            // The argument array must be ordered device, CultureInfo, clear flag, realtime flag;
            // the two flags are unboxed directly and throw if missing or not bool.
            VelleNix.Device device = ((object[])e.Argument)[0] as VelleNix.Device;
            CultureInfo locale = ((object[])e.Argument)[1] as CultureInfo;
            bool clear = (bool)((object[])e.Argument)[2];
            bool realtime = (bool)((object[])e.Argument)[3];

			// Applies the caller's culture so resource strings and numbers formatted on this
			// worker thread match the UI.
			Thread.CurrentThread.CurrentCulture = locale;

			// A stored download is attempted only when the device reports data; realtime downloads
			// skip that check.
			if (realtime || device.HasData)
			{
				try
				{
					if (clear)
						device.Stop();

					Dataset dataset = device.Download(realtime);

					if (dataset == null)
					{
						MessageBox.Show(string.Format(Properties.Resources.DeviceDoesNotContainDataFormat, device.SerialNumber, device.ID), Properties.Resources.NoDataToDownload);

						return;
					}

					// On TC4 devices, channels without a thermocouple are hidden so they stay out
					// of the dataset's displayed channels.
					if (dataset.Device.Features.DeviceType == VelleNix.Device.SpecialDeviceType.TC4)
						foreach (var channel in from a in dataset.Device.Channels where !a.HasThermocouple select a)
							channel.Visible = false;

					if (device.Features.HasPowerStatus)
					{
						if (device.PowerStatus.ResetWhileDelayStart)
							this.AppendLogError(new MTDeviceResetNotification(device, Properties.Resources.DeviceLostPowerWaitingToStart));

						if (device.PowerStatus.ResetWhileLogging)
							this.AppendLogError(new MTDeviceResetNotification(device, Properties.Resources.DeviceLostPowerRunning));
                    }

                    ProcessDownload(dataset, true);
				}
				catch (Exception ex)
				{
					// Ticking the device off here lets its batch finish even though this download
					// threw.
					MarkDownloadComplete(device);
					this.AppendLogError(new MTDeviceError(device, string.Format(Properties.Resources.ErrorDownloadingDataset, ex.Message)));
				}
			}
			else
			{
				MarkDownloadComplete(device);
				this.Dispatcher.Invoke(new Action(() =>
				{
					MessageBox.Show(string.Format(Properties.Resources.DeviceDoesNotContainDataFormat, device.SerialNumber, device.ID), Properties.Resources.NoDataToDownload);
				}));
			}
		}

		private void workerDownload_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			busyThreads--;
			((BackgroundWorker)sender).Dispose();
		}

        private void MarkDownloadComplete(VelleNix.Device device)
		{
			// Uses the first batch containing this device; if none does, the checklist is null and
			// the overload does nothing.
			MarkDownloadComplete(device, null, batchDownloadDeviceGroups.FirstOrDefault(a => a.ContainsKey(device)));
		}

        private void MarkDownloadComplete(VelleNix.Device device, VelleNix.Dataset dataset, Dictionary<VelleNix.Device, List<DeviceDownloadStatus>> deviceChecklist)
		{
			if (deviceChecklist != null)
			{
				List<DeviceDownloadStatus> devices;

				if (!deviceChecklist.TryGetValue(device, out devices))
					return;

				// Looks for the slot already holding this dataset, or falls back to the first
				// unassigned slot. Example: statuses [A, null] and dataset B give no match for B,
				// so the second slot becomes B and is marked complete.
				DeviceDownloadStatus download = devices.FirstOrDefault(a => a.Dataset == dataset);

				if (download == null)
					download = devices.FirstOrDefault(a => a.Dataset == null);

				if (download != null)
				{
					download.Dataset = dataset;
					download.IsComplete = true;
				}

				// The batch is removed only when every status of every device in it is complete.
				if (deviceChecklist.Values.All(a => a.All(e => e.IsComplete)))
					batchDownloadDeviceGroups.Remove(deviceChecklist);
			}
		}
	}
}
