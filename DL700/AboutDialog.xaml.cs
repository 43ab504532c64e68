using ObdaLio;

namespace LORRIRIA
{
    /// <summary>
    /// Shows the program's name and version under the current brand, with the brand's legal notice.
    /// </summary>
    public partial class AboutDialog : IconlessWindow
    {
        public AboutDialog()
        {
            InitializeComponent();
            var label = PrivateLabel.PrivateLabel.LabelingInformation;
            // A null SoftwareTitle falls back to the executable's name.
            txtProduct.Text = label.SoftwareTitle ?? label.ExeName;
            // All version components this assembly defines, taken from its metadata.
            txtVersion.Text = typeof(AboutDialog).Assembly.GetName().Version.ToString();
            txtLegalNotice.Text = label.LegalNotice;
        }
    }
}
