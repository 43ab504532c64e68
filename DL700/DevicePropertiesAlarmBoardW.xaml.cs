/*
 * Code-behind for an alarm board view whose clear button resets all three alarm status flags of
 * the bound channel.
 */
using System.Windows.Controls;

namespace LORRIRIA
{
    /// <summary>
    /// Interaction logic for DevicePropertiesAlarmBoardW.xaml
    /// </summary>
    public partial class DevicePropertiesAlarmBoardW : UserControl
    {
        public DevicePropertiesAlarmBoardW()
        {
            InitializeComponent();
        }

        private void Control_SourceUpdated(object sender, System.Windows.Data.DataTransferEventArgs e) { }

        /// <summary>
        /// Does nothing unless the DataContext is a Channel; the chained assignment sets IsActive,
        /// IsHighActive and IsLowActive to false.
        /// </summary>
        private void btnClearAlarm_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var channel = DataContext as VelleNix.Channels.Channel;
            if (channel != null)
            {
                channel.AlarmSettings.Status.IsActive = channel.AlarmSettings.Status.IsHighActive = channel.AlarmSettings.Status.IsLowActive = false;
            }
        }
    }
}
