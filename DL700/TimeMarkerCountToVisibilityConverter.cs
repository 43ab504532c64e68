/*
 * Shows time-marker UI for a report only when it is a graph or grid report and at least one of its
 * time marker collections is visible. Any other value, any other report type, or a report with no
 * visible collection collapses the UI.
 */
using LORRIRIA.Reports;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace LORRIRIA
{
    public sealed class TimeMarkerCountToVisibilityConverter : IValueConverter
    {
        private static readonly TimeMarkerCountToVisibilityConverter instance = new TimeMarkerCountToVisibilityConverter();

        public static TimeMarkerCountToVisibilityConverter Instance { get { return instance; } }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            MTReport report = value as MTReport;

            // Any stops at the first visible collection, and an empty TimeMarkerCollections gives
            // false and so Collapsed.
            if (report != null && ((report.Type == ReportType.Graph || report.Type == ReportType.Grid) &&
                report.TimeMarkerCollections.Any(collection => collection.IsVisible)))
            {
                return Visibility.Visible;
            }
           
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
