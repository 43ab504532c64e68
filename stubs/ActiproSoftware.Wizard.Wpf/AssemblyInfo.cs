// Stand-in for ActiproSoftware.Wizard.Wpf (Actipro's commercial wizard, not to be had): its XAML schema.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.actiprosoftware.com/winfx/xaml/wizard", "ActiproSoftware.Windows.Controls.Wizard")]
