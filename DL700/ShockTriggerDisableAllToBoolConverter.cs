using VelleNix;
using System;
using System.Globalization;
using System.Windows.Data;

namespace LORRIRIA
{
    /// <summary>
    /// converter object used to convert the enabled shock trigger settings to a bool
    /// </summary>
    internal sealed class ShockTriggerDisableAllToBoolConverter : IValueConverter
    {
        private static readonly ShockTriggerDisableAllToBoolConverter instance = new ShockTriggerDisableAllToBoolConverter();

        /// <summary>
        /// The converter instance.
        /// </summary>
        public static ShockTriggerDisableAllToBoolConverter Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// converts the values
        /// </summary>
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // The value is expected to be a Device.TriggerFeatures; the result is true only when
            // its trigger type is ShockTrigger.
            return (Device.DeviceTriggerType.ShockTrigger == (value as Device.TriggerFeatures).TriggerType);
        }

        /// <summary>
        /// The convert back value
        /// </summary>
        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // One-way converter; the bound value is never written back.
            throw new NotSupportedException();
        }
    }
}
