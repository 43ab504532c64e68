using ActiproSoftware.Windows;
using VelleNix;
using VelleNix.Communications;
using MTCommon;
using ObdaLio;
using LORRIRIA.Alarming;
using LORRIRIA.DirectoryClasses;
using static LORRIRIA.Extensions;
using LORRIRIA.Printing;
using LORRIRIA.Properties;
using LORRIRIA.Reports;
using LORRIRIA.Security;
using LORRIRIA.UsageStatistics;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Xml.Serialization;

namespace LORRIRIA
{
	public partial class MainWindow
	{
		#region | Devices |

		/// <summary>
		/// Logs the device information of the active device in USB.
		/// </summary>
		/// <param name="device">The device to log.</param>
		public void LogDeviceInformation(Device device)
		{
			// Each handler is removed before it is added, so calling this again for the same
			// device still leaves one subscription per event. Without the removal every call would
			// stack another handler and each event would be handled several times.
			device.RestartRequired -= MTDevice_RestartRequired;
			device.RestartRequired += MTDevice_RestartRequired;

			device.DeviceStarted -= MTDevice_DeviceStarted;
			device.DeviceStarted += MTDevice_DeviceStarted;

			device.DeviceStopped -= MTDevice_DeviceStopped;
			device.DeviceStopped += MTDevice_DeviceStopped;

			device.AlarmArmed -= MTDevice_AlarmArmed;
			device.AlarmArmed += MTDevice_AlarmArmed;

			device.DeviceAlarm -= MTDevice_DeviceAlarm;
			device.DeviceAlarm += MTDevice_DeviceAlarm;


			// Devices with the Quiet option get no error handler and are not written to the debug
			// log. They still get the lifecycle and alarm handlers above.
			if (!device.Options.HasFlag(DeviceOptions.Quiet))
			{
				device.ErrorEvent -= deviceErrorEvent_Error;
				device.ErrorEvent += deviceErrorEvent_Error;

				DebugOut.WriteLine(debugLogName, device.ToDisplayString());
			}
		}

		/// <summary>
		/// Checks the appliaction testing USB folder for reports and datasets that can be automatically loaded and/or created.
		/// </summary>
		public async void CheckTestFolder()
		{
			// The path is cleared as soon as it is read, so the test folder is processed once for
			// each value that is set.
			if (Secure.TestUSBPath != "")
			{
				string fileFolder = Secure.TestUSBPath;
				Secure.TestUSBPath = "";

				while (!Directory.Exists(fileFolder)) await Task.Delay(500).ConfigureAwait(true);

				// load test report from testing flash drive
				var testUri = new Uri(System.IO.Path.Combine(fileFolder, @"data\fullDataSetReport.rpt"));

				// A report already open from the same location is brought to the front instead of
				// being opened a second time.
				var testDoc = OpenReports.FirstOrDefault(a => a.LastSaveLocation == testUri.LocalPath);

				if (testDoc != null)
				{
					CurrentReport = testDoc;
				}
				else
				{
					UIDoOpenFile(testUri.LocalPath);
				}

				var drives = DriveInfo.GetDrives();

				// Only ready drives that are not CD or network drives, and whose name matches a
				// logical drive, are kept. For example, "E:\" trimmed gives "E:", and
				// GetLogicalDrives' "E:\" with its last character cut also gives "E:". The first
				// such drive with a "testing" file at its root is used.
				var diDrive = drives.Where(a => a.DriveType != DriveType.CDRom && a.DriveType != DriveType.Network && a.IsReady)
					.Join(Directory.GetLogicalDrives().Select(a => a.Substring(0, a.Length - 1)), a => a.Name.TrimEnd('\\'), b => b, (a, b) => a).FirstOrDefault(a => File.Exists(System.IO.Path.Combine(a.Name, "testing")));

				if (diDrive == null)
				{
					// no drives to download or flash
					return;
				}

				// Every known device is stopped before the test imports run.
				foreach (var dev in VelleNix.DeviceFactory.Devices)
				{
					dev.Stop(false);
				}

				await Task.Delay(0); // dealing with multiple usb, ensuring download device get focus

				var driveLetter = diDrive.Name[0];

				// test the download dialog
				foreach (var file in Directory.GetFiles(System.IO.Path.Combine($@"{driveLetter}:\", "data")))
				{
					if (Secure.TestUSBPath != "")
						fileFolder = Secure.TestUSBPath;

					if (System.IO.File.Exists(file) && System.IO.Path.GetExtension(file) == ".dat")
					{
						// test the exportPDF
						Import(new[] { file }, null);

						// The import is given 5 seconds to fill the directory view. The selected
						// directory must then be a dataset directory with at least one selected
						// set, or First() throws.
						await Task.Delay(5000);

						var dsdvm = DirectoryVM.SelectedDirectory as DSDirectoryViewModel;
						var dsview = dsdvm.SelectedSets.First();

						IList<VelleNix.Dataset> list = new List<VelleNix.Dataset>() { VelleNix.Dataset.Fetch(dsview.Dataset.DatasetID) };

						CreateAndDisplayReportFromDatasets(ReportType.Graph, list);
					}
				}
			}

			// TestUSB is cleared once read, like TestUSBPath above.
			if (Secure.TestUSB == "")
			{
				return;
			}

			string testOption = Secure.TestUSB;
			Secure.TestUSB = "";

			await Task.Delay(5000);
		}
		#endregion

		#region | Alarming |


		//Get Device that alarmed and make an alarm rule if manually armed
		void MTDevice_DeviceAlarm(object sender, WirelessAlarmEventArgs e)
		{
			//create rule for manually armed device that triggered.
			VelleNix.Device device = sender as VelleNix.Device;
			VelleNix.MiWiDevice wirelessDevice = device as VelleNix.MiWiDevice;

			//check if this is a mwx browser and waits for a configuration packet to arrive from the logger
			if (wirelessDevice != null)
			{
				// The calling thread blocks in 100 ms steps until the wireless logger has sent its
				// configuration. The alarm settings read below come from that configuration.
				while (!wirelessDevice.UpdatedConfiguration)
					Thread.Sleep(100);
			}

			List<AlarmCondition> conditions = new List<AlarmCondition>();
			List<AlarmConditionParametersPair> condtionParameterPairs = new List<AlarmConditionParametersPair>();

			//create a alarm condition for each channel and add it to the conditions
			foreach (var channel in device.Channels.Where(a => a.AlarmSettings != null))
			{
				// Every enabled high or low alarm becomes a condition of the rule. Only the ones
				// currently active also become parameter pairs, which feed the triggered view and
				// the log entry.
				if (channel.AlarmSettings.Status.IsHighAlarmEnabled)
				{
					// The delay is truncated to whole seconds by the int cast, for example 90.7 s
					// gives an Amount of 90.
					AlarmCondition con = new AlarmCondition()
					{
						ConditionDevice = new ConditionDevice(device),
						Interval = AlarmRuleThresholdInterval.Seconds,
						Amount = (int)channel.AlarmSettings.Delay.TotalSeconds,
						Threshold = AlarmRuleThreshold.Above,
						Unit = channel.DisplayUnit,
						Reading = channel.AlarmSettings.AlarmSetpoint.High
					};

					conditions.Add(con);

					if (channel.AlarmSettings.Status.IsHighActive)
					{
						condtionParameterPairs.Add(new AlarmConditionParametersPair(con));
					}
				}

				if (channel.AlarmSettings.Status.IsLowAlarmEnabled)
				{
					AlarmCondition con = new AlarmCondition()
					{
						ConditionDevice = new ConditionDevice(device),
						Interval = AlarmRuleThresholdInterval.Seconds,
						Amount = (int)channel.AlarmSettings.Delay.TotalSeconds,
						Threshold = AlarmRuleThreshold.Below,
						Unit = channel.DisplayUnit,
						Reading = channel.AlarmSettings.AlarmSetpoint.Low
					};

					conditions.Add(con);

					if (channel.AlarmSettings.Status.IsLowActive)
					{
						condtionParameterPairs.Add(new AlarmConditionParametersPair(con));
					}
				}
			}

			// With AllConditions false, any one condition triggers the rule. It is created already
			// triggered, with the alarm time converted from UTC to local.
			AlarmRule rule = new AlarmRule()
			{
				Actions = new ObservableCollection<AlarmAction>() { new AlarmAction() { Action = AlarmRuleAction.Popup } },
				ActionFrequency = AlarmActionFrequency.FirstTime,
				AlarmConditions = new ObservableCollection<AlarmCondition>(conditions),
				AllConditions = false,
				Enabled = true,
				HasTriggered = true,
				LastTrigger = e.AlarmTimeUTC.ToLocalTime(),
				Name = string.Format(LORRIRIA.Properties.Resources.DeviceAlarmRuleFormat, device.SerialNumber)
			};

			//add to triggered alarms.
			AlarmTriggerdBoardWViewModel trigVM = new AlarmTriggerdBoardWViewModel(rule, condtionParameterPairs, device as VelleNix.MiWiDevice, RealtimeAlarming.RuleVM.ViewService);
			// Invoke is synchronous, so the rule is in the triggered list and the alarm log is
			// saved before the audit entry below is written.
			this.Dispatcher.Invoke((Action)(() =>
			{
				RealtimeAlarming.RuleVM.TriggeredAlarms.Add(trigVM);
				RealtimeAlarming.ShowLog();
				RealtimeAlarming.SaveAlarmLog();
			}));

			//add log entry to file.
			Secure.WriteToAuditTrail(string.Format(AuditTrailRes.AlarmRuleTriggeredFormat, rule.Name, device.SerialNumber, device.ID));
			RealtimeAlarming.WriteLogEntry(rule, condtionParameterPairs);
		}
		#endregion

		#region | Providers |
		/// <summary>
		/// Removes a provider from the list of active providers
		/// </summary>
		/// <param name="provider">The provider that was closed</param>
		public void RemoveProvider(DeviceProviderBase provider)
		{
			this.Providers.Remove(provider);
		}

		/// <summary>
		/// Adds a provider to the list of active providers
		/// </summary>
		/// <param name="manager">The provider that was opened</param>
		public void AddProvider(DeviceProviderBase manager)
		{
			//Connect provider to active providers list
			this.Providers.Add(manager);
		}
		#endregion
		#region | Misc Methods |

		/// <summary>
		/// Function to handle to device stopped event.
		/// Writes an audit entry and stops real time mode.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MTDevice_DeviceStopped(object sender, EventArgs e)
		{
			Secure.WriteToAuditTrail(string.Format(AuditTrailRes.StoppedDeviceFormat, (sender as Device).SerialNumber, (sender as Device).ID));

			// stop real time mode
			if (sender is MiWiDevice)
			{
				// The search runs over a copy of the realtime list, so removing the found entry
				// does not alter the sequence being searched.
				var datasetList = RealtimeAlarming.RealtimeDatasets.ToList();

				var device = datasetList.FirstOrDefault(a => a.Dataset.Device.Equals(sender));

				if (device != null)
				{
					RemoveRealtimeDataset(device);
				}
			}
		}

		// Raises when a device raises a error event. We capture error events for background processes and notify the user
		void deviceErrorEvent_Error(object sender, VelleNix.ErrorEventArgs args)
		{
			// log error
			DebugOut.WriteLine(debugLogName, args.Error.Message);
			// The 1 s pause gives the device time to switch its status to Error before the status
			// is checked.
			AppendLogError(args.Error.Message);
			// sleep for a little, so device can set its status to Error
			Thread.Sleep(1000);

			// check if device is in error state. If in error state, user will need to click OK to exit.
			var device = sender as Device;
			if (device.Status == DeviceStatus.Error)
			{
				// invoke error on main UI thread.
				MTError logError = new MTError(string.Format(LORRIRIA.Properties.Resources.ErrorCommFormat, (sender as Device).SerialNumber), args.Error, string.Empty, args.Error.Message);
				AppendLogError(logError);
			}
		}

		/// <summary>
		/// Function to handle device data downloading. Used for real-time mode only at this point.
		/// </summary>
		/// <param name="sender">The MTDevice</param>
		/// <param name="e">Event Args containing the accepted and ignored readings</param>
		private void MTDevice_DataDownloading(object sender, VelleNix.Device.DownloadArgs e)
		{
			// A realtime dataset must exist for this device. Otherwise reading .Dataset on the
			// FirstOrDefault result throws.
			var device = sender as Device;
			//Get the device dataset.
			var dataset = RealtimeAlarming.RealtimeDatasets.FirstOrDefault(a => a.Dataset.Device.Equals(device)).Dataset;

			//add accepted readings.
			this.Dispatcher.Invoke(new Action(() =>
			{
				// Readings are added on the UI thread, and the grid is refreshed only when a
				// dataset directory is the one shown.
				var state = this.DirectoryVM.SelectedDirectory as DSDirectoryViewModel;
				dataset.AddReadings(e.AcceptedReadings);

				//refresh dataset for real-time reading.
				if (state is DSDirectoryViewModel)
				{
					state.RefreshDataset(dataset);
				}
			}));
		}
		#endregion
	}
}
