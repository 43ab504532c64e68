/*
 * Builds the text shown for a device's readings: a main figure, optionally followed by extra items
 * in parentheses, such as the trigger count and wraps, joined with the current culture's list
 * separator. Only the first bound value is used, and it must be a Device for which IsMine()
 * returns true. The converter parameter is parsed as a bool that turns the wraps item on or off,
 * and it defaults to on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VelleNix;
using LORRIRIA;
using static VelleNix.Device;
using System.Windows.Data;
using WPFLocalizeExtension.Engine;

namespace LORRIRIA
{
    sealed partial class DeviceReadingsDescriptionConverter : System.Windows.Data.IMultiValueConverter
    {
        static readonly DeviceReadingsDescriptionConverter instance = new DeviceReadingsDescriptionConverter();
        public static DeviceReadingsDescriptionConverter Instance
        {
            get { return instance; }
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns null when values is empty, when the first value is not a Device, or when the
            // device fails IsMine().
            if (values.Length == 0) { return null; }

            Device device = values[0] as Device;
            if (device == null || !device.IsMine()) { return null; }

            bool useWrapsFlag;
            // bool.TryParse fails on a null parameter or on text other than "true" or "false", so
            // in those cases wraps are shown.
            if (!bool.TryParse(parameter?.ToString(), out useWrapsFlag))
            {
                useWrapsFlag = true;
            }

            string readingsDescription;
            List<string> additionalItems = new List<string>();

            int readings = device.Readings;
            int triggerCount = device.TriggerCount;
            int wraps = device.Wraps;

            // Singular and plural resource formats are chosen by count. For exactly one wrap, a
            // fixed resource with no number is used instead.
            string triggers = (triggerCount == 1) ? string.Format(LORRIRIA.Properties.Resources.TriggerNumFormat, triggerCount) :
                string.Format(LORRIRIA.Properties.Resources.TriggersNumFormat, triggerCount);

            string wrapString = (wraps == 1) ? LORRIRIA.Properties.Resources.WrapSingle :
                string.Format(LORRIRIA.Properties.Resources.WrapsMultiFormat, wraps);

            // If the device has no trigger, or its trigger type does not display a trigger count,
            // the readings number is the main text and a positive trigger count goes in the
            // parentheses. Otherwise the trigger text replaces the readings number entirely.
            if (!device.Features.TriggerFeatures.HasTrigger || !device.Features.TriggerFeatures.TriggerType.DisplaysTriggerCount())
            {
                readingsDescription = readings.ToString();
                if (triggerCount > 0)
                {
                    additionalItems.Add(triggers);
                }
            }
            else
            {
                readingsDescription = triggers;
            }

            // Wraps are added only when the parameter allows them and the count is positive.
            if (useWrapsFlag && wraps > 0)
            {
                additionalItems.Add(wrapString);
            }

            if (additionalItems.ListAny())
            {
                // The separator is padded with spaces on both sides. For example, a list separator
                // of "," gives " , " between items.
                string separator = string.Format(" {0} ",
                    LocalizeDictionary.Instance.Culture.TextInfo.ListSeparator);
                readingsDescription += string.Format(" ({0})", 
                    string.Join(separator, additionalItems));
            }

            return readingsDescription;
        }
    }
}
