/*
 * Validates a new password typed twice and, in change mode, checks the current user's old password
 * and changes it through Secure. In set mode (IsSetPassword true) nothing is stored, and the
 * caller reads the confirmed value from Password afterwards. OK_Click runs its checks in a fixed
 * order. Any failing check shows a message and returns, leaving the dialog open for another try.
 * Only a pass through every check sets DialogResult to true. A caller may assign
 * PerformAdditionalValidation before showing the dialog to add its own rule.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ObdaLio;
using MTCommon.Extensions;
using LORRIRIA.Properties;

namespace LORRIRIA.Security
{
    public partial class UserPasswordDialog : IconlessWindow
    {
        /// <summary>
        /// The default of false means change mode, where the old password must be entered and
        /// verified.
        /// </summary>
        public static readonly DependencyProperty IsSetPasswordProperty = DependencyProperty.Register("IsSetPassword", typeof(Boolean), typeof(Window), new PropertyMetadata(false));
        public Boolean IsSetPassword
        {
            get { return (Boolean)GetValue(IsSetPasswordProperty); }
            set { SetValue(IsSetPasswordProperty, value); }
        }

        /// <summary>
        /// Reads the confirmation box; once OK_Click succeeds this equals txtPassword, because the
        /// match check has passed.
        /// </summary>
        internal string Password
        {
            get
            {
                return txtConfirmPassword.Password;
            }
        }

        /// <summary>
        /// Null by default, which skips the extra check; a false result makes OK_Click return with
        /// no message, so the function must tell the user itself.
        /// </summary>
        private Func<string, bool> performAdditionalValidation;
        /// <summary>
        /// A function that evaluates the potential password and returns false if the password doesn't meet additional criteria
        /// </summary>
        internal Func<string, bool> PerformAdditionalValidation
        {
            get { return performAdditionalValidation; }
            set { performAdditionalValidation = value; }
        }

        public UserPasswordDialog()
        {
            InitializeComponent();
            // Without this, WPF formats bound values as en-US rather than the thread's culture.
            this.Language = System.Windows.Markup.XmlLanguage.GetLanguage(System.Threading.Thread.CurrentThread.CurrentCulture.Name);
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // In change mode the old password is verified first, so no other feedback is given
            // before the user is identified.
            if (!IsSetPassword && !Secure.AuthenticateCurrentUser(txtOldPassword.Password))
            {
                MessageBox.Show(LORRIRIA.Properties.Resources.IncorrectPassword, SecurityRes.IncorrectPasswordNoPunctuation);
                return; //Don't close if they entered the password wrong
            }

            // String.Equals is ordinal, so case and every character must match exactly.
            if (!txtPassword.Password.Equals(txtConfirmPassword.Password))
            {
                MessageBox.Show(LORRIRIA.Properties.Resources.PasswordConfirmationDoesNotMatch, LORRIRIA.Properties.Resources.PasswordMismatch);
                return; //Don't close it they made an error, they can try again
            }

            if (Password == String.Empty)
            {
                MessageBox.Show(LORRIRIA.Properties.Resources.PasswordCannotBeEmpty, LORRIRIA.Properties.Resources.EmptyPassword);
                return; //Don't close it they made an error, they can try again
            }

            if (Password.Any(x => x.IsWhiteSpaceExtended()))
            {
                MessageBox.Show(LORRIRIA.Properties.Resources.PasswordCannotHaveSpaces, SecurityRes.InvalidPasswordCharacters);
                return; //Don't close it they made an error, they can try again
            }

            // Each later flag is tested only while meetsRequirements is still true. For example,
            // with a minimum of 8 and all flags on, "Abcdefg1" passes length, capital and number,
            // then fails on the special character.
            bool meetsRequirements = Password.Length >= Secure.Settings.MinimumPasswordLength;
            if (meetsRequirements && Secure.Settings.PasswordMustIncludeCapitalLetter && !Password.Any(x => Char.IsUpper(x)))
            {
                meetsRequirements = false;
            }
            if (meetsRequirements && Secure.Settings.PasswordMustIncludeNumber && !Password.Any(x => Char.IsDigit(x)))
            {
                meetsRequirements = false;
            }
            // Whitespace was rejected above, so only punctuation or symbols can satisfy this rule.
            if (meetsRequirements && Secure.Settings.PasswordMustIncludeSpecialChar && !Password.Any(x => !Char.IsLetterOrDigit(x)))
            {
                meetsRequirements = false;
            }

            if (!meetsRequirements)
            {
                // The message lists every active requirement, not just the ones that failed.
                String message = String.Format(SecurityRes.CharMinRequirementFormat, Secure.Settings.MinimumPasswordLength);
                if (Secure.Settings.PasswordMustIncludeCapitalLetter)
                {
                    message += "\n" + SecurityRes.MustIncludeCapitalLetter; 
                }
                if (Secure.Settings.PasswordMustIncludeNumber)
                {
                    message += "\n" + SecurityRes.MustIncludeNumber;
                }
                if (Secure.Settings.PasswordMustIncludeSpecialChar)
                {
                    message += "\n" + SecurityRes.MustIncludeSpecialChar;
                }
                MessageBox.Show(SecurityRes.PasswordMustMeetRequirementsColon + "\n" + 
                message,
                    SecurityRes.PasswordRequirementsNotMet);
                return;
            }

            // Only change mode has an old password to compare against.
            if (! IsSetPassword && (txtOldPassword.Password.Equals(Password)))
            {
                MessageBox.Show(SecurityRes.TheSamePasswordCannotBeUsedTwice);
                return; //Don't close it they made an error, they can try again
            }

            if (PerformAdditionalValidation != null && !PerformAdditionalValidation(Password))
            {
                return;
            }

            //Set the password
            if (!IsSetPassword)
            {
                try
                {
                    // Only ArgumentException is handled here; any other exception leaves this
                    // handler.
                    Secure.ChangePassword(txtOldPassword.Password, Password);
                    MessageBox.Show(SecurityRes.PasswordChangedSuccessfully);
                }
                catch (ArgumentException ex)
                {
                    MessageBox.Show(String.Format(SecurityRes.UnableToChangePassword0, ex.Message));
                    return;
                }
            }


            // Set mode reaches this point without calling Secure.
            this.DialogResult = true;
        }

        /// <summary>
        /// Selecting all text on focus lets typing replace the whole entry.
        /// </summary>
        private void txtPassword_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            (sender as PasswordBox).SelectAll();
        }
    }
}
