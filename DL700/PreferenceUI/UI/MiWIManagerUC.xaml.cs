using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA.PreferenceUI.UI
{
    /// <summary>
    /// Interaction logic for MiWIManagerUC.xaml
    /// </summary>
    public partial class MiWIManagerUC : UserControl
    {
        public MiWIManagerUC()
        {
            // Builds the element tree declared in the matching XAML file.
            InitializeComponent();
        }
    }
}
