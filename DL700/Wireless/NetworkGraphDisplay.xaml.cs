/*
 * Builds a live node graph and per-link RSSI chart from a MiWi network. The constructor queues
 * Init on the thread pool, which broadcasts twice, registers BeaconPacketReceived for
 * NetworkReport packets and wires a ten-second timer. The timer is started only by the check box.
 * Each refresh (timer or button) adds graph nodes for newly seen beacons, messages every beacon
 * and ages every link's StaleCount. Incoming reports are marshalled to the UI thread, create or
 * update a NodeDependency between two known nodes, and for already known links append a CSV line
 * and a chart point via AppendNodeFile.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using VelleNix.Communications;
using VelleNix.Communications.MiWi;
using Microsoft.Win32;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Reports.Graph;
using LORRIRIA.Utilities;
using Utils = VelleNix.Utils;

#endregion

namespace LORRIRIA.Wireless
{
    /// <summary>
    /// syncs a NetworkGraph to a <paramref name="manager"/>
    /// </summary>
    public partial class NetworkGraphDisplay
    {
        #region Fields

        /// <summary>
        /// Bound as the DataContext; holds the nodes and their NodeDependencies that both the
        /// refresh and the report handler read and change.
        /// </summary>
        private Graph _netGraph;
        private readonly MiWiManager _manager;
        private readonly DispatcherTimer updateTimer = new DispatcherTimer();
        /// <summary>
        /// One RSSIViewState per link key, so repeat reports for the same pair extend one chart
        /// series instead of adding a new one.
        /// </summary>
        private Dictionary<string, RSSIViewState> viewDict;

        #endregion

        #region Constructor

        internal NetworkGraphDisplay(MiWiManager manager)
        {
            InitializeComponent();
            _netGraph = new Graph("Clear");

            _manager = manager;
            this.Graph = new MTGraph() { Title = Properties.WirelessDiagRes.RSSIReports };
            viewDict = new Dictionary<string, RSSIViewState>();

            // Init sleeps for about a second in total, so it runs off the UI thread.
            ThreadPool.QueueUserWorkItem(Init);
            this.DataContext = _netGraph;
        }

        #endregion

        #region Event Handlers

        private void BeaconPacketReceived(object sender, EventArgs e)
        {
            // The handler is called by the manager, and the graph collections are bound to the UI,
            // so all work is queued onto the dispatcher.
            this.Dispatcher.BeginInvoke(new Action(delegate
            {
                var Packet = sender as RxPacket;
                var sourceNode = _netGraph.Nodes.FirstOrDefault(a => a.ID == Packet.Address.ToShortString());
                // Payload layout as read here: bytes 0–1 and 2–3 form the reported address, byte 4
                // is the RSSI, byte 6 is only logged.
                var s = new MiWiAddressStruct(BitConverter.ToUInt16(Packet.Payload, 0),
                    BitConverter.ToUInt16(Packet.Payload, 2));
                VelleNix.DebugOut.WriteFormat("Nodes found {0}, {1}. Count: {2}, RSSi: {3}",
                    "NetworkGraphDisplay: ",Packet.Address, s,
                    Packet.Payload[4], Packet.Payload[6]);

                // Reports are dropped unless both the sender and the reported address already
                // exist as nodes, which RefreshNodes adds from NetworkBeacons.
                if (sourceNode != null)
                {
                    var destNode = _netGraph.Nodes.FirstOrDefault(a => a.ID == s.ToShortString());
                    if (destNode != null)
                    {
                        var dependancy = sourceNode.NodeDependencies.FirstOrDefault(a => a.Node == destNode);
                        if (dependancy != null)
                        {
                            dependancy.RSSI = Packet.Payload[4];
                            // Resets the link's countdown to the StaleCounter value (0 if empty);
                            // RefreshNodes lowers it by one per refresh.
                            dependancy.StaleCount = this.StaleCounter.Value.GetValueOrDefault();
                            AppendNodeFile(sourceNode, destNode, Packet.Payload[4]);
                        }
                        else
                            sourceNode.NodeDependencies.Add(new NodeDependency(destNode,
                                                                               Packet.Payload[4]) { StaleCount = this.StaleCounter.Value.GetValueOrDefault() });
                    }
                }
            }));
        }

        /// <summary>
        /// Creates a view state with the matched data. most likely a temp file that expects to be killed eventually
        /// </summary>
        /// <param name="fromNode"></param>
        /// <param name="toNode"></param>
        /// <param name="rssi"></param>
        private void AppendNodeFile(Node fromNode, Node toNode, byte rssi)
        {
            var now = DateTime.Now;

            // 600000000 ticks are 60 seconds, so the time is truncated to the whole minute, e.g.
            // 10:42:37.5 becomes 10:42:00.
            DateTime time = new DateTime(now.Ticks / 600000000L * 600000000L);
            String key = String.Format("Node_{0}_to_{1}", fromNode.ID, toNode.ID);

            #region Write Value to file for graphing future of device
            try
            {
                var dir = Path.Combine(Preferences.PrefDir,"MiWi");
                Directory.CreateDirectory(dir);
                // Every report adds a line, even several in the same minute; write errors are
                // swallowed so the chart still gets the point.
                File.AppendAllText(Path.Combine(dir, key + ".csv"), String.Format("{0}, {1}" + Environment.NewLine, time,
                    rssi));
            }
            catch { }
            #endregion

            #region Set point data for viwestate

            RSSIViewState v = null;
            viewDict.TryGetValue(key, out v);
            if (v == null)
            {
                v = new RSSIViewState(key);
                viewDict.Add(key, v);
                // The view state is created once per key and attached to the chart only when it is
                // first seen.
                if (this.Graph != null && this.Graph.Children != null)
                    this.Graph.Children.Add(v);
            }

            // AddPoint ignores a time not later than its last one, so the chart keeps only the
            // first report per link per minute.
            v.AddPoint(time, rssi);
            #endregion
        }

        /// <summary>
        ///   Gets or sets the graph.
        /// </summary>
        public MTGraph Graph { get; private set; }

        private void Init(object nullObj)
        {
            this._manager.SendMessageByBroadcast(new byte[] { 0x12, 0x4e });
            Thread.Sleep(500);
            this._manager.SendMessageByBroadcast(new byte[] { 0x12, 0x4e });
            Thread.Sleep(500);
            var beaconPacketDir = new PacketDirection(this.BeaconPacketReceived, MiWiCommands.NetworkReport);

            this._manager.RegisterPacketReceiver(beaconPacketDir);

            // The timer is configured but not enabled here; CheckBox_Checked turns it on.
            updateTimer.Tick += updateTimer_Tick;
            updateTimer.Interval = TimeSpan.FromSeconds(10);
        }

        private void updateTimer_Tick(object sender, EventArgs e)
        {
            RefreshNodes();
        }

        #endregion

        #region Methods

        private void RefreshNodes()
        {
            Int32 pos = 0;
            // pos restarts at 0 on each call and grows only when a node is added: the first new
            // node gets (0, 15), the next (15, 30), and so on.
            foreach (var item in this._manager.NetworkBeacons)
            {
                if (_netGraph.Nodes.FirstOrDefault(a => a.ID == item.Address.ToShortString()) == null)
                    _netGraph.Nodes.Add(new Node(item.Address.ToShortString(), pos, pos += 15) { Tag = item });
            }

            // Iterates a copy, so changes to NetworkBeacons during the sends and pauses don't
            // break the loop.
            foreach (var addr in this._manager.NetworkBeacons.ToArray())
            {
                this._manager.SendMessageByShortAddress(addr.Address, new byte[] { 0x00, 0x7b });
                Thread.Sleep(50);
            }

            // Ages every link by one; a link that keeps reporting is reset in
            // BeaconPacketReceived.
            foreach (var item in _netGraph.Nodes.SelectMany(a => a.NodeDependencies))
            {
                item.StaleCount--;
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            RefreshNodes();
        }

        #endregion

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            _manager.SendMessageByBroadcast(new byte[] { 0x12, 0x4e });
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            try
            {

                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.Filter = Properties.Resources.ImageFilesFileFormatDesc + "|*.jpg;*.bmp;*.png;*.gif;";
                bool? r = openFileDialog.ShowDialog();

                // A cancelled or closed dialog returns false or null, and both leave the
                // background unchanged.
                if (r.GetValueOrDefault())
                {
                    BitmapImage temp = new BitmapImage();
                    temp.BeginInit();
                    temp.UriSource = new Uri(openFileDialog.FileName, UriKind.Absolute);
                    temp.EndInit();
                    this.BkgImg.Source = temp;
                    this.BkgImg.Stretch = System.Windows.Media.Stretch.Uniform;
                    Int32 q = temp.PixelHeight;
                }
            }
            catch (Exception ex)
            {
                // Critical exceptions propagate; any other load failure is shown to the user.
                if (Utils.IsCriticalException(ex)) throw;
                MessageBox.Show(ex.Message);
                return;
            }
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Starts or stops the periodic refresh; an unchecked or indeterminate box stops it.
            updateTimer.IsEnabled = (sender as System.Windows.Controls.CheckBox).IsChecked.GetValueOrDefault();
        }
    }

    /// <summary>
    /// Chart series for one link: RSSI values in the base class's _values with matching times in
    /// _times, shown with Pulse units and no decimals.
    /// </summary>
    public class RSSIViewState : ViewStateBase
    {
        public RSSIViewState(string title)
        {
            this.Title = title;
            this.ViewBaseUnit = this.Unit = VelleNix.Units.Pulse.Instance;
            this.ValueStringFormat = "g";
            this.Resolution = 1.0;
            this.Precision = 0;
        }

        List<DateTime> _times = new List<DateTime>();
        Dictionary<Int32, VelleNix.Device.ReadingStatus> status = new Dictionary<int, VelleNix.Device.ReadingStatus>();
        private Helper_Classes.IteratorHelper<VelleNix.Device.ReadingStatus> _statusHelper;
        private IList<Reports.Alarms.AlarmTypes> _alarms = new List<Reports.Alarms.AlarmTypes>();

        public void AddPoint(DateTime time, byte RSSI)
        {
            // Keeps times strictly increasing; an earlier or equal time is dropped without error.
            if (_times.Count == 0 || _times.Last() < time)
            {
                // _values is created lazily on the first point.
                if (this._values == null)
                    this.PrepareValues();
                this._values.Add(new DBox((double)RSSI));
                this._times.Add(time);
                UpdateRange(this._values.Last());
            }
        }

        public override IList<DateTime> Time
        {
            get { return _times; }
        }

        public override IList<VelleNix.Device.ReadingStatus> Status
        {
            get
            {
                // Status is presented with the length of the value list; the status dictionary
                // itself is never filled here.
                if (this._statusHelper == null)
                    this._statusHelper = new Helper_Classes.IteratorHelper<VelleNix.Device.ReadingStatus>(status, this.GetSetLength);
                return this._statusHelper;

            }
        }

        public override IList<Reports.Alarms.AlarmTypes> Alarms
        {
            get { return _alarms; }
        }


        private Int32 GetSetLength()
        {
            return this._values.Count;
        }

        protected override void PrepareValues()
        {
            this._values = new System.Collections.ObjectModel.Collection<DBox>();
        }

        protected override Boolean ValidateUnit(VelleNix.Units.Unit newUnit)
        {
            // Accepts any unit change.
            return true;
        }

        protected override void OnUnitChanged()
        {
        }

        public override string ChannelHeaderText
        {
            get { return "MiWi"; }
        }

        protected override void GetAnnotations()
        {
        }
    }


}
