// Stand-in for Xceed's WPF Toolkit RichTextBox (outside library, not served): the e-mail text editor of the
// workflow e-mail action; a WPF RichTextBox under the toolkit's XAML schema.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    public class RichTextBox : System.Windows.Controls.RichTextBox
    {
    }
}
