/*
 * Builds realtime datasets and registers them for alarming and the database, and opens report
 * windows while keeping CurrentReport in step with the dock site. CreateRealtimeDataset starts an
 * optional cloud lookup in the background, decides whether the dataset joins RealtimeAlarming's
 * live list, consumes any one-time save folder queued for the device's serial number, then imports
 * and updates the dataset. Report windows come from CreateAndDisplayReportFromDatasets or
 * LoadAndDisplayReport; CheckDisplayReport reuses an open window with the same database key.
 * CreateWindow wires dw_PreviewMouseDown into each window, and dockSite_WindowClosed removes it
 * again. CreateWindow also applies the default cooling flags. The folder tree and the security
 * settings command are handled here as well.
 */
using System;
using MTCommon.Extensions;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using ActiproSoftware.Windows.Controls.Ribbon.Controls;


using PRIRONOR.Cloud.Common;

using LORRIRIA.Database;
using LORRIRIA.DirectoryClasses;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports;

using MTReport = LORRIRIA.Reports.MTReport;
using static VelleNix.ExtensionMethods;

namespace LORRIRIA
{
    public partial class MainWindow
	{
		#region Methods
        private VelleNix.Dataset CreateRealtimeDataset(VelleNix.Device device, VelleNix.Device.ReadingRateInfo readingRate, DateTime endTime)
		{
			// The cloud check is started without being awaited, so import continues immediately
			// and DatasetUID may be assigned after this method has returned.
			if (device.IsCloudEnabled())
			{
				// intent here is to bring in both id's for realtime devices on first time init
				Task.Factory.StartNew(() =>
				{
					device.CheckDeviceForCloud();

					// DatasetUID is replaced only when the cloud info carries a non-default lead
					// screen id.
					if (device.CloudInfo.LeadScreenUID != default)
					{
						// also have LeadScreen datasetUID
						device.DatasetUID = device.CloudInfo.LeadScreenUID.Value;
					}
				});
			}

			VelleNix.Dataset dataset = new VelleNix.Dataset(device, readingRate, true);

			if (dataset.Device.Features.DeviceType == VelleNix.Device.SpecialDeviceType.TC4)
				foreach (var channel in from a in dataset.Device.Channels where !a.HasThermocouple select a)
					channel.Visible = false;

			// MiWi devices join the live realtime list only while running; every other device type
			// always joins.
			if (!(device is VelleNix.MiWiDevice) || device.IsRunning)
			RealtimeAlarming.RealtimeDatasets.Add(new RealtimeDataset(dataset, endTime));

			DSDirectory realtimeSaveFolder = null;

			// A queued save folder is used once: the pair is removed, so a later call for the same
			// serial number passes a null folder to ImportDataset.
			RealTimeDeviceSaveFolderPair pair = RealtimeAlarming.InitialSaveLocations.FirstOrDefault(p => p.SerialNumber == device.SerialNumber);

			if (pair != null)
			{
				realtimeSaveFolder = MTDB.GetDatasetFolder(pair.SaveFolder);
				RealtimeAlarming.InitialSaveLocations.Remove(pair);
			}

			MTDB.ImportDataset(dataset, realtimeSaveFolder);

			DBTables.Dataset.Update(dataset);

			return dataset;
		}

		private void DisplayUnclaimedDevices(List<string> devices)
		{
			// The count check is needed because Aggregate throws on an empty list; ["A", "B"]
			// becomes "A\nB" in the message.
			if (devices.Count > 0)
				MessageBox.Show(string.Format(Properties.Resources.CannotPerformOperationsOnUnclaimedDevicesFormat,
				devices.Aggregate((a, b) => a + "\n" + b)), Properties.Resources.UnclaimedDevices);
		}

		#region Events
		/// <summary>
		/// Recomputes CurrentReport from whatever document is now primary, then detaches the mouse
		/// handler from the first closed report window so it is not left attached to a closed
		/// window.
		/// </summary>
		private void dockSite_WindowClosed(object sender, ActiproSoftware.Windows.Controls.Docking.DockingWindowsEventArgs e)
		{
			if (dockSite.PrimaryDocument as Reports.Grid.ReportWindow == null)
				CurrentReport = null;
			else
				CurrentReport = (dockSite.PrimaryDocument as Reports.Grid.ReportWindow).ReportItem;

			Reports.Grid.ReportWindow window = e.Windows.FirstOrDefault() as Reports.Grid.ReportWindow;

			if (window != null)
				window.PreviewMouseDown -= dw_PreviewMouseDown;
		}

		private void dockSite_PrimaryDocumentChanged(object sender, ActiproSoftware.Windows.Controls.Docking.DockingWindowEventArgs e)
		{
			Reports.Grid.ReportWindow window = e.Window as Reports.Grid.ReportWindow;

			if (window == null)
				CurrentReport = null;
			else
				CurrentReport = window.ReportItem;
		}

		private void LoadAndDisplayReport(VelleNix.IHaveDatabaseKey item)
		{
			LoadAndDisplayReport(item.DatabaseKey);
		}

		/// <summary>
		/// Fetch and display failures are logged rather than thrown to the caller.
		/// </summary>
		private void LoadAndDisplayReport(long reportID)
		{
			try
			{
				MTReport report = DBTables.Report.Fetch(reportID);
				CheckDisplayReport(report);
			}
			catch (Exception e)
			{
				this.AppendLogError(new MTError(Properties.Resources.UnableToLoadReport, e, null, e.Message));
			}
		}

		public void CheckDisplayReport(MTReport report)
		{
			// Matches open report windows by DatabaseKey so loading an already open report
			// activates its window instead of opening a second one.
			Reports.Grid.ReportWindow reportWindow = dockSite.Documents.Where(a => a is Reports.Grid.ReportWindow).Cast<Reports.Grid.ReportWindow>().FirstOrDefault(a => a.ReportItem.DatabaseKey == report.DatabaseKey);

			if (reportWindow != null)
				reportWindow.Activate();
			else
			{
				GenerateReportWindow(report);
				this.UpdateUIStatus(string.Format(Properties.Resources.SuccessfullyLoadedReportFormat, report.Title));
			}
		}

		/// <summary>
		/// Creates a report with the specified datasets
		/// </summary>
		/// <param name="type"></param>
		/// <param name="datasets"></param>
		public void CreateAndDisplayReportFromDatasets(LORRIRIA.Reports.ReportType type, IList<VelleNix.Dataset> datasets)
		{
			if (datasets.Count == 0)
				return;

			MTReport report = null;

			// The first prepared dataset seeds the report and the rest are added afterwards, so
			// order in the list decides which dataset the report is built from.
			IEnumerable<VelleNix.Dataset> preparedDatasets = datasets.Select(a => a.PrepareForDisplay());

			switch (type)
			{
				case Reports.ReportType.Graph:
					report = new Reports.Graph.MTGraph(preparedDatasets.First());
					break;
				case Reports.ReportType.Grid:
					report = new Reports.Grid.MTGrid(preparedDatasets.First());
					break;
				case Reports.ReportType.Statistics:
					report = new Reports.Statistics.MTStatisticsView(preparedDatasets.First());
					break;
			}

			// Report types other than Graph, Grid and Statistics produce no window.
			if (report == null)
				return;

			if (datasets.Count > 1)
				foreach (var dataset in preparedDatasets.Skip(1))
					report.AddDataset(dataset);

			GenerateReportWindow(report);
		}

		private void DisplayDownloadedData(VelleNix.Dataset data)
		{
			if (data.Readings.Count == 0)
				return;

			MTReport currentReport = null;

			Helpers.DisplayLoadingScreen(() =>
			{
			});

			
		}

		/// <summary>
		/// Besides creating the window, this makes its report current, selects the report ribbon
		/// tab and may attach default cooling flags; the tooltip shows the file path only for
		/// file-saved reports.
		/// </summary>
		private Reports.Grid.ReportWindow CreateWindow(MTReport report)
		{
			Reports.Grid.ReportWindow window = new Reports.Grid.ReportWindow(dockSite, report);

			if (report.LastSaveDestination == SaveDestination.File)
				window.TabToolTip = report.LastSaveLocation;

			// This subscription is removed in dockSite_WindowClosed.
			window.PreviewMouseDown += dw_PreviewMouseDown;
			window.Activate();
			window.CanAttach = true;

			ribbon.SelectedTab = reportTab;
			CurrentReport = report;

			// Default cooling flags are copied only when preferences define some, the report has
			// none yet, and the report is neither locked nor read-only.
			if (Preferences.CoolingFlags.Flags.Count > 0 && report.CoolingFlags == null && !report.IsLocked && !report.IsReadOnly)
			{
				// Captured so the modified flag can be put back when the flags applied below are
				// not displayed.
				var modified = CurrentReport.Modified;

				report.CoolingFlags = Preferences.CoolingFlags.DeepCopy();

				// Flags are recalculated only when none of the report's datasets is currently live
				// in RealtimeAlarming.
				if (!RealtimeAlarming.RealtimeDatasets.Select(s => s.Dataset).Intersect(report.Children.Datasets).Any())
					report.RecalculateCoolingFlags(true);

				//	we don't want to mark modified if just recalculating...unless this check isn't made
				if (!Preferences.CoolingFlags.DisplayFlags)
					CurrentReport.Modified = modified;
			}

			// A report with no children is never left marked as modified.
			if (report.Children.Count == 0)
				report.Modified = false;

			return window;
		}
		#endregion

		#region Event Handlers
		#region Downloading and Report Generation
		private void dw_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			ribbon.SelectedTab = reportTab;

			Reports.Grid.ReportWindow dw = sender as Reports.Grid.ReportWindow;

			if (dw != null)
				CurrentReport = dw.ReportItem;
			else
				CurrentReport = null;
		}

		private void folderTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<Object> e)
		{
			twFileView.IsSelected = true;

			// Reloading can change SelectedDirectory, so the selection is cached and reassigned
			// after the search text is cleared.
			DirectoryViewModel dir = DirectoryVM.SelectedDirectory; // cache this so we don't lose it due to reloading

			if (dir is DSDirectoryViewModel)
				((DSDirectoryViewModel)dir).ReloadDatasets();
			else if (dir is RPTDirectoryViewModel)
				((RPTDirectoryViewModel)dir).ReloadReports();

			DirectoryVM.SearchText = string.Empty;
			DirectoryVM.SelectedDirectory = dir;
		}
		#endregion
		#endregion

		private void DatasetViewTree_MouseDown(object sender, MouseButtonEventArgs e)
		{
			twFileView.IsSelected = true;
		}
        #endregion

        private void miSecuritySettings_Click(object sender, ExecutedRoutedEventArgs e)
        {
            // Security settings need valid email settings; if they fail validation the settings
            // dialog opens on the email tab, and cancelling it stops the security dialog from
            // opening.
            if (!EmailHelper.ValidateEmailSettings())
            {
                var result = MessageBox.Show(Properties.Resources.EmailSettingsNotConfigured, Properties.Resources.EmailSettingsMustBeConfigured);

                var dialog = new SettingsDialog();
                dialog.EmailSettingsTab.IsSelected = true;

                if (!this.ShowOptionsDialog(dialog)) return;

            }

            Window window = new Security.SecuritySettingsDialog();
            window.Owner = this;
            window.ShowDialog();
        }
    }
}
