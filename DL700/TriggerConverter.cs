/*
 * Value converter that returns true when the bound TriggerFeatures value's trigger type does not
 * display a trigger count, exposed through one shared static instance for bindings to reuse.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;
using static VelleNix.Device;
using VelleNix;

namespace LORRIRIA
{
    internal sealed partial class TriggerConverter : IValueConverter
    {
        private static readonly TriggerConverter _instance = new TriggerConverter();

        public static TriggerConverter Instance
        {
            get { return _instance; }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !((value as TriggerFeatures).TriggerType.DisplaysTriggerCount());
        }
    }
}
