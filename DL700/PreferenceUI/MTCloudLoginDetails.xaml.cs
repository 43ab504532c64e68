/*
 * Code-behind that only builds the cloud login view from its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA.PreferenceUI
{
    public partial class MTCloudLoginDetails : UserControl
    {
        public MTCloudLoginDetails()
        {
            InitializeComponent();
        }
    }
}
