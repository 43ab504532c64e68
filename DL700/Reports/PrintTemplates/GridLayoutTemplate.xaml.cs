/*
 * Hosts the grid layout print control, which only loads its XAML, and GridPrintInfo, which holds
 * whether the alarms column shows.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace LORRIRIA.Reports.PrintTemplates
{
    /// <summary>
    /// Interaction logic for GridLayoutTemplate.xaml
    /// </summary>
    public partial class GridLayoutTemplate : UserControl
    {
        public GridLayoutTemplate()
        {
            InitializeComponent();
        }
    }
    public class GridPrintInfo
    {
        public bool  IsAlarmsColumnVisible{get;set;}
    
    }

}
