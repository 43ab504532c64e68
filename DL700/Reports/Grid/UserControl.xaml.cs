/*
 * StatisticsWindow is the statistics grid view: clicking the add-column header opens a dialog for
 * managing statistics, the add column is kept last after any reordering, and copied rows lose the
 * add column's cell and every cell of rows whose view is hidden. StatsGridPrintSource builds the
 * printable description of an MTStatisticsView: one column per statistic, a repeating channel name
 * column, and a snapshot list of the rows marked visible. The snapshot and column list are fixed
 * when the print source is constructed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.ComponentModel;
using LORRIRIA.Reports.Statistics;
using LORRIRIA.Properties;
using ActiproSoftware.Windows.Controls.Docking;
using LORRIRIA.Reports.Grid;
using MTCommon;

namespace LORRIRIA.Reports.Grid
{
	/// <summary>
	/// Interaction logic for UserControl.xaml
	/// </summary>
	public partial class StatisticsWindow : System.Windows.Controls.UserControl
    {
        public StatisticsWindow()
        {
            InitializeComponent();
        }

        #region Event Handlers

        /// <summary>
        /// Locked or read-only reports ignore header clicks, so no dialog can change them.
        /// </summary>
        private void columnHeader_Click(object sender, RoutedEventArgs e)
        {
            MTReport report = this.DataContext as MTReport;

            if (report.IsLocked || report.IsReadOnly)
                return;

            DataGridColumnHeader columnHeader = sender as DataGridColumnHeader;
            // The header's content is compared by reference with the add column's header, so only
            // that column's header opens the dialog.
            if (columnHeader != null && columnHeader.Content == colAdd.Header)
            {
                MTStatisticsView view = this.DataContext as MTStatisticsView;
                StatisticsManagementVM viewModel = new StatisticsManagementVM(view);
                // Tells the management dialog to start in adding mode when it loads.
                viewModel.AddOnLoad = true;
                ItemManagementDialog dlg = new ItemManagementDialog() { DataContext = viewModel , Owner = Application.Current.MainWindow};
                dlg.ShowDialog();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Forces the add column back to the last display position, e.g. with 5 columns it is reset
        /// to index 4 after any reorder.
        /// </summary>
        private void StatGrid_ColumnReordered(object sender, DataGridColumnEventArgs e)
        {
            if (colAdd.DisplayIndex != StatGrid.Columns.Count - 1)
                colAdd.DisplayIndex = StatGrid.Columns.Count - 1;
        }

        private void StatGrid_CopyingRowClipboardContent(object sender, DataGridRowClipboardEventArgs e)
        {
            if (e.ClipboardRowContent.Count > 0)
            {
                DataGridClipboardCellContent clippedContent = e.ClipboardRowContent.FirstOrDefault(c => c.Column.Equals(colAdd));
                e.ClipboardRowContent.Remove(clippedContent);
            }
			// Enumerates a copy so cells can be removed from the live list during the loop; rows
			// whose view state is not visible lose all their cells and so copy nothing.
			foreach (DataGridClipboardCellContent content in e.ClipboardRowContent.ToArray())
			{
				StatisticsGridRow item = content.Item as StatisticsGridRow;
				if (item != null && !item.View.ViewState.Visible)
				{
					e.ClipboardRowContent.Remove(content);
				}
			}
        }

        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer viewer;
            if ((viewer = sender as ScrollViewer) != null)
            {
                // Delta is positive when the wheel rolls away, so the offset drops and the content
                // scrolls up, e.g. offset 300 with delta 120 becomes 180; marking it handled stops
                // the default scroll as well.
                viewer.ScrollToVerticalOffset(viewer.VerticalOffset - e.Delta);
                e.Handled = true;
            }
        }

        #endregion
    }

	/// <summary>
	/// Supplies rows and column descriptions of a statistics view for grid printing.
	/// </summary>
	public class StatsGridPrintSource : IGridPrintSource<StatisticsGridRow>
	{
		MTStatisticsView _source;

		public StatsGridPrintSource(MTStatisticsView sourceGrid)
		{
            _source = sourceGrid;

			List<PropertyDescription> properties = new List<PropertyDescription>();

            ICollectionView datasetView = CollectionViewSource.GetDefaultView(_source.StatList);

            // A snapshot of visible rows in the default view's current order; later changes to the
            // list or filters are not reflected.
            dataObject = datasetView.OfType<StatisticsGridRow>().Where(a => a.Visible).ToList();


			for (int i = 0; i < _source.Statistics.Count; i++)
			{
				// Copied per iteration so each delegate keeps its own index; capturing the shared
				// loop variable would leave every delegate with the final value.
				int index = i;
				properties.Add(new PropertyDescription(
                    "Stats[" + _source.Statistics[index].UniqueName + "]",
                    _source.Statistics[index].Name,
					delegate(Object obj)
					{
						// Returns the statistic's Result when the row has an entry for it,
						// otherwise null, so an absent statistic prints as an empty cell.
						if ((obj as StatisticsGridRow).Stats[_source.Statistics[index].UniqueName] != null)
						{
							return (obj as StatisticsGridRow).Stats[_source.Statistics[index].UniqueName].Result as object;
						}
						return null;
					},
					null));
			}

			List<PropertyDescription> repeatingProperties = new List<PropertyDescription>();
			// Channel name column, exposed through ReoccurringProperties.
			repeatingProperties.Add(new PropertyDescription("Name", Resources.ChannelName, delegate(Object obj) { return (obj as StatisticsGridRow).Name as object; }, null));

			_properties = new ReadOnlyCollection<PropertyDescription>(properties);
			_reProperties = new ReadOnlyCollection<PropertyDescription>(repeatingProperties);
		}

		private ReadOnlyCollection<PropertyDescription> _properties;
		public ReadOnlyCollection<PropertyDescription> Properties
		{
			get { return _properties; }
		}

		private ReadOnlyCollection<PropertyDescription> _reProperties;
		/// <summary>
		/// Columns repeated alongside the statistic columns; here only the channel name.
		/// </summary>
		public ReadOnlyCollection<PropertyDescription> ReoccurringProperties
		{
			get { return _reProperties; }
		}

		private IList<StatisticsGridRow> dataObject;
		public IList<StatisticsGridRow> DataObject
		{
			get { return dataObject; }
		}
	}
}
