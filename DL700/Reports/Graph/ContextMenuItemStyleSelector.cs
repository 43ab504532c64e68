/*
 * Builds one MenuItem style the first time any item asks and returns that same style for every
 * item, binding the menu item's header, icon, command, parameter, checked state, children and
 * visibility to the item's own properties. The style sits in a static field, so every selector
 * instance shares whichever one was built first.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace LORRIRIA.Reports.Graph
{
    /// <summary>
    /// The style of the graph's context menu items: each item is a command view model (name, image, command,
    /// child commands, visibility, checked state).
    /// </summary>
    public class ContextMenuItemStyleSelector : StyleSelector
    {
        private static Style _style;

        public override Style SelectStyle(object item, DependencyObject container)
        {
            if (_style == null)
            {
                // The base style is the application's "MetroMenuItemStyle" when it is found; with
                // no current application or no such style resource, the style has no base.
                _style = new Style(typeof(MenuItem), Application.Current?.TryFindResource("MetroMenuItemStyle") as Style);
                _style.Setters.Add(new Setter(HeaderedItemsControl.HeaderProperty, new Binding("Name")));
                _style.Setters.Add(new Setter(MenuItem.IconProperty, new Binding("Image")));
                _style.Setters.Add(new Setter(MenuItem.CommandProperty, new Binding("Command")));
                _style.Setters.Add(new Setter(MenuItem.CommandParameterProperty, new Binding("Parameter")));
                _style.Setters.Add(new Setter(MenuItem.IsCheckedProperty, new Binding("IsChecked")));
                _style.Setters.Add(new Setter(ItemsControl.ItemsSourceProperty, new Binding("ChildCommands")));
                _style.Setters.Add(new Setter(UIElement.VisibilityProperty, new Binding("IsVisible") { Converter = new BooleanToVisibilityConverter() }));
                // Handing this selector to the item container style selector makes submenus built
                // from ChildCommands use the same style, however deeply they nest.
                _style.Setters.Add(new Setter(ItemsControl.ItemContainerStyleSelectorProperty, this));
            }
            return _style;
        }
    }
}
