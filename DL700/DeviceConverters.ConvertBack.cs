using System;
using System.Globalization;

namespace LORRIRIA
{
    // The one-way device converters: the part of each that converting back falls to.
    internal sealed partial class TriggerConverter
    {
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    internal sealed partial class TriggerTypeToVisConverter
    {
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    internal sealed partial class TriggerTypeToOppositeVisConverter
    {
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    sealed partial class DeviceToCalDateStringConverter
    {
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    sealed partial class DeviceToNextCalDueDateStringConverter
    {
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    sealed partial class DeviceReadingsDescriptionConverter
    {
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
