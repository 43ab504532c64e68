using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using LORRIRIA.Reports;
using LORRIRIA.Reports.Grid;
using LORRIRIA.Reports.PrintTemplates;

namespace LORRIRIA.Printing
{
    /// <summary>
    /// Prints the rows of a grid print source: the columns that fit the page width make one horizontal page (the
    /// reoccurring columns repeat on each), the rows that fit the page height one vertical page.
    /// </summary>
    public abstract class GridPaginator<T> : ReportPaginator
    {
        /// <summary>
        /// Added to each column's widest measured text; a widest cell of 88 gives a column of 100.
        /// </summary>
        private const double CellPadding = 12;
        private readonly IGridPrintSource<T> _source;
        private readonly List<List<PropertyDescription>> _columnPages = new List<List<PropertyDescription>>();
        private readonly Dictionary<PropertyDescription, double> _widths = new Dictionary<PropertyDescription, double>();
        private int _rowsPerPage = 1;
        private int _verticalPages = 1;
        /// <summary>
        /// False until Repaginate runs; a page size or padding change clears it. Data changes do
        /// not.
        /// </summary>
        private bool _isPageCountValid;

        protected GridPaginator(MTReport report, Size pageSize, Thickness padding, IGridPrintSource<T> source)
            : base(report, pageSize, padding)
        {
            _source = source;
        }

        /// <summary>What the page templates show (their header shows the report).</summary>
        protected virtual object DataContext { get { return Report; } }

        /// <summary>Whether rows with alarms print bold.</summary>
        protected virtual bool CanBeBold { get { return false; } }

        public override bool IsPageCountValid { get { return _isPageCountValid; } }

        /// <summary>All pages: every vertical page once per horizontal page.</summary>
        public int PageCountHorizontal
        {
            get
            {
                Repaginate();
                // For example, 3 row pages times 2 column groups gives 6 pages.
                return _verticalPages * _columnPages.Count;
            }
        }

        public override int PageCount { get { return PageCountHorizontal; } }

        private static string CellText(PropertyDescription property, object row)
        {
            object value = property.PropertyFetcher(row);
            if (property.Converter != null && value != null)
                value = property.Converter.Convert(value, typeof(string), property.ConverterParameter, CultureInfo.CurrentCulture);
            var formattable = value as IFormattable;
            if (formattable != null && property.StringFormat != null && property.StringFormat.Contains("{")) // a composite format, as a binding's StringFormat takes it (a channel's "{0:0.00}")
                return string.Format(CultureInfo.CurrentCulture, property.StringFormat, value);
            // A null value, or one without a format, goes through Convert.ToString; null gives an
            // empty string.
            return formattable != null && property.StringFormat != null ? formattable.ToString(property.StringFormat, CultureInfo.CurrentCulture) : Convert.ToString(value);
        }

        private static Size Measure(UIElement element, Size available)
        {
            element.Measure(available);
            return element.DesiredSize;
        }

        private void Repaginate()
        {
            if (_isPageCountValid)
                return;
            // Kept at 1 or more so that padding larger than the page cannot yield a zero or
            // negative size.
            var width = Math.Max(1, PageSize.Width - Padding.Left - Padding.Right);
            var height = Math.Max(1, PageSize.Height - Padding.Top - Padding.Bottom);
            var infinite = new Size(double.PositiveInfinity, double.PositiveInfinity);

            _widths.Clear();
            // Every cell is measured bold so bold rows still fit. The heading in the sequence
            // keeps Max from failing when there are no rows.
            foreach (var property in _source.ReoccurringProperties.Concat(_source.Properties))
                _widths[property] = _source.DataObject.Select(a => CellText(property, a)).Concat(new[] { property.Heading })
                    .Max(a => Measure(new TextBlock { Text = a, FontWeight = FontWeights.Bold }, infinite).Width) + CellPadding;

            _columnPages.Clear();
            var fixedWidth = _source.ReoccurringProperties.Sum(a => _widths[a]);
            var current = new List<PropertyDescription>();
            foreach (var property in _source.Properties)
            {
                // Greedy packing. A column wider than the page still gets a group of its own,
                // because a group is only closed when it already holds a column.
                if (current.Count > 0 && fixedWidth + current.Sum(a => _widths[a]) + _widths[property] > width)
                {
                    _columnPages.Add(current);
                    current = new List<PropertyDescription>();
                }
                current.Add(property);
            }
            // The last group is always added, so there is at least one group even with no data
            // columns. GetPage divides by this count.
            _columnPages.Add(current);

            // An empty page measures the header, footer and heading row, leaving the rest of the
            // height for data rows.
            var empty = CreatePage(new T[0], current, string.Empty);
            var rowHeight = Measure(new TextBlock { Text = "0" }, infinite).Height;
            // For example, a height of 1000, 200 for the empty page and 16 per row: 800 / 16 = 50,
            // minus 1 gives 49 rows. Never below 1.
            _rowsPerPage = Math.Max(1, (int)((height - Measure(empty, new Size(width, height)).Height) / rowHeight) - 1);
            // Rounds up: 100 rows at 49 per page gives 3 pages; no rows still gives 1.
            _verticalPages = Math.Max(1, (_source.DataObject.Count + _rowsPerPage - 1) / _rowsPerPage);
            _isPageCountValid = true;
        }

        private GridPrintTemplate CreatePage(IEnumerable<T> rows, List<PropertyDescription> dataColumns, string footer)
        {
            var template = new GridPrintTemplate();
            template.HeaderPanel.DataContext = Report;
            template.HeaderPanel.Children.Add(new TextBlock { Text = Report.Title, FontWeight = FontWeights.Bold, FontSize = 16 });
            template.DataContext = DataContext;
            template.FooterText.Text = footer;

            var grid = new Grid();
            var columns = _source.ReoccurringProperties.Concat(dataColumns).ToList();
            foreach (var property in columns)
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(_widths[property]) });
            var rowList = rows.ToList();
            // Row 0 holds the headings, so data row r shows item r - 1.
            for (int r = 0; r <= rowList.Count; r++)
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                bool bold = r == 0 || (CanBeBold && columns.Any(a => a.Name == "ColumnAlarms" && !string.IsNullOrEmpty(CellText(a, rowList[r - 1]))));
                for (int c = 0; c < columns.Count; c++)
                {
                    var cell = new TextBlock { Text = r == 0 ? columns[c].Heading : CellText(columns[c], rowList[r - 1]), FontWeight = bold ? FontWeights.Bold : FontWeights.Normal };
                    Grid.SetRow(cell, r);
                    Grid.SetColumn(cell, c);
                    grid.Children.Add(cell);
                }
            }
            template.GridPanel.Children.Add(grid);
            return template;
        }

        public override DocumentPage GetPage(int pageNumber)
        {
            Repaginate();
            // The column groups of one row page come in sequence. With 2 groups, page 3 is row
            // page 1, group 1.
            int vertical = pageNumber / _columnPages.Count, horizontal = pageNumber % _columnPages.Count;
            var rows = _source.DataObject.Skip(vertical * _rowsPerPage).Take(_rowsPerPage);
            var page = new Border
            {
                Child = CreatePage(rows, _columnPages[horizontal], string.Format(Properties.PrintingRes.PageNumFormat, pageNumber + 1, PageCount)),
                Width = PageSize.Width,
                Height = PageSize.Height,
                Padding = Padding
            };
            page.Measure(PageSize);
            page.Arrange(new Rect(PageSize));
            page.UpdateLayout();
            return new DocumentPage(page, PageSize, new Rect(PageSize), new Rect(PageSize));
        }

        protected override void OnPaddingChanged()
        {
            _isPageCountValid = false;
        }

        protected override void OnPageSizeChanged()
        {
            _isPageCountValid = false;
        }

        protected override void OnDispose()
        {
        }
    }
}
