using System;
using System.Globalization;
using System.Windows.Data;

using VelleNix;
using VelleNix.Configuration;

namespace LORRIRIA.Device_Properties_UI
{
    /// <summary>
    /// Converter for UInt32 configuration parameters of a Device.
    /// </summary>
    public sealed class UInt32DiagnosticConverter : IValueConverter
    {
        private static UInt32DiagnosticConverter instance = null;

        /// <summary>
        /// Creates one shared instance on first use. The converter has no other fields, so every
        /// binding can reuse it.
        /// </summary>
        public static UInt32DiagnosticConverter Instance
        {
            get
            {
                if (UInt32DiagnosticConverter.instance == null)
                {
                    UInt32DiagnosticConverter.instance = new UInt32DiagnosticConverter();
                }
                return UInt32DiagnosticConverter.instance;
            }
        }

        #region IValueConverter Members

        /// <summary>
        /// Converter for UInt32 configuration parameters of a Device.
        /// </summary>
        /// <param name="value">The value produced by the source <see cref="T:System.Windows.Data.BindingExpression" />, should be a Device</param>
        /// <param name="targetType">Ignored</param>
        /// <param name="parameter">The name of the <see cref="ConfigTypes"/> to read</param>
        /// <param name="culture">Not Used</param>
        /// <returns>
        /// The ConfigurationParameter Value.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Device device = value as Device;
            ConfigTypes configType;

            // parameter must name a ConfigTypes member; Enum.TryParse also accepts a numeric
            // string. An unrecognised name returns null, so the binding shows nothing.
            if (Enum.TryParse(parameter.ToString(), out configType))
            {
                // A non-Device source gives null. This is kept apart from the empty string, which
                // marks a missing or mistyped parameter.
                if (device != null)
                {
                    UInt32ConfigParameter uint32ConfigurationParam = device.ConfigParameters[configType] as UInt32ConfigParameter;

                    // The cast to object gives both branches one type. The uint value is boxed,
                    // and the empty string stands for an entry that is not a
                    // UInt32ConfigParameter.
                    return uint32ConfigurationParam == null ? string.Empty : (object)uint32ConfigurationParam.Value;
                }

                return null;
            }

            return null;
        }

        /// <summary>
        /// Converters do not support Converting back.
        /// </summary>
        /// <exception cref="System.NotSupportedException">Always</exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion IValueConverter Members
    }

    /// <summary>
    /// Converter for UInt16 configuration parameters of a Device.
    /// </summary>
    public sealed class UInt16DiagnosticConverter : IValueConverter
    {
        private static UInt16DiagnosticConverter instance = null;

        /// <summary>
        /// Creates one shared instance on first use, with the same reuse as
        /// UInt32DiagnosticConverter.
        /// </summary>
        public static UInt16DiagnosticConverter Instance
        {
            get
            {
                if (UInt16DiagnosticConverter.instance == null)
                {
                    UInt16DiagnosticConverter.instance = new UInt16DiagnosticConverter();
                }
                return UInt16DiagnosticConverter.instance;
            }
        }

        #region IValueConverter Members

        /// <summary>
        /// Converter for UInt16 configuration parameters of a Device.
        /// </summary>
        /// <param name="value">The value produced by the source <see cref="T:System.Windows.Data.BindingExpression" />, should be a Device</param>
        /// <param name="targetType">Ignored</param>
        /// <param name="parameter">The name of the <see cref="ConfigTypes"/> to read</param>
        /// <param name="culture">Not Used</param>
        /// <returns>
        /// The ConfigurationParameter Value.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Device device = value as Device;
            ConfigTypes configType;

            // The parameter handling matches UInt32DiagnosticConverter: an unknown ConfigTypes
            // name or a non-Device source gives null.
            if (Enum.TryParse(parameter.ToString(), out configType))
            {
                if (device != null)
                {
                    UInt16ConfigParameter uint16ConfigurationParam = device.ConfigParameters[configType] as UInt16ConfigParameter;

                    // An entry stored with another width, such as a UInt32ConfigParameter, is not
                    // widened or narrowed. It yields the empty string.
                    return uint16ConfigurationParam == null ? string.Empty : (object)uint16ConfigurationParam.Value;
                }

                return null;
            }

            return null;
        }

        /// <summary>
        /// Converters do not support Converting back.
        /// </summary>
        /// <exception cref="System.NotSupportedException">Always</exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion IValueConverter Members
    }
}
