/*
 * Lets the user pick a calibration date and accepts it only if one is set, not later than today
 * and not before the library's epoch.
 */
using System;
using System.Windows;
using VelleNix;

namespace LORRIRIA
{
    /// <summary>
    /// Interaction logic for CalibrationDateDialog.xaml
    /// </summary>
    public partial class CalibrationDateDialog : Window
    {
        public CalibrationDateDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets the date selected by the user from the dialog.
        /// </summary>
        public DateTime SelectedDate
        {
            // Unwraps the nullable twice, so reading it with no date chosen throws; btnOK_Click
            // checks HasValue first.
            get { return dtpCalibrationDate.Value.Value; }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (!dtpCalibrationDate.Value.HasValue)
            {
                MessageBox.Show(Properties.Resources.DateMustBeSelected, Properties.Resources.DateNotSelected);
                return;
            }

            // SpecifyKind only relabels the value without converting it, so the same clock time is
            // compared as local time against today's midnight and as UTC against the epoch.
            if (DateTime.SpecifyKind(SelectedDate, DateTimeKind.Local) > DateTime.Today
                || DateTime.SpecifyKind(SelectedDate, DateTimeKind.Utc) < VelleNix.Extensions.MTEPOCH)
            {
                MessageBox.Show(Properties.Resources.DateOutOfRangeDesc, Properties.Resources.DateOutOfRange);
                return;
            }

            // Setting DialogResult closes a window opened with ShowDialog and returns true to the
            // caller.
            DialogResult = true;
        }
    }
}
