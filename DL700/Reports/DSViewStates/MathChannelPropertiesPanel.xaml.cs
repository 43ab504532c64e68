/*
 * User control for math channel properties whose code-behind only supplies a CollectionViewSource
 * filter that keeps temperature channels.
 */
using System.Windows.Controls;
using VelleNix.Units;
using System.Windows.Data;

namespace LORRIRIA.Reports.DSViewStates
{
	/// <summary>
	/// Interaction logic for MathChannelPropertiesPanel.xaml
	/// </summary>
    public partial class MathChannelPropertiesPanel : UserControl
    {
        public MathChannelPropertiesPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Accepts an item only if it is a SelectedEnableItemVM whose wrapped item's unit type is
        /// exactly Temperature; any other object is rejected.
        /// </summary>
        private void TemperatureChannels_Filter(object sender, FilterEventArgs e)
        {
            SelectedEnableItemVM temperatureChannel = e.Item as SelectedEnableItemVM;
            e.Accepted = temperatureChannel != null && temperatureChannel.Item.Unit.Type == UnitType.Temperature;
        }


    }
}
