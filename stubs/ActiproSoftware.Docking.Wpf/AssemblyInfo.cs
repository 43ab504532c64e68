// Stand-in for ActiproSoftware.Docking.Wpf (Actipro's commercial docking windows, not to be had): its XAML schema.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.actiprosoftware.com/winfx/xaml/docking", "ActiproSoftware.Windows.Controls.Docking")]
