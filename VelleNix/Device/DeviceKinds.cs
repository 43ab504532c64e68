using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using VelleNix.Communications;

namespace VelleNix
{
    /// <summary>A USB logger without display.</summary>
    public class Device_1000R : Device
    {
        public Device_1000R(ModelInformation model, DeviceConfiguration config, CommStream stream)
            : base(model, config, stream)
        {
        }

        /// <summary>The attached USB logger of that serial number (USB loggers are never wireless).</summary>
        public static Device_1000R FindDevice(string serialNumber, bool includeWireless)
        {
            // Serial numbers match regardless of case. The first match is returned, or null if
            // none is attached.
            return DeviceFactory.Devices.OfType<Device_1000R>().FirstOrDefault(d => string.Equals(d.SerialNumber, serialNumber, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The logger's clock, in local time.</summary>
        public DateTime LocalDateTime => ClockTime;

        /// <summary>Runs the battery passivation test: a load is put on the battery and the level read back.</summary>
        public void PassivationTest()
        {
            // The reply replaces the configuration. PowerStatus is then announced so listeners
            // read the new battery level.
            Run(() => config = DeviceConfiguration.FromBytes(Stream.Request(LoggerCommand.BatteryPassivation, null)));
            OnPropertyChanged(nameof(PowerStatus));
        }

        protected override DeviceFeatures CreateFeatures()
        {
            var features = base.CreateFeatures();
            features.CanPerformBatteryPassivationTest = true;
            return features;
        }
    }

    /// <summary>The CO2 logger: its sensor is calibrated by the logger against fresh air (zero point) or nitrogen.</summary>
    public class DL5052A : Device, Definitions.ICO2
    {
        public DL5052A(ModelInformation model, DeviceConfiguration config, CommStream stream)
            : base(model, config, stream)
        {
        }

        /// <summary>
        /// The logger's reply becomes the new configuration, as it does for the nitrogen
        /// calibration.
        /// </summary>
        public void TriggerFreshAirCalibration() => Run(() => config = DeviceConfiguration.FromBytes(Stream.Request(LoggerCommand.FreshAirCalibration, null)));

        public void TriggerNitrogenCalibration() => Run(() => config = DeviceConfiguration.FromBytes(Stream.Request(LoggerCommand.NitrogenCalibration, null)));

        /// <summary>The CO2 channel (0 to 2000 ppm), then the others.</summary>
        protected override IEnumerable<Channels.Channel> CreateChannels()
        {
            // Skip(1) drops whatever channel the base lists first and puts the CO2 channel in its
            // place as number 1.
            return new[] { new Channels.Channel(1, "CO2", Units.PPM.Instance, new ValueRange(0, 2000), 1) }.Concat(base.CreateChannels().Skip(1));
        }
    }

    /// <summary>A logger with a display: its screen can be read and its buttons pressed from the program.</summary>
    public class Device_2000Series : Device
    {
        public Device_2000Series(ModelInformation model, DeviceConfiguration config, CommStream stream)
            : base(model, config, stream)
        {
        }

        protected override DeviceFeatures CreateFeatures()
        {
            var features = base.CreateFeatures();
            features.HasDisplay = true;
            features.HasEngineeringUnits = true;
            features.PushbuttonType = DevicePushbuttonType.Timed;
            return features;
        }

        /// <summary>Reads the display as a bitmap; null when the logger sends no image.</summary>
        public Bitmap GetDisplayImage()
        {
            byte[] image = null;
            Run(() => image = Stream.Request(LoggerCommand.ReadDisplay, null));
            // A null or empty reply returns null instead of reaching the Bitmap constructor, which
            // would throw.
            if (image == null || image.Length == 0) return null;
            using (var ms = new MemoryStream(image))
            {
                using (var decoded = new Bitmap(ms))
                {
                    // A GDI+ bitmap built from a stream needs that stream for its whole lifetime.
                    // Copying it lets both the stream and the decoded bitmap be disposed here.
                    return new Bitmap(decoded);
                }
            }
        }

        /// <summary>Presses a display button (its code).</summary>
        public void SendUICommand(byte button)
        {
            // The payload is the single button code.
            Run(() => Stream.Request(LoggerCommand.PressButton, new[] { button }));
        }
    }

    public class CTL2000 : Device_2000Series
    {
        public CTL2000(ModelInformation model, DeviceConfiguration config, CommStream stream)
            : base(model, config, stream)
        {
        }
    }

    /// <summary>Pressure logger: its sensor is linearised with coefficients kept in the logger (a block of doubles).</summary>
    public class PR140 : Device_2000Series
    {
        /// <summary>
        /// Key of the configuration block holding the coefficients as consecutive 8-byte doubles.
        /// </summary>
        private const int LinearisationBlock = 0x140;

        public PR140(ModelInformation model, DeviceConfiguration config, CommStream stream)
            : base(model, config, stream)
        {
        }

        public IList<double> LinearisationCoefficients { get; private set; } = new List<double>();

        /// <summary>Writes the coefficients; when <paramref name="verify"/> they are read back and compared.</summary>
        public void WriteLinearisationCoefficients(bool verify)
        {
            Run(() =>
            {
                // The snapshot is taken before writing. It is compared with
                // LinearisationCoefficients as they stand after WriteConfiguration returns.
                var written = LinearisationCoefficients.ToArray();
                WriteConfiguration();
                if (verify && !LinearisationCoefficients.SequenceEqual(written))
                {
                    throw new CommunicationException("The coefficients read back differ from the ones written.");
                }
            });
        }

        protected override void ApplyChannelSettings()
        {
            base.ApplyChannelSettings();
            // Only whole doubles are read: a 20-byte block gives 2 coefficients. Without the block
            // the list is empty.
            LinearisationCoefficients = config.Blocks.TryGetValue(LinearisationBlock, out var block)
                ? Enumerable.Range(0, block.Length / 8).Select(i => BitConverter.ToDouble(block, i * 8)).ToList()
                : new List<double>();
        }

        protected override void SyncChannelSettings()
        {
            base.SyncChannelSettings();
            config.Blocks[LinearisationBlock] = LinearisationCoefficients.SelectMany(BitConverter.GetBytes).ToArray();
        }
    }
}
