/*
 * Code-behind for the value-line property panel; it does nothing beyond loading its markup through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using VelleNix;
using VelleNix.Units;
using LORRIRIA.Database;

namespace LORRIRIA.Reports.Graph
{
    /// <summary>
    /// Interaction logic for ValueLinePropertyPanel.xaml
    /// </summary>
    public partial class ValueLinePropertyPanel : UserControl
    {
        public ValueLinePropertyPanel()
        {
            InitializeComponent();
        }
    }
}
