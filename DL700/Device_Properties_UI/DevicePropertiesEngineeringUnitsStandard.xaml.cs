/*
 * Code-behind for the standard units view; the constructor only loads its XAML.
 */
namespace LORRIRIA.Device_Properties_UI
{
    public partial class DevicePropertiesEngineeringUnitsStandard
    {
        public DevicePropertiesEngineeringUnitsStandard()
        {
            InitializeComponent();
        }

    }
}
