using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA
{
    /// <summary>
    /// The saved layout of one data grid column (kept in the preferences): which column by its header resource,
    /// its position, width, visibility and sort.
    /// </summary>
    [Serializable]
    public class ColumnInfo
    {
        public ColumnInfo() { }

        public ColumnInfo(DataGridColumn column)
        {
            Header = DataGridColumnHeaderResource.GetHeaderResource(column);
            DisplayIndex = column.DisplayIndex;
            // The rendered width. It is 0 for a column never laid out, which Apply then ignores.
            Width = column.ActualWidth;
            Visible = column.Visibility == Visibility.Visible;
            SortDirection = column.SortDirection;
            // The property the grid sorts this column by; Apply uses it to rebuild the sort.
            PropertyPath = column.SortMemberPath;
        }

        public string Header { get; set; }

        public int DisplayIndex { get; set; }

        public double Width { get; set; }

        public bool Visible { get; set; }

        public ListSortDirection? SortDirection { get; set; }

        public string PropertyPath { get; set; }

        /// <summary>Applies this layout to the column, and its sort to the grid's sort descriptions.</summary>
        public void Apply(DataGridColumn column, int columnCount, SortDescriptionCollection sortDescriptions)
        {
            // A saved position outside the current columns is skipped and the column keeps its
            // place. For example, index 7 with 5 columns is skipped.
            if (DisplayIndex >= 0 && DisplayIndex < columnCount)
                column.DisplayIndex = DisplayIndex;
            // Zero or negative widths keep the column's current width.
            if (Width > 0)
                column.Width = new DataGridLength(Width);
            column.Visibility = Visible ? Visibility.Visible : Visibility.Collapsed;
            column.SortDirection = SortDirection;
            // A sort is added only when no description exists yet for that property. Applying
            // twice, or two columns with one path, adds it once. Sort priority follows the order
            // in which columns are applied.
            if (SortDirection.HasValue && !string.IsNullOrEmpty(PropertyPath) && !sortDescriptions.Any(a => a.PropertyName == PropertyPath))
                sortDescriptions.Add(new SortDescription(PropertyPath, SortDirection.Value));
        }
    }

    /// <summary>The resource key of a column's header; names the column in saved layouts and in the show/hide menu.</summary>
    public static class DataGridColumnHeaderResource
    {
        /// <summary>
        /// Defaults to null, so a column without a header resource is saved with a null Header.
        /// </summary>
        public static readonly DependencyProperty HeaderResourceProperty = DependencyProperty.RegisterAttached(
            "HeaderResource", typeof(string), typeof(DataGridColumnHeaderResource), new PropertyMetadata(null));

        public static string GetHeaderResource(DataGridColumn column)
        {
            return (string)column.GetValue(HeaderResourceProperty);
        }

        public static void SetHeaderResource(DataGridColumn column, string value)
        {
            column.SetValue(HeaderResourceProperty, value);
        }
    }
}
