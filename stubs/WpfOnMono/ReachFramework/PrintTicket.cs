// Stand-in for WPF's print ticket and paper size under Mono (test runs only): they hold the size, orientation and paper
// name they are given, and a clone is a copy, so the print settings the program keeps and edits read back; the ticket's
// XML (as the preferences file keeps it) holds them too.
using System.Xml.Linq;

namespace System.Printing
{
    public class PrintTicket
    {
        public PrintTicket() { }
        public PrintTicket(System.IO.Stream xmlStream)
        {
            var ticket = XElement.Load(xmlStream);
            PageOrientation = (PageOrientation?)(int?)ticket.Attribute("Orientation");
            if (ticket.Attribute("Width") != null)
                PageMediaSize = new PageMediaSize((PageMediaSizeName)((int?)ticket.Attribute("Name") ?? 0), (double)ticket.Attribute("Width"), (double)ticket.Attribute("Height"));
        }
        public PrintTicket Clone() { return new PrintTicket { PageMediaSize = PageMediaSize, PageOrientation = PageOrientation }; }
        public System.IO.MemoryStream GetXmlStream()
        {
            var stream = new System.IO.MemoryStream();
            new XElement("PrintTicket", PageOrientation == null ? null : new XAttribute("Orientation", (int)PageOrientation),
                PageMediaSize?.Width == null ? null : new[] { new XAttribute("Name", (int?)PageMediaSize.PageMediaSizeName ?? 0),
                    new XAttribute("Width", PageMediaSize.Width), new XAttribute("Height", PageMediaSize.Height ?? 0) }).Save(stream);
            return stream;
        }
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
