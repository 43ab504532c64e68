/*
 * Sets up the main window when it is initialized and exposes its window-level state as
 * dependency-property wrappers. Initialization restores size, dock layout, save and print choices,
 * tree state and recent documents from saved preferences, then hooks device, communication,
 * localization, settings and cloud events. Changing the current report refreshes any open
 * value-line or time-marker dialog. A one-second dispatcher timer, started during initialization,
 * drops wireless devices that have stayed in the offline dictionary too long and refreshes running
 * devices once their stop date passes. Devices that the labeling information doesn't support are
 * rejected by throwing as they initialize.
 */
using ActiproSoftware.Windows.Controls;
using ActiproSoftware.Windows.Controls.Docking;
using ActiproSoftware.Windows.Controls.Docking.Serialization;
using ActiproSoftware.Windows.Controls.Editors;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.DocumentManagement;
using VelleNix;
using VelleNix.Communications;
using LORRIRIA.DirectoryClasses;
using LORRIRIA.Email;
using LORRIRIA.Helper_Classes;
using LORRIRIA.PrivateLabel;
using LORRIRIA.Reports;
using LORRIRIA.Reports.Graph;
using LORRIRIA.Reports.Grid;
using LORRIRIA.Security;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Data.SQLite;
using System.Data.Objects;
using Microsoft.Win32;
using System.Windows.Threading;
using System.Xml.Serialization;
using System.Xml.Linq;
using WPFLocalizeExtension.Engine;

namespace LORRIRIA
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : ActiproSoftware.Windows.Controls.Ribbon.RibbonWindow
    {
        /// <summary>
        /// Errors view model.
        /// </summary>
        public MTErrorsVM ErrorsVM
        {
            get { return _errors; }
        }

        #region DependencyProperties

        public IEnumerable<string> CloudDevices
        {
            get { return (IEnumerable<string>)GetValue(CloudDevicesProperty); }
            set { SetValue(CloudDevicesProperty, value); }
        }

        public string TitleSuffix
        {
            get { return (string)GetValue(TitleSuffixProperty); }
            set { SetValue(TitleSuffixProperty, value); }
        }

        public bool IsLocked
        {
            get { return (bool)GetValue(IsLockedProperty); }
            set { SetValue(IsLockedProperty, value); }
        }

        /// <summary>
        /// Reads whichever window is the application's main window, so an empty array comes back
        /// when that isn't a MainWindow. Otherwise each ReportWindow document in the dock site is
        /// projected to its report. The query is deferred, so it reflects the documents open when
        /// it is enumerated, not when the property was read.
        /// </summary>
        public static IEnumerable<MTReport> OpenReports
        {
            get
            {
                MainWindow mainWindow = Application.Current.MainWindow as MainWindow;
                if (mainWindow == null)
                    return new MTReport[0];
                IEnumerable<ReportWindow> reportWindows = mainWindow.dockSite.Documents.OfType<ReportWindow>();
                return reportWindows.Select(a => a.ReportItem);
            }
        }

        public MTReport CurrentReport
        {
            get { return (MTReport)GetValue(CurrentReportProperty); }
            set { SetValue(CurrentReportProperty, value); }
        }

        /// <summary>
        /// Property-changed callback for CurrentReport. Open dialogs are found among the
        /// application's windows by the type of their DataContext, and each one gets a new view
        /// model built from the new report. When the new report isn't a graph, newGraph is null and
        /// the value-line dialog's view model is built with that null.
        /// </summary>
        private static void OnCurrentReportChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var mainWindow = (MainWindow)d;

            if (e.NewValue == null)
                mainWindow.DocumentName = string.Empty;

            MTReport newReport = e.NewValue as MTReport;
            MTGraph newGraph = newReport as MTGraph;

            IEnumerable<ItemManagementDialog> windows = Application.Current.Windows.OfType<ItemManagementDialog>();
            ItemManagementDialog valueLinesWindow = windows.FirstOrDefault(a => a.DataContext is ValueLinePropertiesVM);
            ItemManagementDialog markerWindow = Application.Current.Windows.OfType<ItemManagementDialog>().FirstOrDefault(a => a.DataContext is TimeMarkerCollectionManagementVM);

            // Only graphs have an axis grid to refresh, so other report types skip this step.
            if (newGraph != null)
                newGraph.ForceRefreshAxisGrid();

            if (valueLinesWindow != null)
                valueLinesWindow.DataContext = new ValueLinePropertiesVM(newGraph);

            if (markerWindow != null)
                markerWindow.DataContext = new TimeMarkerCollectionManagementVM(newReport);
        }

        /// <summary>
        /// Status text.
        /// </summary>
        private string StatusText
        {
            get { return (string)GetValue(StatusTextProperty); }
            set { SetValue(StatusTextProperty, value); }
        }

        /// <summary>
        /// Static entry point so code without a window reference can post status text; the
        /// null-conditional makes it a no-op when the main window isn't a MainWindow.
        /// </summary>
        internal static void WriteStatus(string status)
        {
            (Application.Current.MainWindow as MainWindow)?.UpdateUIStatus(status);
        }

        public bool IsAdvancedModeEnabled
        {
            get { return (bool)GetValue(IsAdvancedModeEnabledProperty); }
            // The setter copies the value into Helpers so code outside the window can read the
            // flag. A binding or SetValue call on the dependency property bypasses this CLR
            // wrapper, so Helpers is updated only when the value is set through this property.
            set { SetValue(IsAdvancedModeEnabledProperty, value); Helpers.IsAdvancedModeEnabled = value; }
        }

        public bool IsTechSupportModeEnabled
        {
            get { return (bool)GetValue(IsTechSupportModeEnabledProperty); }
            // Mirrors the flag into Helpers in the same way, with the same limit: only assignments
            // through this wrapper reach Helpers.
            set { SetValue(IsTechSupportModeEnabledProperty, value); Helpers.IsTechSupportModeEnabled = value; }
        }

        public bool IsProductionBuild => false;

        /// <summary>
        /// Gets or sets the value that defines whether the serial number is settable.
        /// </summary>
        public bool IsSerialSetModeEnabled
        {
            get { return (bool)GetValue(IsSerialSetModeEnabledProperty); }
            set { SetValue(IsSerialSetModeEnabledProperty, value); }
        }

        /// <summary>
        /// Gets or sets a boolean for filtering miwi mine.
        /// </summary>
        public bool FilterMiWiMine
        {
            get { return (bool)GetValue(FilterMiWiMineProperty); }
            set { SetValue(FilterMiWiMineProperty, value); }
        }

        /// <summary>
        /// Filters the MiWi Mine Setting.
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        public static void FilterMiWiMineChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            (obj as MainWindow).RefreshDeviceView();
            // The device view is refreshed before the new value is stored in the user settings;
            // the settings are not saved here.
            Properties.Settings.Default.FilterMiWiMine = (bool) e.NewValue;
        }

        #endregion

        #region Routed Events

        /// <summary>
        /// Define a custom Logout routed event
        /// </summary>
        internal event EventHandler Logout;

        #endregion

        #region WirelessTimer

        /// <summary>
        /// The timer ticks every second on this window's dispatcher, so the tick handler runs on
        /// the UI thread and can change Devices directly.
        /// </summary>
        private void IntializeOfflineTimeoutTimer()
        {
            _offlineLoggerTimeoutTimer = new DispatcherTimer(TimeSpan.FromMilliseconds(1000), DispatcherPriority.Normal,
                _offlineLoggerTimeoutTimer_Elapsed, Dispatcher);

            _offlineLoggerTimeoutTimer.Start();
        }

        /// <summary>
        /// First pass: the dictionary is copied to an array under its lock so RemoveOffline can
        /// delete entries while the loop walks the copy, not the live collection. Timestamps are
        /// compared with UtcNow, so they must be stored as UTC.
        /// </summary>
        private void _offlineLoggerTimeoutTimer_Elapsed(object sender, EventArgs e)
        {
            if (!Properties.Settings.Default.WirelessOfflineTimeoutEnabled)
                return;

            var offlineTimeoutMinutes = Properties.Settings.Default.WirelessOfflineTimeoutMinutes;

            KeyValuePair<MiWiDevice, DateTime>[] offlineDevices;
            lock (_offlineTimeoutDictionary)
            {
                offlineDevices = _offlineTimeoutDictionary.ToArray();

                for (int i = 0; i < offlineDevices.Length; i++)
                {
                    var d = offlineDevices[i];
                    // With a five-minute timeout, a device last stamped six minutes ago gives 6 >
                    // 5 and is removed; one stamped exactly five minutes ago stays until the next
                    // tick.
                    if ((DateTime.UtcNow - d.Value).TotalMinutes > offlineTimeoutMinutes)
                    {
                        RemoveOffline(d.Key);
                    }
                }
            }

            // Second pass: devices whose stop date is more than one second in the past are
            // refreshed and dropped from the list. Running devices whose stop date is still ahead
            // are then added. Removal runs before addition, so a device added on this tick is
            // checked on a later tick at the earliest.
            lock (offlineTimeoutLock)
            {
                var offlineDevices2 = lstStopDateDevices.Where(
                     a => a.StopDate.ToUniversalTime().AddSeconds(1) < DateTime.UtcNow).ToArray();

                for (int i = 0; i < offlineDevices2.Length; i++)
                {
                    var d = offlineDevices2[i];
                    // The refresh is not awaited, so the device leaves the list at once and is not
                    // refreshed again on the next tick.
                    d.RefreshAsync();
                    lstStopDateDevices.Remove(d);
                }

                foreach (var d in Devices.Where(
                    d => d.IsRunning && d.StopDate.ToUniversalTime() >= DateTime.UtcNow && !lstStopDateDevices.Contains(d)))
                {
                    lstStopDateDevices.Add(d);
                }
            }
        }

        /// <summary>
        /// Removes the device from the timeout dictionary and the device list, then detaches its
        /// event handlers so it stops raising events into the window. It is called while the
        /// dictionary lock is held.
        /// </summary>
        private void RemoveOffline(MiWiDevice d)
        {
            DebugOut.WriteLine(nameof(MainWindow), "Logger {0} \"Removed\" - offline timeout - HashCode: {1}", d.SerialNumber, d.GetHashCode());

            _offlineTimeoutDictionary.Remove(d);
            Devices.Remove(d);
            UnsubscribeDeviceEvents(d);
        }

        #endregion

        #region Window Methods

        private void window_Initialized(object sender, EventArgs e)
        {
            Secure.TrialCheckInitialized += new EventHandler(Secure_TrialCheckInitialized);

            WindowState = Properties.Settings.Default.WindowState;
            if (WindowState == WindowState.Normal)
            {
                // Sizes are clamped only in the Normal state. Example: a saved width of 500
                // becomes 800, and a saved height of 700 stays 700.
                Height = Math.Max(600, Properties.Settings.Default.WindowHeight);
                Width = Math.Max(800, Properties.Settings.Default.WindowWidth);
            }

            // When the network is internal and the SMTP server name is empty or matches one of two
            // preset values, the whole email configuration is replaced with fixed defaults and
            // saved immediately.
            if (Helpers.IsNetworkInternal)
            {
                // Setup the default SMTP Settings
                if (string.IsNullOrEmpty(Properties.Settings.Default.SMTPName) || Properties.Settings.Default.SMTPName.Equals("mail.company.example") || Properties.Settings.Default.SMTPName.Equals("192.168.5.153"))
                {
                    Properties.Settings.Default.EmailConfigType = 1;
                    Properties.Settings.Default.ExchangeURL = "https://devdc.company.example/EWS/Exchange.asmx";
                    Properties.Settings.Default.SMTPName = "mail.company.example";
                    Properties.Settings.Default.SMTPPort = 25;
                    Properties.Settings.Default.SMTPSecurity = true;
                    Properties.Settings.Default.SMTPUsername = "alerts@company.example";
                    Properties.Settings.Default.SMTPPassword = "<SMTP_PASSWORD>";
                    Properties.Settings.Default.PassE = false;
                    Properties.Settings.Default.MailFrom = "alerts@company.example";
                    Properties.Settings.Default.Save();
                }
            }

            // Device and interface handlers are attached before the COM search starts, so devices
            // the search finds are checked for support.
            Device.DeviceInitialized += Device_DeviceInitialized;

            CommManager.InterfaceRemoved += CommManager_InterfaceRemoved;
            CommManager.InterfaceAttached += CommManager_InterfaceAttached;
            CommManager.ExceptionThrown += CommManager_ExceptionThrown;
            new PreferenceUI.CommunicationsPrefsVM().LoadSettings(); // the interfaces the options allow
            // Runs after LoadSettings so the search uses only the interfaces the preferences
            // enable.
            CommManager.StartCOMSearch();

            // The same conversion runs again in Default_PropertyChanged whenever the percentage
            // setting changes, which keeps the two in step.
            MiWiManager.DefaultWirelessUpdateInterval = MiWiDevice.ConvertUpdatePercentageToSeconds((int)Properties.Settings.Default.WirelessUpdateRatePercentage);

            // Setup the globalization change definition
            LocalizeDictionary.Instance.PropertyChanged += LocalizeDictionary_PropertyChanged;

            // Setup the errors window
            errorDlg.DataContext = ErrorsVM;

            DirViewTree.Activated += ViewTree_Activated;
            DirViewTree.ExplorerDragImport += DatasetViewTree_ExplorerDragImport;
            // XAML bindings resolve against this window, so its dependency properties can be bound
            // by name.
            DataContext = this;
            DragAdornerManager.ViewLayer = Content as UIElement;

            // Setup the layout serializer
            if (!Directory.Exists(Preferences.PrefDir))
                Directory.CreateDirectory(Preferences.PrefDir);

            // Any failure while loading the saved layout is swallowed, and the dock site keeps the
            // layout defined in XAML.
            if (File.Exists(Preferences.PrefDir + DockLayout))
                try
                {
                    new DockSiteLayoutSerializer().LoadFromFile(Preferences.PrefDir + DockLayout, dockSite);
                }
                catch { /* Do nothing. */ }
            // the save and print choices last made
            SetSaveType();
            SetPrinterSaveType();
            // the folder tree once its folders are bound, and the device list's columns, as they were saved on closing
            Dispatcher.BeginInvoke(new Action(() => RestoreTreeState(DirViewTree.Tree, Preferences.PrefDir + DirTreeLayout)), DispatcherPriority.Loaded);
            lstDevices.ColumnInfo = Preferences.DeviceGridColumnInfo;

            if (File.Exists(Preferences.PrefDir + "RecentDocs.xml"))
                try
                {
                    // If reading fails, the recent list stays as it was and the jump list is not
                    // updated.
                    recentDocManager.Deserialize(File.ReadAllText(Preferences.PrefDir + "RecentDocs.xml"));
                    UpdateJumpList();
                }
                catch { }

            IntializeOfflineTimeoutTimer();

            Properties.Settings.Default.PropertyChanged += Default_PropertyChanged;

            if (!PrivateLabel.PrivateLabel.LabelingInformation.CloudInfo.HasCloudService)
            {
                // The column is matched by its header resource key, not its displayed text, so the
                // check works in every language.
                var cloudColumn = lstDevices.Columns.FirstOrDefault(a => string.Equals(DataGridColumnHeaderResource.GetHeaderResource(a), "CLOUD"));
                if (cloudColumn != null)
                    lstDevices.Columns.Remove(cloudColumn);
            }

            // Both cloud handlers are attached before StartCloud, so notifications raised while it
            // starts reach the window.
            LORRIRIA.Cloud.CloudManager.Manager.ApiPropertyChanged += Cloud_ApiPropertyChanged;
            LORRIRIA.Cloud.CloudManager.Manager.QueryLoggerStates += Cloud_QueryLoggerStates;
            if (Preferences.CloudConfiguration.IsEnabled)
                StartCloud();

            if (Preferences.EmailTestSettings.IsAutoTestEnabled)
                EmailSettingsTestTimer.Start();
        }

        /// <summary>
        /// Re-applying the same time binding makes it evaluate again with the new culture's date
        /// and time formats. Setting UseDisplayAttributes to false and back to true makes each
        /// search combo rebuild its enum text in the new language.
        /// </summary>
        private void LocalizeDictionary_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("Culture"))
            {
                // Refresh bindings that use CultureInfo.DateTimeFormat to update them

                Binding timeBinding = txtTime.GetBindingExpression(TextBlock.TextProperty).ParentBinding;
                BindingOperations.ClearBinding(txtTime, TextBlock.TextProperty);
                txtTime.SetBinding(TextBlock.TextProperty, timeBinding);

                // Upate the Enums for searchBoxes
                comboDevSearchPref.UseDisplayAttributes = comboDatasetSearchPref.UseDisplayAttributes =
                    comboReportSearchPref.UseDisplayAttributes = false;
                comboDevSearchPref.UseDisplayAttributes = comboDatasetSearchPref.UseDisplayAttributes =
                    comboReportSearchPref.UseDisplayAttributes = true;
            }
        }

        private void  Switcher_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            // Bah! No true way to customize the DockSite switcher without exposing its guts, and 
            // subsequently changing the control options in the EULA... so I must do it in this way...
            var switcherGrid = dockSite.Switcher.Template.FindName("PART_ButtonPanel", dockSite.Switcher) as Grid;

            if (switcherGrid == null) return;

            var textBlocks = switcherGrid.Children.OfType<TextBlock>();

            // Assumes the first two TextBlocks are the tool-window and document headings in that
            // order, and swaps their text for the localized strings.
            if (textBlocks.Count() >= 2)
            {
                textBlocks.First().Text = Properties.ActiproDockingRes.UIStandardSwitcherToolWindowsText;
                textBlocks.Skip(1).First().Text = Properties.ActiproDockingRes.UIStandardSwitcherDocumentsText;
            }
        }

        private void Secure_TrialCheckInitialized(object sender, EventArgs e)
        {
            CheckSecureTrial();
        }

        /// <summary>
        /// Calls to this method are kept only in builds that define the SECURE symbol; elsewhere
        /// the trial check never runs. Dispatcher.Invoke runs the check synchronously before the
        /// event handler returns.
        /// </summary>
        [Conditional("SECURE")]
        private void CheckSecureTrial()
        {
            //This can only occur on the UI thread - so it should be safe to invoke as there is no chance of deadlocking.
            //There's a design decision here to manually invoke instead of waiting until after initialization to display the window
            Dispatcher.Invoke(new Action(PerformTrialCheck));
        }

        #endregion

        #region Device Events

        /// <summary>
        /// Throws when the model isn't in the supported list or when applying the label fails. The
        /// short-circuit means ApplyDeviceLabeling runs only for supported models.
        /// </summary>
        private void Device_DeviceInitialized(Device device)
        {
            if (!PrivateLabel.PrivateLabel.LabelingInformation.SupportedDevices.Contains(device.ModelInformation.Model)
                || !PrivateLabel.PrivateLabel.LabelingInformation.ApplyDeviceLabeling(device))
            {
                throw new DeviceNotSupportedException(string.Format(Properties.ExceptionsRes.DeviceNotSupportedFormat, device.FullName), device.ModelInformation);
            }
        }

        #endregion

        #region Settings

        private void Default_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the wireless update rate is handled here; changes to any other setting are
            // ignored.
            switch (e.PropertyName)
            {
                case "WirelessUpdateRatePercentage":
                    MiWiManager.DefaultWirelessUpdateInterval = MiWiDevice.ConvertUpdatePercentageToSeconds((int)Properties.Settings.Default.WirelessUpdateRatePercentage);
                    break;
            }
        }

        #endregion

        #region Drag Import Stuff

        /// <summary>
        /// Clears the drag adorner and the external file preview so a later drag into the dock site
        /// starts without leftover state.
        /// </summary>
        private void dockSite_DragLeave(object sender, DragEventArgs e)
        {
            DragAdornerManager.DestroyAdorner();
            _externalFilePreview = null;
        }

        #endregion
    }
}
