/*
 * A report-action popup whose code-behind only loads its markup and consumes mouse-down events.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LORRIRIA.Workflows.UI.WorkFlowActions
{
    /// <summary>
    /// Interaction logic for CreateReportsActionPopup.xaml
    /// </summary>
    public partial class CreateReportsActionPopup : UserControl
    {
        public CreateReportsActionPopup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Marking the event handled stops it routing up to the elements that contain this popup.
        /// </summary>
        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
    }
}
