namespace LORRIRIA
{
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public partial class RealtimeAlarmLogWindow
    {
        private void CloseCommandHandler(object sender, ExecutedRoutedEventArgs e)
        {
            this.ProcessClose();
        }

        protected void SelectCurrentItem(object sender, KeyboardFocusChangedEventArgs e)
        {
            ((ListBoxItem)sender).IsSelected = true;
        }

        private void IconlessWindow_Closing(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
            this.ProcessClose();
        }

        private void ProcessClose()
        {
            Properties.Settings.Default.Save();
            this.Hide();
        }
    }
}
