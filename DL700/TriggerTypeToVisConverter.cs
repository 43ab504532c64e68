/*
 * Visibility converter that shows its target only when the bound TriggerFeatures has a trigger
 * whose type displays a trigger count, and collapses it otherwise; bindings share one static
 * instance.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;
using static VelleNix.Device;
using VelleNix;

namespace LORRIRIA
{
    internal sealed partial class TriggerTypeToVisConverter : IValueConverter
    {
        private static readonly TriggerTypeToVisConverter _instance = new TriggerTypeToVisConverter();

        public static TriggerTypeToVisConverter Instance
        {
            get { return _instance; }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value as TriggerFeatures).HasTrigger && (value as TriggerFeatures).TriggerType.DisplaysTriggerCount() ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
