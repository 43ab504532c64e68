using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA.Helper_Classes
{
    /// <summary>
    /// Static class for WPF DataGrid implemented to extend the properties of the data grid.
    /// </summary>
    public static class DataGridService
    {
        /// <summary>
        /// The property for selecting multiple rows in a DataGrids.
        /// </summary>
        public static readonly DependencyProperty SelectedItemsProperty = DependencyProperty.RegisterAttached("SelectedItems", typeof(IList), typeof(DataGridService), new FrameworkPropertyMetadata(null, OnSelectedItemsChanged));

        /// <summary>
        /// Gets the list of selected items from the specified DataGrid.
        /// </summary>
        /// <param name="d">The DataGrid from which to get the selected/highlighted rows from.</param>
        /// <returns>List of selected/highlighted rows.</returns>
        public static IList GetSelectedItems(DependencyObject d)
        {
            return (IList)d.GetValue(SelectedItemsProperty);
        }

        /// <summary>
        /// Sets the list of selected items in the DataGrid.
        /// </summary>
        /// <param name="d">DataGrid source for selected items.</param>
        /// <param name="value">List of selected/highlighted rows for the given DataGrid.</param>
        public static void SetSelectedItems(DependencyObject d, IList value)
        {
            d.SetValue(SelectedItemsProperty, value);
        }

        /// <summary>
        /// Triggers reset of selection collection when selected items change.
        /// </summary>
        /// <param name="d">The DataGrid from which the selected items changed.</param>
        /// <param name="e">Arguments provided to trigger a change in selected DataGrid rows.</param>
        private static void OnSelectedItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only DataGrid is supported. Attaching to any other element throws
            // InvalidCastException here.
            var grid = (DataGrid)d;

            // Copies the current selection right away, so the bound list matches the grid before
            // any SelectionChanged fires.
            ReSetSelectedItems(grid);

            grid.SelectionChanged += (a, b) =>
            {
                // The attached list is read again on each change, so the copy goes to whichever
                // list is set at that time.
                ReSetSelectedItems(grid);
            };
        }

        /// <summary>
        /// Resets collection of highlighted rows in the DataGrid.
        /// </summary>
        /// <param name="grid">The DataGrid from which the highlighted rows are being selected.</param>
        private static void ReSetSelectedItems(DataGrid grid)
        {
            var selectedItems = GetSelectedItems(grid);

            // A null list means nothing is bound, and the grid's selection is not copied.
            if (selectedItems != null)
            {
                // The list is cleared and then refilled on every change, so it must accept Clear
                // and Add. A read-only or fixed-size list throws here. An ObservableCollection
                // raises a Reset and then one Add per selected item.
                selectedItems.Clear();

                if (grid.SelectedItems != null)
                {
                    foreach (var item in grid.SelectedItems)
                    {
                        selectedItems.Add(item);
                    }
                }
            }
        }
    }
}
