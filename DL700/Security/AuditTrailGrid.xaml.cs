using System.Windows.Controls;

namespace LORRIRIA.Security
{
    /// <summary>Shows an audit trail (its DataContext: the rows of a table view) read-only.</summary>
    public partial class AuditTrailGrid : UserControl
    {
        /// <summary>
        /// Only builds the XAML; the caller supplies the rows through DataContext.
        /// </summary>
        public AuditTrailGrid()
        {
            InitializeComponent();
        }
    }
}
