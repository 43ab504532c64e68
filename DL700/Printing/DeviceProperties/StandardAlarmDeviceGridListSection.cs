/*
 * Builds the alarm section of a logger's printed properties, with one subsection for each channel.
 * Small generators turn each setting into a labelled entry. The subsection holds the alarm status,
 * then the high and low setpoints in the channel's display unit, and then the delay, but only when
 * the model supports one.
 */
using System.Collections.Generic;
using VelleNix;
using LORRIRIA.Properties;

namespace LORRIRIA.Printing.DeviceProperties
{
    /// <summary>A yes/no entry.</summary>
    internal sealed class BooleanGridListEntryGenerator : CompareUpdates
    {
        /// <summary>
        /// Passes the yes and no texts to the base, which picks between them.
        /// </summary>
        public BooleanGridListEntryGenerator() : base(Resources.Yes, Resources.No) { }
    }

    /// <summary>A channel's alarm status: active or off.</summary>
    internal sealed class AlarmStatusGridListEntryGenerator : CompareUpdates
    {
        public AlarmStatusGridListEntryGenerator() : base(Resources.Active, Resources.Off) { }
    }

    /// <summary>Whether the logger has started logging.</summary>
    internal sealed class HasLogStartedGenerator : GridListEntryGenerator<Device>
    {
        public GridListEntry GenerateEntry(Device device)
        {
            // Yes when the logger reports it is running, otherwise No.
            return new GridListEntry(Resources.LoggingColon, device.IsRunning ? Resources.Yes : Resources.No);
        }
    }

    /// <summary>
    /// The alarm settings of each channel of a standard logger: status, high and low setpoints, delay.
    /// </summary>
    public class StandardAlarmDeviceGridListSection : IGridListSection<Device>
    {
        public string Heading
        {
            get { return Resources.Alarm; }
        }

        /// <summary>
        /// Virtual, so a logger family with other alarm settings can give its own subsections.
        /// </summary>
        public virtual IEnumerable<GridListSubsection> GetSubsections(Device source)
        {
            var subsections = new List<GridListSubsection>();
            // Channel numbers in the headings start at 1; the third channel, for example, is
            // headed with 3.
            int count = 1;
            foreach (var channel in source.Channels)
            {
                var settings = channel.AlarmSettings;
                var unit = channel.DisplayUnit.Label;
                var entries = new List<GridListEntry>();
                entries.Add(new AlarmStatusGridListEntryGenerator().GenerateEntry(DevicePropertiesAlarmRes.AlarmStatus, settings.Status.IsActive));
                // Each setpoint entry also receives whether that alarm side is enabled.
                entries.Add(new DeviceSampleDelayRolloverGLEGenerator().GenerateEntry(Resources.HighSetpointColon, settings.AlarmSetpoint.High, unit, settings.Status.IsHighAlarmEnabled));
                entries.Add(new DeviceSampleDelayRolloverGLEGenerator().GenerateEntry(Resources.LowSetpointColon, settings.AlarmSetpoint.Low, unit, settings.Status.IsLowAlarmEnabled));
                // The delay entry is added only for models whose alarm features include a delay.
                if (source.Features.AlarmFeatures.HasAlarmDelay)
                {
                    entries.Add(new DeviceOnForGLEGenerator().GenerateEntry(settings.Delay));
                }
                subsections.Add(new GridListSubsection { Heading = channel.ToHeadingFormat(count++), Entries = entries });
            }
            return subsections;
        }
    }
}
