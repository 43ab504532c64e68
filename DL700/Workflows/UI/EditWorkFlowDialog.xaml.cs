/*
 * A dialog window in which a list item is selected as soon as it gets keyboard focus.
 */
using ObdaLio;
using System.Windows.Input;

namespace LORRIRIA.Workflows.UI
{
    public partial class EditWorkFlowDialog : IconlessWindow
    {
        public EditWorkFlowDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The sender must be a ListBoxItem, or the cast throws.
        /// </summary>
        protected void SelectCurrentItem(object sender, KeyboardFocusChangedEventArgs e)
        {
            ((System.Windows.Controls.ListBoxItem)sender).IsSelected = true;
        }
    }
}
