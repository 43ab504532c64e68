/*
 * OK-only dialog window showing a legal notice; its markup supplies the content.
 */
using System.Windows;
using System.Windows.Controls;
using ObdaLio;

namespace LORRIRIA
{
    /// <summary>
    /// Interaction logic for LegalNoticeDialog.xaml
    /// </summary>
    public partial class LegalNoticeDialog : IconlessWindow
    {
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult on a window shown with ShowDialog closes it, and the caller
            // receives true.
            DialogResult = true;
        }
    }
}
