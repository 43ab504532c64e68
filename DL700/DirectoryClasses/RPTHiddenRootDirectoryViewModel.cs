/*
 * A report-folder view model for the hidden root: it keeps all the base report behavior, but shows
 * a blank 16-pixel icon and always reports itself as the root.
 */
using System;
using LORRIRIA.Reports;
using LORRIRIA.Database;
using LORRIRIA.Helper_Classes;

namespace LORRIRIA.DirectoryClasses
{
    public class RPTHiddenRootDirectoryViewModel : RPTDirectoryViewModel
    {
        public RPTHiddenRootDirectoryViewModel(RPTHiddenRoot directory, RPTDirectoryViewModel parent)
            : base(directory, parent)
        {
        }

        protected override Uri IconURI
        {
            get { return new Uri("Images/BlankIcon16.png", UriKind.Relative); }
        }

        public override bool IsRoot
        {
            get
            {
                return true;
            }
        }
    }
}
