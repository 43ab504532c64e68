/*
 * Shows a password dialog in one of two modes chosen at construction: a single entry box, or a
 * set-password form with a confirmation box. The caller reads Input after the dialog closes with a
 * true DialogResult, which OK_Click sets only once the set-password checks pass.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA
{
    /// <summary>
    /// Interaction logic for SimplePasswordDialog.xaml
    /// </summary>
    public partial class SimplePasswordDialog : ObdaLio.IconlessWindow
    {
        /// <summary>
        /// Set once by the constructor; it decides which panel is shown, which box Input reads and
        /// whether OK_Click validates anything.
        /// </summary>
        private bool simple;

        public SimplePasswordDialog(bool simpleInput)
        {
            InitializeComponent();
            simple = simpleInput;
            if (simple)
            {
                pnlPasswordConfirm.Visibility = Visibility.Collapsed;
                txtEnterPassword.Focus();
            }
            else
            {
                this.Title = Properties.Resources.SetPassword;
                pnlEnterPassword.Visibility = Visibility.Collapsed;
                txtPassword.Focus();
            }
            this.Refresh();
        }

        /// <summary>
        /// The user input.
        /// </summary>
        public string Input
        {
            get
            {
                if (simple)
                    return this.txtEnterPassword.Password;
                return this.txtPassword.Password;
            }
        }

        /// <summary>
        /// The OK Click event.
        /// </summary>
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // Simple mode skips both checks, so an empty entry is accepted there.
            if(!simple)
            {
                if(String.IsNullOrWhiteSpace(Input))
                {
                    MessageBox.Show(Properties.Resources.PasswordCannotBeEmpty, Properties.Resources.EmptyPassword);
                    return;
                }

                // String.Equals compares ordinally and case-sensitively; a mismatch keeps the
                // dialog open.
                if (!txtPassword.Password.Equals(txtConfirmPassword.Password))
                {
                    MessageBox.Show(Properties.Resources.PasswordConfirmationDoesNotMatch, Properties.Resources.PasswordMismatch);
                    return;
                }
            }

            this.DialogResult = true;
        }

       
    }
}
