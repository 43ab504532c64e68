/*
 * Code-behind for the acknowledgement dialog. The OK button sets DialogResult to true, which
 * closes a window shown with ShowDialog and reports acceptance to the caller.
 */
using LORRIRIA.Helper_Classes;
using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA
{
    /// <summary>
    /// Interaction logic for AlarmAcknowledgementWindow.xaml
    /// </summary>
    public partial class AlarmAcknowledgementWindow : ObdaLio.IconlessWindow
    {
        public AlarmAcknowledgementWindow()
        {
            InitializeComponent();
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
