// Stand-in for the RFC1000 radio interface (USB) and the wireless loggers in its range.
// It answers the radio frames of VelleNix.Communications.MiWi.RadioFrame: who is in range, logger
// commands passed on to a simulated logger, and radio messages (buzz, reset, ...) which it records. A logger in range
// answers a ping ([0x00 0x79]), a route request ([0x00 0x7A]: the next hop towards the interface, see Routes) and a
// network report request ([0x00 0x7B]: one report per other logger in range, with its RSSI). A firmware image sent to
// the interface sets its revision (the image's first bytes, as the bootloader sends them).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using VelleNix.Communications;
using VelleNix.Communications.MiWi;

namespace VelleNix.Simulation
{
    public sealed class SimulatedRadio : ILoggerLink
    {
        private readonly Dictionary<ushort, SimulatedLogger> loggers = new Dictionary<ushort, SimulatedLogger>();
        private readonly ModelInformation model = new ModelInformation(Device.DeviceModel.RFC1000, 0, new Version(1, 0));

        public SimulatedRadio(string portName, ulong longAddress)
        {
            PortName = portName;
            LongAddress = longAddress;
            IsConnected = true;
        }

        public string PortName { get; }

        public ulong LongAddress { get; }

        public bool IsConnected { get; set; }

        /// <summary>The radio messages sent (address, message), newest last.</summary>
        public List<Tuple<ushort, byte[]>> Messages { get; } = new List<Tuple<ushort, byte[]>>();

        /// <summary>The next hop (a logger's short address) towards the interface of a logger not heard directly.</summary>
        public Dictionary<ushort, ushort> Routes { get; } = new Dictionary<ushort, ushort>();

        /// <summary>Brings a wireless logger into range at a short address.</summary>
        public void Add(ushort address, SimulatedLogger logger)
        {
            lock (loggers) loggers[address] = logger;
        }

        public byte[] Exchange(LoggerCommand command, byte[] payload, Action<int> progress)
        {
            if (!IsConnected)
            {
                throw new IOException($"{PortName}: no radio interface.");
            }

            lock (loggers)
            {
                switch (command)
                {
                    case LoggerCommand.ReadModel:
                        return model.Bytes;
                    case LoggerCommand.WriteFirmware:
                        if (payload == null || payload.Length < 2)
                        {
                            throw new IOException("Firmware image rejected.");
                        }

                        progress?.Invoke(100);
                        model.UpdateRevision(new Version(payload[0], payload[1]));
                        return new[] { (byte)model.Revision.Major, (byte)model.Revision.Minor };
                    case LoggerCommand.ReadConfiguration:
                        return new DeviceConfiguration { Owner = LongAddress }.ToBytes();
                    case LoggerCommand.RadioMessage:
                        ushort address = BitConverter.ToUInt16(payload, 0);
                        byte kind = payload[2];
                        var body = payload.Skip(3).ToArray();
                        if (kind == RadioFrame.Discover)
                        {
                            return loggers.Where(l => l.Value.IsConnected).SelectMany(l => BitConverter.GetBytes(l.Key)).ToArray();
                        }

                        if (kind == RadioFrame.Raw)
                        {
                            Messages.Add(Tuple.Create(address, body));
                            return Answer(address, body);
                        }

                        if (!loggers.TryGetValue(address, out var logger) || !logger.IsConnected)
                        {
                            throw new IOException($"{PortName}: no answer from {address:X4}.");
                        }

                        return logger.Exchange((LoggerCommand)body[0], body.Skip(1).ToArray(), progress);
                    default:
                        return new byte[0];
                }
            }
        }

        // The packets a node in range sends back to a radio message: [short address (2)] [command] [length] [payload].
        private byte[] Answer(ushort address, byte[] body)
        {
            if (body.Length < 2 || body[0] != 0x00 || !loggers.TryGetValue(address, out var logger) || !logger.IsConnected)
            {
                return new byte[0];
            }

            Func<byte[], byte[]> packet = payload => BitConverter.GetBytes(address).Concat(new[] { body[1], (byte)payload.Length }).Concat(payload).ToArray();
            switch ((MiWiCommands)body[1])
            {
                case MiWiCommands.Ping:
                    return packet(body.Skip(2).ToArray());
                case MiWiCommands.TraceRoute:
                    return packet(BitConverter.GetBytes(Routes.TryGetValue(address, out var hop) ? hop : (ushort)LongAddress));
                case MiWiCommands.NetworkReport:
                    return loggers.Where(l => l.Key != address && l.Value.IsConnected)
                        .SelectMany(l => packet(BitConverter.GetBytes(l.Key).Concat(BitConverter.GetBytes((ushort)(LongAddress >> 16))).Concat(new byte[] { 200, 0, 0 }).ToArray())).ToArray();
                default:
                    return new byte[0];
            }
        }
    }
}
