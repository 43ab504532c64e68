/*
 * Tests logger data handling. A realtime Dataset must number and report the readings added to it.
 * An OctPro analog logger must turn a raw download of the counted size into readings. An alarm
 * settings block must survive being written to bytes and read back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelleNix;
using VelleNix.Configuration;
using Xunit;

public class DatasetTests
{
    /// <summary>
    /// Builds a one-channel reading with status OK at time t.
    /// </summary>
    static Device.ReadingValue Reading(DateTime t, double v) => new Device.ReadingValue(new List<Device.ReadingData> { new Device.ReadingData(v, Device.ReadingStatus.OK) }, t);

    [Fact]
    public void RealtimeReadingsAreNumberedAndReported()
    {
        var start = new DateTime(2026, 1, 1, 8, 0, 0);
        var set = new Dataset(null, new Device.ReadingRateInfo(60), true);
        IList<Device.ReadingValue> reported = null;
        // Each raise replaces reported, so only the last event's readings are checked.
        set.DataPointsAdded += (s, e) => reported = e.Readings;

        set.AddReadings(new[] { Reading(start, 1), Reading(start.AddMinutes(1), 2) });
        set.AddReading(Reading(start.AddMinutes(2), 3));

        // Numbers start at 1 and continue across AddReadings and AddReading.
        Assert.Equal(new[] { 1, 2, 3 }, new[] { set.Readings[0].Number, set.Readings[1].Number, set.Readings[2].Number });
        Assert.Equal(start, set.StartTime);
        Assert.Equal(start.AddMinutes(2), set.EndTime);
        Assert.Equal(start.AddMinutes(1), set.Time[1]);
        // The last event carries only the one reading that AddReading added.
        Assert.Single(reported);
    }

    [Fact]
    public void OctProDownloadHoldsEveryReadingTheLoggerCounted()
    {
        var config = DeviceConfiguration.CreateDefault(9);
        config.ReadingCount = 4;
        var octPro = DeviceFactory.Create(new ModelInformation(Device.DeviceModel.OctProAnalog, 0, new Version(1, 0)), config, null);

        // Four readings times the enabled channels times two bytes, all zeros, is exactly the size
        // the configured count calls for.
        var data = new byte[4 * octPro.Channels.Count(c => c.Enabled) * 2]; // a 16-bit value per enabled channel and reading

        // Four readings must come out, matching config.ReadingCount and the buffer built for it.
        Assert.Equal(4, octPro.TranslateDataToReading(data).Readings.Count);
    }

    [Fact]
    public void AlarmBlockRoundTripsThroughTheLoggersBytes()
    {
        var written = new AlarmSettingsConfigParameter();
        written.Settings.Status.IsEnabled = written.Settings.Status.IsHighAlarmEnabled = true;
        written.Settings.AlarmSetpoint.High = 8.5;
        written.Settings.Delay = TimeSpan.FromMinutes(5);
        // UpdateBytes must run after the settings change, so that Bytes holds the new values
        // before they are read back.
        written.UpdateBytes();

        var read = new AlarmSettingsConfigParameter();
        read.SetBytes(written.Bytes);

        Assert.True(read.Settings.Status.IsHighAlarmEnabled);
        // The low alarm was never enabled, and it stays off after the round trip.
        Assert.False(read.Settings.Status.IsLowAlarmEnabled);
        Assert.Equal(8.5, read.Settings.AlarmSetpoint.High);
        Assert.Equal(TimeSpan.FromMinutes(5), read.Settings.Delay);
    }
}
