/*
 * Code-behind for a value-line grid whose collection view filter admits only ValueLine items with
 * IsVisible true; null or other items are rejected.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace LORRIRIA.Reports.Graph
{
    public partial class ValueLineGrid : UserControl
    {
        public ValueLineGrid()
        {
            InitializeComponent();
        }

        private void ValueLinesSource_Filter(object sender, FilterEventArgs e)
        {
            ValueLine valueLine = e.Item as ValueLine;

            e.Accepted = valueLine?.IsVisible ?? false;
        }
    }
}
