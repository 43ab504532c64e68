/*
 * Turns the entered credentials into a Signature only when they belong to the logged-in user and
 * the password authenticates. DialogResult becomes true only after every check passes.
 */
using System;
using System.Windows;
using LORRIRIA.Properties;
using ObdaLio;

namespace LORRIRIA.Security
{
    /// <summary>
    /// Signs (or re-signs) a report as the logged-in user: the user confirms name and password and gives the meaning of the change.
    /// </summary>
    public partial class ElectronicSignatureDialog : IconlessWindow
    {
        public ElectronicSignatureDialog()
        {
            InitializeComponent();
            Title = SecurityRes.ElectronicSignature;
            if (Secure.CurrentUser != null)
                txtUsername.Text = Secure.CurrentUser.Username;
        }

        /// <summary>The signature made when the dialog closed with OK.</summary>
        public Signature Signature { get; private set; }

        private void Sign_Click(object sender, RoutedEventArgs e)
        {
            // The checks run in order: both fields must be filled, the trimmed name must match the
            // current user's name case-insensitively and the password must authenticate, and a
            // rejection needs a comment. Any failure shows a message and leaves the dialog open.
            if (string.IsNullOrWhiteSpace(txtUsername.Text) || string.IsNullOrEmpty(txtPassword.Password))
            {
                MessageBox.Show(SecurityRes.BothUsernameAndPasswordRequired, SecurityRes.ElectronicSignature);
                return;
            }
            if (Secure.CurrentUser == null || !Secure.CurrentUser.Username.Equals(txtUsername.Text.Trim(), StringComparison.InvariantCultureIgnoreCase)
                || !Secure.AuthenticateCurrentUser(txtPassword.Password))
            {
                MessageBox.Show(LORRIRIA.Properties.Resources.IncorrectPassword, SecurityRes.IncorrectPasswordNoPunctuation);
                return;
            }
            if (rbReject.IsChecked == true && string.IsNullOrWhiteSpace(txtComment.Text))
            {
                MessageBox.Show(SecurityRes.AdditionalCommentsRequired, SecurityRes.ElectronicSignature);
                return;
            }
            // Accepted is true only when the accept button is checked, and the time is the local
            // time.
            Signature = new Signature(Secure.CurrentUser, rbAccept.IsChecked == true, txtComment.Text, DateTime.Now);
            DialogResult = true;
        }
    }
}
