using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LORRIRIA.DirectoryClasses;
using LORRIRIA.Security;

namespace LORRIRIA
{
	/// <summary>The datasets of the selected dataset folder (the browser's content beside the folder tree).</summary>
	public partial class DatasetGrid : UserControl
	{
		Point _mouseDownPoint;
		bool _canDrag;

		public DatasetGrid()
		{
			InitializeComponent();
		}

		private void grid_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			var folder = DataContext as DSDirectoryViewModel;
			if (folder != null)
				folder.SelectedSets = new ObservableCollection<DatasetPreviewViewModel>(grid.SelectedItems.OfType<DatasetPreviewViewModel>());
		}

		private void grid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			var folder = DataContext as DSDirectoryViewModel;
			if (folder != null && folder.OpenDatasetsCommand != null && folder.OpenDatasetsCommand.Command.CanExecute(null))
				folder.OpenDatasetsCommand.Command.Execute(null);
		}

		private void grid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			_mouseDownPoint = e.GetPosition(grid);
			_canDrag = ItemsControl.ContainerFromElement(grid, e.OriginalSource as DependencyObject) is DataGridRow;
		}

		private void grid_MouseMove(object sender, MouseEventArgs e)
		{
			var folder = DataContext as DSDirectoryViewModel;
			if (e.LeftButton != MouseButtonState.Pressed || !_canDrag || folder == null || folder.SelectedSets.Count == 0 || Secure.IsTrialExpired)
				return;

			Vector move = e.GetPosition(grid) - _mouseDownPoint;
			if (Math.Abs(move.X) > SystemParameters.MinimumHorizontalDragDistance || Math.Abs(move.Y) > SystemParameters.MinimumVerticalDragDistance)
			{
				_canDrag = false;
				DragDrop.DoDragDrop(grid, new DataObject(typeof(DatasetPreviewViewModel), folder.SelectedSets.ToArray<object>()), DragDropEffects.Move);
			}
		}
	}
}
