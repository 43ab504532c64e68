/*
 * Code-behind whose constructor only builds the view from its XAML markup.
 */
namespace LORRIRIA.Device_Properties_UI
{
    public partial class DevicePropertiesDisplay2000
    {
        public DevicePropertiesDisplay2000()
        {
            InitializeComponent();
        }
    }
}
