/*
 * Code-behind for the multi-channel units view; the constructor only loads its XAML.
 */
namespace LORRIRIA.Device_Properties_UI
{
    public partial class DevicePropertiesEngineeringUnitsMultiChannel
    {
        public DevicePropertiesEngineeringUnitsMultiChannel()
        {
            InitializeComponent();
        }

    }
}
