/*
 * Code-behind for a report grid that lets the user rename a report in place in the first column,
 * and passes selection, column layout and double-click opening on to other objects. A rename
 * starts either from a second single click on an already selected row, which arms a 600 ms timer,
 * or from F2. Both paths refuse reports whose deserialized signature is locked, make column 0
 * writable and set isEditing. grid_CellEditEnding closes every edit: it validates and saves the
 * title, then resets that state.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using ActiproSoftware.Windows.Controls.DataGrid;
using ObdaLio;
using LORRIRIA.DirectoryClasses;
using LORRIRIA.Reports;
using LORRIRIA.Security;

namespace LORRIRIA
{
	public partial class ReportGrid
	{
		/// <summary>
		/// Set when BeginEdit runs from the timer or F2, and cleared by grid_CellEditEnding. It
		/// blocks a second BeginEdit and double-click opening, and enables the Enter and Delete
		/// handling.
		/// </summary>
		private bool isEditing;
		/// <summary>
		/// Re-entry guard: if CellEditEnding fires again while its body runs, the nested call does
		/// nothing.
		/// </summary>
		private bool isHandlingEndEdit;

		#region ReportGrid()
		/// <summary>
		/// Each Tick stops the timer first, so it fires at most once per Start.
		/// </summary>
		private readonly DispatcherTimer editTimer = new DispatcherTimer();

		public ReportGrid()
		{
			InitializeComponent();

			editTimer.Interval = TimeSpan.FromMilliseconds(600);
			editTimer.Tick += editTimer_Tick;
		}
		#endregion

		#region OnInitialized
		protected override void OnInitialized(EventArgs e)
		{
			Loaded += ReportGrid_Loaded;

			// Every layout change is written to Preferences, and ReportGrid_Loaded reads it back.
			grid.ColumnInfoChanged += grid_ColumnInfoChanged;

			base.OnInitialized(e);
		}
		#endregion

		#region AddSecureColumns
		/// <summary>
		/// Calls to this method are dropped at compile time unless SECURE is defined. Both columns
		/// are one-way and read-only, so they only display state.
		/// </summary>
		[Conditional("SECURE")]
		private void AddSecureColumns()
		{
			DataGridCheckBoxColumn sColumn = new DataGridCheckBoxColumn();
			LocalizationHelpers.BindLocalizedStringToObject(sColumn, "IsLocked", "HeaderContent");
			DataGridColumnHeaderResource.SetHeaderResource(sColumn, "IsLocked_Column_Header");
			sColumn.Binding = new CultureAwareBinding("Report.IsLocked") { Mode = BindingMode.OneWay};
			sColumn.IsReadOnly = true;
			grid.Columns.Add(sColumn);

			sColumn = new DataGridCheckBoxColumn();
			LocalizationHelpers.BindLocalizedStringToObject(sColumn, "IsSecure", "HeaderContent");
			DataGridColumnHeaderResource.SetHeaderResource(sColumn, "HasAnySignature_Column_Header");
			sColumn.Binding = new CultureAwareBinding("Report.IsSecure") { Mode = BindingMode.OneWay };
			sColumn.IsReadOnly = true;
			grid.Columns.Add(sColumn);
		}
		#endregion

		#region grid_ColumnInfoChanged
		void grid_ColumnInfoChanged(object sender, EventArgs e)
		{
			Preferences.ReportGridColumnInfo = grid.ColumnInfo;
		}
		#endregion

		#region ReportGrid_Loaded
		void ReportGrid_Loaded(object sender, RoutedEventArgs e)
		{
			var ci = Preferences.ReportGridColumnInfo;
			// A saved layout wins; the default title sort applies only when nothing was saved.
			if (ci.Count > 0)
			{
				grid.ColumnInfo = ci;
			}
			else
			{
				var coll = System.Windows.Data.CollectionViewSource.GetDefaultView(grid.ItemsSource);
				if (coll != null)
				{
					var editable = coll as IEditableCollectionView;
					if (editable != null)
					{
						if (editable.IsAddingNew)
							editable.CommitNew();

						if (editable.IsEditingItem)
							editable.CommitEdit();
					}

					grid.Items.SortDescriptions.Clear();
					grid.Items.SortDescriptions.Add(new SortDescription("Report.Title", ListSortDirection.Ascending));
				}
			}
		}
		#endregion

		#region editTimer_Tick
		void editTimer_Tick(object sender, EventArgs e)
		{
			editTimer.Stop();

			var cell = grid.CurrentCell;

			// The column is checked again, since the user may have moved cells during the wait.
			if (grid.CurrentCell.Column == grid.Columns[0])
			{
				if (!isEditing)
				{
					grid.Columns[0].IsReadOnly = false;
					grid.BeginEdit();
					isEditing = true;
				}
			}
		}
		#endregion

		#region DataGridRow_RequestBringIntoView
		private void DataGridRow_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
		{
			// While the left button is held, scroll-into-view requests are cancelled, so a click
			// does not shift rows under the pointer.
			if (Mouse.LeftButton == MouseButtonState.Pressed)
				e.Handled = true;
		}
		#endregion

		#region gridCell_PreviewMouseLeftButtonDown

		/// <summary>
		/// -2 means no candidate; it can never equal SelectedIndex, whose lowest value is -1.
		/// </summary>
		private int index = -2;
		private void gridCell_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			var row = ItemsControl.ContainerFromElement(grid, e.OriginalSource as DependencyObject) as DataGridRow;
			if (row != null)
			{
				// Only a single click on a row that was already selected counts. A click that
				// first selects the row leaves index unchanged.
				if (row.IsSelected && e.ClickCount == 1)
					index = grid.Items.IndexOf(row.Item);
			}
		}
		#endregion

		#region grid_PreviewMouseLeftButtonUp
		private void grid_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// Example: row 3 is selected and clicked again. index becomes 3 on press, and
			// SelectedIndex is still 3 on release, so the timer is armed.
			if (grid.SelectedIndex == index)
			{
				var selectedRow = grid.ItemContainerGenerator.ContainerFromIndex(grid.SelectedIndex) as DataGridRow;

				if (grid.CurrentColumn != null)
				{
					if (grid.CurrentColumn.DisplayIndex == 0)
					{
						if (selectedRow != null && selectedRow.IsSelected && e.ClickCount == 1 && grid.Items.IndexOf(selectedRow.Item) == index)
						{
							ReportDBPreviewViewModel report = selectedRow.Item as ReportDBPreviewViewModel;

							Signature signature = null;
							if (report != null)
							{
								signature =
									Signature.Deserialize(report.Report.Signatures);
							}

							// Reports with no signature or an unlocked one may be renamed. Stop
							// then Start restarts the full 600 ms countdown.
							if (report != null && ((signature == null) || (signature.IsLocked == false)))
							{
								editTimer.Stop();
								editTimer.Start();   
							}
						}
					}
				}
			}

			// Reset on every release, so a stale index cannot arm the timer later.
			index = -2;
		}
		#endregion

		#region row_PreviewKeyDown
		private void row_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (Keyboard.Modifiers == ModifierKeys.None)
			{
				if (e.Key == Key.F2)
				{
					if (!isEditing)
					{
						// Cancels a pending slow-click rename, so BeginEdit is not called twice.
						if (editTimer.IsEnabled)
						{
							editTimer.Stop();
						}
						var row = ItemsControl.ContainerFromElement(grid, e.OriginalSource as DependencyObject) as DataGridRow;
                        ReportDBPreviewViewModel report = row.Item as ReportDBPreviewViewModel;
						Signature signature = null;
						if (report != null)
						{
							signature = Signature.Deserialize(report.Report.Signatures);
						}

						if (report != null && ((signature == null) || (signature.IsLocked == false)))
						{

							if (row != null && row.IsSelected)
							{
								var presenter = Extensions.FindChild<DataGridCellsPresenter>(row);
								if (presenter != null)
								{
									// Focusing the first cell makes it current, so BeginEdit edits
									// column 0.
									DataGridCell cell = presenter.ItemContainerGenerator.ContainerFromIndex(0) as DataGridCell;
									if (cell != null)
									{
										cell.Focus();
										grid.Columns[0].IsReadOnly = false;
										grid.BeginEdit();
										isEditing = true;
									}
								}   
							}
						}
					}
				}
			}
		}
		#endregion

		#region gridCell_PreviewKeyDown
		private void gridCell_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Return || e.Key == Key.Return)
			{
				if (isEditing)
				{
					// Marking the key handled keeps the grid's own Enter handling from also
					// running.
					grid.CommitEdit();
					e.Handled = true;
				}
			}
		}
		#endregion

		#region gridCell_KeyDown
		private void gridCell_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Delete)
			{
				if (isEditing)
				{
					// Delete is swallowed during a rename, so handlers further along the route
					// ignore it.
					e.Handled = true;
				}
			}
		}
		#endregion

		private void grid_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			var folder = DataContext as RPTDirectoryViewModel;
			// Replaced on each change with the selected items that implement IReportPreview.
			if (folder != null)
				folder.SelectedSets = new System.Collections.ObjectModel.ObservableCollection<IReportPreview>(grid.SelectedItems.OfType<IReportPreview>());
		}

		private void grid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			var folder = DataContext as RPTDirectoryViewModel;
			if (!isEditing && folder != null && folder.OpenReportsCommand != null && folder.OpenReportsCommand.Command.CanExecute(null))
				folder.OpenReportsCommand.Command.Execute(null);
		}

		private void grid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
		{
			var newText = (e.EditingElement as TextBox).Text;
			if (!isHandlingEndEdit)
			{
				isHandlingEndEdit = true;
				// Column 0 becomes read-only on every edit end, commit or cancel, so only the
				// timer and F2 paths reopen it.
				grid.Columns[0].IsReadOnly = true;
				if (e.EditAction == DataGridEditAction.Commit)
				{
					var report = e.Row.Item as ReportDBPreviewViewModel;
					if (report != null)
					{
						// An unchanged title does nothing. An empty title, or one for a report
						// that is currently open, is rejected with a message and nothing is saved.
						if (report.Title.Equals(newText) == false)
						{
							if (string.IsNullOrWhiteSpace(newText))
							{
								MessageBox.Show(Properties.Resources.ReportNameCannotBeEmpty,
												Properties.Resources.EmptyReportName, MessageBoxButton.OK, MessageBoxImage.Error);
							}
							else if (MainWindow.OpenReports.ToList().Any(del => del.DatabaseKey == report.DatabaseKey))
							{
								MessageBox.Show(string.Format(Properties.Resources.ReportCannotBeRenamedWhileOpenFormat, report.Title),
												Properties.Resources.ReportAlreadyOpen, MessageBoxButton.OK, MessageBoxImage.Error);
							}
							else
							{
								// The title is saved, the report object is refreshed, and the
								// directory view model reloads.
								MTDB.ChangeReportTitle(report.DatabaseKey, newText);

								int currentIndex = grid.SelectedIndex;

								MTDB.RefreshObjects(report.Report);

								(this.DataContext as RPTDirectoryViewModel).ForceRefresh();
							}
						}
					}
				}

				// Stopping the timer keeps a pending click from reopening the edit just closed.
				if (editTimer.IsEnabled)
				{
					editTimer.Stop();
				}


				isHandlingEndEdit = false;
				isEditing = false;
			}
		}
	}
}
