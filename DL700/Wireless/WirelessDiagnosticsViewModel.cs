using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Input;

namespace LORRIRIA.Wireless
{
    using System.Collections.ObjectModel;
    using System.Windows.Media.Animation;

    using VelleNix;
    using VelleNix.Communications;
    using VelleNix.Communications.MiWi;

    using ObdaLio.Helpers;

    using MTCommon;

    /// <summary>
    /// The wireless diagnostics view model.
    /// </summary>
    internal sealed class WirelessDiagnosticsViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// The output power.
        /// </summary>
        private byte outputPower;

        #region Bound Properties

        /// <summary>
        /// Gets the manager.
        /// </summary>
        public MiWiManager Manager { get; private set; }

        /// <summary>
        /// Gets the beacons.
        /// </summary>
        public ObservableCollection<BeaconVM> Beacons { get; private set; }

        /// <summary>
        /// Gets the get beacons command.
        /// </summary>
        public ICommand GetBeaconsCommand { get; private set; }

        /// <summary>
        /// Gets the ping beacon command.
        /// </summary>
        public ICommand PingBeaconCommand { get; private set; }

        /// <summary>
        /// Gets the buzz command.
        /// </summary>
        public ICommand BuzzCommand { get; private set; }

        /// <summary>
        /// Gets the kill all command.
        /// </summary>
        public ICommand KillAllCommand { get; private set; }

        /// <summary>
        /// Gets the kill command.
        /// </summary>
        public ICommand KillCommand { get; private set; }

        /// <summary>
        /// Gets the get beacon command.
        /// </summary>
        public ICommand GetBeaconCommand { get; private set; }

        /// <summary>
        /// Gets the trace command.
        /// </summary>
        public ICommand TraceCommand { get; private set; }

        /// <summary>
        /// Gets the local ping command.
        /// </summary>
        public ICommand LocalPingCommand { get; private set; }

        /// <summary>
        /// Gets the multi ping command.
        /// </summary>
        public ICommand MultiPingCommand { get; private set; }

        /// <summary>
        /// Gets the reset routes command.
        /// </summary>
        public ICommand ResetRoutesCommand { get; private set; }

        /// <summary>
        /// Gets the console lines.
        /// </summary>
        public ObservableCollection<string> ConsoleLines { get; private set; }

        /// <summary>
        /// Gets the clear console command.
        /// </summary>
        public ICommand ClearConsoleCommand { get; private set; }

        /// <summary>
        /// Gets the copy console command.
        /// </summary>
        public ICommand CopyConsoleCommand { get; private set; }

        /// <summary>
        /// Gets the reset me command.
        /// </summary>
        public ICommand ResetMeCommand { get; private set; }

        /// <summary>
        /// Gets the get mrf dump command.
        /// </summary>
        public ICommand GetMRFDumpCommand { get; private set; }

        /// <summary>
        /// Gets the set output power command.
        /// </summary>
        public ICommand SetOutputPowerCommand { get; private set; } 
        
        /// <summary>
        /// Gets or sets the output power.
        /// </summary>
        public byte OutputPower
        {
            get
            {
                return this.outputPower;
            }

            set
            {
                // Setting the same value returns early, so no PropertyChanged is raised. The other
                // setters in this class follow the same rule.
                if (value == this.outputPower)
                {
                    return;
                }

                this.outputPower = value;
                this.OnPropertyChanged("OutputPower");
            }
        }

        /// <summary>
        /// The selected beacon.
        /// </summary>
        private BeaconVM selectedBeacon;

        /// <summary>
        /// Gets or sets the selected beacon.
        /// </summary>
        public BeaconVM SelectedBeacon
        {
            get
            {
                return this.selectedBeacon;
            }

            set
            {
                // Commands created with BeaconSelected can run only while this is not null, and
                // their handlers read it without checking.
                if (value == this.selectedBeacon)
                {
                    return;
                }

                this.selectedBeacon = value;
                this.OnPropertyChanged("SelectedBeacon");
            }
        }

        /// <summary>
        /// The broadcast worker.
        /// </summary>
        private Thread broadcastWorker;

        /// <summary>
        /// The continuous transmit.
        /// </summary>
        private bool continuousTransmit;

        /// <summary>
        /// Whether the broadcast worker keeps transmitting.
        /// </summary>
        private volatile bool broadcast;

        /// <summary>
        /// Gets or sets a value indicating whether continuous transmit.
        /// </summary>
        public bool ContinuousTransmit
        {
            get
            {
                return this.continuousTransmit;
            }

            set
            {
                // Turning this on starts a new background worker, and turning it off only clears
                // the flag the worker polls.
                if (value == this.continuousTransmit)
                {
                    return;
                }

                this.continuousTransmit = value;
                this.OnPropertyChanged("ContinuousTransmit");

                if (value)
                {
                    // The flag is set before the thread starts, so the loop's first check already
                    // sees it.
                    this.broadcast = true;
                    // IsBackground lets the process exit while the worker is still sending.
                    this.broadcastWorker = new Thread(this.DoContinuousTransmit) { IsBackground = true };
                    this.broadcastWorker.Start();
                }
                else
                {
                    // The worker is not joined; it ends at its next check, after at most its
                    // current send and 20 ms sleep.
                    this.broadcast = false;
                }
            }
        }

        /// <summary>
        /// The do continuous transmit.
        /// </summary>
        private void DoContinuousTransmit()
        {
            // broadcast is volatile, so this loop re-reads the flag that the UI thread clears.
            while (this.broadcast)
            {
                // This sends 64 bytes of 0xFF every 20 ms, about 50 sends a second, for as long as
                // the flag stays set.
                Manager.SendMessageByBroadcast(Enumerable.Repeat((byte)0xFF, 64));
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// The continuous transmit unmod.
        /// </summary>
        private bool continuousTransmitUnmod;

        /// <summary>
        /// Gets or sets a value indicating whether continuous transmit unmod.
        /// </summary>
        public bool ContinuousTransmitUnmod
        {
            get
            {
                return this.continuousTransmitUnmod;
            }

            set
            {
                if (value == this.continuousTransmitUnmod)
                {
                    return;
                }

                this.continuousTransmitUnmod = value;
                this.OnPropertyChanged("ContinuousTransmitUnmod");

                // Unlike OutputPower, this is passed to the manager on every change.
                this.Manager.SetSingleTone(value);
            }
        }

        /// <summary>
        /// The prevent tx.
        /// </summary>
        private bool preventTx;

        /// <summary>
        /// Gets or sets a value indicating whether prevent tx.
        /// </summary>
        public bool PreventTX
        {
            get
            {
                return this.preventTx;
            }

            set
            {
                if (value == this.preventTx)
                {
                    return;
                }

                this.preventTx = value;
                this.OnPropertyChanged("PreventTX");

                // Passed to the manager on every change; setting the same value sends nothing.
                this.Manager.PreventTX(value);
            }
        }

        /// <summary>
        /// The do copy console.
        /// </summary>
        /// <param name="o">
        /// The o.
        /// </param>
        private void DoCopyConsole(object o)
        {
            var sB = new StringBuilder();

            foreach (var line in this.ConsoleLines)
            {
                // Every line ends with a newline, including the last one.
                sB.AppendLine(line);
            }

            Clipboard.SetText(sB.ToString());
        }

        #endregion Bound Properties

        /// <summary>
        /// The do set output power.
        /// </summary>
        /// <param name="o">
        /// The o.
        /// </param>
        private void DoSetOutputPower(object o)
        {
            // The power is sent only here; setting OutputPower alone changes nothing on the
            // device.
            this.Manager.SetOutputPower(this.OutputPower);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WirelessDiagnosticsViewModel"/> class.
        /// </summary>
        /// <param name="miWiManager">
        /// The mi wi manager.
        /// </param>
        internal WirelessDiagnosticsViewModel(MiWiManager miWiManager)
        {
            this.ConsoleLines = new ObservableCollection<string>();

            this.Manager = miWiManager;

            // Both an attach and a removal refresh the selected beacon's device list.
            this.Manager.LoggerAttached += this.Manager_LoggerUpdate;
            this.Manager.LoggerRemoved += this.Manager_LoggerUpdate;

            var source = this.Manager.NetworkBeacons;
            // Beacons starts as a copy of the manager's list. The subscription below keeps it in
            // step afterwards.
            this.Beacons = new ObservableCollection<BeaconVM>(source.Select(i => new BeaconVM(i)));
            this.Manager.NetworkBeacons.ListChanged += this.NetworkBeacons_ListChanged;

            #region Commands
            this.GetBeaconsCommand = new RelayCommand(this.DoGetBeacons);

            // Commands that need a target use BeaconSelected; the others below can run at any
            // time.
            this.PingBeaconCommand = new RelayCommand(this.DoPing, this.BeaconSelected);

            this.BuzzCommand = new RelayCommand(this.DoBuzz, this.BeaconSelected);

            this.KillAllCommand = new RelayCommand(this.DoKillAll);

            this.KillCommand = new RelayCommand(this.DoKill, this.BeaconSelected);

            this.GetBeaconCommand = new RelayCommand(this.DoGetBeacon, this.BeaconSelected);

            this.TraceCommand = new RelayCommand(this.DoTrace, this.BeaconSelected);

            this.LocalPingCommand = new RelayCommand(this.DoLocalPing, this.BeaconSelected);

            this.MultiPingCommand = new RelayCommand(this.DoMultiPing, this.BeaconSelected);

            this.ResetRoutesCommand = new RelayCommand(o => this.Manager.ResetRoutes());
            
            this.ClearConsoleCommand = new RelayCommand(o => this.ConsoleLines.Clear());
            
            this.CopyConsoleCommand = new RelayCommand(this.DoCopyConsole);
            
            this.ResetMeCommand = new RelayCommand(this.DoResetMe);

            this.GetMRFDumpCommand = new RelayCommand(this.DoGetMRFDump);
        
            this.SetOutputPowerCommand = new RelayCommand(this.DoSetOutputPower);
            #endregion Commands
        }

        /// <summary>
        /// The miwi manager_ logger update.
        /// </summary>
        /// <param name="device">
        /// The device.
        /// </param>
        private void Manager_LoggerUpdate(Device device)
        {
            // When no beacon is selected, there is nothing to refresh.
            if (this.SelectedBeacon != null)
            {
                this.SelectedBeacon.UpdateConnectedDevices();
            }
        }

        /// <summary>
        /// The network beacons_ list changed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void NetworkBeacons_ListChanged(object sender, ListChangedEventArgs e)
        {
            // Beacons is changed only on the UI dispatcher, whatever thread raises ListChanged.
            Application.Current.Dispatcher.BeginInvoke(new Action(this.SynchroniseBeacons));
        }

        #region Commands

        /// <summary>
        /// The do ping.
        /// </summary>
        /// <param name="o">
        /// The o.
        /// </param>
        private void DoPing(object o)
        {
            var address = this.SelectedBeacon.Beacon.Address;
            // The Pinger calls PingReceiptHander when it ends, whether a reply came or the ping
            // timed out.
            new Pinger(address, this.Manager, this.PingReceiptHander).Start();
        }

        /// <summary>
        /// The beacon selected.
        /// </summary>
        /// <param name="a">
        /// The a.
        /// </param>
        /// <returns>
        /// The beacon selected.
        /// </returns>
        private bool BeaconSelected(object a)
        {
            return this.SelectedBeacon != null;
        }

        /// <summary>
        /// The ping receipt hander.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void PingReceiptHander(object sender, EventArgs e)
        {
            var pinger = sender as Pinger;

            // TransitTime is read only on success; a timeout logs the recipient alone.
            if (pinger.Succeeded)
            {
                var tT = pinger.TransitTime;
                this.AppendConsoleLine(
                    Properties.WirelessDiagRes.PingReceivedFormat, pinger.Recipient, tT.TotalMilliseconds);
            }
            else
            {
                this.AppendConsoleLine(Properties.WirelessDiagRes.PingTimedOutFormat, pinger.Recipient);
            }
        }

        /// <summary>
        /// The buzz time.
        /// </summary>
        private byte buzzTime = 120;

        /// <summary>
        /// Gets or sets the buzz time.
        /// </summary>
        public byte BuzzTime
        {
            get
            {
                return this.buzzTime;
            }

            set
            {
                if (value == this.buzzTime)
                {
                    return;
                }

                this.buzzTime = value;
                this.OnPropertyChanged("BuzzTime");
            }
        }

        /// <summary>
        /// The do buzz.
        /// </summary>
        /// <param name="o">
        /// The o.
        /// </param>
        private void DoBuzz(object o)
        {
            this.Manager.BuzzRFC101A(this.SelectedBeacon.Beacon.Address, this.BuzzTime);
        }

        /// <summary>
        /// The do kill.
        /// </summary>
        /// <param name="o">
        /// The o.
        /// </param>
        private void DoKill(object o)
        {
            this.Manager.KillRFC1000(this.SelectedBeacon.Beacon.Address);
        }

        /// <summary>
        /// The do kill all.
        /// </summary>
        /// <param name="o">
        /// The o.
        /// </param>
        private void DoKillAll(object o)
        {
            this.Manager.KillAll();
        }

        /// <summary>
        /// The do get beacons.
        /// </summary>
        /// <param name="o">
        /// The o.
        /// </param>
        private void DoGetBeacons(object o)
        {
            this.Manager.SendMessageByBroadcast(new byte[] { 0x12, 0x4E });
        }

        /// <summary>
        /// The do get beacon.
        /// </summary>
        /// <param name="o">
        /// The o.
        /// </param>
        private void DoGetBeacon(object o)
        {
            this.Manager.SendMessageByShortAddress(this.SelectedBeacon.Beacon.Address, new byte[] { 0x12, 0x4E });
        }

        /// <summary>
        /// The do reset me.
        /// </summary>
        /// <param name="o">
        /// The o.
        /// </param>
        private void DoResetMe(object o)
        {
            this.Manager.ResetRFC101A();
        }

        /// <summary>
        /// The do get mrf dump.
        /// </summary>
        /// <param name="o">
        /// The o.
        /// </param>
        private void DoGetMRFDump(object o)
        {
            this.Manager.GetTXMDump();
        }

        /// <summary>
        /// The do trace.
        /// </summary>
        /// <param name="o">
        /// The o.
        /// </param>
        private void DoTrace(object o)
        {
            // The trace runs from the selected beacon back to the manager's own address, and
            // TraceEndHander reports the result.
            new TraceRouter(this.SelectedBeacon.Beacon.Address, this.Manager.MyAddress, this.Manager, this.TraceEndHander).Start();
        }

        /// <summary>
        /// The trace end hander.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void TraceEndHander(object sender, EventArgs e)
        {
            var tR = sender as TraceRouter;
            if (tR.Succeeded)
            {
                // Hops are numbered from 0, one tab-indented line each, after the line giving the
                // count.
                var c = 0;
                this.AppendConsoleLine(Properties.WirelessDiagRes.TracedHopsFormat, tR.StartTarget, tR.AddressHops.Count);
                foreach (var address in tR.AddressHops)
                {
                    this.AppendConsoleLine("\t{0}: {1}", c++, address);
                }
            }
            else
            {
                this.AppendConsoleLine(Properties.WirelessDiagRes.TracerouteTimedOutFormat, tR.Recipient);
            }
        }

        /// <summary>
        /// The local ping time.
        /// </summary>
        private byte localPingTime;

        /// <summary>
        /// Gets or sets the local ping time.
        /// </summary>
        public byte LocalPingTime
        {
            get
            {
                return this.localPingTime;
            }

            set
            {
                if (value == this.localPingTime)
                {
                    return;
                }

                this.localPingTime = value;
                this.OnPropertyChanged("LocalPingTime");
            }
        }

        /// <summary>
        /// The do local ping.
        /// </summary>
        /// <param name="o">
        /// The o.
        /// </param>
        private void DoLocalPing(object o)
        {
            var bytes = new List<byte>();
            // The message is three bytes: the two command bytes, then LocalPingTime as it is when
            // the command runs.
            bytes.Add(0x00); // Your Local Ping Command
            bytes.Add(0x78);
            bytes.Add(this.LocalPingTime);
            this.Manager.SendMessageByShortAddress(this.SelectedBeacon.Beacon.Address, bytes);
        }

        #region Multi Ping

        /// <summary>
        /// The multi ping count.
        /// </summary>
        private int multiPingCount = 1000;

        /// <summary>
        /// Gets or sets the multi ping count.
        /// </summary>
        public int MultiPingCount
        {
            get
            {
                return this.multiPingCount;
            }

            set
            {
                if (value == this.multiPingCount)
                {
                    return;
                }

                this.multiPingCount = value;
                this.OnPropertyChanged("MultiPingCount");
            }
        }

        /// <summary>
        /// The do multi ping.
        /// </summary>
        /// <param name="o">
        /// The o.
        /// </param>
        private void DoMultiPing(object o)
        {
            var target = this.SelectedBeacon.Beacon.Address;
            // The count is read when the command starts, so changing MultiPingCount later does not
            // affect a run in progress.
            new MultiPinger(target, this.Manager, this.MultiPingCompleteHandler, this.MultiPingCount).Start();
        }

        /// <summary>
        /// The multi ping complete handle.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void MultiPingCompleteHandler(object sender, EventArgs e)
        {
            var mp = sender as MultiPinger;
            // The single-string overload is chosen here, so braces in the results are added as
            // they are, not formatted.
            this.AppendConsoleLine(mp.GetResultsString());
        }

        #endregion Multi Ping
        
        #endregion Commands

        /// <summary>
        /// The append console line.
        /// </summary>
        /// <param name="a">
        /// The a.
        /// </param>
        /// <param name="b">
        /// The b.
        /// </param>
        private void AppendConsoleLine(string a, params object[] b)
        {
            // b is passed to string.Format as its argument array; a placeholder with no matching
            // argument throws FormatException.
            this.AppendConsoleLine(string.Format(a, b));
        }

        /// <summary>
        /// The append console line.
        /// </summary>
        /// <param name="s">
        /// The s.
        /// </param>
        private void AppendConsoleLine(string s)
        {
            // Lines are queued to the dispatcher, so any thread can log. BeginInvoke keeps lines
            // in the order they were queued.
            Application.Current.Dispatcher.BeginInvoke(new Action(() => this.ConsoleLines.Add(s)));
        }

        /// <summary>
        /// The synchronise beacons.
        /// </summary>
        private void SynchroniseBeacons()
        {
            // This works in two passes: first it adds view models for new manager beacons, then it
            // removes those whose beacon is gone. The copy keeps the loop stable if the manager's
            // list changes meanwhile.
            foreach (var item in this.Manager.NetworkBeacons.ToArray())
            {
                if (this.Beacons.FirstOrDefault(i => i.Beacon == item) == null)
                {
                    this.Beacons.Add(new BeaconVM(item));
                }
            }

            // The loop iterates a copy because Beacons is modified inside it.
            foreach (var bVM in this.Beacons.ToArray())
            {
                if (!this.Manager.NetworkBeacons.Contains(bVM.Beacon))
                {
                    this.Beacons.Remove(bVM);
                }
            }
        }
    }
}
