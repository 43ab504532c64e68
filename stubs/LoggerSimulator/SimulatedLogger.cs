// Stand-in for the logger hardware: a simulated data logger at the far end of a USB link.
// It keeps the configuration written to it, records readings at its reading rate from its start
// time, and answers the commands of the real loggers (start, stop, download, realtime, reset,
// configuration/calibration/unit/alarm writes, serial number, display screenshot, buttons, firmware image (revision from
// its first bytes), battery passivation (loggers without display), zero-air and nitrogen calibration (the CO2 model)).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using VelleNix.Communications;

namespace VelleNix.Simulation
{
    public sealed class SimulatedLogger : ILoggerLink
    {
        private readonly object sync = new object();
        private ModelInformation model;
        private DeviceConfiguration config;
        private DateTime? stoppedAtUtc;
        private DateTime? buttonPressedUtc;
        private byte lastButton;

        public SimulatedLogger(string portName, Device.DeviceModel deviceModel, uint subtype, string serialNumber, int channels)
        {
            PortName = portName;
            model = new ModelInformation(deviceModel, subtype, new Version(1, 0));
            config = DeviceConfiguration.CreateDefault(channels);
            config.SerialNumber = serialNumber;
            if (DeviceFactory.Create(model, config, null).Features.AlarmFeatures.HasAlarm)
            {
                // a model with alarms keeps an alarm block per channel (all off until one is written)
                config.AlarmBlocks = config.AlarmBlocks.Select(_ => new Configuration.AlarmSettingsConfigParameter().Bytes).ToArray();
            }

            IsConnected = true;
        }

        public string PortName { get; }

        public bool IsConnected { get; set; }

        public string SerialNumber => config.SerialNumber;

        /// <summary>Battery passivation tests run (a load put on the battery).</summary>
        public int PassivationTests { get; private set; }

        /// <summary>The sensor calibrations the CO2 model ran, newest last.</summary>
        public List<LoggerCommand> GasCalibrations { get; } = new List<LoggerCommand>();

        /// <summary>Presses the logger's start button (push-button start).</summary>
        public void PressStartButton()
        {
            lock (sync)
            {
                if (config.State == LoggerState.Armed && config.IsPushbuttonEnabled)
                {
                    buttonPressedUtc = DateTime.UtcNow;
                    config.StartDate = buttonPressedUtc.Value.AddSeconds(config.PushbuttonDelaySeconds);
                }
            }
        }

        public byte[] Exchange(LoggerCommand command, byte[] payload, Action<int> progress)
        {
            if (!IsConnected)
            {
                throw new IOException($"{PortName}: no logger.");
            }

            lock (sync)
            {
                switch (command)
                {
                    case LoggerCommand.ReadModel:
                        return model.Bytes;
                    case LoggerCommand.ReadConfiguration:
                        return Status().ToBytes();
                    case LoggerCommand.WriteConfiguration:
                        var written = DeviceConfiguration.FromBytes(payload);
                        written.State = config.State;
                        written.MaxReadings = config.MaxReadings;
                        written.BatteryLife = config.BatteryLife;
                        if (config.State != LoggerState.Ready)
                        {
                            written.StartDate = config.StartDate;
                        }

                        config = written;
                        return Status().ToBytes();
                    case LoggerCommand.Start:
                        stoppedAtUtc = null;
                        buttonPressedUtc = null;
                        config.Wraps = 0;
                        config.State = config.IsPushbuttonEnabled || config.StartDate > DateTime.UtcNow ? LoggerState.Armed : LoggerState.Running;
                        return Status().ToBytes();
                    case LoggerCommand.Stop:
                        var s = Status();
                        if (s.State == LoggerState.Running || s.State == LoggerState.Armed)
                        {
                            stoppedAtUtc = DateTime.UtcNow;
                            config.State = s.State == LoggerState.Armed ? LoggerState.Ready : LoggerState.Stopped;
                        }

                        return Status().ToBytes();
                    case LoggerCommand.Reset:
                        config.State = LoggerState.Ready;
                        config.StartDate = DateTime.MinValue;
                        config.StopDate = DateTime.MinValue;
                        stoppedAtUtc = null;
                        return Status().ToBytes();
                    case LoggerCommand.ReadData:
                        var block = Recorded();
                        progress?.Invoke(100);
                        return block.ToBytes();
                    case LoggerCommand.ReadRealtime:
                        var now = new ReadingBlock { FirstReadingUtc = DateTime.UtcNow, RateSeconds = config.ReadingRateSeconds };
                        now.Values.Add(Measure(DateTime.UtcNow));
                        return now.ToBytes();
                    case LoggerCommand.WriteSerialNumber:
                        config.SerialNumber = Encoding.ASCII.GetString(payload);
                        return Status().ToBytes();
                    case LoggerCommand.ReadDisplay:
                        return Display();
                    case LoggerCommand.PressButton:
                        lastButton = payload[0];
                        return new byte[0];
                    case LoggerCommand.WriteFirmware:
                        if (payload == null || payload.Length < 2)
                        {
                            throw new IOException("Firmware image rejected.");
                        }

                        for (int p = 25; p <= 100; p += 25) progress?.Invoke(p);
                        model.UpdateRevision(new Version(payload[0], payload[1]));
                        return new[] { (byte)model.Revision.Major, (byte)model.Revision.Minor };
                    case LoggerCommand.BatteryPassivation:
                        if ((model.Subtype & DeviceFactory.DisplaySubtypeFlag) != 0)
                        {
                            throw new IOException($"{PortName}: this model has no battery passivation.");
                        }

                        PassivationTests++;
                        return Status().ToBytes();
                    case LoggerCommand.FreshAirCalibration:
                    case LoggerCommand.NitrogenCalibration:
                        if (model.Model != Device.DeviceModel.DL5052A)
                        {
                            throw new IOException($"{PortName}: this model has no CO2 sensor.");
                        }

                        GasCalibrations.Add(command);
                        config.CalibrationDate = DateTime.UtcNow;
                        return Status().ToBytes();
                    default:
                        return new byte[0];
                }
            }
        }

        /// <summary>The configuration with the state the logger is in now (started, delayed, stopped at its stop date or reading).</summary>
        private DeviceConfiguration Status()
        {
            var nowUtc = DateTime.UtcNow;
            if (config.State == LoggerState.Armed && (!config.IsPushbuttonEnabled || buttonPressedUtc.HasValue))
            {
                config.State = config.StartDate <= nowUtc ? LoggerState.Running : LoggerState.Armed;
            }

            var times = RecordedTimes(nowUtc, out bool finished);
            if (finished && config.State == LoggerState.Running)
            {
                config.State = LoggerState.Stopped;
            }

            var c = config.Clone();
            c.ReadingCount = times.Count;
            c.Wraps = config.Wraps;
            return c;
        }

        /// <summary>Times of the readings held in memory.</summary>
        private List<DateTime> RecordedTimes(DateTime nowUtc, out bool finished)
        {
            finished = false;
            var result = new List<DateTime>();
            if (config.State == LoggerState.Ready || config.State == LoggerState.Armed && !buttonPressedUtc.HasValue || config.StartDate == DateTime.MinValue)
            {
                return result;
            }

            var endUtc = stoppedAtUtc ?? nowUtc;
            if (config.StopDate != DateTime.MinValue && config.StopDate < endUtc)
            {
                endUtc = config.StopDate;
                finished = true;
            }

            if (endUtc < config.StartDate)
            {
                return result;
            }

            long count = (long)Math.Floor((endUtc - config.StartDate).TotalSeconds / config.ReadingRateSeconds + 1e-9) + 1;
            long limit = config.StopReading > 0 ? config.StopReading : config.MaxReadings;
            long first = 0;
            if (count >= limit)
            {
                if (config.IsWrapEnabled && config.StopReading <= 0)
                {
                    first = count - limit;
                    config.Wraps = (int)(first / limit) + 1;
                }
                else
                {
                    finished = true;
                }

                count = limit;
            }

            for (long i = 0; i < count; i++)
            {
                result.Add(config.StartDate.AddSeconds((first + i) * config.ReadingRateSeconds));
            }

            return result;
        }

        private ReadingBlock Recorded()
        {
            var times = RecordedTimes(DateTime.UtcNow, out _);
            var block = new ReadingBlock { FirstReadingUtc = times.FirstOrDefault(), RateSeconds = config.ReadingRateSeconds };
            foreach (var t in times)
            {
                block.Values.Add(Measure(t));
            }

            return block;
        }

        /// <summary>What the sensors read at a time: a slow swing around a level per channel.</summary>
        private double[] Measure(DateTime utc)
        {
            double t = (utc - new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
            // The readings are computed from the clock, not measured. Channel c reads 20 + 10c
            // plus a sine swing of ±2 with a 600-second period, so channel 1 always stays between
            // 28 and 32, rounded to two decimals.
            return Enumerable.Range(0, config.Calibration.Length).Select(c => Math.Round(20 + 10 * c + 2 * Math.Sin(2 * Math.PI * t / 600 + c), 2)).ToArray();
        }

        private byte[] Display()
        {
            // The screenshot is drawn by the stub as a 404×212 PNG showing the serial number, the
            // state, one line per channel and the last button pressed; it is not a picture of a
            // real logger's screen.
            using (var bmp = new Bitmap(404, 212))
            using (var g = Graphics.FromImage(bmp))
            using (var font = new Font(FontFamily.GenericMonospace, 14))
            using (var ms = new MemoryStream())
            {
                g.Clear(Color.White);
                var values = Measure(DateTime.UtcNow);
                g.DrawString($"{config.SerialNumber}  {Status().State}", font, Brushes.Black, 4, 4);
                for (int i = 0; i < values.Length; i++)
                {
                    g.DrawString($"CH{i + 1}: {values[i]:0.0}", font, Brushes.Black, 4, 40 + 28 * i);
                }

                g.DrawString($"[{lastButton}]", font, Brushes.Gray, 340, 180);
                bmp.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }
    }
}
