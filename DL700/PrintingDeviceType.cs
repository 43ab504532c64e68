using System;
using VelleNix;
using VelleNix.Units;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Printing;
using LORRIRIA.Properties;
using System.Globalization;

namespace LORRIRIA;

/// <summary>
/// Device are on for.
/// </summary>
internal sealed class DeviceOnForGLEGenerator : GridListEntryGenerator<TimeSpan>
{
    /// <summary>
    /// Returns a <see cref="GridListEntry"/> containing the delay label and the uptime.
    /// </summary>
    public GridListEntry GenerateEntry(TimeSpan uptime)
    {
        // The label is the delay text. TimeSpan.ToString gives the constant format, so 1 day 2 h 3
        // min 4 s prints as "1.02:03:04".
        return new GridListEntry
        {
            Name = Resources.DelayColon,
            Value = uptime.ToString()
        };
    }
}

/// <summary>
/// Last device calibration.
/// </summary>
internal sealed class DeviceLastCalibrationGLEGenerator : GridListEntryGenerator<Device>
{
    /// <summary>
    /// Returns a <see cref="GridListEntry"/> containing "Last calibration", and the last calibration date.
    /// </summary>
    public GridListEntry GenerateEntry(Device device)
    {
        return new GridListEntry
        {
            Name = Resources.LastCalibrationColon,
            Value = (string)DeviceToCalDateStringConverter.Instance.Convert(device, typeof(string), null, CultureInfo.CurrentCulture)
        };
    }
}

/// <summary>
/// Next calibration due.
/// </summary>
internal sealed class DeviceNextCalibrationGLEGenerator : GridListEntryGenerator<Device>
{
    /// <summary>
    /// Returns a <see cref="GridListEntry"/> containing "Next calibration due", and the date of the next calibration.
    /// </summary>
    public GridListEntry GenerateEntry(Device device)
    {
        return new GridListEntry
        {
            Name = Resources.NextCalibrationDueColon,
            Value = (string)DeviceToNextCalDueDateStringConverter.Instance.Convert(device, typeof(string), null, CultureInfo.CurrentCulture)
        };
    }
}

/// <summary>
/// Password.
/// </summary>
internal sealed class DevicePasswordGLEGenerator : GridListEntryGenerator<Device>
{
    /// <summary>
    /// Returns a <see cref="GridListEntry"/> containing "Password:", and either "Set" or "Not set".
    /// </summary>
    public GridListEntry GenerateEntry(Device device)
    {
        return new GridListEntry
        {
            Name = Resources.PasswordColon,
            Value = device.IsPasswordSet ? Resources.Set : Resources.Notset
        };
    }
}

/// <summary>
/// Readings or triggers.
/// </summary>
internal sealed class DeviceReadingsTriggersGLEGenerator : GridListEntryGenerator<Device>
{
    /// <summary>
    /// Generates a <see cref="GridListEntry"/> containing the number of readings, or triggers, the device has.
    /// </summary>
    public GridListEntry GenerateEntry(Device device)
    {
        GridListEntry entry = new GridListEntry();
        Device.TriggerFeatures triggerFeatures = device.Features.TriggerFeatures;

        // The trigger count is shown only when the device has a trigger and its trigger type
        // displays a count. Every other device shows its reading count.
        if (triggerFeatures.HasTrigger && triggerFeatures.TriggerType.DisplaysTriggerCount())
        {
            entry = new GridListEntry(Resources.TriggersColon, device.TriggerCount.ToString());
        }
        else
        {
            entry = new GridListEntry(Resources.ReadingsColon, device.Readings.ToString());
        }

        return entry;
    }
}

/// <summary>
/// Sample, Delay, and Rollover.
/// </summary>
internal sealed class DeviceSampleDelayRolloverGLEGenerator : TitledGridListEntryGenerator<double, string, bool>
{
    /// <summary>
    /// Generates a <see cref="GridListEntry"/> containing "Sample", "Delay", and "Rollover" .
    /// </summary>
    public GridListEntry GenerateEntry(string title, double time, string unit, bool enabled)
    {
        var entry = new GridListEntry();

        entry.Name = title;
        //{0} = sampling interval, {1} = sampling unit, {2} = 'Enabled' or 'Disabled'
        entry.Value = string.Format("{0} {1} ({2})", time, unit, enabled ? Resources.Enabled : WorkflowsRes.Disabled);

        return entry;
    }
}

/// <summary>
/// Sampling/Delay/Rollover.
/// </summary>
internal sealed class DeviceTimeUnitGLEGenerator : TitledGridListEntryGenerator<double, Unit>
{
    /// <summary>
    /// Generates the <see cref="Unit"/> <see cref="GridListEntry"/> object.
    /// </summary>
    public GridListEntry GenerateEntry(string header, double value, Unit timeUnit)
    {
        // Uses only the unit's Label text, so two units with the same label print identically.
        return GenerateEntry(header, value, timeUnit.Label);
    }

    /// <summary>
    /// Generates the <see cref="GridListEntry"/> object. 
    /// </summary>
    /// <param name="title">Label for the entry.</param>
    /// <param name="time">The value of the entry.</param>
    /// <param name="unit">The time unit of the entry.</param>
    public GridListEntry GenerateEntry(string title, double time, string unit)
    {
        var entry = new GridListEntry();

        entry.Name = title;
        // For example, 30 and "min" give "30 min".
        entry.Value = string.Format("{0} {1}", time, unit);

        return entry;
    }
}

/// <summary>
/// Wraparound.
/// </summary>
internal sealed class DeviceWrapAroundGLEGenerator : GridListEntryGenerator<Device>
{
    /// <summary>
    /// Generates the <see cref="GridListEntry"/> shown in the print preview, showing if the selected device has wraparound enabled or not.
    /// </summary>
    public GridListEntry GenerateEntry(Device device)
    {
        GridListEntry entry = new GridListEntry();
        entry.Name = Resources.WraparoundColon;
        // The wrap count is only shown when wrapping is enabled. Otherwise the value is just the
        // Off text.
        if (device.IsWrapEnabled)
        {
            //On = 4x
            entry.Value = string.Format("{0} {1}", Resources.On, (string)WrapCountToStringConverter.Instance.Convert(device.Wraps, typeof(string), null, CultureInfo.CurrentCulture));
        }
        else
        {
            entry.Value = Resources.Off;
        }
        return entry;
    }
}
