/*
 * Code-behind whose constructor only builds the view from its XAML markup.
 */
namespace LORRIRIA.Device_Properties_UI
{
    public partial class DevicePropertiesDisplayBoardW
    {
        public DevicePropertiesDisplayBoardW()
        {
            InitializeComponent();
        }

    }
}
