/*
 * Dialog that checks a device's current password or sets a new one. In simple mode it asks only
 * for the current password; otherwise it asks for a new password twice and writes it to the device
 * on a worker thread behind a progress dialog. The current password is neither asked for nor
 * checked when the device has none set or when advanced or tech-support mode is on.
 */
using System.Windows;

namespace LORRIRIA
{
    /// <summary>
    /// Interaction logic for PasswordDialog.xaml
    /// </summary>
    public partial class PasswordDialog : ObdaLio.IconlessWindow 
    {
        private VelleNix.Device Device { get; set; }
        private bool Simple { get; set; }

        public PasswordDialog(VelleNix.Device device, bool simpleInput)
        {
            InitializeComponent();

            this.Device = device;
            this.Simple = simpleInput;
            // Appends the device ID and the serial number in parentheses to the title declared in
            // XAML.
            this.Title = string.Format("{0} {1} ({2})", Title, device.ID, device.SerialNumber);

            if (!simpleInput)
            {
                // OK_Click skips the old-password check under these same conditions, so the panel
                // is hidden.
                if (!this.Device.IsPasswordSet || Helpers.IsAdvancedModeEnabled || Helpers.IsTechSupportModeEnabled)
                {
                    pnlOldPassword.Visibility = Visibility.Collapsed;
                    txtPassword.Focus();
                    this.Refresh();
                }
            }

            if (simpleInput)
            {
                // Simple mode only verifies the existing password, so the confirmation field is
                // hidden and focus goes to the old-password box.
                pnlPasswordConfirm.Visibility = Visibility.Collapsed;
                txtOldPassword.Focus();
                this.Refresh();
            }
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // A wrong entry shows a message and keeps the dialog open.
            if (this.Device.IsPasswordSet && !this.Device.ValidatePassword(txtOldPassword.Password) && !Helpers.IsAdvancedModeEnabled && !Helpers.IsTechSupportModeEnabled) // Password is not correct
            {
                MessageBox.Show(LORRIRIA.Properties.Resources.IncorrectPassword);
                return;
            }

            if (!this.Simple)
            {
                // A mismatch keeps the dialog open and writes nothing to the device.
                if (txtPassword.Password.CompareTo(txtConfirmPassword.Password) != 0) // Password is not equal to confirm password
                {
                    MessageBox.Show(LORRIRIA.Properties.Resources.PasswordConfirmationDoesNotMatch);
                    return;
                }

                // Read into a local on the UI thread before the lambda, because the worker thread
                // must not touch the PasswordBox.
                string password = txtPassword.Password;

                // Write new password to device
                ObdaLio.ProgressDialog writePassword = new ObdaLio.ProgressDialog(LORRIRIA.Properties.Resources.WritingPasswordEllipsis, true);
                writePassword.Owner = this;
                writePassword.IsIndeterminate = true;
                writePassword.SupportsCancellation = false;
                writePassword.RunWorkerThreadShowDialog((worker, args) => this.Device.SetPassword(password));

                // A false result means the write failed; Error holds the exception whose message
                // is shown.
                if (!writePassword.DialogResult.Value)
                {
                    MessageBox.Show(string.Format(LORRIRIA.Properties.Resources.UnableToWritePasswordFormat, writePassword.Error.Message), LORRIRIA.Properties.Resources.UnableToWritePassword, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }

            this.DialogResult = true;
        }
    }
}
