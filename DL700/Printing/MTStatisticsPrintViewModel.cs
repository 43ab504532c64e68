using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using LORRIRIA.Reports.Grid;
using LORRIRIA.Reports;
using LORRIRIA.Reports.Statistics;

namespace LORRIRIA.Printing
{
    /// <summary>
    /// One printed page of a statistics report: which parts it shows, the grid rows and columns on it, the signature and the page footer.
    /// </summary>
    public class MTStatisticsPrintViewModel
    {
        public MTStatisticsPrintViewModel(MTStatisticsView report)
        {
            Report = report;
        }

        public MTStatisticsView Report { get; private set; }
        public string Title { get { return Report.Title; } }
        public object CreationUser { get { return Report.CreationUser; } }
        public object LastModifiedUser { get { return Report.LastModifiedUser; } }

        public int VerticalPageNum { get; set; }
        public int HorizontalPageNum { get; set; }
        public bool IsMultipleHorizontal { get; set; }

        public Visibility SummaryVisibility { get; set; }
        public Visibility DatasetsHeaderVisibility { get; set; }
        public Visibility DatasetsVisibility { get; set; }
        public Visibility StatisticsHeaderVisibility { get; set; }
        public Visibility StatisticsVisibility { get; set; }
        public Visibility SecureSignatureVisibility { get; set; }
        public Visibility SecureReasonVisibility { get; set; }

        public GridDataSource<DatasetSummaryVM> DatasetGridSources { get; set; }
        public GridDataSource<StatisticsGridRow> StatisticsGridSources { get; set; }

        public string SecureSignature { get; set; }
        public string SecureReason { get; set; }
        public string PageFooter { get; set; }
    }

    /// <summary>
    /// The pages of a statistics paginator as pictures, so a preview can show several pages at once
    /// (the paginator lays every page out on one template).
    /// </summary>
    public class MTStatisticsPreviewPaginator : DocumentPaginator
    {
        private readonly MTStatisticsPaginator _paginator;

        public MTStatisticsPreviewPaginator(MTStatisticsPaginator paginator)
        {
            _paginator = paginator;
        }

        public override DocumentPage GetPage(int pageNumber)
        {
            var size = PageSize;
            var page = _paginator.GetPage(pageNumber);
            var bitmap = new RenderTargetBitmap((int)Math.Ceiling(size.Width), (int)Math.Ceiling(size.Height), 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(page.Visual);
            var image = new Image { Source = bitmap, Width = size.Width, Height = size.Height };
            image.Measure(size);
            image.Arrange(new Rect(size));
            return new DocumentPage(image, size, new Rect(size), new Rect(size));
        }

        public override bool IsPageCountValid { get { return _paginator.IsPageCountValid; } }

        public override int PageCount { get { return _paginator.PageCount; } }

        public override Size PageSize
        {
            get { return _paginator.PageSize; }
            set { _paginator.PageSize = value; }
        }

        public override IDocumentPaginatorSource Source { get { return _paginator.Source; } }
    }
}
