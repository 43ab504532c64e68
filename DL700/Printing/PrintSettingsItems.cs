using System;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace LORRIRIA.Printing
{
    /// <summary>A page orientation with its display text.</summary>
    public class OrientationITHolder
    {
        public PageOrientation Orientation { get; set; }
        public string Text { get; set; }
    }

    /// <summary>Page margins with their display text.</summary>
    public class ThicknessITHolder
    {
        public Thickness Thickness { get; set; }
        public string Text { get; set; }
    }

    /// <summary>A paper size with its display text and its size in 1/96 inch.</summary>
    public class PageSizeITHolder
    {
        public PageMediaSize Size { get; set; }
        public string Text { get; set; }
        public double Height { get; set; }
        public double Width { get; set; }
    }

    public static class PrintHelper
    {
        /// <summary>The printable size of the ticket's paper in its orientation.</summary>
        public static Size GetPrintSize(PrintTicket printTicket)
        {
            double width = printTicket.PageMediaSize.Width.GetValueOrDefault(), height = printTicket.PageMediaSize.Height.GetValueOrDefault();
            bool landscape = printTicket.PageOrientation == PageOrientation.Landscape || printTicket.PageOrientation == PageOrientation.ReverseLandscape;
            return landscape ? new Size(Math.Max(width, height), Math.Min(width, height)) : new Size(Math.Min(width, height), Math.Max(width, height));
        }
    }

    /// <summary>The pages of a document from <see cref="PageRange.PageFrom"/> to <see cref="PageRange.PageTo"/> (counted from 1).</summary>
    public class PageRangeDocumentPaginator : DocumentPaginator
    {
        private readonly DocumentPaginator _paginator;
        private readonly int _startIndex;
        private readonly int _endIndex;

        public PageRangeDocumentPaginator(DocumentPaginator paginator, PageRange pageRange)
        {
            _paginator = paginator;
            _paginator.ComputePageCount();
            _startIndex = Math.Max(0, pageRange.PageFrom - 1);
            _endIndex = Math.Min(_paginator.PageCount - 1, pageRange.PageTo - 1);
        }

        public override DocumentPage GetPage(int pageNumber)
        {
            return _paginator.GetPage(pageNumber + _startIndex);
        }

        public override bool IsPageCountValid
        {
            get { return true; }
        }

        public override int PageCount
        {
            get { return Math.Max(0, _endIndex - _startIndex + 1); }
        }

        public override Size PageSize
        {
            get { return _paginator.PageSize; }
            set { _paginator.PageSize = value; }
        }

        public override IDocumentPaginatorSource Source
        {
            get { return _paginator.Source; }
        }
    }
}
