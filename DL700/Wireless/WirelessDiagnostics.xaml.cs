/*
 * Code-behind for the wireless diagnostics user control; it only loads its XAML-defined content.
 */
#region Using Directives

using System.Windows;
using System.Windows.Controls;
using VelleNix;
using static VelleNix.Device;
using System.Timers;
using VelleNix.Communications;
using VelleNix.Communications.MiWi;
using Microsoft.Win32;
using System.ServiceModel;
using System.Windows.Threading;
using WPFLocalizeExtension.Engine;

#endregion

namespace LORRIRIA.Wireless
{
    /// <summary>
    /// Interaction logic for WirelessDiagnostics.xaml
    /// </summary>
    public partial class WirelessDiagnostics : UserControl
    {
        public WirelessDiagnostics()
        {
            InitializeComponent();
        }
    }
}
