using VelleNix;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;

namespace LORRIRIA
{
    /// <summary>
    /// Interaction logic for BatchStartLogWindow.xaml
    /// </summary>
    public partial class BatchStartLogWindow : Window
    {
        private Timer delayTimer;

        private Device template;
        private Device.DeviceModel templateModel;
        private int busyThreads;
        private bool isDelay;
        private bool writeSettings;
        private bool isCancelling;

        public BatchStartLogWindow(Device templateDevice, bool copySettings, bool delayStart)
        {
            InitializeComponent();
            template = templateDevice;
            templateModel = templateDevice.ModelInformation.Model;
            isDelay = delayStart;
            writeSettings = copySettings;

            if (isDelay)
            {
                // The time until the template's start, measured in UTC. Past times become 0, so
                // the timer fires at once.
                TimeSpan deadlineInterval = (template.StartDate.ToUniversalTime() - DateTime.UtcNow);

                if (deadlineInterval < TimeSpan.Zero) deadlineInterval = TimeSpan.Zero;
                // Timer.Change takes an int, so waits beyond Int32.MaxValue ms (about 24.8 days)
                // are capped.
                if (deadlineInterval.TotalMilliseconds > Int32.MaxValue) deadlineInterval = TimeSpan.FromMilliseconds(Int32.MaxValue);

                // Created disabled and armed afterwards, so the delayTimer field is set before the
                // callback, which uses it, can run.
                delayTimer = new Timer(delayTimer_Elapsed, null, -1, -1);
                delayTimer.Change((int)deadlineInterval.TotalMilliseconds, -1);
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            string message = (writeSettings) ?
                Properties.BatchStartRes.AutomaticallyWritingSettingsStartingAllDevicesFormat :
                Properties.BatchStartRes.AutomaticallyStartingAllDevicesFormat;

            AddLine(string.Format(message, template.Name));

            //...even if the user stops accepting new devices, the window should still finish its job.
            VelleNix.DeviceFactory.Devices.CollectionChanged += new NotifyCollectionChangedEventHandler(AttachedDevices_CollectionChanged);

            // Launch start on all currently attached devices of this device model
            foreach (Device device in VelleNix.DeviceFactory.Devices.Where(d => d.ModelInformation.Model == templateModel && d.IsMine()))
            {
                Start(device);
            }
        }

        /// <summary>
        /// Handler that is executed when the start timer has elapsed.
        /// </summary>
        /// <param name="value"></param>
        private void delayTimer_Elapsed(object value)
        {
            // One-shot. At the start time the window stops taking newly attached devices.
            delayTimer.Change(-1, -1);
            VelleNix.DeviceFactory.Devices.CollectionChanged -= new NotifyCollectionChangedEventHandler(AttachedDevices_CollectionChanged);

            //...Even if the user stops accepting new devices, the window should still finish its job
            AddLine(Properties.BatchStartRes.BatchStartTimeReached);
        }

        // Method responsible for adding a line to the log
        private void AddLine(string text)
        {
            // We have to use a dispatcher because a new thread is spawned to invoke the elapsed timers.
            // You can only edit controls in the original thread.
            txtLog.Dispatcher.Invoke((Action)(() =>
            {
                // Called from worker and timer threads. Invoke blocks the caller until the UI
                // thread has appended the line.
                txtLog.Text += "[" + DateTime.Now + "] " + text + "\r\n";
                txtLog.ScrollToEnd();
            }));
        }

        // Event handler of collection changed, which will add a device to the log
        // if it is being started
        private void AttachedDevices_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Devices arriving after Stop are ignored.
            if (isCancelling)
                return;

            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // Only additions start devices. Removals and resets are ignored.
                foreach (Device device in e.NewItems)
                {
                    if (device.ModelInformation.Model != templateModel) continue;

                    if (device.IsMine())
                    {
                        Start(device);
                    }
                }
            }
        }

        //Launches a start for a device.
        private void Start(Device device)
        {
            // One worker per device, so starts run side by side. Completion is counted on the UI
            // thread.
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += worker_DoWork;
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;
            worker.RunWorkerAsync(device);
        }

        //Thread to start a device.
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Counted before any early return. RunWorkerCompleted always balances it, and
            // OnClosing waits while the count is above 0.
            Interlocked.Increment(ref busyThreads);

            var device = e.Argument as Device;
            // Model and ownership are checked again on the worker thread.
            if (device.ModelInformation.Model != templateModel || !device.IsMine()) return;

            device.WaitUntilNotBusy();

            // Each device gets its own clone, so per-device reading rate and wraparound never
            // touch the shared template.
            var newTemplate = template.Clone();

            // Running or armed devices are only logged and left as they are.
            if (device.IsRunning || device.IsArmed)
            {
                AddLine(string.Format(Properties.BatchStartRes.DeviceAlreadyRunningOrWaitingToStartFormat,
                    device.SerialNumber, device.ID));

                return;
            }

            // Without copied settings, a device keeps its own reading rate and, where supported,
            // its wraparound.
            if (!writeSettings)
            {
                newTemplate.ReadingRate = device.ReadingRate;

                if (device.Features.HasWraparound)
                {
                    newTemplate.IsWrapEnabled = device.IsWrapEnabled;
                }
            }

            AddLine(string.Format(Properties.BatchStartRes.StartingDeviceFormat,
                device.SerialNumber, device.ID));

            try
            {
                device.Start(isDelay, newTemplate);
                LORRIRIA.UsageStatistics.StatisticsManager.UsageStats.AppendStartStatistics(newTemplate, UsageStatistics.UsageStatistics.StartType.BatchStart);
                AddLine(string.Format(Properties.BatchStartRes.StartedDeviceBatchFormat,
                    device.SerialNumber, device.ID));

                device.RefreshAsync();
                Security.Secure.WriteToAuditTrail(string.Format(Properties.AuditTrailRes.StartedDeviceFormat, device.SerialNumber, device.ID));
            }
            catch (Exception ex)
            {
                // A failed start is logged for that device and does not stop the others.
                AddLine(string.Format(Properties.BatchStartRes.UnableToStartDeviceFormat,
                    device.SerialNumber, device.ID, ex.Message));
            }
        }

        //Executed when the start has been initiated.
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Interlocked.Decrement(ref busyThreads);
        }

        //Event that is raised when the stop button is pressed.
        private void btnStop_Click(object sender, RoutedEventArgs e)
        {
            // Cancel first, so no new device starts while the window closes.
            Cancel();
            Close();
        }

        //Executed when the after a cancel is initialized.
        private void Cancel()
        {
            btnStop.IsEnabled = false;
            isCancelling = true;

            //...Even if the user stops accepting new device, the window should still finish its job
            VelleNix.DeviceFactory.Devices.CollectionChanged -= new NotifyCollectionChangedEventHandler(AttachedDevices_CollectionChanged);

        }

        //Event raised when the window has been closed.
        protected override void OnClosing(CancelEventArgs e)
        {
            if (!isCancelling)
            {
                Cancel();
            }

            // Closing is postponed while starts are running. The wait then calls Close again, and
            // this second pass finds the window cancelled and the count at 0.
            if (busyThreads > 0)
            {
                e.Cancel = true;
                AddLine(Properties.BatchStartRes.WaitingForCurrentStartOperationsToComplete);

                BackgroundWorker busyWorker = new BackgroundWorker();
                busyWorker.DoWork += busyWorker_DoWork;
                busyWorker.RunWorkerCompleted += busyWorker_RunWorkerCompleted;
                busyWorker.RunWorkerAsync();
                return;
            }

            base.OnClosing(e);
        }

        //Executes once all devices have been started and the window can close.
        private void busyWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Close();
        }
        
        //Thread to wait until all show threads are completed.
        private void busyWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            while (Thread.VolatileRead(ref busyThreads) > 0) ;
        }
    }
}
