using System;
using System.Globalization;
using System.Windows.Data;
using VelleNix;
using VelleNix.Configuration;
using LORRIRIA.Properties;


namespace LORRIRIA.Device_Properties_UI
{
    /// <summary>
    /// Converts <see cref="Device"/> to awake time (<see cref="TimeSpan"/>).
    /// </summary>
    [ValueConversion(typeof(Device), typeof(TimeSpan))]
    public sealed class AwakeTimerConverter : IValueConverter
    {
        /// <summary>
        /// Gets a static instance of <see cref="AwakeTimerConverter"/>.
        /// </summary>
        public static AwakeTimerConverter Instance
        {
            get
            {
                // The lazy creation is not synchronized, so two threads could each build an
                // instance. The converter holds no state, so either instance works.
                if (instance == null)
                    instance = new AwakeTimerConverter();
                return instance;
            }
        }
        private static AwakeTimerConverter instance = null;

        /// <summary>
        /// Converts a <see cref="Device"/> to its awake time (<see cref="TimeSpan"/>).
        /// </summary>
        /// <param name="value">
        /// Device.
        /// <para>Type: <see cref="Device"/></para>
        /// </param>
        /// <param name="targetType">
        /// The type of the target property, as a type reference (System.Type for Microsoft .NET, 
        /// a TypeReference subclass for Silverlight).
        /// </param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Device device;
            // Null or any value that is not a Device falls through to TimeSpan.Zero.
            if ((device = value as Device) != null)
            {

                AwakeTimeConfigParameter awakeTime;
                // A parameter stored under AwakeTime that is not an AwakeTimeConfigParameter also
                // gives TimeSpan.Zero.
                if ((awakeTime = device.ConfigParameters[ConfigTypes.AwakeTime] as AwakeTimeConfigParameter) != null)
                    return awakeTime.AwakeTime;
            }
            return TimeSpan.Zero;
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        /// <param name="value">
        /// Value that is produced by the binding target.   
        /// </param>
        /// <param name="targetType">
        /// The type to convert to, as a type reference (System.Type for Microsoft .NET, 
        /// a TypeReference subclass for Silverlight).
        /// </param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A wrong target type throws InvalidOperationException. Even the right one throws, so
            // this converter never converts back.
            if (targetType != typeof(Device))
                throw new InvalidOperationException(ExceptionsRes.TheTargetMustBeOfTypeDevice);
            throw new NotSupportedException();
        }
    }
}
