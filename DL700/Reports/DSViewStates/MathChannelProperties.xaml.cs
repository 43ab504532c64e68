/*
 * Window for editing a report's math channels; its data context is a MathChannelPropertiesVM built
 * from the report, and the button handler closes it.
 */
using VelleNix;
using System.Windows;
using System.Windows.Controls;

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

        /// <summary>
        /// Chains to the parameterless constructor so the XAML is loaded before DataContext is set.
        /// </summary>
        public MathChannelProperties(MTReport report) : this()
        {
            DataContext = new MathChannelPropertiesVM(report);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }


    }
}
