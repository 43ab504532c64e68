using System;
using LORRIRIA.Reports;
using LORRIRIA.Device;
using LORRIRIA.Database;
using LORRIRIA.Helper_Classes;
using LORRIRIA.ReportsClasses;

namespace LORRIRIA.DirectoryClasses
{
    public class RPTHiddenRootDirectoryViewModel : RPTDirectoryViewModel
    {
        protected override Uri IconURI
        {
            get { return new Uri("Images/BlankIcon16.png", UriKind.Absolute); }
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
