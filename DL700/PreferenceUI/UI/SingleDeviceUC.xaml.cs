using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA.PreferenceUI.UI
{
    /// <summary>
    /// Interaction logic for SingleDeviceUC.xaml
    /// </summary>
    public partial class SingleDeviceUC : UserControl
    {
        public SingleDeviceUC()
        {
            // Builds the element tree declared in the matching XAML file.
            InitializeComponent();
        }
    }
}
