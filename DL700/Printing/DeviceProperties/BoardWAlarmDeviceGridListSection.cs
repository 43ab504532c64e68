/*
 * Prints the alarm section for board-type devices, overriding the subsections of the standard
 * alarm section. For each channel it adds three subsections in order. The first holds the alarm
 * status and carries the channel heading. The second holds the high and low setpoints converted
 * for display, with their unit label and enabled flags. The third holds the alarm delay and, when
 * the device supports it, the cumulative-delay flag. A device with no channels yields an empty
 * list.
 */
using VelleNix;
using System;
using System.Collections.Generic;
using System.Printing;
using System.Text;

namespace LORRIRIA.Printing.DeviceProperties
{
    public class BoardWAlarmDeviceGridListSection : StandardAlarmDeviceGridListSection
    {
        public override IEnumerable<GridListSubsection> GetSubsections(Device source)
        {
            //Create page lists
            var subsections = new List<GridListSubsection>();

            // Numbers the channel headings from 1; the post-increment gives the first channel 1,
            // the second 2, and so on.
            int subsectionCount = 1;
            foreach (var channel in source.Channels)
            {
                GridListSubsection alarmStatusPage = new GridListSubsection();
                // Only this first subsection of each channel gets a heading, so the setpoint and
                // delay subsections that follow print under it.
                alarmStatusPage.Heading = channel.ToHeadingFormat(subsectionCount++);

                var alarmSettings = channel.AlarmSettings;

                var alarmStatusEntry = new AlarmStatusGridListEntryGenerator().GenerateEntry(LORRIRIA.Properties.DevicePropertiesAlarmRes.AlarmStatus, alarmSettings.Status.IsActive);
                alarmStatusPage.Entries = new GridListEntry[] { alarmStatusEntry };
                subsections.Add(alarmStatusPage);

                GridListSubsection bounds = new GridListSubsection();
                List<GridListEntry> temperatureEntries = new List<GridListEntry>();

                // Unit label for the channel's preferred unit, taking engineering-unit status into
                // account. The parameter true is passed the same way to the setpoint conversions
                // below.
                string unitLabel = (string)UnitToPrefUnitLabelConverter.Instance.Convert(new object[] { channel, source.EngineeringUnitStatus }, typeof(string), true, System.Globalization.CultureInfo.CurrentCulture);
                UnitConverter converter = new UnitConverter();
                var generator = new DeviceSampleDelayRolloverGLEGenerator();

                // Raw setpoints go through UnitConverter together with the channel, reading
                // interval in seconds and engineering-unit status. The cast requires the converter
                // to return a double.
                var highValue = (double)converter.Convert(new object[] { alarmSettings.AlarmSetpoint.High, channel, source.ReadingRate.Seconds, source.EngineeringUnitStatus }, typeof(double), true, System.Globalization.CultureInfo.CurrentCulture);
                var lowValue = (double)converter.Convert(new object[] { alarmSettings.AlarmSetpoint.Low, channel, source.ReadingRate.Seconds, source.EngineeringUnitStatus }, typeof(double), true, System.Globalization.CultureInfo.CurrentCulture);

                // Each setpoint row shows the value with its unit and whether that limit's alarm
                // is enabled.
                temperatureEntries.Add(generator.GenerateEntry(LORRIRIA.Properties.Resources.HighSetpointColon, highValue, unitLabel, alarmSettings.Status.IsHighAlarmEnabled));
                temperatureEntries.Add(generator.GenerateEntry(LORRIRIA.Properties.Resources.LowSetpointColon, lowValue, unitLabel, alarmSettings.Status.IsLowAlarmEnabled));
                bounds.Entries = temperatureEntries;
                subsections.Add(bounds);

                GridListSubsection alarmSettingsPage = new GridListSubsection();
                var miscEntries = new List<GridListEntry>();

                miscEntries.Add(new DeviceOnForGLEGenerator().GenerateEntry(alarmSettings.Delay));

                // The cumulative-delay row is added only for devices that report this alarm
                // feature.
                if (source.Features.AlarmFeatures.HasCumulativeAlarmDelay)
                {
                    miscEntries.Add(new BooleanGridListEntryGenerator().GenerateEntry(LORRIRIA.Properties.DevicePropertiesAlarmRes.UseCumulativeAlarmDelayColon, alarmSettings.Status.IsCumulativeDelayEnabled));
                }

                alarmSettingsPage.Entries = miscEntries;
                subsections.Add(alarmSettingsPage);
            }

            return subsections;
        }
    }
}
