/*
 * Handler signature for drag imports raised by a directory tree view.
 */
using LORRIRIA.Reports;

namespace LORRIRIA.DirectoryClasses
{
    public delegate void ExplorerDragImportEventHandler(DirectoryTreeView sender, ExplorerDragImportEventArgs e);

}
