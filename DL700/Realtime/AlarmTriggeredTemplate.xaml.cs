using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA.Realtime
{
    /// <summary>
    /// Interaction logic for AlarmTriggeredTemplate.xaml
    /// </summary>
    public partial class AlarmTriggeredTemplate : UserControl
    {
        /// <summary>
        /// Loads the XAML content; without this call the control renders empty.
        /// </summary>
        public AlarmTriggeredTemplate() =>
            InitializeComponent();
    }
}
