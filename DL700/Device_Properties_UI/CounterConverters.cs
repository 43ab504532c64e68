/*
 * Three WPF value converters turn a bound device object into display values: its lifetime uptime
 * as a TimeSpan, its lifetime measurement count, and a text saying whether its linearisation
 * coefficients are all zero. Each converter hands out one shared instance, created on first use.
 * When the value is not the expected device type, or a config entry is missing or of another type,
 * the converter returns a neutral default (TimeSpan.Zero, 0 or an empty string). Converting back
 * is not supported.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

using VelleNix;
using VelleNix.Configuration;
using LORRIRIA.Properties;

namespace LORRIRIA.Device_Properties_UI
{
    /// <summary>
    /// Converter for LifeTime properties.
    /// </summary>
    [ValueConversion(typeof(VelleNix.Device), typeof(TimeSpan))]
    public sealed class LifeTimeCounterConverter : IValueConverter
    {
        /// <summary>
        /// Stays null until Instance is first read.
        /// </summary>
        private static LifeTimeCounterConverter instance = null;

        /// <summary>
        /// Creates the converter on first access and returns that same object on every later
        /// access.
        /// </summary>
        public static LifeTimeCounterConverter Instance
        {
            get
            {
                if (LifeTimeCounterConverter.instance == null)
                {
                    LifeTimeCounterConverter.instance = new LifeTimeCounterConverter();
                }
                return LifeTimeCounterConverter.instance;
            }
        }

        #region IValueConverter Members

        /// <summary>
        /// <see cref="LifeTimeCounterConverter"/> for LifeTime properties.
        /// </summary>
        /// <param name="value">The value produced by the source <see cref="T:System.Windows.Data.BindingExpression" />.</param>
        /// <param name="targetType">Ignored</param>
        /// <param name="parameter">null</param>
        /// <param name="culture">Not Used</param>
        /// <returns>
        /// The lifetime up time of the Device, or TimeSpan.Zero.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The as cast gives null both for a null value and for any non-Device object, so both
            // end in the TimeSpan.Zero branch.
            Device device = value as Device;

            if (device == null)
            {
                return TimeSpan.Zero;
            }
            // The lifetime runtime entry is read by key; if it is not an UpTimeConfigParameter,
            // the cast yields null instead of throwing.
            VelleNix.Configuration.UpTimeConfigParameter uptimeConfigParam = device.ConfigParameters[ConfigTypes.LifeTimeRuntime]
                                                                            as VelleNix.Configuration.UpTimeConfigParameter;
            // For example, a device whose entry has another parameter type shows an uptime of
            // 00:00:00.
            return uptimeConfigParam == null ? TimeSpan.Zero : uptimeConfigParam.UpTime;
        }

        /// <summary>
        /// Converters do not support Converting back.
        /// </summary>
        /// <exception cref="System.NotSupportedException">Always</exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A wrong target type raises InvalidOperationException first, so NotSupportedException
            // is reached only when targetType is Device.
            if (targetType != typeof(Device))
            {
                throw new InvalidOperationException(ExceptionsRes.TheTargetMustBeOfTypeDevice);
            }

            throw new NotSupportedException();
        }

        #endregion IValueConverter Members
    }

    [ValueConversion(typeof(VelleNix.Device), typeof(int))]
    public sealed class LifeTimeReadingCounterConverter : IValueConverter
    {
        /// <summary>
        /// Stays null until Instance is first read.
        /// </summary>
        private static LifeTimeReadingCounterConverter instance = null;

        public static LifeTimeReadingCounterConverter Instance
        {
            get
            {
                if (LifeTimeReadingCounterConverter.instance == null)
                {
                    LifeTimeReadingCounterConverter.instance = new LifeTimeReadingCounterConverter();
                }
                return LifeTimeReadingCounterConverter.instance;
            }
        }

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value that is not a Device, null included, ends in the boxed 0 below.
            Device device = value as Device;

            if (device == null)
            {
                return 0;
            }
            // The cast turns an entry of any other parameter type into null, which is reported as
            // a count of 0.
            VelleNix.Configuration.TotalMeasurementsConfigParameter totalMeasurementsConfigParam = device.ConfigParameters[ConfigTypes.LifeTimeMeasurementCount]
                                                                                                 as VelleNix.Configuration.TotalMeasurementsConfigParameter;
            if (totalMeasurementsConfigParam == null)
            {
                return 0;
            }
            return totalMeasurementsConfigParam.TotalMeasurements;
        }

        /// <summary>
        /// Converters do not support Converting back.
        /// </summary>
        /// <exception cref="System.NotSupportedException">Always</exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Same order as the uptime converter: a non-Device target type gets
            // InvalidOperationException before NotSupportedException.
            if (targetType != typeof(Device))
            {
                throw new InvalidOperationException(ExceptionsRes.TheTargetMustBeOfTypeDevice);
            }

            throw new NotSupportedException();
        }

        #endregion IValueConverter Members
    }

    [ValueConversion(typeof(VelleNix.Device), typeof(string))]
    public sealed class CoefficientsConverter : IValueConverter
    {
        /// <summary>
        /// Stays null until Instance is first read.
        /// </summary>
        private static CoefficientsConverter instance = null;

        public static CoefficientsConverter Instance
        {
            get
            {
                if (CoefficientsConverter.instance == null)
                {
                    CoefficientsConverter.instance = new CoefficientsConverter();
                }
                return CoefficientsConverter.instance;
            }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a PR140 value gets a coefficient message; other devices, including plain Device
            // objects, get an empty string.
            var device = value as VelleNix.PR140;

            if (device == null)
            {
                return string.Empty;
            }

            var configParam = device.LinearisationCoefficients;

            // All is true for an empty sequence, so a device with no coefficients shows the zero
            // message, while {0, 0, 0} gives CoefficientsZero and {0, 1.5} gives
            // CoefficientsNonZero.
            bool allValuesAreZero = configParam.All(a => a == 0);

            return allValuesAreZero ? DevicePropertiesDiagnosticsRes.CoefficientsZero : DevicePropertiesDiagnosticsRes.CoefficientsNonZero;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unlike the other converters, this one throws without checking targetType.
            throw new NotSupportedException();
        }
    }
}
