/*
 * Code-behind for a report-grid annotation control whose button click shows a Yes/No question box
 * asking the user to confirm deleting the annotation.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LORRIRIA.Properties;

namespace LORRIRIA.Reports.Grid
{
    /// <summary>
    /// Interaction logic for GridAnnotation.xaml
    /// </summary>
    public partial class GridAnnotation : UserControl
    {
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Caption and message come from localized resources, and MessageBoxResult.Yes makes
            // Yes the default answer.
            MessageBox.Show(LORRIRIA.Properties.Resources.ConfirmDeleteAnnotation, LORRIRIA.Properties.Resources.DeleteAnnotation, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes);
        }

        private void ExpandedGrid_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
