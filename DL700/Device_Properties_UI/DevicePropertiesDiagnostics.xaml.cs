using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using VelleNix;
using VelleNix.Configuration;

using LORRIRIA.Properties;

namespace LORRIRIA.Device_Properties_UI
{
    public partial class DevicePropertiesDiagnostics
    {
        public DevicePropertiesDiagnostics()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Puts the model info and configuration info on the clipboard as one text, separated by a
        /// newline.
        /// </summary>
        void btnCopyDebug_Click(object sender, RoutedEventArgs e)
        {
            Clipboard.SetText(txtModelInfo.Text + "\n" + txtConfigInfo.Text);
        }
    }

    /// <summary>
    /// Converter for the enhanced error code of a Device.
    /// </summary>
    [ValueConversion(typeof(VelleNix.Device), typeof(String))]
    public sealed class DeviceErrorCodeConverter : IValueConverter
    {
        /// <summary>
        /// Created on first access to Instance and reused afterwards.
        /// </summary>
        private static DeviceErrorCodeConverter instance = null;

        public static DeviceErrorCodeConverter Instance
        {
            get
            {
                if (DeviceErrorCodeConverter.instance == null)
                {
                    DeviceErrorCodeConverter.instance = new DeviceErrorCodeConverter();
                }
                return DeviceErrorCodeConverter.instance;
            }
        }
        #region IValueConverter Members

        /// <summary>
        /// Converter for the enhanced error code of a Device.
        /// </summary>
        /// <param name="value">The value produced by the source <see cref="T:System.Windows.Data.BindingExpression" />.</param>
        /// <param name="targetType">Must be String</param>
        /// <param name="parameter">null</param>
        /// <param name="culture">Not Used</param>
        /// <returns>
        /// The enhanced error code of the Device in <param name="value" /> as text, or an empty string.
        /// </returns>
        /// <exception cref="System.InvalidOperationException">The Target Type is not String</exception>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only string targets are accepted. Any other target type throws instead of returning
            // text.
            if (targetType != typeof(String))
            {
                throw new InvalidOperationException(ExceptionsRes.TheTargetMustBeOfTypeString);
            }
            Device device = value as Device;

            if (device == null)
            {
                return String.Empty;
            }
            // A parameter that is null or not an EnhancedErrorCodeConfigParameter yields an empty
            // string.
            VelleNix.Configuration.PowerStatus.EnhancedErrorCodeConfigParameter errorCode = device.ConfigParameters[ConfigTypes.EnhancedErrorCodeConfig]
                                                                                 as VelleNix.Configuration.PowerStatus.EnhancedErrorCodeConfigParameter;
            return errorCode == null ? String.Empty : errorCode.ToString();
        }

        /// <summary>
        /// Converters do not support Converting back.
        /// </summary>
        /// <returns>
        /// Throws an <see cref="T:System.NotSupportedException" />.
        /// </returns>
        /// <exception cref="System.NotSupportedException">Always</exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A target type other than Device throws InvalidOperationException. Every other target
            // throws NotSupportedException.
            if(targetType != typeof(Device))
            {
                throw new InvalidOperationException(ExceptionsRes.TheTargetMustBeOfTypeDevice);
            }

            throw new NotSupportedException();
        }

        #endregion IValueConverter Members
    }
}
