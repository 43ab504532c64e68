// Stand-in for ActiproSoftware.Windows.Controls.Ribbon (Actipro Ribbon, not to be had): the window that hosts a ribbon
// and shows the open document's name in its title, and the ribbon itself as a row of tabs.
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;

namespace ActiproSoftware.Windows.Controls.Ribbon
{
    public class RibbonWindow : Window
    {
        public static readonly DependencyProperty DocumentNameProperty = DependencyProperty.Register("DocumentName", typeof(string), typeof(RibbonWindow),
            new PropertyMetadata(null, (d, e) => ((RibbonWindow)d).ShowDocumentName((string)e.NewValue)));

        private string applicationTitle;

        /// <summary>The name of the open document, shown before the application title.</summary>
        public string DocumentName
        {
            get { return (string)GetValue(DocumentNameProperty); }
            set { SetValue(DocumentNameProperty, value); }
        }

        private void ShowDocumentName(string name)
        {
            applicationTitle = applicationTitle ?? Title;
            Title = string.IsNullOrEmpty(name) ? applicationTitle : name + " - " + applicationTitle;
        }
    }

    /// <summary>The ribbon: its tabs (<see cref="Tab"/>) across the top, the selected tab's groups below.</summary>
    public class Ribbon : TabControl
    {
        /// <summary>The large label lines of a command's button (set on a command's <see cref="Input.RibbonCommandUIProvider"/>).</summary>
        public static readonly DependencyProperty LargeLabelPrimaryTextProperty = DependencyProperty.RegisterAttached("LargeLabelPrimaryText", typeof(string), typeof(Ribbon));
        public static readonly DependencyProperty LargeLabelSecondaryTextProperty = DependencyProperty.RegisterAttached("LargeLabelSecondaryText", typeof(string), typeof(Ribbon));

        public Tab SelectedTab
        {
            get { return SelectedItem as Tab; }
            set { SelectedItem = value; }
        }
    }
}
