/*
 * A WPF dialog collects account details and validates them before closing with a true
 * DialogResult. The parameterless constructor sets up creation of a new user; the User constructor
 * fills the fields for editing and collapses the password grid. OK_Click checks the password only
 * while that grid is visible. It then checks the email format and that no other account in
 * Secure.Users uses the email. In edit mode it copies changed names and email onto the passed
 * User; the read-only properties expose the entered values.
 */
using System;
using System.Windows;
using System.Linq;
using LORRIRIA.Properties;
using MTCommon;
using MTCommon.Extensions;

namespace LORRIRIA.Security
{
    /// <summary>
    /// Interaction logic for AccountSetupDialog.xaml
    /// </summary>
    public partial class AccountSetupDialog
    {
        /// <summary>
        /// Null means create mode; the email-uniqueness test and the copy-back step in OK_Click
        /// both branch on it.
        /// </summary>
        private User editUser = null;

        public AccountSetupDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Create an account set up dialog for editing a user
        /// </summary>
        /// <param name="user">user to edit</param>
        public AccountSetupDialog(User user)
            : this()
        {
            editUser = user;
            txtUsername.Text = user.Username;
            // Collapsing this grid is what makes OK_Click skip every password check, so an edited
            // account keeps its password untouched.
            gridPass.Visibility = Visibility.Collapsed;
            txtFirstName.Text = user.FirstName;
            txtLastName.Text = user.LastName;
            txtEmail.Text = user.Email;
        }

        #region Property
        public string Password
        {
            get { return txtPassword.Password; }
        }

        public string FirstName
        {
            get { return txtFirstName.Text; }
        }

        public string LastName
        {
            get { return txtLastName.Text; }
        }

        public string Email
        {
            get { return txtEmail.Text; }
        }

        #endregion


        /// <summary>
        /// Save the user information and close the dialog
        /// </summary>
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // Password checks run in order and stop at the first failure, so the user sees one
            // message at a time.
            if (gridPass.Visibility == Visibility.Visible)
            {
                if (string.IsNullOrWhiteSpace(txtPassword.Password))
                {
                    MessageBox.Show(LORRIRIA.Properties.Resources.PasswordCannotBeEmpty,
                                LORRIRIA.Properties.Resources.EmptyPassword);
                    return;
                }

                if (!txtPassword.Password.Equals(txtPasswordConfirm.Password))
                {
                    MessageBox.Show(LORRIRIA.Properties.Resources.PasswordConfirmationDoesNotMatch,
                                LORRIRIA.Properties.Resources.PasswordMismatch);
                    return;
                }

                // Runs after the empty check, so a whitespace-only password gets the
                // empty-password message rather than this one.
                if (Password.Any(a => a.IsWhiteSpaceExtended()))
                {
                    MessageBox.Show(LORRIRIA.Properties.Resources.PasswordCannotHaveSpaces,
                                LORRIRIA.Properties.SecurityRes.InvalidPasswordCharacters);
                    return;
                }

                // Any failed rule shows the full list of active requirements. For example, with a
                // minimum of 8 and capitals required, "abcdefgh1" fails and the message lists both
                // the length rule and the capital rule. Any character that is not a letter or
                // digit counts as special.
                if (Password.Length < Secure.Settings.MinimumPasswordLength
                    || (Secure.Settings.PasswordMustIncludeCapitalLetter && !Password.Any(a => Char.IsUpper(a)))
                    || (Secure.Settings.PasswordMustIncludeNumber && !Password.Any(a => Char.IsDigit(a)))
                    || (Secure.Settings.PasswordMustIncludeSpecialChar && !Password.Any(a => !Char.IsLetterOrDigit(a))))
                {
                    string message = string.Format(LORRIRIA.Properties.SecurityRes.CharMinRequirementFormat, 
                        Secure.Settings.MinimumPasswordLength);
                    if (Secure.Settings.PasswordMustIncludeCapitalLetter)
                        message += "\r\n" + LORRIRIA.Properties.SecurityRes.MustIncludeCapitalLetter;
                    if (Secure.Settings.PasswordMustIncludeNumber)
                        message += "\r\n" + LORRIRIA.Properties.SecurityRes.MustIncludeNumber;
                    if (Secure.Settings.PasswordMustIncludeSpecialChar)
                        message += "\r\n" + LORRIRIA.Properties.SecurityRes.MustIncludeSpecialChar;

                    MessageBox.Show(LORRIRIA.Properties.SecurityRes.PasswordMustMeetRequirementsColon + "\r\n" + message,
                                LORRIRIA.Properties.SecurityRes.PasswordRequirementsNotMet);
                    return;
                }
            }

            if (!txtEmail.Text.IsValidEmail())
            {
                MessageBox.Show(LORRIRIA.Properties.Resources.EmailMustBeInAValidFormat,
                                LORRIRIA.Properties.Resources.InvalidEmailFormat);
                return;
            }

            // When editing, the edited user is skipped by a case-insensitive username match, so
            // keeping one's own email passes. When creating, every user is compared.
            if (Secure.Users.Any(u => (editUser == null || u.Username.Equals(editUser.Username, StringComparison.InvariantCultureIgnoreCase) == false)
                        && u.Email.Equals(txtEmail.Text, StringComparison.InvariantCultureIgnoreCase)))
            {
                MessageBox.Show(LORRIRIA.Properties.SecurityRes.EmailAssignedToAnotherUser,
                    LORRIRIA.Properties.SecurityRes.EmailInUse);
                return;
            }

            // Only names and email are copied back; the username field is never written to the
            // edited user.
            if (editUser != null)
            {
                if (!editUser.FirstName.Equals(txtFirstName.Text))
                    editUser.FirstName = txtFirstName.Text;
                if (!editUser.LastName.Equals(txtLastName.Text))
                    editUser.LastName = txtLastName.Text;
                if (!editUser.Email.Equals(txtEmail.Text))
                    editUser.Email = txtEmail.Text;
            }


            DialogResult = true;
        }

    }
}
