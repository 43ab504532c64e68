using VelleNix;
using System.Windows;
using System.Windows.Controls;
using LORRIRIA.Reports.Properties;

namespace LORRIRIA.Reports.DSViewStates
{
    /// <summary>
    /// Interaction logic for MathChannelProperties.xaml
    /// </summary>
    public partial class MathChannelProperties : Window
    {
        public MathChannelProperties()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }


    }
}
