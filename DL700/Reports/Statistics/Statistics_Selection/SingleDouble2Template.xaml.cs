/*
 * Code-behind for a user control whose constructor only loads its XAML; all layout and bindings
 * are declared in the markup.
 */
using VelleNix.Units;
using LORRIRIA.Reports.Statistics.StatTypes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace LORRIRIA.Reports.Statistics.Statistics_Selection
{
    public partial class SingleDouble2Template : UserControl
    {
        #region Construction, Destruction
        public SingleDouble2Template()
        {
            InitializeComponent();
        }
        #endregion
    }
}
