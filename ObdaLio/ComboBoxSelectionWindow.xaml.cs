/*
 * Modal picker that shows a list of options. The private constructor configures either a
 * single-choice ComboBox or a multi-select ListBox. It wraps the options in a CollectionViewSource
 * for optional grouping and preselects the first item. The static ShowDialog builds and shows the
 * window. On OK it returns the ComboBox's selected item or the ListBox's SelectedItems; on cancel
 * it returns null.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace ObdaLio
{
    /// <summary>
    /// Interaction logic for ComboBoxSelectionWindow.xaml
    /// </summary>
    public partial class ComboBoxSelectionWindow : Window
    {
        private ComboBoxSelectionWindow(System.Collections.IEnumerable options, string windowCaption, string caption, Window owner, string displayMemberPath, string group, bool multiselect)
        {
            InitializeComponent();

            Owner = owner;

            // Selector is the common base of ComboBox and ListBox, so the rest of the setup
            // applies to whichever one is visible.
            Selector self = ComboBox;
            if (multiselect)
            {
                ComboBox.Visibility = System.Windows.Visibility.Collapsed;
                ListBox.Visibility = System.Windows.Visibility.Visible;
                self = ListBox;
                // Only the multi-select list mode lets the user resize the window.
                ResizeMode = System.Windows.ResizeMode.CanResize;
            }
            
            CollectionViewSource cvs = new CollectionViewSource() { Source = options };
            if (group != null)
            {
                // Items are grouped by the named property, and each group header uses the
                // "dtGroup" resource template.
                cvs.GroupDescriptions.Add(new PropertyGroupDescription(group));
                self.GroupStyle.Add(new GroupStyle() { HeaderTemplate = this.FindResource("dtGroup") as DataTemplate});
            }

            self.ItemsSource = cvs.View;
            if (displayMemberPath != null)
            {
                self.DisplayMemberPath = displayMemberPath;
                // The ItemTemplate is cleared because WPF throws if both DisplayMemberPath and
                // ItemTemplate are set.
                self.ItemTemplate = null;
            }

            Title = windowCaption;

            if (caption == null)
            {
                Caption.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                Caption.Text = caption;
            }

            if (self.HasItems)
            { 
                // With options present, the first item starts selected; in multi-select mode that
                // makes it the only selected item.
                self.SelectedItem = self.Items[0];
            }
        }

        public static object ShowDialog(System.Collections.IEnumerable options, string windowCaption, string caption)
        {
            // Three-argument calls bind to this overload rather than the optional-parameter one,
            // and it forwards to that one with all defaults.
            return ShowDialog(options, windowCaption, caption, null, null, null, false);
        }

        public static object ShowDialog(System.Collections.IEnumerable options, string windowCaption, string caption, Window owner = null, string displayMemberPath = null, string propertygroupdescription = null, bool multiSelect = false)
        {
            ComboBoxSelectionWindow win = new ComboBoxSelectionWindow(options, windowCaption, caption, owner, displayMemberPath, propertygroupdescription, multiSelect);
            // Only OK yields a result. In multi-select mode the returned value is the ListBox's
            // own SelectedItems list, not a copy built here.
            if (win.ShowDialog().GetValueOrDefault())
            {
                if (multiSelect)
                {
                    return win.ListBox.SelectedItems;
                }
                else
                {
                    return win.ComboBox.SelectedItem;
                }
            }

            return null;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
