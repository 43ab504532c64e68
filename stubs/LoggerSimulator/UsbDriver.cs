// Stand-in for the USB bridge drivers (CP2110 HID / CP2102), the serial ports, and the loggers plugged into them.
// The loggers attached are chosen by the environment variable VELLENIX_SIMULATED_LOGGERS: entries
// "Model:SerialNumber:Channels[:Subtype[:W]][@Port]" separated by ';', for example
// "TempLogger:SIM0001:2;CTL2000:SIM0002:1:80;TempLogger:SIM0003:1@COM3" (subtype 80: a logger with a display,
// 40: a wireless board logger); W puts the logger in range of a simulated RFC1000 radio interface instead of on its
// own USB port; @Port puts it on that serial port instead. Tests attach and detach loggers directly.
using System;
using System.Collections.Generic;
using System.Linq;
using VelleNix.Simulation;

namespace VelleNix.Communications
{
    public static class UsbDriver
    {
        public const string Setting = "VELLENIX_SIMULATED_LOGGERS";

        private static readonly List<ILoggerLink> loggers = new List<ILoggerLink>();
        private static readonly List<ILoggerLink> serialLoggers = new List<ILoggerLink>();
        private static SimulatedRadio radio;
        private static bool loaded;
        private static int ports;

        /// <summary>The links of the loggers plugged in by USB now.</summary>
        public static IEnumerable<ILoggerLink> Enumerate() => Connected(loggers);

        /// <summary>The links of the loggers on serial ports now.</summary>
        public static IEnumerable<ILoggerLink> EnumerateSerial() => Connected(serialLoggers);

        private static IEnumerable<ILoggerLink> Connected(List<ILoggerLink> links)
        {
            lock (loggers)
            {
                if (!loaded)
                {
                    loaded = true;
                    Load(Environment.GetEnvironmentVariable(Setting));
                }

                return links.Where(l => l.IsConnected).ToList();
            }
        }

        /// <summary>Plugs in a simulated logger by USB, or on a serial port if one is named.</summary>
        public static SimulatedLogger Attach(Device.DeviceModel model, string serialNumber, int channels, uint subtype = 0, string serialPort = null)
        {
            lock (loggers)
            {
                loaded = true;
                var logger = new SimulatedLogger(serialPort ?? $"SIM{++ports}", model, subtype, serialNumber, channels);
                (serialPort == null ? loggers : serialLoggers).Add(logger);
                return logger;
            }
        }

        /// <summary>Brings a simulated wireless logger into range of the (simulated) radio interface, plugging that in first.</summary>
        public static SimulatedLogger AttachWireless(Device.DeviceModel model, string serialNumber, int channels, uint subtype = 0)
        {
            lock (loggers)
            {
                loaded = true;
                if (radio == null || !radio.IsConnected)
                {
                    radio = new SimulatedRadio($"SIM{++ports}", 0x1234_0000UL);
                    loggers.Add(radio);
                }

                var logger = new SimulatedLogger($"SIM{++ports}", model, subtype, serialNumber, channels);
                radio.Add((ushort)ports, logger);
                return logger;
            }
        }

        /// <summary>The simulated radio interface, if one is plugged in.</summary>
        public static SimulatedRadio Radio => radio;

        /// <summary>Unplugs a simulated logger (or takes it out of radio range).</summary>
        public static void Detach(SimulatedLogger logger)
        {
            lock (loggers)
            {
                logger.IsConnected = false;
                loggers.Remove(logger);
                serialLoggers.Remove(logger);
            }
        }

        public static string DriverVersion(string bridge) => "simulated 1.0";

        public static string LibraryVersion(string bridge) => "simulated 1.0";

        private static void Load(string setting)
        {
            foreach (var entry in (setting ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var at = entry.Split('@');
                var parts = at[0].Split(':');
                var model = (Device.DeviceModel)Enum.Parse(typeof(Device.DeviceModel), parts[0].Trim(), true);
                var serial = parts.Length > 1 ? parts[1].Trim() : $"SIM{loggers.Count + 1:0000}";
                int channels = parts.Length > 2 ? int.Parse(parts[2]) : 1;
                uint subtype = parts.Length > 3 ? Convert.ToUInt32(parts[3], 16) : 0;
                if (parts.Length > 4 && parts[4].Trim().Equals("W", StringComparison.OrdinalIgnoreCase))
                {
                    AttachWireless(model, serial, channels, subtype);
                }
                else
                {
                    Attach(model, serial, channels, subtype, at.Length > 1 ? at[1].Trim() : null);
                }
            }
        }
    }
}
