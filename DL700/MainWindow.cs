/*
 * Saves and restores which database folders in a directory tree are expanded, and holds device and
 * realtime helpers for the main window. Tree state is an XML-serialized list of bools written in
 * depth-first order over DBDirectoryViewModel nodes, so restore must walk the tree in that same
 * order with a shared index. Save or restore errors are caught and written to the console. The
 * remaining methods prompt for a device password and refresh a device from a callback. The last
 * one retires a realtime dataset and updates the open reports that show it.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Xml.Serialization;

using ActiproSoftware.Windows.Controls.Docking;





using PRIRONOR.Cloud.Common;


using MTCommon;

using LORRIRIA.Database;
using LORRIRIA.DirectoryClasses;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports;
using LORRIRIA.Reports.Grid;
using LORRIRIA.Security;


using ActiproWindow = ActiproSoftware.Windows.Controls.Ribbon.RibbonWindow;
using static VelleNix.ExtensionMethods;

namespace LORRIRIA
{
	public partial class MainWindow : ActiproWindow
	{
		#region Methods
		private void SaveTreeState(TreeView tree, string file)
		{
			try
			{
				List<bool> list = new List<bool>();

				foreach (DirectoryViewModel item in tree.Items)
					SaveTreeItemState(item, list, true);

				using (StreamWriter sw = new StreamWriter(file))
				{
					var sz = new XmlSerializer(typeof(List<bool>));
					sz.Serialize(sw, list);
					sw.Close();
				}
			}
			catch
			{
				Console.WriteLine("Error while saving treeview state");
			}
		}

		/// <summary>
		/// Only DBDirectoryViewModel nodes and their subtrees are recorded. A node counts as
		/// expanded only if all its ancestors are, so an expanded child under a collapsed parent is
		/// saved as false.
		/// </summary>
		private void SaveTreeItemState(DirectoryViewModel item, List<bool> list, bool parentExpanded = true)
		{
			if (item is DBDirectoryViewModel)
			{
				list.Add(parentExpanded && item.IsExpanded);

				foreach (DirectoryViewModel child in item.Children)
					SaveTreeItemState(child, list, parentExpanded && item.IsExpanded);
			}
		}
		
		private void RestoreTreeState(TreeView tree, string file)
		{
			try
			{
				List<bool> list;

				using (StreamReader sr = new StreamReader(file))
				{
					var sz = new XmlSerializer(typeof(List<bool>));
					list = (List<bool>)sz.Deserialize(sr);
					sr.Close();
				}

				int index = 0;
				foreach (DirectoryViewModel item in tree.Items)
					RestoreTreeItemState(item, list, ref index);
			}
			catch
			{
				Console.WriteLine("Error while restoring treeview state");
			}
		}

		/// <summary>
		/// Stops once the saved list runs out, so folders beyond the saved entries keep their
		/// current state.
		/// </summary>
		private void RestoreTreeItemState(DirectoryViewModel item, List<bool> list, ref int index)
		{
			if (index >= list.Count) return;

			if (item is DBDirectoryViewModel)
			{
				// Root folders are always expanded but still consume an entry so later entries
				// stay aligned.
				if (((DBDirectoryViewModel)item).Directory.Parent == null)
				{
					item.IsExpanded = true;
					index++;
				}
				else
					item.IsExpanded = list[index++];

				foreach (DirectoryViewModel child in item.Children)
					RestoreTreeItemState(child, list, ref index);
			}
		}

		/// <summary>
		/// Returns true when the device has no password or the dialog was accepted.
		/// </summary>
		private bool PromptPassword(VelleNix.Device device)
		{
			if (device.IsPasswordSet)
			{
				PasswordDialog dialog = new PasswordDialog(device, true);
				dialog.Owner = this;
				dialog.ShowDialog();

				if (!dialog.DialogResult.Value)
					return false;
			}

			return true;
		}

		private void StartRefreshCallback(object sender)
		{
			VelleNix.Device device = sender as VelleNix.Device;

			if (device != null)
				if (device.IsReady)
				{
					try
					{
						device.Refresh();
					}
					catch (Exception e)
					{
						AppendLogError(new MTDeviceError(device, string.Format(Properties.Resources.ErrorRefreshingFormat, e.Message)));
					}
				}

			// Runs whether or not the refresh happened or succeeded; a sender that is not a device
			// passes null.
			CheckRemoveFromDelayStartQueue(device);
		}

		/// <summary>
		/// Saves the dataset's points and takes it out of the live realtime list. Every open report
		/// containing it then recalculates cooling flags. A graph stops autoscrolling horizontally
		/// once none of its datasets comes from a device still reading in realtime.
		/// </summary>
		private void RemoveRealtimeDataset(RealtimeDataset dataset)
		{
			if (dataset == null)
				return;

			if (dataset.Dataset.Device.IsCloudEnabled())
			{
				Task.Factory.StartNew(() =>
				{
				});
			}

			MTDB.UpdateRealtimeDatasetPoints(dataset.Dataset);

			RealtimeAlarming.RealtimeDatasets.Remove(dataset);

			foreach (MTReport graph in from r in OpenReports where r.Children.Datasets.Contains(dataset.Dataset) select r)
			{
				graph.RecalculateCoolingFlags(true);

				if (graph.Type == ReportType.Graph)
				{
					if (graph.Children.OfType<Reports.DSViewStates.DatasetViewState>().All(a => !a.Dataset.Device.IsRealtimeReading))
						(graph as Reports.Graph.MTGraph).DisableHorizontalAutoscrolling();
				}
			}
		}
    #endregion
	}
}
