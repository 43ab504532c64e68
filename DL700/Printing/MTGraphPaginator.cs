/*
 * Renders a graph as exactly one printed page. The constructor binds a print template to the
 * graph, wraps it in a Border sized to the page with the current padding, and sets the legend
 * visibility. Later page-size and padding changes from the base class are copied onto that Border.
 * GetPage lays the Border out and returns it, and disposing unbinds the template from the graph.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using LORRIRIA.Reports.Grid;
using LORRIRIA.Reports.Graph;
using LORRIRIA.Reports.PrintTemplates;

namespace LORRIRIA.Printing
{
	public class MTGraphPaginator : ReportPaginator
	{
		private Border _template;
		private GraphPrintTemplate _graphPrintTemplate;
		public MTGraphPaginator(MTGraph graph, Size pageSize, Thickness padding, bool showLegend)
			: base(graph, pageSize, padding)
		{
			_graphPrintTemplate = new GraphPrintTemplate { DataContext = graph };
			_template = new Border
			{
				Child = _graphPrintTemplate,
				Height = pageSize.Height,
				Width = pageSize.Width,
				Padding = Padding
			};
			UpdateLegendVisibility(showLegend);
		}

		protected override void OnPaddingChanged()
		{
			// Returns while _template is still unset, which is the case until the constructor
			// assigns it.
			if (_template == null)
				return;
			_template.Padding = Padding;
		}

		protected override void OnPageSizeChanged()
		{
			if (_template == null)
				return;
			_template.Height = PageSize.Height;
			_template.Width = PageSize.Width;
		}

		public void UpdateLegendVisibility(bool showLegend)
		{
			_graphPrintTemplate.Legend.Visibility = showLegend ? Visibility.Visible : Visibility.Collapsed;
		}

		public override DocumentPage GetPage(int pageNumber)
		{
			// The layout runs before the Border is wrapped, so the page visual has its final size;
			// pageNumber is ignored because PageCount is always 1.
			_template.Measure(PageSize);
			_template.Arrange(new Rect(PageSize));
			_template.UpdateLayout();
			return new DocumentPage(_template, PageSize, new Rect(0, 0, 0, 0), new Rect(PageSize));
		}

		public override bool IsPageCountValid { get { return true; } }
		public override int PageCount { get { return 1; } }

		protected override void OnDispose()
		{
			_graphPrintTemplate.DataContext = null;
		}
	}
}
