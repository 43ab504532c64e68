/*
 * Runs radio diagnostics against MiWi nodes through a MiWiManager: a single ping, a series of
 * pings and a route trace, plus a list entry that gathers the loggers heard at a node's address.
 * Ping and trace each register a receiver for their command, send a two-byte message to a short
 * address and wait on an event that the receiver sets when the awaited node answers. The receiver
 * is unregistered whatever happens. Each Start runs the work on a thread-pool thread and raises
 * the completed handler there, so a handler that touches the UI must marshal back itself.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using MTCommon;
using VelleNix;
using VelleNix.Communications;
using VelleNix.Communications.MiWi;

namespace LORRIRIA.Wireless
{
    /// <summary>
    /// A radio node in the wireless diagnostics list, with the loggers heard at its address.
    /// </summary>
    internal sealed class BeaconVM : NotifyPropertyChangedBase
    {
        private IList<MiWiDevice> connectedDevices;

        public BeaconVM(Beacon beacon)
        {
            this.Beacon = beacon;
            this.UpdateConnectedDevices();
        }

        public Beacon Beacon { get; private set; }

        public string Address
        {
            get { return this.Beacon.Address.ToShortString(); }
        }

        public IList<MiWiDevice> ConnectedDevices
        {
            get { return this.connectedDevices; }
        }

        public void UpdateConnectedDevices()
        {
            // Takes the devices of every MiWi manager among the providers, copying each device
            // list with ToArray before filtering. It keeps the devices whose endpoint long address
            // equals the node's; the short address is not compared.
            this.connectedDevices = CommProviders.Providers.OfType<MiWiManager>().SelectMany(m => m.Devices.ToArray()).OfType<MiWiDevice>()
                .Where(d => d.MyEndPointAddress.LongAddress == this.Beacon.Address.LongAddress).ToList();
            this.OnPropertyChanged("ConnectedDevices");
        }
    }

    /// <summary>
    /// Pings a radio node: sends it the ping command and waits for its answer; <see cref="Start"/> does it on a worker
    /// thread and then calls the handler with this pinger as sender.
    /// </summary>
    internal sealed class Pinger
    {
        /// <summary>
        /// Shared by all instances: it bounds each ping wait and also each step of TraceRouter.
        /// </summary>
        internal static TimeSpan Timeout = TimeSpan.FromSeconds(2);

        private readonly MiWiManager manager;
        private readonly EventHandler completed;

        public Pinger(MiWiAddressStruct recipient, MiWiManager manager, EventHandler completed)
        {
            this.Recipient = recipient;
            this.manager = manager;
            this.completed = completed;
        }

        public MiWiAddressStruct Recipient { get; private set; }

        public bool Succeeded { get; private set; }

        public TimeSpan TransitTime { get; private set; }

        public void Start()
        {
            // The handler runs on the pool thread once Succeeded and TransitTime are set; a null
            // handler is skipped.
            ThreadPool.QueueUserWorkItem(_ =>
            {
                this.Ping();
                this.completed?.Invoke(this, EventArgs.Empty);
            });
        }

        /// <summary>Pings once; true if the node answered within the timeout.</summary>
        internal bool Ping()
        {
            var answered = new ManualResetEventSlim();
            // Only a Ping packet from the recipient's short address ends the wait; answers from
            // other nodes are ignored.
            var direction = new PacketDirection((s, e) =>
            {
                if (((RxPacket)s).Address.ShortAddress == this.Recipient.ShortAddress)
                    answered.Set();
            }, MiWiCommands.Ping);
            // Started before registering, so TransitTime also covers the send and the
            // unregistering; after a timeout it is a little over Timeout.
            var watch = Stopwatch.StartNew();
            this.manager.RegisterPacketReceiver(direction);
            try
            {
                this.manager.SendMessageByShortAddress(this.Recipient, new byte[] { 0x00, (byte)MiWiCommands.Ping });
                this.Succeeded = answered.Wait(Timeout);
            }
            finally
            {
                // Runs even when sending throws, so no receiver from an earlier ping stays
                // attached to the manager.
                this.manager.UnregisterPacketReceiver(direction);
            }

            this.TransitTime = watch.Elapsed;
            return this.Succeeded;
        }
    }

    /// <summary>
    /// Pings a node a number of times and sums up the answers (received, lost, transit times).
    /// </summary>
    internal sealed class MultiPinger
    {
        private readonly MiWiAddressStruct target;
        private readonly MiWiManager manager;
        private readonly EventHandler completed;
        private readonly int count;
        /// <summary>
        /// Holds the times in milliseconds of answered pings only, so its count is the received
        /// count.
        /// </summary>
        private readonly List<double> times = new List<double>();

        public MultiPinger(MiWiAddressStruct target, MiWiManager manager, EventHandler completed, int count)
        {
            this.target = target;
            this.manager = manager;
            this.completed = completed;
            this.count = count;
        }

        public void Start()
        {
            ThreadPool.QueueUserWorkItem(_ =>
            {
                // Pings run one after another, each waiting for its answer or the timeout; five
                // pings to a silent node take about five timeouts.
                for (int i = 0; i < this.count; i++)
                {
                    var pinger = new Pinger(this.target, this.manager, null);
                    if (pinger.Ping())
                        this.times.Add(pinger.TransitTime.TotalMilliseconds);
                }

                this.completed?.Invoke(this, EventArgs.Empty);
            });
        }

        public string GetResultsString()
        {
            // With count 5 and 3 answers, lost is 2 and 100.0 * 2 / 5 = 40, printed as 40%. A
            // count of 0 gives 0% instead of dividing by zero.
            int lost = this.count - this.times.Count;
            string result = string.Format("Ping {0}: sent {1}, received {2}, lost {3} ({4:0.#}%)", this.target, this.count, this.times.Count, lost,
                this.count == 0 ? 0 : 100.0 * lost / this.count);
            // Min, Average and Max throw on an empty list, so the timing part is added only when
            // at least one ping was answered.
            return this.times.Count == 0 ? result
                : result + string.Format(", min {0:0.#} ms, avg {1:0.#} ms, max {2:0.#} ms", this.times.Min(), this.times.Average(), this.times.Max());
        }
    }

    /// <summary>
    /// Traces the route from a node to this interface: asks each node on the way for its next hop until the hop is
    /// this interface; fails when a node does not answer.
    /// </summary>
    internal sealed class TraceRouter
    {
        /// <summary>
        /// The hop list starts with the start node and grows by one per answer, and the loop stops
        /// once it holds more than 16, so at most 16 nodes are asked.
        /// </summary>
        private const int MaxHops = 16;
        private readonly MiWiAddressStruct me;
        private readonly MiWiManager manager;
        private readonly EventHandler completed;

        public TraceRouter(MiWiAddressStruct target, MiWiAddressStruct me, MiWiManager manager, EventHandler completed)
        {
            this.StartTarget = this.Recipient = target;
            this.me = me;
            this.manager = manager;
            this.completed = completed;
            this.AddressHops = new List<MiWiAddressStruct>();
        }

        /// <summary>The node the trace started from.</summary>
        public MiWiAddressStruct StartTarget { get; private set; }

        /// <summary>The node asked last (the one that did not answer, when the trace failed).</summary>
        public MiWiAddressStruct Recipient { get; private set; }

        /// <summary>The nodes on the way, from the start node towards this interface.</summary>
        public List<MiWiAddressStruct> AddressHops { get; private set; }

        public bool Succeeded { get; private set; }

        public void Start()
        {
            ThreadPool.QueueUserWorkItem(_ =>
            {
                this.Trace();
                this.completed?.Invoke(this, EventArgs.Empty);
            });
        }

        internal bool Trace()
        {
            this.AddressHops.Add(this.Recipient);
            while (this.AddressHops.Count <= MaxHops)
            {
                ushort? next = null;
                var answered = new ManualResetEventSlim();
                // Copied so that the receiver compares against this round's node even after
                // Recipient moves on to the next hop.
                var asked = this.Recipient;
                var direction = new PacketDirection((s, e) =>
                {
                    var packet = (RxPacket)s;
                    // Reads the first two payload bytes as the next hop's short address, in the
                    // machine's byte order; shorter payloads are ignored.
                    if (packet.Address.ShortAddress == asked.ShortAddress && packet.Payload.Length >= 2)
                    {
                        next = BitConverter.ToUInt16(packet.Payload, 0);
                        answered.Set();
                    }
                }, MiWiCommands.TraceRoute);
                this.manager.RegisterPacketReceiver(direction);
                try
                {
                    this.manager.SendMessageByShortAddress(asked, new byte[] { 0x00, (byte)MiWiCommands.TraceRoute });
                    // On a timeout, Recipient stays at the silent node; the finally block still
                    // unregisters the receiver.
                    if (!answered.Wait(Pinger.Timeout))
                        return this.Succeeded = false;
                }
                finally
                {
                    this.manager.UnregisterPacketReceiver(direction);
                }

                // next is set before the event, so it has a value here. The interface itself is
                // never added to AddressHops.
                if (next.Value == this.me.ShortAddress)
                    return this.Succeeded = true;

                // The next hop is given this interface's PAN id.
                this.Recipient = new MiWiAddressStruct(next.Value, this.me.PanId);
                this.AddressHops.Add(this.Recipient);
            }

            // Reached when 16 nodes answered without reaching this interface; AddressHops then
            // holds 17 entries.
            return this.Succeeded = false;
        }
    }
}
