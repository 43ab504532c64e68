/*
 * Modal window that asks for a user name and a license key. UserName and LicenseKey are set only
 * when both are given and the key is complete by LicenseInputBox.IsValid.
 */
using System.Windows;
using System.Windows.Controls;

namespace ObdaLio
{
    /// <summary>
    /// Interaction logic for LicenseInputDialog.xaml
    /// </summary>
    public partial class LicenseInputDialog : Window
    {
        public LicenseInputDialog()
        {
            InitializeComponent();
        }

        public string UserName { get; private set; }
        public string LicenseKey { get; private set; }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // On missing input a message is shown and the window stays open. On success, setting
            // DialogResult to true closes the window and makes ShowDialog return true.
            if (string.IsNullOrWhiteSpace(tbUserName.Text) || !libLicenseKey.IsValid)
            {
                MessageBox.Show(Properties.Resources.AllLicenseInfoRequired, Properties.Resources.MissingLicenseInformation);
            }
            else
            {
                this.UserName = this.tbUserName.Text;
                this.LicenseKey = this.libLicenseKey.LicenseKey;
                this.DialogResult = true;
            }
        }
    }
}
