// Stand-in for ActiproSoftware.Windows (Actipro Shared, not to be had): the routed event args of an item click,
// the pack-URI helper and the visual-tree search the program calls.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Media;

namespace ActiproSoftware.Windows
{
    /// <summary>Routed event data carrying the item that was acted on (e.g. the brush clicked in a colour gallery).</summary>
    public class ObjectItemRoutedEventArgs : RoutedEventArgs
    {
        public ObjectItemRoutedEventArgs(RoutedEvent routedEvent, object source, object item) : base(routedEvent, source) { Item = item; }
        public object Item { get; private set; }
    }

    public static class ResourceHelper
    {
        /// <summary>The start of a pack URI to the resources of an assembly: "/Name;component/".</summary>
        public static string GetLocationUriStringBase(Assembly assembly) { return "/" + assembly.GetName().Name + ";component/"; }
    }
}

namespace ActiproSoftware.Windows.Media
{
    public static class VisualTreeHelperExtended
    {
        /// <summary>All visual descendants of <paramref name="root"/> that are of <paramref name="type"/> (depth first).</summary>
        public static IList<DependencyObject> GetAllDescendants(DependencyObject root, Type type)
        {
            var found = new List<DependencyObject>();
            for (int i = 0; root != null && i < VisualTreeHelper.GetChildrenCount(root); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(root, i);
                if (type.IsInstanceOfType(child)) found.Add(child);
                found.AddRange(GetAllDescendants(child, type));
            }
            return found;
        }
    }
}

namespace ActiproSoftware.Windows.Data
{
    using System.Globalization;
    using System.Windows.Data;

    /// <summary>Converts a <see cref="DayOfWeek"/> to its name in a culture, by a day format pattern ("ddd", "dddd").</summary>
    public class DayOfWeekFormatPatternConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is DayOfWeek)) return value;
            // 1 Jan 2017 was a Sunday (DayOfWeek 0)
            return new DateTime(2017, 1, 1).AddDays((int)(DayOfWeek)value).ToString(parameter as string ?? "dddd", culture ?? CultureInfo.CurrentCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) { throw new NotSupportedException(); }
    }
}
