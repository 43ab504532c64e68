/*
 * Code-behind for an alarm list window. List selection changes are mirrored into the view model's
 * SelectedTriggers collection. The close command and a user close both end in ProcessClose, which
 * saves settings and hides the window.
 */
namespace LORRIRIA
{
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public partial class RealtimeAlarmLogWindow
    {
        public RealtimeAlarmLogWindow()
        {
            InitializeComponent();
        }

        /// <summary>Keeps the board's selected alarms (acknowledge and dismiss act on them).</summary>
        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The cast throws if DataContext is not a RealTimeLogAlarmRuleViewModel.
            var selected = ((RealTimeLogAlarmRuleViewModel)DataContext).SelectedTriggers;
            foreach (AlarmTriggeredViewModel alarm in e.RemovedItems)
                selected.Remove(alarm);
            // Contains keeps an alarm that is already in the collection from being added twice.
            foreach (AlarmTriggeredViewModel alarm in e.AddedItems)
                if (!selected.Contains(alarm))
                    selected.Add(alarm);
        }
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
            // Cancelling keeps the window object alive so it can be shown again after Hide.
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
