using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace VelleNix.Communications.MiWi
{
    /// <summary>A radio address: short (network) and long (the node's own).</summary>
    public struct MiWiAddressStruct
    {
        public MiWiAddressStruct(ushort shortAddress, ushort panId)
        {
            ShortAddress = shortAddress;
            PanId = panId;
            LongAddress = ((ulong)panId << 16) | shortAddress;
        }

        public ushort ShortAddress { get; }

        public ushort PanId { get; }

        public ulong LongAddress { get; }

        public string ToShortString() => ShortAddress.ToString("X4");

        public string ToLongString() => LongAddress.ToString("X16");

        public override string ToString() => ToShortString();
    }

    /// <summary>The radio commands the program listens for.</summary>
    public enum MiWiCommands : byte
    {
        Beacon = 0x00,
        Ping = 0x79,
        TraceRoute = 0x7A,
        NetworkReport = 0x7B
    }

    /// <summary>A radio packet received.</summary>
    public class RxPacket
    {
        public RxPacket(MiWiAddressStruct address, MiWiCommands command, byte[] payload)
        {
            Address = address;
            Command = command;
            Payload = payload;
        }

        public MiWiAddressStruct Address { get; }

        public MiWiCommands Command { get; }

        public byte[] Payload { get; }
    }

    /// <summary>Routes received packets of one command to a handler.</summary>
    public class PacketDirection
    {
        public PacketDirection(EventHandler handler, MiWiCommands command)
        {
            Handler = handler;
            Command = command;
        }

        public EventHandler Handler { get; }

        public MiWiCommands Command { get; }
    }

    /// <summary>A radio node heard on the network.</summary>
    public class Beacon
    {
        public Beacon(MiWiAddressStruct address)
        {
            Address = address;
        }

        public MiWiAddressStruct Address { get; }
    }

    /// <summary>
    /// The frames on the radio: [short address (2)] [kind] [body]. Kind <see cref="Raw"/> carries a radio message,
    /// <see cref="Logger"/> a logger command ([command] [payload]); <see cref="Discover"/> to the broadcast address
    /// is answered with the short addresses of the loggers in range.
    /// </summary>
    public static class RadioFrame
    {
        public const ushort Broadcast = 0xFFFF;
        public const byte Raw = 0;
        public const byte Logger = 1;
        public const byte Discover = 2;

        public static byte[] Make(ushort address, byte kind, IEnumerable<byte> body) => BitConverter.GetBytes(address).Concat(new[] { kind }).Concat(body ?? new byte[0]).ToArray();
    }

    /// <summary>The link to one wireless logger: its commands go through the radio interface to its address.</summary>
    internal sealed class RadioLink : ILoggerLink
    {
        private readonly ILoggerLink radio;
        private readonly ushort address;

        public RadioLink(ILoggerLink radio, ushort address)
        {
            this.radio = radio;
            this.address = address;
        }

        public string PortName => $"{radio.PortName}:{address:X4}";

        public bool IsConnected => radio.IsConnected;

        public byte[] Exchange(LoggerCommand command, byte[] payload, Action<int> progress)
        {
            return command == LoggerCommand.RadioMessage
                ? radio.Exchange(LoggerCommand.RadioMessage, RadioFrame.Make(address, RadioFrame.Raw, payload), progress)
                : radio.Exchange(LoggerCommand.RadioMessage, RadioFrame.Make(address, RadioFrame.Logger, new[] { (byte)command }.Concat(payload ?? new byte[0])), progress);
        }
    }
}

namespace VelleNix.Communications
{
    using VelleNix.Communications.MiWi;

    /// <summary>The stream of the RFC1000 radio interface.</summary>
    public class RFC1000Stream : CommStream
    {
        public RFC1000Stream(ILoggerLink link)
            : base(link, "MiWi")
        {
        }

        /// <summary>While set, radio traffic is held back (during a long transfer such as a firmware update).</summary>
        public bool BlockMiWiSending { get; set; }
    }

    /// <summary>The RFC1000 radio interface and the wireless loggers heard through it.</summary>
    public class MiWiManager : DeviceProviderBase
    {
        private readonly ILoggerLink link;
        private readonly List<PacketDirection> receivers = new List<PacketDirection>();

        public MiWiManager(ILoggerLink link)
            : base(new RFC1000Stream(link))
        {
            this.link = link;
            var model = new ModelInformation(link.Exchange(LoggerCommand.ReadModel, null, null));
            MyRevision = model.Revision;
            var config = DeviceConfiguration.FromBytes(link.Exchange(LoggerCommand.ReadConfiguration, null, null));
            // the interface reports its own long address in the owner field of its configuration
            MyAddress = new MiWiAddressStruct((ushort)(config.Owner & 0xFFFF), (ushort)(config.Owner >> 16));
        }

        /// <summary>Seconds between the updates wireless loggers send, for loggers not set otherwise.</summary>
        public static int DefaultWirelessUpdateInterval { get; set; } = 60;

        public new RFC1000Stream Stream => (RFC1000Stream)base.Stream;

        public MiWiAddressStruct MyAddress { get; }

        public ModelRevision MyRevision { get; }

        public BindingList<Beacon> NetworkBeacons { get; } = new BindingList<Beacon>();

        public void RegisterPacketReceiver(PacketDirection direction) { lock (receivers) receivers.Add(direction); }

        public void UnregisterPacketReceiver(PacketDirection direction) { lock (receivers) receivers.Remove(direction); }

        /// <summary>Asks who is in range: new loggers are read and attached, loggers that no longer answer are removed.</summary>
        internal void Discover()
        {
            if (!Enabled || Stream.BlockMiWiSending)
            {
                return;
            }

            var answer = Stream.Request(LoggerCommand.RadioMessage, RadioFrame.Make(RadioFrame.Broadcast, RadioFrame.Discover, null));
            var addresses = Enumerable.Range(0, answer.Length / 2).Select(i => BitConverter.ToUInt16(answer, i * 2)).ToList();

            foreach (var device in Devices.OfType<MiWiDevice>().Where(d => !addresses.Contains(d.MyEndPointAddress.ShortAddress)).ToList())
            {
                device.OnlineStatus = enumDeviceOnlineStatus.Offline;
                Detach(device);
            }

            foreach (var address in addresses.Where(a => !Devices.OfType<MiWiDevice>().Any(d => d.MyEndPointAddress.ShortAddress == a)))
            {
                var endPoint = new MiWiAddressStruct(address, MyAddress.PanId);
                Receive(new RxPacket(endPoint, MiWiCommands.Beacon, new byte[0]));
                var stream = new CommStream(new RadioLink(link, address), "MiWi");
                var model = new ModelInformation(stream.Request(LoggerCommand.ReadModel, null));
                var config = DeviceConfiguration.FromBytes(stream.Request(LoggerCommand.ReadConfiguration, null));
                var device = (model.Subtype & DeviceFactory.BoardWSubtypeFlag) != 0
                    ? new BoardWMiWiDevice(model, config, stream, endPoint, this)
                    : new MiWiDevice(model, config, stream, endPoint, this);
                device.OnlineStatus = enumDeviceOnlineStatus.Online;
                device.UpdatedConfiguration = true;
                device.Initialize();
                Attach(device);
            }
        }

        /// <summary>Passes a received packet to the receivers registered for its command; a node heard is added to the beacons.</summary>
        public void Receive(RxPacket packet)
        {
            if (!NetworkBeacons.Any(b => b.Address.LongAddress == packet.Address.LongAddress))
            {
                NetworkBeacons.Add(new Beacon(packet.Address));
            }

            PacketDirection[] targets;
            lock (receivers) targets = receivers.Where(r => r.Command == packet.Command).ToArray();
            foreach (var r in targets)
            {
                r.Handler(packet, EventArgs.Empty);
            }
        }

        /// <summary>Tells the loggers in range that this interface is here.</summary>
        public void AnnounceMe() => SendMessageByBroadcast(new byte[] { 0x12, 0x4E });

        public void SendMessageByBroadcast(IEnumerable<byte> message) => Send(RadioFrame.Broadcast, message.ToArray());

        public void SendMessageByShortAddress(MiWiAddressStruct address, IEnumerable<byte> message) => Send(address.ShortAddress, message.ToArray());

        /// <summary>Sounds the buzzer of the node for the given seconds.</summary>
        public void BuzzRFC101A(MiWiAddressStruct address, byte seconds) => Send(address.ShortAddress, new byte[] { 0x20, seconds });

        public void KillRFC1000(MiWiAddressStruct address) => Send(address.ShortAddress, new byte[] { 0x21 });

        public void KillAll() => Send(RadioFrame.Broadcast, new byte[] { 0x21 });

        public void ResetRFC101A() => Send(MyAddress.ShortAddress, new byte[] { 0x22 });

        public void GetTXMDump() => Send(MyAddress.ShortAddress, new byte[] { 0x23 });

        public void SetSingleTone(bool on) => Send(MyAddress.ShortAddress, new byte[] { 0x24, (byte)(on ? 1 : 0) });

        public void PreventTX(bool on) => Send(MyAddress.ShortAddress, new byte[] { 0x25, (byte)(on ? 1 : 0) });

        public void SetOutputPower(byte power) => Send(MyAddress.ShortAddress, new byte[] { 0x26, power });

        /// <summary>Makes the nodes forget their routes; they find new ones.</summary>
        public void ResetRoutes() => Send(RadioFrame.Broadcast, new byte[] { 0x27 });

        private void Send(ushort shortAddress, byte[] message)
        {
            if (!Enabled || Stream.BlockMiWiSending)
            {
                return;
            }

            // the answer holds the packets the message brought back: [short address (2)] [command] [length] [payload]
            var answer = Stream.Request(LoggerCommand.RadioMessage, RadioFrame.Make(shortAddress, RadioFrame.Raw, message));
            for (int i = 0; answer != null && i + 4 <= answer.Length; i += 4 + answer[i + 3])
            {
                Receive(new RxPacket(new MiWiAddressStruct(BitConverter.ToUInt16(answer, i), MyAddress.PanId), (MiWiCommands)answer[i + 2], answer.Skip(i + 4).Take(answer[i + 3]).ToArray()));
            }
        }
    }
}
