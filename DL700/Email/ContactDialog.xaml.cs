using System.Windows;
using ObdaLio;

namespace LORRIRIA.Email
{
    /// <summary>Adds a contact to the address book, or edits one in place.</summary>
    public partial class ContactDialog : IconlessWindow
    {
        /// <summary>
        /// The parameterless form edits a fresh Contact.
        /// </summary>
        public ContactDialog()
            : this(new Contact())
        {
        }

        public ContactDialog(Contact contact)
        {
            InitializeComponent();
            Contact = contact;
            DataContext = contact;
        }

        public Contact Contact { get; private set; }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // An e-mail address is required; the dialog stays open with the address box focused.
            if (string.IsNullOrWhiteSpace(Contact.Email))
            {
                txtEmail.Focus();
                return;
            }
            if (string.IsNullOrWhiteSpace(Contact.Display))
                Contact.Display = (Contact.First + " " + Contact.Last).Trim();
            DialogResult = true;
        }
    }
}
