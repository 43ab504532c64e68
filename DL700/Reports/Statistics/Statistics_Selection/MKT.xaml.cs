/*
 * Code-behind for the MKT user control; the constructor loads its XAML, and all layout and
 * bindings live in that markup.
 */
using VelleNix.Units;
using LORRIRIA.Reports.Statistics.Statistics_Selection;
using LORRIRIA.Reports.Statistics.StatTypes;
using System.Windows.Controls;

namespace LORRIRIA.Reports.Statistics.Statistics_Selection
{
    /// <summary>
    /// Interaction logic for MKT.xaml
    /// </summary>
    public partial class MKT : UserControl
    {
        public MKT()
        {
            InitializeComponent();
        }
    }
}
