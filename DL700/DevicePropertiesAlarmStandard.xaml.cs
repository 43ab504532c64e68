/*
 * Code-behind for a standard alarm properties view. Setting AlarmFeatures, through the setter or a
 * binding, recomputes two read-only dependency properties, MaxDelayValue and DelayValueFormat,
 * which the view can bind to for delay input. Separate click handlers clear the bound channel's
 * alarm and warning flags.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA
{
    /// <summary>
    /// Interaction logic for DevicePropertiesAlarmStandard.xaml
    /// </summary>
    public partial class DevicePropertiesAlarmStandard : UserControl, INotifyPropertyChanged
    {
        public DevicePropertiesAlarmStandard()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Binds two-way by default, so a binding with no explicit Mode writes back to its source;
        /// OnAlarmFeaturesChanged runs on each value change.
        /// </summary>
        public static readonly DependencyProperty AlarmFeaturesProperty =
            DependencyProperty.Register(
                "AlarmFeatures",
                typeof(VelleNix.Device.AlarmFeatures),
                typeof(DevicePropertiesAlarmStandard),
                new FrameworkPropertyMetadata(default(VelleNix.Device.AlarmFeatures),
                    OnAlarmFeaturesChanged)
                { BindsTwoWayByDefault = true });

        public VelleNix.Device.AlarmFeatures AlarmFeatures
        {
            get { return (VelleNix.Device.AlarmFeatures)GetValue(AlarmFeaturesProperty); }
            set
            {
                SetValue(AlarmFeaturesProperty, value);
                // The change callback fires only when the value differs, so this call also
                // recomputes when the same instance is assigned again.
                UpdateAlarmDelaySettings(this);
            }
        }

        /// <summary>
        /// Has only a getter; UpdateAlarmDelaySettings sets it, and it stays TimeSpan.Zero until a
        /// non-null AlarmFeatures arrives.
        /// </summary>
        public static readonly DependencyProperty MaxDelayValueProperty =
            DependencyProperty.Register("MaxDelayValue", typeof(TimeSpan), typeof(DevicePropertiesAlarmStandard),
                new PropertyMetadata(TimeSpan.Zero));

        public TimeSpan MaxDelayValue
        {
            get { return (TimeSpan)GetValue(MaxDelayValueProperty); }
        }

        /// <summary>
        /// Starts as the short delay format and switches with HasCumulativeAlarmDelay.
        /// </summary>
        public static readonly DependencyProperty DelayValueFormatProperty =
            DependencyProperty.Register("DelayValueFormat", typeof(string), typeof(DevicePropertiesAlarmStandard),
                new PropertyMetadata(LORRIRIA.Properties.DevicePropertiesAlarmRes.AlarmDelayNumShortFormat));

        public string DelayValueFormat
        {
            get { return (string)GetValue(DelayValueFormatProperty); }
        }

        private static void OnAlarmFeaturesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UpdateAlarmDelaySettings(d as DevicePropertiesAlarmStandard);
        }

        /// <summary>
        /// Leaves both derived properties unchanged when props is not this control type or
        /// AlarmFeatures is null. With HasCumulativeAlarmDelay true, MaxDelayValue becomes 76 days
        /// and the format becomes AlarmDelayNumFormat; with it false, they become 12 hours and
        /// AlarmDelayNumShortFormat.
        /// </summary>
        private static void UpdateAlarmDelaySettings(DevicePropertiesAlarmStandard props)
        {
            VelleNix.Device.AlarmFeatures alarmFeatures = null;
            if (props != null)
            {
                alarmFeatures = props.AlarmFeatures;
            }

            if (alarmFeatures != null)
            {
                props.SetValue(MaxDelayValueProperty, props.AlarmFeatures.HasCumulativeAlarmDelay ? TimeSpan.FromDays(76) : TimeSpan.FromHours(12.0));
                props.SetValue(DelayValueFormatProperty, props.AlarmFeatures.HasCumulativeAlarmDelay ? LORRIRIA.Properties.DevicePropertiesAlarmRes.AlarmDelayNumFormat : LORRIRIA.Properties.DevicePropertiesAlarmRes.AlarmDelayNumShortFormat);
            }
        }

        /// <summary>
        /// Clears only IsActive and leaves warning state alone; has no effect unless the
        /// DataContext is a Channel.
        /// </summary>
        private void btnClearAlarm_Click(object sender, RoutedEventArgs e)
        {
            var channel = DataContext as VelleNix.Channels.Channel;
            if (channel != null)
            {
                channel.AlarmSettings.Status.IsActive = false;
            }
        }
        private void btnClearWarning_Click(object sender, RoutedEventArgs e)
        {
            var channel = DataContext as VelleNix.Channels.Channel;
            if (channel != null)
            {
                channel.AlarmSettings.Status.IsWarnActive = false;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Copies the handler to a local first, so a subscriber removed between the null check and
        /// the call cannot cause a null reference.
        /// </summary>
        protected void OnPropertyChanged(string s)
        {
            var propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(s));
            }
        }
    }
}
