/*
 * Finds the widest desired width among a TabControl's tab contents, so the control can be sized to
 * fit its largest page. Only FrameworkElement contents count. A value that is not an
 * ItemCollection gives null, and a collection with no measurable content gives 0.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace LORRIRIA
{
    public sealed class TabMaxWidthConverter : IValueConverter
    {
        private static readonly TabMaxWidthConverter instance = new TabMaxWidthConverter();

        public static TabMaxWidthConverter Instance { get { return instance; } }

        public object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            var collection = value as ItemCollection;
            if (collection == null) { return null; }

            var width = 0d;
            // Every item is cast to TabItem, so the collection must hold only TabItem objects.
            foreach (TabItem tab in collection)
            {
                if (tab.Content is FrameworkElement)
                {
                    var element = (FrameworkElement)tab.Content;
                    // Content that has not been measured yet, for example on a tab never shown, is
                    // measured here with an effectively unbounded width, so that DesiredSize
                    // reports its natural width.
                    if (!element.IsMeasureValid)
                    {
                        element.Measure(new Size(int.MaxValue, 1));
                    }

                    var newWidth = element.DesiredSize.Width;
                    if (width < newWidth) { width = newWidth; }
                }
            }

            return width;
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
