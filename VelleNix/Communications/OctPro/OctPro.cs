using System;
using System.Collections.Generic;
using System.Linq;
using VelleNix.Channels;
using VelleNix.Configuration;

namespace VelleNix.Communications.OctPro
{
    /// <summary>What an OctPro input channel measures.</summary>
    public enum ChannelMode
    {
        Disabled = 0,
        Current24,
        Voltage50mV,
        Voltage10V,
        NTC12252,
        NTC210K,
        PT1002,
        PT1003,
        PT1004,
        TCTypeJ,
        TCTypeK,
        TCTypeT,
        TCTypeE,
        TCTypeR,
        TCTypeS,
        TCTypeN,
        TCTypeB,
        Frequency,
        Pulse,
        EventLevel
    }

    /// <summary>An input of the OctPro: its mode decides whether it records; it always has an alarm block.</summary>
    [Serializable]
    public class OctProChannel : Channel
    {
        private ChannelMode mode;

        /// <summary>
        /// Defaults to a ±10 V range at 0.001 resolution. Every input gets its own alarm block.
        /// </summary>
        public OctProChannel(int number)
            : base(number, "Input", Units.Volts.Instance, new ValueRange(-10, 10), 0.001)
        {
            AlarmSettingsConfigParameter = new AlarmSettingsConfigParameter();
        }

        public ChannelMode Mode
        {
            get => mode;
            set
            {
                // Mode also drives Enabled, so only non-Disabled inputs take part in the reading
                // layout of TranslateDataToReading.
                mode = value;
                Enabled = value != ChannelMode.Disabled;
                OnPropertyChanged(nameof(Mode));
            }
        }
    }

    /// <summary>The OctPro eight-input analog logger (and its ambient channel); its readings come as 16-bit values per enabled channel.</summary>
    public class OctProAnalog : Device
    {
        public const int InputCount = 8;

        public OctProAnalog(ModelInformation model, DeviceConfiguration config, CommStream stream)
            : base(model, config, stream)
        {
        }

        public TimeSpan TimeZoneOffset { get; set; }

        public ModelRevision HardwareRevision { get; set; }

        public ModelRevision DigitalHardwareVersion { get; set; }

        public ModelRevision DigitalSoftwareVersion { get; set; }

        public ModelRevision KernelVersion { get; set; }

        protected override IEnumerable<Channel> CreateChannels()
        {
            // Inputs are numbered 1 to 8. The ambient channel is number 9 and is a plain Channel,
            // so it has no Mode.
            return Enumerable.Range(1, InputCount).Select(i => (Channel)new OctProChannel(i))
                .Concat(new[] { new Channel(InputCount + 1, "Ambient", Units.TemperatureC.Instance, new ValueRange(-40, 85), 0.01) });
        }

        /// <summary>Takes a configuration block (as read from a file or the logger) into the device.</summary>
        public void UpdateConfigurationParameters(byte[] configuration)
        {
            // The configuration is replaced before ApplyChannelSettings so the channels take the
            // new block. A null property name tells listeners that every property may have
            // changed.
            config = DeviceConfiguration.FromBytes(configuration);
            ApplyChannelSettings();
            OnPropertyChanged(null);
        }

        /// <summary>Readings as 16-bit little-endian values, one per enabled channel, from the start date at the reading rate; calibration applied.
        /// A reading holds a value for every channel of the device (no data for the disabled ones).</summary>
        public override Dataset TranslateDataToReading(byte[] data, bool isRealtime = false, ReadingRateInfo readingRate = null)
        {
            var channels = Channels.Where(c => c.Enabled).ToList();
            // Each reading holds 2 bytes per enabled channel, and a trailing partial reading is
            // ignored. The count is capped by Readings when that is positive. For example, 3
            // enabled channels and 20 bytes give 3 readings.
            int count = Readings > 0 ? Math.Min(Readings, data.Length / (2 * channels.Count)) : data.Length / (2 * channels.Count);
            var rate = readingRate ?? ReadingRate;
            var readings = new List<ReadingValue>(count);
            for (int r = 0; r < count; r++)
            {
                // Every device channel starts as NoData, so a value's index matches its index in
                // Channels.
                var values = Channels.Select(c => new ReadingData(0, ReadingStatus.NoData)).ToList();
                for (int c = 0; c < channels.Count; c++)
                {
                    // Readings are stored one after another, channels interleaved within each
                    // reading. For reading 1, enabled channel 2 of 3, the offset is (1*3+2)*2 =
                    // 10. Values are signed.
                    double raw = BitConverter.ToInt16(data, (r * channels.Count + c) * 2);
                    var cal = channels[c].Calibration;
                    // With two or more coefficients, cal[1] is the gain and cal[0] the offset: raw
                    // 100 with [0.5, 2] gives 200.5. With one coefficient only the offset is
                    // added.
                    values[Channels.IndexOf(channels[c])] = new ReadingData(cal.Count > 1 ? raw * cal[1] + cal[0] : raw + cal[0], ReadingStatus.OK);
                }

                readings.Add(new ReadingValue(values, StartDate.AddSeconds(r * rate.Seconds)));
            }

            return new Dataset(this, rate, readings, isRealtime);
        }
    }
}
