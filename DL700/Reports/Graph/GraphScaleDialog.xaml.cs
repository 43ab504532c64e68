/*
 * Code-behind for a dialog that edits a graph's scales: it builds a GraphScaleManagementVM from
 * the report and makes it the data context.
 */
using ObdaLio;
using System.Windows;

namespace LORRIRIA.Reports.Graph
{
    public partial class GraphScaleDialog : IconlessWindow
    {
        private MTGraph graph;
        private GraphScaleManagementVM vm;

        public GraphScaleDialog(MTGraph report)
        {
            this.InitializeComponent();
            graph = report;
            this.DataContext = vm = new GraphScaleManagementVM(report);
        }
    }
}
