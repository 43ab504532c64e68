using System;
using System.Globalization;
using System.Windows.Data;
using VelleNix;
using VelleNix.Configuration;
using LORRIRIA.Properties;

namespace LORRIRIA.Device_Properties_UI
{
    /// <summary>
    /// Converts <see cref="Device"/> to boot count (<see cref="System.Int32"/>).
    /// </summary>
    [ValueConversion(typeof(Device), typeof(int))]
    public sealed class BootCountConverter : IValueConverter
    {
        /// <summary>
        /// Gets a static instance of <see cref="BootCountConverter"/>.
        /// </summary>
        public static BootCountConverter Instance
        {
            get
            {
                // The lazy creation is not synchronized, so two threads could each build an
                // instance. The converter holds no state, so either instance works.
                if (instance == null)
                    instance = new BootCountConverter();

                return instance;
            }
        }
        private static BootCountConverter instance = null;

        /// <summary>
        /// Converts a <see cref="Device"/> to its boot count (<see cref="Int32"/>).
        /// </summary>
        /// <param name="value">
        /// Device.
        /// <para>Type: <see cref="Device"/></para>
        /// </param>
        /// <param name="targetType">
        /// The type of the target property, as a type reference (<see cref="Type"/> for Microsoft .NET, 
        /// a TypeReference subclass for Silverlight).
        /// </param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Device device;
            // Null or any value that is not a Device falls through to 0.
            if ((device = value as Device) != null)
            {

                BootCountConfigParameter bootCount;
                // A parameter stored under BootCount that is not a BootCountConfigParameter also
                // gives 0, the same as a real count of zero.
                if ((bootCount = device.ConfigParameters[ConfigTypes.BootCount] as BootCountConfigParameter) != null)
                    return bootCount.BootCounts;
            }
            return 0;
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
