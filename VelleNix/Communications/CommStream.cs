using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace VelleNix.Communications
{
    /// <summary>One link to a logger (a USB port, a serial port, a radio): sends a command and returns the answer.</summary>
    public interface ILoggerLink
    {
        string PortName { get; }

        bool IsConnected { get; }

        byte[] Exchange(LoggerCommand command, byte[] payload, Action<int> progress);
    }

    /// <summary>The stream a device talks through; records the packets it passes for the packet viewer.</summary>
    public class CommStream : IDisposable
    {
        private readonly ILoggerLink link;
        private readonly object exchangeLock = new object();

        public CommStream(ILoggerLink link, string hardwareName)
        {
            this.link = link;
            HardwareName = hardwareName;
            Name = $"{hardwareName} ({link.PortName})";
            IsOpen = true;
        }

        public string Name { get; }

        /// <summary>The port the link is on.</summary>
        public string PortName => link.PortName;

        public string HardwareName { get; }

        public bool IsOpen { get; private set; }

        /// <summary>The packets sent and received, newest last.</summary>
        public ObservableCollection<CommPacket> Packets { get; } = new ObservableCollection<CommPacket>();

        public void Open() => IsOpen = link.IsConnected;

        public void Close() => IsOpen = false;

        public void Dispose() => Close();

        public byte[] Request(LoggerCommand command, byte[] payload) => Request(command, payload, null);

        public byte[] Request(LoggerCommand command, byte[] payload, Action<int> progress)
        {
            if (!IsOpen || !link.IsConnected)
            {
                IsOpen = false;
                throw new CommunicationException($"{Name}: the logger does not answer.");
            }

            lock (exchangeLock)
            {
                Packets.Add(new CommPacket(CommPacketDirection.Sent, command, payload));
                byte[] answer;
                try
                {
                    answer = link.Exchange(command, payload, progress);
                }
                catch when (!link.IsConnected)
                {
                    IsOpen = false; // the link went while it was asked
                    throw;
                }
                Packets.Add(new CommPacket(CommPacketDirection.Received, command, answer));
                while (Packets.Count > 500) Packets.RemoveAt(0);
                return answer;
            }
        }

        public override string ToString() => Name;
    }

    public class CommunicationException : Exception
    {
        public CommunicationException(string message) : base(message) { }
    }

    /// <summary>A logger did not confirm a configuration update in time.</summary>
    public class ConfigurationUpdateTimeoutException : TimeoutException
    {
        public ConfigurationUpdateTimeoutException(string message) : base(message) { }
    }

    public enum CommPacketDirection
    {
        Sent,
        Received
    }

    /// <summary>A packet passed over a stream.</summary>
    public class CommPacket
    {
        public CommPacket(CommPacketDirection direction, LoggerCommand command, byte[] data)
        {
            Direction = direction;
            Command = command;
            Data = data ?? new byte[0];
            TimeStamp = DateTime.Now;
        }

        public CommPacketDirection Direction { get; }

        public LoggerCommand Command { get; }

        public byte[] Data { get; }

        public DateTime TimeStamp { get; }

        public override string ToString() => $"{TimeStamp:HH:mm:ss.fff} {Direction} {Command} {BitConverter.ToString(Data.Take(32).ToArray())}";
    }

    /// <summary>An interface that carries a <see cref="CommStream"/>.</summary>
    public interface ICOMStreamProvider
    {
        CommStream Stream { get; }
    }

    /// <summary>The interfaces searched for loggers.</summary>
    [Flags]
    public enum SearchInterfaces
    {
        None = 0,
        Serial = 1,
        USB = 2,
        Usb = USB,
        IP = 4
    }

    /// <summary>Version strings of the USB bridge drivers the loggers attach through.</summary>
    public static class CP2110
    {
        public static string DriverVersionString => UsbDriver.DriverVersion("CP2110");

        public static string DLLVersionString => UsbDriver.LibraryVersion("CP2110");
    }

    public static class CP2102_USB
    {
        public static string DriverVersionString => UsbDriver.DriverVersion("CP2102");

        public static string DLLVersionString => UsbDriver.LibraryVersion("CP2102");
    }
}
