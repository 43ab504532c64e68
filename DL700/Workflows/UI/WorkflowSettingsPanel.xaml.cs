/*
 * A user control whose code-behind only loads its XAML; everything else comes from its markup.
 */
using LORRIRIA.Workflows.UI.WorkFlowActions;
using LORRIRIA.Workflows.UI.WorkFlowTriggers;
using System.Windows.Controls;

namespace LORRIRIA.Workflows.UI
{
    /// <summary>
    /// Interaction logic for WorkflowSettingsPanel.xaml
    /// </summary>
    public partial class WorkflowSettingsPanel : UserControl
    {
        public WorkflowSettingsPanel()
        {
            InitializeComponent();
        }
    }
}
