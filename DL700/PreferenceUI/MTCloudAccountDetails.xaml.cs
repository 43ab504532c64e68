/*
 * Code-behind that only builds the cloud account details view from its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA.PreferenceUI
{
    public partial class MTCloudAccountDetails : UserControl
    {
        public MTCloudAccountDetails()
        {
            InitializeComponent();
        }
    }
}
