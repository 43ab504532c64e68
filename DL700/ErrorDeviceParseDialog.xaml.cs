using System.Windows;
using ObdaLio;

namespace LORRIRIA
{
    /// <summary>
    /// Interaction logic for ErrorDeviceParseDialog.xaml
    /// </summary>
    public partial class ErrorDeviceParseDialog : IconlessWindow
    {
        /// <summary>
        /// All layout and behaviour of this dialog come from its XAML; the constructor only loads
        /// it.
        /// </summary>
        public ErrorDeviceParseDialog()
        {
            InitializeComponent();
        }
    }
}
