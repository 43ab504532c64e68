using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;
using ObdaLio;

namespace LORRIRIA.Security
{
    /// <summary>
    /// Edits the lockout and password policy on a copy of Secure.Settings; OK puts the copy in force and saves it.
    /// </summary>
    public partial class SecuritySettingsDialog : IconlessWindow
    {
        public SecuritySettingsDialog()
        {
            InitializeComponent();
            Title = Properties.SecurityRes.SecuritySettingsTitle;
            // The round trip through BinaryFormatter gives the dialog its own deep copy to bind
            // to, so Cancel leaves Secure.Settings untouched.
            using (var stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, Secure.Settings);
                stream.Position = 0;
                DataContext = new BinaryFormatter().Deserialize(stream);
            }
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // The copy must be in force first, because SaveSettings writes Secure.Settings.
            Secure.Settings = (SecuritySettings)DataContext;
            Secure.SaveSettings();
            DialogResult = true;
        }
    }
}
