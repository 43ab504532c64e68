// Stand-in for ActiproSoftware.Editors.Wpf (Actipro's commercial edit boxes, not to be had): its XAML schema.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.actiprosoftware.com/winfx/xaml/editors", "ActiproSoftware.Windows.Controls.Editors")]
