using System.Windows.Documents;

namespace LORRIRIA.Printing
{
    /// <summary>A document made of the pages of a paginator.</summary>
    public class DocumentPaginatorSource : IDocumentPaginatorSource
    {
        /// <summary>
        /// Exposes an existing paginator where a document source is required.
        /// </summary>
        public DocumentPaginatorSource(DocumentPaginator paginator)
        {
            DocumentPaginator = paginator;
        }

        public DocumentPaginator DocumentPaginator { get; private set; }
    }
}
