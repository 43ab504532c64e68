/*
 * Code-behind for a user control whose layout and bindings are defined in XAML; the constructor
 * only loads that markup.
 */
using VelleNix.Units;
using LORRIRIA.Reports.Statistics.StatTypes;
using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA.Reports.Statistics.Statistics_Selection
{
    public partial class ChangeOverTimeTemplate : UserControl
    {
        public ChangeOverTimeTemplate()
        {
            InitializeComponent();
        }
    }
}
