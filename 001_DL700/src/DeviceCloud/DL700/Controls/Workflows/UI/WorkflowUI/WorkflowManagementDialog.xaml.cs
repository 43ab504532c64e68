using ObdaLio;

namespace LORRIRIA.Workflows.UI
{
    public partial class WorkflowManagementDialog : IconlessWindow
    {
    }
}
