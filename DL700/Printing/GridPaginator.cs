/*
 * Adapts a GridPaginator<T> to WPF's DocumentPaginator. Each member forwards to the wrapped
 * instance, which holds all paging state, so nothing is cached here.
 */
using System.Windows.Documents;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA.Printing
{
    internal sealed class GridDocumentPaginator<T> : DocumentPaginator
    {
        public override System.Windows.Documents.DocumentPage GetPage(int pageIndex)
        {
            return m_vm.GetPage(pageIndex);
        }
        public override bool IsPageCountValid
        {
            get
            {
                return m_vm.IsPageCountValid;
            }
        }
        public override int PageCount
        {
            get
            {
                // The count reported to WPF is the wrapped paginator's horizontal page count.
                return m_vm.PageCountHorizontal;
            }
        }
        public override System.Windows.Size PageSize
        {
            get
            {
                return m_vm.PageSize;
            }
            set
            {
                // Writes straight through to the wrapped paginator; this class keeps no size of
                // its own.
                m_vm.PageSize = value;
            }
        }
        public override System.Windows.Documents.IDocumentPaginatorSource Source
        {
            get
            {
                return m_vm.Source;
            }
        }
        private GridPaginator<T> m_vm;
        public GridDocumentPaginator(GridPaginator<T> vm)
        {
            m_vm = vm;
        }
    }
}
