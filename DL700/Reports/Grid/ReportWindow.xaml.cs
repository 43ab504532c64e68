/*
 * Document window that shows a report and accepts dataset previews dragged onto it. DragOver
 * allows a move only when the first dragged preview is not in the recycle directory, and keeps the
 * drag adorner positioned. Drop fetches each dataset, notes the sensor unit types the report does
 * not yet display, adds the dataset, then for graphs zooms to all data and autoscales the axes of
 * those new unit types. Both Drop and DragLeave destroy the adorner so it does not outlive the
 * drag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Docking;
using VelleNix;
using VelleNix.Units;
using LORRIRIA.DirectoryClasses;
using LORRIRIA.Database;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports.Graph;
using LORRIRIA.Reports.DSViewStates;

namespace LORRIRIA.Reports.Grid
{
	/// <summary>
	/// Interaction logic for ReportWindow.xaml
	/// </summary>
	public partial class ReportWindow : DocumentWindow
    {
        #region DependencyProps
        /// <summary>
        /// The report shown in this window; defaults to null.
        /// </summary>
        public static readonly DependencyProperty ReportItemProperty = DependencyProperty.Register("ReportItem", typeof(MTReport), typeof(ReportWindow), new UIPropertyMetadata(null));

		public MTReport ReportItem
		{
			get { return (MTReport)GetValue(ReportItemProperty); }
			set { SetValue(ReportItemProperty, value); }
		}
        #endregion

        #region Drag Events
        private void UIReportContent_Drop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(DatasetPreviewViewModel)))
            {
                try
                {
                    IList datasets = e.Data.GetData(typeof(DatasetPreviewViewModel)) as IList;
                    List<UnitType> unitTypes = new List<UnitType>();

                    foreach (DatasetPreviewViewModel dsVM in datasets)
                    {
                        VelleNix.Dataset ds = VelleNix.Dataset.Fetch(dsVM.Dataset.DatasetID);
                        // Keeps sensor units whose type no existing report child shows as its view
                        // unit, e.g. a report of temperature data receiving a temperature and
                        // humidity device yields only humidity.
                        var matches = ds.Device.Channels.Select(a => a.SensorUnit).Where(u => !ReportItem.Children.Any(a => a.ViewBaseUnit.Type == u.Type));
                        if (matches.Any())
                        {
                            // The matches are enumerated here, before AddDataset runs, so the
                            // dataset's own new children do not hide its unit types; the same type
                            // can be added more than once.
                            unitTypes.AddRange(matches.Select(a => a.Type));
                        }
                        ReportItem.AddDataset(ds.PrepareForDisplay());
                    }

                    MTGraph graph = ReportItem as MTGraph;
                    if(graph != null)
                    {
                        graph.ZoomAll();
                        foreach (UnitType type in unitTypes)
                        {
                            // Only axes for unit types new to the report are autoscaled, leaving
                            // existing axes as they were.
                            graph.AutoscaleAxisOfType(type);
                        }
                    }
                    // Clearing first forces bindings to re-evaluate; assigning the same report
                    // again would not raise a change.
                    DataContext = null;
                    DataContext = ReportItem;
                    e.Effects = DragDropEffects.Move;
                    e.Handled = true;
                }
                finally
                {
                    // In finally so the adorner is removed even if fetching or adding a dataset
                    // throws.
                    DragAdornerManager.DestroyAdorner();
                }
            }
        }

        private void UIReportContent_DragLeave(object sender, DragEventArgs e)
        {
            DragAdornerManager.DestroyAdorner();
        }

        private void UIReportContent_DragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(DatasetPreviewViewModel)))
            {
                IList datasets = e.Data.GetData(typeof(DatasetPreviewViewModel)) as IList;
                // Only the first dragged preview is checked against the recycle directory.
                DatasetPreviewViewModel dsVM = datasets.Cast<DatasetPreviewViewModel>().FirstOrDefault();
                if (dsVM != null && !(dsVM.Dataset.Directory is DSRecycleDirectory))
                {
                    e.Effects = DragDropEffects.Move;
                    DragAdornerManager.Update(e.GetPosition(DragAdornerManager.ViewLayer), datasets, ReportItem);
                    e.Handled = true;
                    return;
                }
                else
                {
                    e.Effects = DragDropEffects.None;
                    return;
                }
            }
            // Data that is not dataset previews is refused.
            e.Effects = DragDropEffects.None;
        }
        #endregion
    }
}
