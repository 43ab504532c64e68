using System;
using System.Windows;
using LORRIRIA.Properties;
using ObdaLio;

namespace LORRIRIA.Security
{
    /// <summary>
    /// The secured edition's login (App shows it before the main window and after each logout): checks the user name and
    /// password through Secure and says which result came back; an expired password is changed before the program opens.
    /// </summary>
    public partial class LoginDialog : IconlessWindow
    {
        public LoginDialog()
        {
            InitializeComponent();
            Title = SecurityRes.LogInTitle;
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // The user name is rejected when blank or only spaces, but the password only when
            // empty, since spaces can be part of a password.
            if (string.IsNullOrWhiteSpace(txtUsername.Text) || string.IsNullOrEmpty(txtPassword.Password))
            {
                txtResult.Text = SecurityRes.BothUsernameAndPasswordRequired;
                return;
            }
            // Only the user name is trimmed; the password goes to Secure exactly as typed.
            LoginValidationResult result = Secure.Login(txtUsername.Text.Trim(), txtPassword.Password);
            // A locked account also comes back as InvalidPassword, so a lockout gets no message of
            // its own. Any other result falls through to the expiry check.
            switch (result)
            {
                case LoginValidationResult.InvalidUsername:
                    txtResult.Text = SecurityRes.InvalidUsername;
                    return;
                case LoginValidationResult.InvalidPassword:
                    txtResult.Text = LORRIRIA.Properties.Resources.IncorrectPassword;
                    return;
                case LoginValidationResult.Deactivated:
                    txtResult.Text = SecurityRes.AccountDeactivatedFormat;
                    return;
            }
            // The value is null when passwords do not expire, and lifted comparisons with null are
            // false, so neither branch runs. For example, 2.1 days left is shown as 3 days.
            TimeSpan? left = Secure.PasswordTimeLeft(Secure.CurrentUser);
            if (left <= TimeSpan.Zero)
            {
                MessageBox.Show(this, SecurityRes.PasswordExpiredMessage, Title);
                // Cancelling clears the CurrentUser set by Login and keeps this dialog open, so
                // the program never opens with an expired password.
                if (new UserPasswordDialog { Owner = this }.ShowDialog() != true)
                {
                    Secure.LogoutCurrentUser();
                    return;
                }
            }
            else if (left <= Secure.Settings.PasswordWarning)
                MessageBox.Show(this, string.Format(SecurityRes.PasswordExpirationWarningMultiDayFormat, Math.Ceiling(left.Value.TotalDays)), Title);
            DialogResult = true;
        }
    }
}
