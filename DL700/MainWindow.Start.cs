/*
 * Sets up the main window and declares the state its other parts share: locks, queues, timers and
 * lookups for loggers, cloud uploads and imports. The constructor builds the tray icon, schedules
 * the cloud reading upload callback and then starts three background tasks. One refreshes the
 * interop services, and the other two drain the dataset import queue and the realtime readings
 * queue. Producers add to these blocking queues from any thread, and each consumer handles one
 * item at a time, in order, on its own thread. Each task turns its own failures into error log
 * entries instead of letting them end the program.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.DocumentManagement;
using VelleNix;
using LORRIRIA.Cloud;
using LORRIRIA.DirectoryClasses;
using LORRIRIA.Reports;
using LORRIRIA.Security;
using Brush = System.Windows.Media.Brush;
using Color = System.Windows.Media.Color;
using Timer = System.Threading.Timer;

namespace LORRIRIA
{
    /// <summary>
    /// The main window's start and the state its parts share (they are joined from several versions; this part declares
    /// what they use and none declares).
    /// </summary>
    public partial class MainWindow : RibbonWindow
    {
        // Files in the preferences folder the window restores at start and writes on closing.
        private const string DockLayout = "Layout.xml";
        private const string DirTreeLayout = "DirTreeLayout.xml";
        private const string RecentFiles = "RecentDocs.xml";
        /// <summary>
        /// The class name, "MainWindow", used as the debug log's name in calls such as
        /// DebugOut.WriteLine.
        /// </summary>
        private static readonly string debugLogName = typeof(MainWindow).Name;

        public static readonly DependencyProperty CloudDevicesProperty = DependencyProperty.Register("CloudDevices", typeof(IEnumerable<string>), typeof(MainWindow));
        public static readonly DependencyProperty TitleSuffixProperty = DependencyProperty.Register("TitleSuffix", typeof(string), typeof(MainWindow));
        public static readonly DependencyProperty IsLockedProperty = DependencyProperty.Register("IsLocked", typeof(bool), typeof(MainWindow));
        /// <summary>
        /// Each change of the current report runs OnCurrentReportChanged.
        /// </summary>
        public static readonly DependencyProperty CurrentReportProperty = DependencyProperty.Register("CurrentReport", typeof(MTReport), typeof(MainWindow),
            new PropertyMetadata(null, OnCurrentReportChanged));
        private static readonly DependencyProperty StatusTextProperty = DependencyProperty.Register("StatusText", typeof(string), typeof(MainWindow));
        public static readonly DependencyProperty IsAdvancedModeEnabledProperty = DependencyProperty.Register("IsAdvancedModeEnabled", typeof(bool), typeof(MainWindow));
        public static readonly DependencyProperty IsTechSupportModeEnabledProperty = DependencyProperty.Register("IsTechSupportModeEnabled", typeof(bool), typeof(MainWindow));
        public static readonly DependencyProperty IsSerialSetModeEnabledProperty = DependencyProperty.Register("IsSerialSetModeEnabled", typeof(bool), typeof(MainWindow));
        /// <summary>
        /// The default is read from the saved settings once, when the type is first used; changes
        /// then run FilterMiWiMineChanged.
        /// </summary>
        public static readonly DependencyProperty FilterMiWiMineProperty = DependencyProperty.Register("FilterMiWiMine", typeof(bool), typeof(MainWindow),
            new PropertyMetadata(Properties.Settings.Default.FilterMiWiMine, FilterMiWiMineChanged));

        /// <summary>
        /// An observable collection, so bound views of the loggers update when one is added or
        /// removed.
        /// </summary>
        private readonly ObservableCollection<Device> _devices = new ObservableCollection<Device>();
        private readonly object addRemoveLock = new object();
        private readonly object offlineTimeoutLock = new object();
        private readonly object delayLock = new object();
        /// <summary>
        /// The time each popup was last shown, keyed by a string.
        /// </summary>
        private readonly Dictionary<string, DateTime> _shownPopups = new Dictionary<string, DateTime>();
        /// <summary>
        /// A time kept for each wireless logger, guarded by offlineTimeoutLock.
        /// </summary>
        private readonly Dictionary<MiWiDevice, DateTime> _offlineTimeoutDictionary = new Dictionary<MiWiDevice, DateTime>();
        private readonly List<Tuple<Device, Timer>> delayStartTimers = new List<Tuple<Device, Timer>>();
        private readonly List<Timer> restartRealtimeList = new List<Timer>();
        private readonly List<Device> lstStopDateDevices = new List<Device>();
        private readonly List<Device> _devicesToCloud = new List<Device>();
        private readonly List<Device> _devicesToUncloud = new List<Device>();
        private readonly List<VelleNix.Dataset> downloadedDatasets = new List<VelleNix.Dataset>();
        private readonly HashSet<ModelInformation> alreadyWarnedModelbytes = new HashSet<ModelInformation>();
        private readonly List<Color> oldLineColors = new List<Color>();
        /// <summary>
        /// A concurrent queue, so threads can add device readings for upload without taking a lock.
        /// </summary>
        private readonly ConcurrentQueue<Tuple<Device, IEnumerable<Device.ReadingValue>>> cloudReadingsUploadQueue = new ConcurrentQueue<Tuple<Device, IEnumerable<Device.ReadingValue>>>();
        // Downloaded datasets (and whether to show their reports) and realtime readings, handled in turn off the UI thread.
        private readonly BlockingCollection<Tuple<VelleNix.Dataset, bool>> datasetImportQueue = new BlockingCollection<Tuple<VelleNix.Dataset, bool>>();
        private readonly BlockingCollection<Tuple<Device, IList<Device.ReadingValue>>> realtimeReadingsQueue = new BlockingCollection<Tuple<Device, IList<Device.ReadingValue>>>();
        private readonly RecentDocumentManager recentDocManager = new RecentDocumentManager();
        private readonly DirectoriesViewModel _directoryVM = new DirectoriesViewModel(true, true);
        private readonly MTErrorsVM _errors = new MTErrorsVM();
        private readonly InteropManager interopManager;
        private Timer cloudReadingsUploadTimer;
        private DispatcherTimer _offlineLoggerTimeoutTimer;
        private System.Windows.Forms.NotifyIcon trayIcon;
        private Brush oldBackgroundColor;
        private bool oldModified;
        private bool fastTimeout;
        private bool logoutInProgress;
        private bool _isClosed;
        private object _externalFilePreview;

        private IEnumerable<VelleNix.Communications.ICOMStreamProvider> connectedDevices
        {
            get { return Providers; }
        }

        public MainWindow()
        {
            InitializeComponent();
            // The tray icon uses the program's own icon and takes the window title as it is at
            // this point.
            trayIcon = new System.Windows.Forms.NotifyIcon { Icon = System.Drawing.Icon.ExtractAssociatedIcon(GetType().Assembly.Location), Text = Title };
            trayIcon.MouseDoubleClick += trayIcon_MouseDoubleClick;
            // Due after 1000 ms with an infinite period, so the callback runs once on a
            // thread-pool thread unless the timer is changed again.
            cloudReadingsUploadTimer = new Timer(ProcessCloudReadings, null, 1000, Timeout.Infinite);
            // The interop manager gets the logger list through Dispatcher.Invoke, so it can ask
            // from any thread and receives a copy made on the UI thread.
            interopManager = new InteropManager(() => Dispatcher.Invoke(() => Devices.ToList()));
            // Runs on a pool task so the window does not wait for the services; an exception is
            // logged instead of lost.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    interopManager.UpdateServices();
                }
                catch (Exception ex)
                {
                    AppendLogError(new MTError(Properties.WCFRes.ProblemStarting, ex, string.Empty, ex.Message));
                }
            });
            Task.Factory.StartNew(() =>
            {
                // GetConsumingEnumerable blocks until an item arrives and ends only once adding is
                // completed; LongRunning gives the loop its own thread.
                foreach (var item in datasetImportQueue.GetConsumingEnumerable())
                {
                    try
                    {
                        // The database key is set before any report opens, so the reports see the
                        // imported dataset.
                        item.Item1.DatabaseKey = MTDB.ImportDataset(item.Item1);
                        // Invoke waits for the reports to open, so the next import begins only
                        // after that.
                        if (item.Item2)
                            Dispatcher.Invoke(new Action(() => AddReports(item.Item1)));
                    }
                    catch (Exception ex)
                    {
                        // A failed import is logged and the loop goes on with the next dataset.
                        AppendLogError(new MTError(ex.Message, ex, string.Empty, ex.Message));
                    }
                }
            }, TaskCreationOptions.LongRunning);
            Task.Factory.StartNew(() =>
            {
                foreach (var item in realtimeReadingsQueue.GetConsumingEnumerable())
                {
                    // Readings whose logger has no realtime dataset are dropped without notice.
                    RealtimeDataset dataset = RealtimeAlarming.RealtimeDatasets.FirstOrDefault(x => item.Item1.Equals(x.Device));
                    try
                    {
                        if (dataset != null)
                            AddRealtimeReadingsToDataset(dataset, item.Item2);
                    }
                    catch (Exception ex)
                    {
                        // The error is logged against the logger whose readings failed, and the
                        // loop goes on.
                        AppendLogError(new MTDeviceError(item.Item1, ex.Message));
                    }
                }
            }, TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// The trial check (secured edition): once the trial has expired the program only shows data (the commands check
        /// <see cref="Secure.IsTrialExpired"/>); the user is told so. No key lifts it.
        /// </summary>
        private void PerformTrialCheck()
        {
            // The warning is shown on every call once the trial has expired.
            if (Secure.IsTrialExpired)
                MessageBox.Show(this, Properties.Resources.TrialExpiredMessage, Title, MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        /// <summary>The ribbon's Workflows command (Resources.RibbonCommandWorkflows*): the workflow management dialog.</summary>
        private void ManageWorkflows_Click(object sender, RoutedEventArgs e)
        {
            // A modal dialog owned by this window, so it stays in front of it until closed.
            new Workflows.UI.WorkflowManagementDialog { Owner = this }.ShowDialog();
        }
    }
}
