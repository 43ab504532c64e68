/*
 * A window that creates its workflow view model with a view service tied to itself. It keeps the
 * model's SelectedWorkflows in step with the list's selection changes.
 */
using ObdaLio;
using System.Linq;
using System.Windows.Controls;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Workflows.VMs;

namespace LORRIRIA.Workflows.UI
{
    public partial class WorkflowManagementDialog : IconlessWindow
    {
        public WorkflowManagementDialog()
        {
            InitializeComponent();
            DataContext = new WorkflowManagementVM(new ViewService(this));
        }

        private void lstWorkflows_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var selected = ((WorkflowManagementVM)DataContext).SelectedWorkflows;
            foreach (WorkFlow workflow in e.RemovedItems)
                selected.Remove(workflow);
            // Only WorkFlow items not already in the collection are added, so repeated events
            // never duplicate an entry.
            foreach (WorkFlow workflow in e.AddedItems.OfType<WorkFlow>().Where(a => !selected.Contains(a)))
                selected.Add(workflow);
        }
    }
}
