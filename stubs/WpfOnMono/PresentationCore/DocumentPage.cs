// Stand-in for WPF's DocumentPage under Mono (test runs only): a page keeps the visual it was made with, as a
// paginator's caller (print preview, print dialog) reads it.
using System.Windows.Media;

namespace System.Windows.Documents
{
    public partial class DocumentPage
    {
        public DocumentPage(Visual visual, Size pageSize, Rect bleedBox, Rect contentBox)
        {
            Visual = visual;
        }

        public DocumentPage(Visual visual) : this(visual, Size.Empty, Rect.Empty, Rect.Empty) { }

        public DocumentPage() { }

        public virtual Visual Visual { get; }
    }
}
