// Stand-in for WPF's print ticket and paper size under Mono (test runs only): they hold the size, orientation and paper
// name they are given, and a clone is a copy, so the print settings the program keeps and edits read back.
namespace System.Printing
{
    public class PrintTicket
    {
        public PrintTicket() { }
        public PrintTicket(System.IO.Stream xmlStream) { }
        public PrintTicket Clone() { return new PrintTicket { PageMediaSize = PageMediaSize, PageOrientation = PageOrientation }; }
        public System.IO.MemoryStream GetXmlStream() { return default; }
        public PageMediaSize PageMediaSize { get; set; }
        public PageOrientation? PageOrientation { get; set; }
    }

    public class PageMediaSize
    {
        public PageMediaSize() { }
        public PageMediaSize(double width, double height) { Width = width; Height = height; }
        public PageMediaSize(PageMediaSizeName mediaSizeName, double width, double height) : this(width, height) { PageMediaSizeName = mediaSizeName; }
        public PageMediaSize(PageMediaSizeName mediaSizeName) { PageMediaSizeName = mediaSizeName; }
        public double? Height { get; }
        public PageMediaSizeName? PageMediaSizeName { get; }
        public double? Width { get; }
    }
}
