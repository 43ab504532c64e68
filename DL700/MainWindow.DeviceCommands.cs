using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Data.SQLite;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using VelleNix;
using System.IO.Compression;
using System.Collections.ObjectModel;
using LORRIRIA.Cloud;
using LORRIRIA.Helper_Classes;
using System.Windows.Forms;
using System.Printing;
using System.ComponentModel.Design;
using System.Security.Cryptography;
using PRIRONOR.Cloud.Common;
using static PRIRONOR.Cloud.Common.UserAuth;
using PRIRONOR.Cloud.DB.API;
using ActiproSoftware.Windows.Controls.Wizard;
using LORRIRIA.Reports;
using LORRIRIA.Security;
using LORRIRIA.UsageStatistics;
using LORRIRIA.PrivateLabel;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using static LORRIRIA.Extensions;
using LORRIRIA.Printing;
using Action = System.Action;
using System.Windows.Interop;
using Button = System.Windows.Controls.Button;
using Control = System.Windows.Controls.Control;
using DataGrid = System.Windows.Controls.DataGrid;
using Image = System.Windows.Controls.Image;
using ListSortDirection = System.ComponentModel.ListSortDirection;
using Menu = System.Windows.Controls.Menu;
using MenuItem = System.Windows.Controls.MenuItem;
using MessageBox = System.Windows.MessageBox;
using Panel = System.Windows.Controls.Panel;
using ProgressBar = System.Windows.Controls.ProgressBar;
using Timer = System.Timers.Timer;
#if LORRIRIA_NTEP
#endif
using TimeOfDaySpan = System.Collections.Generic.KeyValuePair<System.DateTime, System.DateTime>;
using System.Xml.Serialization;
using ActiproSoftware.Windows;
using System.Windows.Resources;
using ActiproSoftware.Windows.Controls.Docking;
using ActiproSoftware.Windows.Media;
using MenuWindow = System.Windows.Window;
#if LORRIRIA_USB_EMULATION
#endif

using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Editors;


namespace LORRIRIA
{
	/// <summary>
	/// The main window of the application.
	/// </summary>
	public partial class MainWindow : RibbonWindow
	{
		private void StartCloud()
		{
			if (!PrivateLabel.PrivateLabel.LabelingInformation.CloudInfo.HasCloudService)
				return;

			if (CloudManager.Manager.IsLoggedIn)
			{
				return;
			}

			try
			{
				Task.Factory.StartNew(() =>
				{
					CloudManager.UpdateServerConfig();
					CloudResult loginResult = CloudManager.Manager.Login(Preferences.CloudConfiguration.Key);

					if (!HandleGenericCloudResult(loginResult))
					{
						Dispatcher.BeginInvoke(new Action(() =>
						{
							CloudManager.ClearConfiguration(true);

							DisplayCloudLogin();
						}));
					}
				});
			}
			catch (Exception ex)
			{
				MTError newMTError = new MTError(Properties.CloudRes.UnableToConnectToCloud, ex, string.Empty, ex.GetBaseException().Message);

				AppendLogError(newMTError);
			}
		}

		private void StopCloud()
		{
			try
			{
				CloudManager.Manager.Logout();
			}
			catch (Exception ex)
			{
				MTError newMTError = new MTError(Properties.CloudRes.UnableToDisconnectFromCloud, ex, string.Empty, ex.GetBaseException().Message);

				AppendLogError(newMTError);
			}
		}

		private void Cloud_QueryLoggerStates(object sender, MT4Api.QueryLoggerStatesEventArgs e)
		{
			foreach (MT4Api.QueriedLogger logger in e.QueriedLoggers)
			{
				Device dev = Devices.FirstOrDefault(d => string.Equals(d.SerialNumber, logger.SerialNumber, StringComparison.OrdinalIgnoreCase));

				if (dev == null)
				{
					logger.LoggerState = PRIRONOR.Cloud.Common.DB.ModelDefs.LoggerStates.Disconnected;

					continue;
				}

				if (!dev.IsMine() || !dev.COMConnected)
				{
					logger.LoggerState = PRIRONOR.Cloud.Common.DB.ModelDefs.LoggerStates.Disconnected;
				}
				else
				{
					if (dev.IsRealtimeReading)
					{
						logger.LoggerState = PRIRONOR.Cloud.Common.DB.ModelDefs.LoggerStates.Running;
					}
					else
					{
						logger.LoggerState = PRIRONOR.Cloud.Common.DB.ModelDefs.LoggerStates.Connected;
					}

					int batteryLifePercentage = -1;
					byte rssi = 0;

					if (dev.Features.HasPowerStatus)
					{
						batteryLifePercentage = dev.PowerStatus.BatteryLife;
						
						if (dev.Features.HasDualPowerSource && dev.PowerStatus.WallPower)
							batteryLifePercentage *= -1;
					}

					if (dev is MiWiDevice miWiDevice)
						rssi = (byte)miWiDevice.WirelessStatus.RSSI;

					logger.BatteryLifePercentage = batteryLifePercentage;

					logger.RSSI = rssi;
				}

				DebugOut.WriteLine(debugLogName, string.Format("Logger {0} state: {1}.", logger.SerialNumber, logger.LoggerState));
			}
		}

		private void Cloud_ApiPropertyChanged(object sender, MT4Api.ApiPropertyChangedEventArgs e)
		{
			this.Dispatcher.BeginInvoke(new Action(CommandManager.InvalidateRequerySuggested));

			switch (e.Prop)
			{
				case MT4Api.ApiProp.ConnectionState:
					{
						DebugOut.WriteLine(debugLogName, "Cloud.ConnectionState: {0} -> {1}. Account state: {2}.", e.OldValue, e.NewValue, CloudManager.Manager.AccountState);

						if (CloudManager.Manager.AccountState == ValidationResults.Valid || Preferences.CloudConfiguration.IsEnabled)
						{
							var connectionState = (ConnectionStates)e.OldValue;
							var newConnectionState = (ConnectionStates)e.NewValue;

							if (connectionState == ConnectionStates.Connected)
							{
								if (newConnectionState == ConnectionStates.Disconnected || newConnectionState == ConnectionStates.Connecting)
								{
									AppendLogError(new MTError(Properties.CloudRes.CloudConnectionLost));

									this.Dispatcher.BeginInvoke(new Action(() => CloudDevices = null));
								}
							}

							if (connectionState == ConnectionStates.Disconnected || connectionState == ConnectionStates.Connecting)
							{
								if (newConnectionState == ConnectionStates.Connected)
								{
									AppendLogError(new MTError(Properties.CloudRes.CloudConnectionRegained));

									this.Dispatcher.BeginInvoke(new Action(() => CloudDevices = CloudManager.Manager.LoggersClaimedByMyAccount));
								}
							}
						}
					}

					break;
				case MT4Api.ApiProp.AccountState:
					{
						DebugOut.WriteLine(debugLogName, "Cloud.AccountState: {0} -> {1}. Connection State: {2}.", e.OldValue, e.NewValue, CloudManager.Manager.ConnectionState);

						ValidationResults accountState = (ValidationResults)e.OldValue;
						ValidationResults newAccountState = (ValidationResults)e.NewValue;

						if (CloudManager.Manager.IsConnected && Preferences.CloudConfiguration.IsEnabled && newAccountState != default(ValidationResults))
						{
							switch (newAccountState)
							{
								case ValidationResults.Valid:
								case ValidationResults.ServiceDown:
									break;
								case ValidationResults.AcctInactive:
								case ValidationResults.DeactivatedLoggers:
									this.Dispatcher.BeginInvoke(new Action(() =>
									{
										ProcessDeactivatedCloudAccount();
									}));
									break;
								default:
									if (Debugger.IsAttached)
										Debugger.Break();

									CloudManager.ClearConfiguration(true);

									this.Dispatcher.BeginInvoke(new Action(() =>
									{
										StopCloud();

										CheckAccountConnectivity();
									}));

									break;
							}
						}
					}

					break;
				case MT4Api.ApiProp.MyLoggers:
					{
						DebugOut.WriteLine(debugLogName, "Cloud.MyLoggers changed.");
					}

					break;
				case MT4Api.ApiProp.LoginToken:
					{
						DebugOut.WriteLine(debugLogName, "Cloud.LoginToken changed.");

						if (!string.IsNullOrWhiteSpace(e.NewValue.ToString()))
						{
							var config = Preferences.CloudConfiguration;

							config.Key = e.NewValue.ToString();

							Preferences.CloudConfiguration = config;
						}
					}

					break;
				case MT4Api.ApiProp.ClaimedLoggers:
					{
						DebugOut.WriteLine(debugLogName, "Cloud.ClaimedLoggers: {0}.", CloudManager.Manager.MaximumAllowedLoggers);
					}

					break;
			}
		}

		private void ProcessDeactivatedCloudAccount()
		{
			DebugOut.WriteLine(debugLogName, "Cloud account deactivated.");

			CloudManager.Manager.ApiPropertyChanged -= Cloud_ApiPropertyChanged;

			StopCloud();

			CloudManager.ClearConfiguration(true);

			CloudAccountMessageBox messageBox = new CloudAccountMessageBox { Owner = this };

			CloudAccountMessageVM messageViewModel = new CloudAccountMessageVM(new ViewService(messageBox),
				Properties.CloudRes.AccountDeactivated, Properties.CloudRes.LoggedOutDeactivated);

			messageBox.DataContext = messageViewModel;

			messageBox.ShowDialog();

			CloudManager.Manager.ApiPropertyChanged += Cloud_ApiPropertyChanged;
		}

		#region Events/Callbacks

		#region Menu Events

		#region File

		private void menuExit_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}
		#endregion

		#region Edit

		#region Device

		private void DeviceProperties_Click(object sender, RoutedEventArgs e)
		{
			if (lstDevices.SelectedItems.Count <= 0)
				return;

			Device[] selectedliver = lstDevices.SelectedItems.Cast<Device>().ToArray();

			List<Device> erroredDevices = new List<Device>();

			foreach (Device dev in selectedliver)
			{
				try
				{
					// MiWi's need not be refreshed since they won't have changed.
					if (!(dev is MiWiDevice))
						dev.Refresh();
				}
				catch
				{
					erroredDevices.Add(dev);
				}
			}

			if (selectedliver.Length == 0)
			{
				MessageBox.Show(Properties.Resources.NoDevicesAreSelected, Properties.Resources.NoDevicesSelected);
			}
			else if (erroredDevices.Count == 0 && selectedliver.Length != 0)
			{
				new DevicePropertiesDialog(selectedliver) { Owner = this }.ShowDialog();
			}
			else if (erroredDevices.Count == 1)
			{
				Device erroredDevice = erroredDevices[0];

				MessageBox.Show(string.Format(Properties.Resources.UnableToGetPropertiesFromDevice, erroredDevice.SerialNumber, erroredDevice.ID));
			}
			else
			{
				string propertiesLocatorFormat = Properties.Resources.UnableToGetPropertiesFromMultipleDevicesFormat;

				string errorFormat = "Serial Number '{0}' with ID '{1}'\r\n";

				string allErrorRows = string.Empty;

				foreach (Device erroredDev in erroredDevices)
				{
					allErrorRows += string.Format(errorFormat, erroredDev.SerialNumber, erroredDev.ID);
				}

				MessageBox.Show(string.Format(propertiesLocatorFormat, allErrorRows));
			}
		}
		#endregion

		#endregion

		#endregion

		#region Control Panel

		private void Start_Click(object sender, RoutedEventArgs e)
		{
			if (!Secure.CurrentUserHasPermission(UserPermissions.StartStopDevice))
			{
				MessageBox.Show(Properties.SecurityRes.NoPermissionStart);
				return;
			}

			if (lstDevices.SelectedItems.Count > 0)
			{
				var arrDevices = lstDevices.SelectedItems.Cast<Device>().ToArray();
				List<Device> selectedDevices = new List<Device>();

				for (int i = 0; i < arrDevices.Length; i++)
				{
					if (arrDevices[i].IsBusy || arrDevices[i].IsRunning || arrDevices[i].IsArmed || !PromptPassword(arrDevices[i]))
					{
						continue;
					}

					selectedDevices.Add(arrDevices[i]);
				}

				if (selectedDevices.Count == 0)
					return;

				DisplayCalPopups(selectedDevices);

				StartDialog dialog = new StartDialog(selectedDevices.ToArray()) { Owner = this };

				dialog.ShowDialog();

				if (dialog.DialogResult != null && dialog.DialogResult.Value)
				{
					Device returnedSetupSettings = dialog.DataContext as Device;

					List<string> unclaimedMiWiDevices = new List<string>();
					foreach (Device dev in selectedDevices)
					{
						if (dev is MiWiDevice && !(dev as MiWiDevice).IsMine)
						{
							unclaimedMiWiDevices.Add(string.Format("Serial Number {0}, Temp/RH ID {1}", dev.SerialNumber, dev.ID));
							continue;
						}
						dev.StartAsync(dialog.IsDelay, returnedSetupSettings);
						StatisticsManager.UsageStats.AppendStartStatistics(returnedSetupSettings, UsageStatistics.UsageStatistics.StartType.FullStart);
						Secure.WriteToAuditTrail(string.Format(Properties.AuditTrailRes.InitializedStartForDeviceFormat, dev.SerialNumber, dev.ID));
						busyThreads++;
					}
					DisplayUnclaimedDevices(unclaimedMiWiDevices);
				}
			}
		}

		/// <summary>
		/// Used to start devices with last setup configurations.
		/// CAN handle multiple devices
		/// </summary>
		private void QuickStart_Click(object sender, RoutedEventArgs e)
		{
			if (!Secure.CurrentUserHasPermission(UserPermissions.StartStopDevice))
			{
				MessageBox.Show(Properties.SecurityRes.NoPermissionStart);
				return;
			}

			IList<Device> selectedLiver = lstDevices.SelectedItems.Cast<Device>().ToList();

			DisplayCalPopups(selectedLiver);
			
			List<string> unclaimedMiWiDevices = new List<string>();
			foreach (Device curDevice in selectedLiver)
			{
				if (curDevice.IsRunning || !PromptPassword(curDevice))
					continue;

				if (curDevice is MiWiDevice && !(curDevice as MiWiDevice).IsMine)
				{
					unclaimedMiWiDevices.Add(string.Format("Serial Number {0}, Temp/RH ID {1}", curDevice.SerialNumber, curDevice.ID));
					continue;
				}

				curDevice.StartAsync();

				StatisticsManager.UsageStats.AppendStartStatistics(curDevice, UsageStatistics.UsageStatistics.StartType.QuickStart);

				Secure.WriteToAuditTrail(string.Format(Properties.AuditTrailRes.InitializedStartForDeviceFormat, curDevice.SerialNumber, curDevice.ID));

				busyThreads++;
			}
			DisplayUnclaimedDevices(unclaimedMiWiDevices);
		}

		private void StartRealtime_Click(object sender, RoutedEventArgs e)
		{
			ObservableCollection<Device> devices = new ObservableCollection<Device>();

			Device[] liversToUse = lstDevices.SelectedItems.Cast<Device>().ToArray();

			int length = 0;
			foreach (Device dev in liversToUse)
			{
				if (!dev.COMConnected || dev.IsBusy || dev.IsRealtimeReading)
					continue;
				if (dev is MiWiDevice && !(dev as MiWiDevice).IsMine)
					continue;

				if (!PromptPassword(dev))
					length++;
				else
					devices.Add(dev);
			}

			if (devices.Count == 0)
			{
				if (length != liversToUse.Length)
					MessageBox.Show(Properties.Resources.NoDevicesCanBeStartedInRealTimeOrNoneSelected, Properties.Resources.CannotStartRealTime);
				return;
			}

			DisplayCalPopups(devices);
			RealtimeDialog result = new RealtimeDialog(DialogType.RealtimeStart, devices) { Owner = this };
			result.ShowDialog();

			if (result.DialogResult != null && result.DialogResult.Value)
			{
				devices = new ObservableCollection<Device>(devices.Where(a => a.COMConnected));
				if (devices.Count == 0)
				{
					MessageBox.Show(Properties.Resources.NoDevicesAvailableForRealTime, Properties.Resources.CannotStartRealTime);
					return;
				}

				Device.ReadingRateInfo readingRate = result.SelectedInterval;
				DateTime startDate = result.StartDate;
				DateTime endDate = result.EndDate;

				bool isMiWi = devices[0] is MiWiDevice;

				try
				{
					ProcessRealTimeDevices(devices, readingRate, endDate);

					Task.Factory.StartNew(() =>
					{
						try
						{
							foreach (var liver in devices)
							{
								liver.StartRealtime(readingRate, startDate, endDate);
							}
						}
						catch (Exception exc)
						{
							Dispatcher.BeginInvoke(new Action(() => AppendLogError(new MTError(Properties.Resources.UnableToStartRealTimeMode, exc, string.Empty, exc.Message))));
						}
					});
				}
				catch (Exception exc)
				{
					AppendLogError(new MTError(Properties.Resources.UnableToStartRealTimeMode, exc, string.Empty, exc.Message));
				}
			}
		}

		public void ProcessRealTimeDevices(IEnumerable<Device> devices, Device.ReadingRateInfo readingInterval, DateTime endDate)
		{
			bool useProvidedRate = readingInterval != null ? true : false;

			foreach (RealtimeDataset oldDataset in RealtimeAlarming.RealtimeDatasets.Where(d => !devices.Any(a => a.SerialNumber == d.Device.SerialNumber)).ToArray())
			{
				RemoveRealtimeDataset(oldDataset);
			}

			var wirelessDevices = devices.OfType<MiWiDevice>();
			var usbDevices = devices.Where(a => !(a is MiWiDevice));

			if (wirelessDevices.Any())
			{
				// don't immediately show wireless devices, as we will wait until they've all readings loaded and then ask the user if they want to show them.
				this.wirelessBatchShowData.Add(wirelessDevices.Select(a => new Pair<Device, bool>(a, false)).ToList<Pair<Device, bool>>());
			}
			if (usbDevices.Any())		
			{
				List<Dataset> datasets = new List<Dataset>();

				foreach (var dev in usbDevices)
				{
					if (RealtimeAlarming.RealtimeDatasets.Any(d => d.Device.SerialNumber == dev.SerialNumber))
						continue;

					var curReadingInterval = useProvidedRate ? readingInterval : dev.ReadingRate;

					datasets.Add(this.CreateRealtimeDataset(dev, curReadingInterval, endDate));
				}

				if (Properties.Settings.Default.ShowDataOnRealTime)
					CreateAndDisplayReportFromDatasets(ReportType.Graph, datasets);
			}
		}

		private void BatchStart_Click(object sender, RoutedEventArgs e)
		{
			Device dev = lstDevices.SelectedItem as Device;

			if (dev == null)
				return;

			StartDialog dialog = new StartDialog(new[] { dev }, true) { Owner = this };

			dialog.ShowDialog();

			if (dialog.DialogResult != null && dialog.DialogResult.Value)
			{
				new BatchStartLogWindow(dialog.DataContext as Device, dialog.WriteSettings, dialog.IsDelay) { Owner = this }.ShowDialog();
			}
		}

		private void Stop_Click(object sender, RoutedEventArgs e)
		{
			if (!Secure.CurrentUserHasPermission(UserPermissions.StartStopDevice))
			{
				MessageBox.Show(Properties.SecurityRes.NoPermissionStop);
				return;
			}

			foreach (Device curDevice in lstDevices.SelectedItems.Cast<Device>())
			{
				if (curDevice is MiWiDevice && !(curDevice as MiWiDevice).IsMine)
					continue;

				if (curDevice.IsRealtimeReading)
				{
					if (PromptPassword(curDevice))
					{
						curDevice.StopRealtime();

						Secure.WriteToAuditTrail(string.Format(Properties.AuditTrailRes.ManuallyStoppedRealTimeForDeviceFormat, curDevice.SerialNumber, curDevice.ID));

						if (!(curDevice is MiWiDevice))
						{
							RealtimeDataset realtimeDataset = RealtimeAlarming.RealtimeDatasets.FirstOrDefault(d => d.Device.SerialNumber == curDevice.SerialNumber);

							if (realtimeDataset != null)
								RemoveRealtimeDataset(realtimeDataset);
						}
					}
				}
				else if (curDevice.IsBusy == false)
				{
					if ((!curDevice.IsRunning && !curDevice.IsArmed) || !PromptPassword(curDevice))
					{
						continue;
					}

					curDevice.StopAsync();

					Secure.WriteToAuditTrail(string.Format(Properties.AuditTrailRes.InitializedStopForDeviceFormat, curDevice.SerialNumber, curDevice.ID));

					busyThreads++;
				}
			}
		}

		private void Download_Click(object sender, RoutedEventArgs e)
		{
			if (!Secure.CurrentUserHasPermission(UserPermissions.DownloadData))
			{
				MessageBox.Show(Properties.SecurityRes.NoPermissionDownload);
				return;
			}

			BackgroundWorker worker = new BackgroundWorker();
			worker.DoWork += (obj, args) => DoDownload(false);
			worker.RunWorkerCompleted += (obj, args) =>
			{
			};
			worker.RunWorkerAsync();
		}

		#endregion

		#endregion
	}
}
