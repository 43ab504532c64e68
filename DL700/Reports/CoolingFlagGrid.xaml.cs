using System.Windows.Controls;

namespace LORRIRIA.Reports
{
    /// <summary>Printable copy of a channel's cooling flags table.</summary>
    public partial class CoolingFlagGrid : UserControl
    {
        /// <summary>
        /// The control holds no logic of its own; its table and bindings live in the XAML.
        /// </summary>
        public CoolingFlagGrid()
        {
            InitializeComponent();
        }
    }
}
