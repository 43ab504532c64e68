// Stand-in for ActiproSoftware.DataGrid.Contrib.Wpf (Actipro's themed DataGrid, not to be had): the WPF DataGrid as is.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.actiprosoftware.com/winfx/xaml/datagrid", "ActiproSoftware.Windows.Controls.DataGrid")]

namespace ActiproSoftware.Windows.Controls.DataGrid
{
    /// <summary>
    /// Plain WPF DataGrid; Actipro's applies its themes.
    /// </summary>
    public class ThemedDataGrid : System.Windows.Controls.DataGrid { }
}
