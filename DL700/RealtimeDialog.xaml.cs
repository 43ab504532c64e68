/*
 * Edits copies of the saved alarm rules, so cancelling leaves the preferences unchanged. When
 * opened to start realtime readings, the start panel also collects an interval and start and stop
 * times. OK checks these fields only while the panel is visible, then checks the rules. If
 * anything is invalid, OK returns and the dialog stays open.
 */
namespace LORRIRIA
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using ObdaLio;
    using VelleNix;
    using LORRIRIA.Alarming;

    /// <summary>
    /// Edits the realtime alarm rules and, to start realtime readings, the reading interval and the start and stop times.
    /// OK saves the rules to the preferences.
    /// </summary>
    public partial class RealtimeDialog : IconlessWindow
    {
        public RealtimeDialog(DialogType type, IEnumerable<Device> devices)
        {
            InitializeComponent();
            var list = devices.ToList();
            lstConditions.SetDevices(list);
            lstActions.SetDevices(list);
            // The rules are cloned, so edits reach Preferences only through OK.
            Rules = new ObservableCollection<AlarmRule>(Preferences.AlarmRules.Select(a => (AlarmRule)a.Clone()));
            startPanel.Visibility = type == DialogType.RealtimeStart ? Visibility.Visible : Visibility.Collapsed;
            // The default interval is the first logger's reading rate, or 60 s when no loggers are
            // passed.
            txtInterval.Text = (list.Count > 0 ? list[0].ReadingRate.Seconds : 60).ToString();
            txtStart.Text = DateTime.Now.ToString();
            txtStop.Text = DateTime.Now.AddDays(1).ToString();
            DataContext = this;
            lstRules.SelectedIndex = 0;
        }

        public ObservableCollection<AlarmRule> Rules { get; private set; }

        /// <summary>The reading interval chosen (realtime start).</summary>
        public Device.ReadingRateInfo SelectedInterval { get; private set; }

        public DateTime StartDate { get; private set; }

        /// <summary>When realtime readings stop; MinValueUTC when they go on until stopped.</summary>
        public DateTime EndDate { get; private set; }

        private void AddRule_Click(object sender, RoutedEventArgs e)
        {
            var rule = new AlarmRule { Name = Properties.Resources.AlarmRules + " " + (Rules.Count + 1) };
            Rules.Add(rule);
            lstRules.SelectedItem = rule;
        }

        private void RemoveRule_Click(object sender, RoutedEventArgs e)
        {
            if (lstRules.SelectedItem is AlarmRule rule)
                Rules.Remove(rule);
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            if (startPanel.Visibility == Visibility.Visible)
            {
                if (!double.TryParse(txtInterval.Text, out double seconds) || seconds <= 0 || !DateTime.TryParse(txtStart.Text, out DateTime start))
                    return;
                // Stays MinValueUTC unless a stop time is checked, meaning the readings go on
                // until stopped.
                DateTime end = MTCommon.Extensions.DateTimeExtensions.MinValueUTC;
                // A checked stop time must parse and come after the start time.
                if (chkStop.IsChecked == true && (!DateTime.TryParse(txtStop.Text, out end) || end <= start))
                    return;
                SelectedInterval = new Device.ReadingRateInfo(seconds);
                StartDate = start;
                EndDate = end;
            }
            // Every rule needs a name, and every condition needs a logger, before anything is
            // saved.
            if (Rules.Any(a => string.IsNullOrWhiteSpace(a.Name) || a.AlarmConditions.Any(c => c.ConditionDevice == null)))
                return;
            // The edited collection replaces the saved rules, and DialogResult then closes the
            // dialog.
            Preferences.AlarmRules = Rules;
            DialogResult = true;
        }
    }
}
