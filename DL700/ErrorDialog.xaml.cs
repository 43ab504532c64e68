/*
 * An error dialog window whose close requests are turned into hiding, so the same instance can be
 * shown again.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ObdaLio;

namespace LORRIRIA
{
    public partial class ErrorDialog : IconlessWindow
    {
        public ErrorDialog()
        {
            InitializeComponent();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            e.Cancel = true;
            Hide();
        }

        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Close only reaches OnClosing here, which cancels it and hides the window instead.
            Close();
        }
    }
}
