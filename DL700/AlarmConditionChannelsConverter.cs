using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using VelleNix;

namespace LORRIRIA
{
    /// <summary>The choices of an alarm condition's channel: the logger's channels, then "no readings" (index = channel count).</summary>
    public sealed class AlarmConditionChannelsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var device = value as Device;
            // "No readings" comes last, so its index equals the channel count (4 channels: index
            // 4), as AlarmCondition.IsNoReadingsCheck expects. With no device there are no
            // choices.
            return device == null ? null : device.Channels.Select(a => a.Description).Concat(new[] { Properties.Resources.NoReadings }).ToList();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
