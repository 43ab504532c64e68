using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LORRIRIA.Workflows.UI.WorkFlowActions
{
    /// <summary>
    /// Interaction logic for EditEmailWorkFlowActionPopup.xaml
    /// </summary>
    public partial class EditEmailWorkFlowActionPopup : UserControl
    {
        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (subsBox.SelectedValue != null)
            {
                InsertText(subsBox.SelectedValue.ToString());
            }
        }

        private void InsertText(string text)
        {
            rtfEditor.Selection.Start.InsertTextInRun(text);
        }

        private void subsBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (subsBox.SelectedValue != null)
            {
                InsertText(subsBox.SelectedValue.ToString());
            }
        }
    }
}
